using UnityEngine;

public class moveleftAndRight : MonoBehaviour {

    public float timeDelay;
	// Use this for initialization
	void Start () {
        // Sways 0.1 units left of the start x and back forever; timeDelay is the length of one
        // sweep.
        iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.position.x-0.1f, "time", timeDelay, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "onComplete", string.Empty, "oncompletetarget", transform.gameObject));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
