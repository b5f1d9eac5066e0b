using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The artifact panel of the GUI; artefactNames and artefactPrices go in pairs.
/// </summary>
public class randartefact : MonoBehaviour {
    public string[] artefactNames;
    public int[] artefactPrices;
    public Text artefactText;

    // Shows one artifact, picked at random, on the panel and returns its value in coins.
    public int viewArtifact()
    {
        int art = Random.Range(0, artefactNames.Length);
        artefactText.text = artefactNames[art];
        return artefactPrices[art];
    }
}
