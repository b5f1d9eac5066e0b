/*
 * Caps the game's frame rate at fps once, when the object awakes.
 */
using UnityEngine;

public class FPSAction : MonoBehaviour
{
    public int fps = 60;

    private void Awake()
    {
        // Turned off first, because Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;  // VSyncを無効化
        Application.targetFrameRate = fps;  // フレームレートの設定
    }
}
