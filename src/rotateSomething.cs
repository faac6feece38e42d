using UnityEngine;

public class rotateSomething : MonoBehaviour {

    public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns by speed degrees every frame, so the spin rate depends on frame rate.
        transform.Rotate(new Vector3(0, 0, speed));
     	
	}
}
