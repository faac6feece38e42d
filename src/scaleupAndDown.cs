using UnityEngine;

public class scaleupAndDown : MonoBehaviour {

	// Use this for initialization
	void Start () {

         // A gentle 5 percent pulse with spring easing.
         iTween.ScaleTo(gameObject, iTween.Hash("x", 1.05f, "y", 1.05f, "easeType", iTween.EaseType.spring, "loopType", iTween.LoopType.pingPong, "time", 0.4f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
