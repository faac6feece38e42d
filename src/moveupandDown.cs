using UnityEngine;

public class moveupandDown : MonoBehaviour {
    public float timeDelay;
	// Use this for initialization
	void Start () {
        // Bobs 0.5 units below the start y and back forever; timeDelay is the length of one sweep.
        iTween.MoveTo(gameObject, iTween.Hash("y", gameObject.transform.position.y - 0.5f, "time",timeDelay, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "onComplete", string.Empty, "oncompletetarget", transform.gameObject));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
