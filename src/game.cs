/*
 * Runs the title screen. On start it places the camera, springs the play button in, sends laterbtn
 * to Rateus, and sets up and shows ads. Pressing play hides controlBtn, drops the logo, sweeps the
 * spark particles and shows an interstitial. Scene 1 loads only when the logo tween completes.
 * Scene objects are reached by name through GameObject.Find.
 */
using UnityEngine;
using System.Collections;

public class game : MonoBehaviour {

    private AudioSource thisAudio;
    public GameObject [] scenes;

    public GameObject controlBtn;

     private float xPos;

     string folder = "frame dumps";
     int tempFileCount = 0, frameCount = 0;
    
	// Use this for initialization
	void Start () {
        thisAudio = GetComponent<AudioSource>();
        GameObject.Find("tk2dCamera").transform.position = new Vector3(6.42f, 0f, 0f);

        iTween.MoveTo(GameObject.Find("playbtn"), iTween.Hash("y", -0.978539f,"time",1f,"easeType","spring"));
        GameObject.Find("Rateus").SendMessage("laterbtn");

        // initilize all Ads
        adsManager.Instance.intializeAllAds();
        // Initialization is called here, ahead of both show calls; the other scenes shown only
        // call the show methods.
        adsManager.Instance.visibleAdmob();
        adsManager.Instance.showAdmobIntertitial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   private void stopWheels()
   {
     
       // Disabling the rotateSomething components halts the wheels' per-frame rotation before the
       // camera moves.
       GameObject.Find("tye1").GetComponent<rotateSomething>().enabled = false;
       GameObject.Find("tye2").GetComponent<rotateSomething>().enabled = false;
      
       nextScene();
      
   }

   private void nextScene()
   {
       xPos = 6.42f;
       // iTween calls the onComplete method by name on oncompletetarget, so PlayEffect must keep
       // its name. The camera ends at x 6.42, the same position Start sets.
       iTween.MoveTo(GameObject.Find("tk2dCamera"), iTween.Hash("x", xPos, "time", 1f, "easeType", "linear","onComplete", "PlayEffect","oncompletetarget", transform.gameObject));
   }

   private void PlayEffect()
   {
       iTween.MoveTo(GameObject.Find("playbtn"), iTween.Hash("y", -0.978539f, "time", 1f, "easeType", "spring"));
       GameObject.Find("Rateus").SendMessage("laterbtn");
       
   }

   public void PlayPressed(int n)
   {
       Debug.Log("btn number" + n);
       thisAudio.Play();
       controlBtn.SetActive(false);
       // nextLevel is reached through this tween's completion callback after 4 s, so the scene
       // changes only once the logo's spring motion ends.
       iTween.MoveTo(GameObject.Find("logo"), iTween.Hash("y", -0.16f, "time", 4f, "easeType", "spring", "onComplete", "nextLevel", "oncompletetarget", transform.gameObject));
       StartCoroutine(particleFunc(GameObject.Find("spark")));
       adsManager.Instance.showAdmobIntertitial();
   }

   private void nextLevel()
   {
       Application.LoadLevel(1);
   }
   public void moreFunPressed()
   {
       thisAudio.Play();
       Application.OpenURL("https://play.google.com/store/apps/developer?id=ObraLio");
   }

   public void likeusBtn()
   {
       Application.OpenURL("https://www.facebook.com/obraLio007/?fref=ts");
   }

   /// <summary>
   /// Moves the spark to (-1.91, -6.83), then to (5.53, 0.61), then back again, each move taking 1
   /// s; the 1.1 s waits let each move finish before the next begins.
   /// </summary>
   public IEnumerator particleFunc(GameObject particles)
   {
       iTween.MoveTo(particles, iTween.Hash("x", -1.91f, "y", -6.83f, "time", 1f,"easeType", "linear")); // - x,  -y
       yield return new WaitForSeconds(1.1f);
       iTween.MoveTo(particles, iTween.Hash("x", 5.53f, "y", 0.61f, "time", 1f, "easeType", "linear")); // + x,  +y
       yield return new WaitForSeconds(1.1f);
       iTween.MoveTo(particles, iTween.Hash("x", -1.91f, "y", -6.83f, "time", 1f, "easeType", "linear"));
   }

}
