// Stand-in for the noise and grain image effect of Unity's standard assets: it draws nothing; the game
// only switches it on and off on the camera.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndGrain : MonoBehaviour
    {
    }
}
