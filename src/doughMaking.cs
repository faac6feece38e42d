/*
 * Sets up the dough step. It hides and disables the next button, sets the Tool object blinking,
 * shows an interstitial, and offers back and next buttons that play a click sound and load build
 * scenes 1 and 3.
 */
using UnityEngine;

public class doughMaking : MonoBehaviour {

    private AudioSource thisAudio;
	// Use this for initialization
	void Start () {
        thisAudio = GetComponent<AudioSource>();
        GameObject.Find("next").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("next").GetComponent<MeshRenderer>().enabled = false;
        blinking(GameObject.Find("Tool"));
        adsManager.Instance.showAdmobIntertitial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void blinking(GameObject obj)
    {
        // The ping-pong loop scales the object to 1.1 and back every 0.4 s until it is stopped.
        iTween.ScaleTo(obj, iTween.Hash("x", 1.1f, "y", 1.1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "time", 0.4f));
    }

    public void backBtn()
    {
        thisAudio.Play();
        Application.LoadLevel(1);
    }

    ///// Next Button
    public void nextBtn()
    {
        thisAudio.Play();
        Application.LoadLevel(3);
    }
}
