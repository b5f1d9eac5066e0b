using UnityEngine;

public class RotateHeli : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins 1000 degrees per second around local Z, independent of frame rate.
        transform.Rotate(Vector3.forward * Time.deltaTime * 1000); 

	}
}
