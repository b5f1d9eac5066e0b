using UnityEngine;

public class HeliToBunker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The zone is looked up by name every frame, so renaming that object silently stops the
        // movement.
        GameObject mainbase = GameObject.Find("BunkerHeliZone");
        if (mainbase)
        {
            // Lerp by deltaTime/5 closes about a fifth of the gap per second, so the approach
            // slows down and only nears the target asymptotically.
            transform.position = Vector3.Lerp(transform.position, mainbase.transform.position, Time.deltaTime / 5);

        }
	}
}
