/*
 * Runs the cupcake decorating scene. btnSelection slides in one of four item dialogs and records
 * its category. onItemsPress then applies the picked item: it sets the cup sprite or the cream
 * sprite, or it adds a draggable, tagged fruit or topping sprite under CupCover. nextBtn locks
 * every decoration and shows the final buttons. It also sets sceneno, so that Update turns taps on
 * the cupcake into clones of the "mask" object once eatBtn has run. Screenshots are written to the
 * data folder, and Update polls for the file to stop the activity indicator. The pan and baking
 * methods call one another through iTween completion callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

public class Scene4 : MonoBehaviour
{
    /// <summary>
    /// Prefix for the sauce dialog sprite names in changeShapes; placeonTable also compares it with
    /// "heart".
    /// </summary>
    private string sauceTypes = "circle";
    private int temp = 1;
    private int tempSauce = 1;
    private int tempShape = 1;
    private AudioSource thisAudio;
    private string dialgueCategory;
    /// <summary>
    /// Alpha of the baked shape sprite. changeOpacity adds to it on each pass, starting from 0.5.
    /// </summary>
    private float inc = 0.5f;
    public GameObject[] dialgues;
    /// <summary>
    /// Number of finished bake cycles. takeBack raises it, and reversePanEfect and placeonTable
    /// branch on its value.
    /// </summary>
    private int countBaking;
    /// <summary>
    /// Numbered suffix for the next spawned decoration. It starts at 1 and is post-incremented, so
    /// the first decoration is named "custom1" and Arrcount becomes 2.
    /// </summary>
    private int count = 1;
	private string imageStr;
	/// <summary>
	/// nextBtn sets this to 1, and only then does Update handle taps on the cupcake.
	/// </summary>
	private int sceneno;
	private bool isDialogueDisable;
	private bool pizzaBakingStarted;
	private bool isPizzaDone;
	private bool isCheese;
	private bool startEating;
    public GameObject bakingBg;
    public GameObject scrollBar;
    public GameObject sideorder;
    public GameObject sideorderBtn;
    public GameObject fbbtn;
    public GameObject replaybtn;
    public GameObject screenshotBtn;
    public GameObject finalSceneEatBtn;
    //**********************image path variables*******************************
	private int picCount;
	private int tempFileCount;
	private bool isCaptureStarted;
	/// <summary>
	/// Holds only a relative name at first; Start replaces it with the full path under
	/// persistentDataPath.
	/// </summary>
	string folder = "frame dumps";
	int frameCount;
	//******************************************

	void Start () 
	{
        thisAudio = GetComponent<AudioSource>();
        // The next button stays inert and hidden until the toppings step, and the cream sprite
        // stays fully transparent until a cream is picked.
        GameObject.Find("next").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("next").GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("cream").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
        // The sprite name is built from the flavour index; for example, flavour 3 gives
        // "incredient3".
        GameObject.Find("Flavour").GetComponent<tk2dSprite>().SetSprite("incredient" + GameManager.Instance.selectedFlavour);

		// Clears the dump folder, kept in the app's data folder, left by an earlier run so each
		// visit starts with an empty one.
		folder = System.IO.Path.Combine (Application.persistentDataPath, folder);
		if (System.IO.Directory.Exists (folder))
		{
			System.IO.Directory.Delete(folder, true);
		}
		
		System.IO.Directory.CreateDirectory(folder);

		frameCount=0;
		adsManager.Instance.showAppLovin ();


	}
	
	void Update () 
	{

    
		// CaptureScreenshot writes the file after the call returns, so the file's appearance is
		// the only sign that the capture is done and the indicator can stop.
		if (isCaptureStarted)
		{
			
			Debug.Log("pic updating");
			
			if (System.IO.File.Exists (imageStr))
			{
				Handheld.StopActivityIndicator();
				
				Debug.Log("pic captured");
				
				isCaptureStarted=false;
			}
		}

		
		// && binds tighter than ||, so this block runs when a touch has just begun or the mouse
		// button has just been pressed.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			
			// Eating needs a ray hit on an object whose name contains "Cupcake", sceneno set to 1
			// by nextBtn, startEating set by eatBtn, and a mouse press.
			if (Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0) && hit.transform.name.Contains("Cupcake")&&sceneno==1 && startEating)       
			{
				// The sound only starts when it is not already playing, so rapid taps don't
				// restart it.
				if(!GameObject.Find ("eatSOund").GetComponent<AudioSource>().isPlaying)
				{
					GameObject.Find ("eatSOund").GetComponent<AudioSource>().Play();
				}
				// Clones the active object named "mask" at the tap point, 10 units in front of the
				// camera, giving one clone per tap.
				Instantiate (GameObject.Find("mask"), Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f)), Quaternion.identity);
			}
		}
	}

    public void backBtn()
    {
        // Clears the shared decoration count before loading level 3.
        GameManager.Instance.Arrcount = 0;
        thisAudio.Play();
		Application.LoadLevel (3);
    }
    public void nextBtn()
    {
        // Caps the unlock value at 4: a value of 3 becomes 4, and 4 stays 4.
        if (Preferences.Instance.LevelUnlock < 4)
        {
            Preferences.Instance.LevelUnlock+=1;
        }
		GameManager.Instance.Arrcount = 0;
        thisAudio.Play();
        iTween.MoveTo(GameObject.Find("ScrollBar"), iTween.Hash("y", 1.79f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		
		// Strips the cupcake's collider, and every decoration's Drag and collider, so the finished
		// design can no longer be moved. addcol adds a new cupcake collider one second later so it
		// can take taps.
		Destroy (GameObject.Find("Cupcake").GetComponent<BoxCollider>());

		GameObject[] arr = GameObject.FindGameObjectsWithTag("custom");
		foreach (GameObject go in arr) {
			Destroy (go.GetComponent<Drag>());
			Destroy (go.GetComponent<BoxCollider>());
		}
		  StartCoroutine (addcol ());
		sceneno = 1;
		fbbtn.SetActive (true);
		replaybtn.SetActive (true);
		screenshotBtn.SetActive (true);
		finalSceneEatBtn.SetActive (true);
		// GameObject.Find only returns active objects, so Find calls for "next" or "prev" that run
		// after this line will not find them.
		GameObject.Find ("next").SetActive (false);
		GameObject.Find ("prev").SetActive (false);
		sideorderBtn.SetActive (false);
    }

    public void btnSelection(int i)
    {
        thisAudio.Play();
		emitSpark();
		isDialogueDisable = false;
        iTween.MoveTo(GameObject.Find("ScrollBar"), iTween.Hash("y", 1.79f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("next"), iTween.Hash("y", -5.98f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("prev"), iTween.Hash("y", -5.98f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));

		// i is 1-based. Dialog i-1 slides down into view and every other dialog slides up out of
		// view.
		for (int k = 0; k < dialgues.Length; k++)
		{
			if(i!=k+1)
			{
				iTween.MoveTo(dialgues[k], iTween.Hash("y", 9.49f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.4f));
			}
			else
			{
                Debug.Log("else");
                dialgues[k].SetActive(true);
                // Resumes tweens that onItemsPress paused on this dialog before starting its
                // slide-in.
                iTween.Resume(dialgues[k]);
				iTween.MoveTo(dialgues[k], iTween.Hash("y", -1.29f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.4f));

			}
		}
		// The category chosen here decides which branch onItemsPress takes; for example, i 3 gives
		// "fruit".
		if(i==1)
		{
			dialgueCategory="cup";
		}
		else if(i==2)
		{
			Debug.Log("sauce menu");
			dialgueCategory="cream";
		}
        else if (i == 3)
        {
			dialgueCategory="fruit";
		}
		else if(i==4)
		{
			dialgueCategory="toppings";
			GameObject.Find("next").GetComponent<tk2dButton>().enabled = true;
			GameObject.Find("next").GetComponent<MeshRenderer>().enabled = true;
		}
		// Moves the cupcake collider's center to an offset while a dialog is open; onItemsPress
		// sets it back.
		GameObject.Find("Cupcake").GetComponent<BoxCollider>().center = new Vector3(-13.21f,0.22f,-0.03f);
		
		// This runs for every category, so even at the toppings step the next button ends up
		// disabled, with only its renderer on, until an item is picked or the dialog is closed.
		GameObject.Find ("next").GetComponent<tk2dButton>().enabled = false;
		GameObject.Find ("prev").GetComponent<tk2dButton>().enabled = false;
	}
	public void onItemsPress(int k)
	{
		GameObject.Find ("next").GetComponent<tk2dButton>().enabled = true;
		GameObject.Find ("prev").GetComponent<tk2dButton>().enabled = true;
		iTween.MoveTo(GameObject.Find("ScrollBar"), iTween.Hash("y", -1.378152f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("next"), iTween.Hash("y", -4.15f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("prev"), iTween.Hash("y", -4.15f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		thisAudio.Play ();
		// k becomes the sprite suffix; for example, k 2 in the cup category gives "cup2".
		temp=k;
		isDialogueDisable = true;
		if (dialgueCategory == "cup")
		{
			GameObject.Find("CupCover").GetComponent<tk2dSprite>().SetSprite("cup"+temp);
		}
		if (dialgueCategory == "cream")
		{
			// Restores the cream's alpha to 1, since Start made it transparent.
			GameObject.Find("cream").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("cream").GetComponent<tk2dSprite>().SetSprite("cream"+temp);
		}
		if (dialgueCategory == "fruit")
		{
			// count++ names the object with the old value and then advances it; for example, count
			// 1 gives "custom1" and stores 2 in Arrcount.
			GameObject obj = new GameObject("custom" + (count++));
			obj.transform.parent = GameObject.Find("CupCover").transform;
			obj.AddComponent<tk2dSprite>();
			// Uses the Flavour sprite's collection so that the "fruit" sprite names resolve.
			obj.GetComponent<tk2dSprite>().Collection = GameObject.Find("Flavour").GetComponent<tk2dSprite>().Collection;
			obj.GetComponent<tk2dSprite>().SetSprite("fruit"+temp);
			obj.GetComponent<tk2dSprite>().SortingOrder=17;
			obj.transform.localPosition = new Vector3(0.07f, 2.71f, 10f);
			obj.AddComponent<Drag>();
			// The "custom" tag is how nextBtn finds every decoration in order to lock it.
			obj.tag = "custom";
			GameManager.Instance.Arrcount = count;

		}
		if (dialgueCategory == "toppings")
		{
			GameObject obj = new GameObject("custom" + (count++)); 
			obj.transform.parent = GameObject.Find("CupCover").transform;
			obj.AddComponent<tk2dSprite>();
			obj.GetComponent<tk2dSprite>().Collection = GameObject.Find("Flavour").GetComponent<tk2dSprite>().Collection;
			obj.GetComponent<tk2dSprite>().SetSprite("toppings"+temp);
			obj.GetComponent<tk2dSprite>().SortingOrder=17;
			obj.transform.localPosition = new Vector3(-0.1472752f, 1.974844f, 10f);
			obj.AddComponent<Drag>();
			obj.tag = "custom";
			GameObject.Find("next").GetComponent<tk2dButton>().enabled = true;
			GameObject.Find("next").GetComponent<MeshRenderer>().enabled = true;
			GameManager.Instance.Arrcount = count;
			
		}
		for (int i = 0; i < dialgues.Length; i++)
		{
			// Pauses each dialog's tweens and then sends it up out of view; btnSelection resumes
			// the one it reopens.
			iTween.Pause(dialgues[i]);
			iTween.MoveTo(dialgues[i], iTween.Hash("y", 9.49f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		}
		GameObject.Find("Cupcake").GetComponent<BoxCollider>().center = new Vector3(-0.09248472f,-0.246624f,10f);
	}
	private void changeShapes()
	{
		// Sets children 1 to 6 of sauceDialgue to sprites such as "circlesauce (1)". Child 0 is
		// left alone, so the dialog needs at least seven children.
		for (int i = 1; i <= 6; i++)
		{
			GameObject.Find("sauceDialgue").transform.GetChild(i).gameObject.GetComponent<tk2dSprite>().SetSprite(sauceTypes+"sauce ("+i+")");
		}
	}
	public void crossBtn()
	{
		thisAudio.Play ();
		GameObject.Find ("next").GetComponent<tk2dButton>().enabled = true;
		GameObject.Find ("prev").GetComponent<tk2dButton>().enabled = true;
		iTween.MoveTo(GameObject.Find("ScrollBar"), iTween.Hash("y", -1.378152f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("next"), iTween.Hash("y", -4.15f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		iTween.MoveTo(GameObject.Find("prev"), iTween.Hash("y", -4.15f, "islocal", true, "easeType", iTween.EaseType.easeInOutBounce, "time", 0.1f));
		isDialogueDisable=true;
		// Stops every coroutine on this component, including a pending addcol or openfolder,
		// before the dialogs are moved back to the hidden position and deactivated.
		StopAllCoroutines();
		for (int i = 0; i < dialgues.Length; i++)
		{
			dialgues[i].transform.localPosition = new Vector3(-0.88f, 9.49f, 0f);
			dialgues[i].SetActive(false);
		}
		if (dialgueCategory == "_03")
		{
			sideorderBtn.SetActive(true);
		}

	}
	private IEnumerator scaleUpEffect()
	{
		for (int i = 0; i < dialgues.Length; i++)
		{
			if (dialgues[i] != null)
			{
				for (int j = 0; j < dialgues[i].transform.childCount; j++)
				{
					// The starting scale is read first so the pulse can return to exactly that
					// size.
					float scalex0 = dialgues[i].transform.GetChild(j).gameObject.transform.localScale.x;
					float scaley0 = dialgues[i].transform.GetChild(j).gameObject.transform.localScale.y;
					
					
					// Child 0 is skipped. Each other child grows by 0.1 in x and y, waits 0.2 s,
					// shrinks back and waits 0.2 s again, so each child takes 0.4 s in turn.
					if (j != 0)
					{
						iTween.ScaleTo(dialgues[i].transform.GetChild(j).gameObject, iTween.Hash("x", (scalex0 + 0.1f), "y", (scaley0 + 0.1f), "easeType", iTween.EaseType.easeInBounce, "time", 0.1f));
						yield return new WaitForSeconds(0.2f);
						iTween.ScaleTo(dialgues[i].transform.GetChild(j).gameObject, iTween.Hash("x", scalex0, "y", scaley0, "easeType", iTween.EaseType.easeInBounce, "time", 0.1f));
						yield return new WaitForSeconds(0.2f);
					}
				}
			} 
		}
		
	}
	private IEnumerator addcol()
	{
		// Waits one second after nextBtn's Destroy calls, which only take effect at the end of the
		// frame, before adding the new collider.
		yield return new WaitForSeconds(1f);
		GameObject.Find ("Cupcake").AddComponent<BoxCollider>();
		GameObject.Find("Cupcake").GetComponent<BoxCollider>().center = new Vector3(0.23f,1.17f,10f);
		GameObject.Find("Cupcake").GetComponent<BoxCollider>().size = new Vector3(5.77f,4f,0f);
		
	}
	private void bakingScene()
	{
		GameObject.Find("next").GetComponent<tk2dButton>().enabled = false;
		GameObject.Find("prev").GetComponent<tk2dButton>().enabled = false;
		GameObject.Find("next").GetComponent<MeshRenderer>().enabled = false;
		// iTween calls reversePanEfect by name on this object when the move ends. The pan methods,
		// placeonTable and takeBack keep the cycle going through these string callbacks, so
		// renaming any of them breaks the chain.
		iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -1.43f, "islocal", true, "easeType", iTween.EaseType.linear, "time", 1f, "onComplete", "reversePanEfect", "oncompletetarget", gameObject));
	}
	private void reversePanEfect()
	{
		if(!pizzaBakingStarted)
		{
			if(countBaking<=1)
			{
				// Before baking starts, the pizza is parented to the pan so it moves down with it.
				GameObject.Find("Pizza").transform.parent = GameObject.Find("pan").transform;
				iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -9.845722f, "time", 0.5f, "easeType", "linear", "onComplete", string.Empty, "oncompletetarget", gameObject));
			}
		}
		else
		{
			// After baking, the pizza is detached so it stays behind as the pan leaves, and
			// takeBack runs when the pan's move ends.
			GameObject.Find("Pizza").transform.parent = null;
			StartCoroutine(changePizzaShape());
			iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -9.845722f, "time", 0.5f, "easeType", "linear", "onComplete", "takeBack", "oncompletetarget", gameObject));
		}
		
		// Started on both branches, but placeonTable does nothing once pizzaBakingStarted is true.
		StartCoroutine(placeonTable());
	}
	private IEnumerator placeonTable()
	{  
		if(!pizzaBakingStarted)
		{
			Debug.Log("count baking"+countBaking);
			yield return new WaitForSeconds(2f);
			bakingBg.SetActive(true);
			GameObject.Find("stovesound").GetComponent<AudioSource>().Play();
			pizzaBakingStarted = true;
			// After one finished bake, the stove stops and the pan makes its last trip; otherwise
			// the pan goes back up to start another cycle.
			if(countBaking==1)
			{
				bakingBg.SetActive(false);
				sideorderBtn.SetActive(true);
				GameObject.Find("stovesound").GetComponent<AudioSource>().Stop();
				GameObject.Find("prev").GetComponent<tk2dButton>().enabled = true;
				iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -3.19f, "islocal", true, "easeType", iTween.EaseType.linear, "time", 1f, "onComplete", "reversePanEfect", "oncompletetarget", gameObject));
				if(sauceTypes=="heart")
				{
					yield return new WaitForSeconds(1f);
					// Keeps the pizza's x position and sets only its y and z.
					GameObject.Find("Pizza").transform.position = new Vector3(GameObject.Find("Pizza").transform.position.x,-2.32f,30f);
				}

			}
			else
			{
				iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -1.43f, "islocal", true, "easeType", iTween.EaseType.linear, "time", 1f, "onComplete", "reversePanEfect", "oncompletetarget", gameObject));
			}
		}
	}
	private IEnumerator takeBack()
	{
		
		// Only while countBaking is 0: waits 5 s, clears pizzaBakingStarted, sends the pan back
		// and raises the count to 1.
		if(countBaking<1)
		{
			yield return new WaitForSeconds(5f);
			pizzaBakingStarted = false;
			iTween.MoveTo(GameObject.Find("pan"), iTween.Hash("y", -1.43f, "islocal", true, "easeType", iTween.EaseType.linear, "time", 1f, "onComplete", "reversePanEfect", "oncompletetarget", gameObject));
			countBaking++;
		}
	}
	private IEnumerator changePizzaShape()
	{
		yield return new WaitForSeconds(0.5f);
		// If cheese was added, each object tagged "cheese" is shrunk to zero, switched to the
		// melted sprite and then grown back to full size over 2 s.
		if(isCheese)
		{
			isCheese=false;
			yield return new WaitForSeconds(0.7f);
			GameObject[] cheeses = GameObject.FindGameObjectsWithTag ("cheese");
			foreach (GameObject cheese in cheeses) {
				cheese.transform.localScale = Vector3.zero;
				cheese.GetComponent<tk2dSprite> ().Collection = GameObject.Find ("PizzaCheese").GetComponent<tk2dSprite> ().Collection;
				cheese.GetComponent<tk2dSprite> ().SetSprite ("meltedcheese_03");
				iTween.ScaleTo (cheese, iTween.Hash ("x", 1f, "y", 1f, "z", 1f, "easeType", iTween.EaseType.linear, "time", 2f));
				cheese.GetComponent<tk2dSprite> ().SortingOrder = 15;
			}
		}
		
		StartCoroutine(changeOpacity(0.01f));
	}
	private IEnumerator changeOpacity(float value)
	{
		// The value is added before the wait, and the method then restarts itself with 0.1. The
		// alpha therefore goes 0.51, 0.61, 0.71 and so on every 0.4 s, until StopAllCoroutines
		// runs or the object is destroyed.
		inc += value;
		yield return new WaitForSeconds(0.4f);
		GameObject.Find("Mainbg").GetComponent<tk2dSprite>().Collection = GameObject.Find("bakePizza").GetComponent<tk2dSprite>().Collection;
		GameObject.Find("PizzaShape").GetComponent<tk2dSprite>().Collection = GameObject.Find("bakePizza").GetComponent<tk2dSprite>().Collection;
		// The name is built from tempShape followed by "1"; for example, tempShape 1 gives
		// "shape11".
		GameObject.Find("PizzaShape").GetComponent<tk2dSprite>().SetSprite("shape"+tempShape+"1");
		GameObject.Find("Mainbg").GetComponent<tk2dSprite>().SetSprite("bg");
		GameObject.Find("PizzaShape").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, inc);		
		StartCoroutine(changeOpacity(0.1f));
	}
	public void replayBtnPressed()
	{
		Application.LoadLevel(1);
	}
	public void eatBtn()
	{
		GameObject.Find("eat").SetActive(false);
		startEating=true;
	}
	
	public void screenshot()
	{
		thisAudio.Play ();
		capimage ();
		StartCoroutine (openfolder ());
	}
	
	public void facebookshare()
	{
		capimage ();
		// Takes a capture, then opens a share URL in the browser whose parameter is an escaped
		// link.
		Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString ("https://play.google.com/store/apps/developer?id=ObraLio"));
	}
	public void capimage()
	{
		// Each capture gets a new numbered name, such as "cupcake2.png" for the second one, so
		// earlier captures in the same visit are kept.
		picCount++;
		imageStr = System.IO.Path.Combine (Application.persistentDataPath, "cupcake" + picCount + ".png");
		Handheld.StartActivityIndicator ();
		// The flag is set before the capture call so that Update starts polling for imageStr at
		// once.
		isCaptureStarted = true;
		SaveScreenshot (imageStr);
	}
	public void SaveScreenshot(string filePath)
	{
		Application.CaptureScreenshot (filePath);
	}
	private IEnumerator openfolder()
	{
		// Waits 2 s so the capture has time to be written before the data folder is opened.
		yield return new WaitForSeconds(2f);

		Application.OpenURL(Application.persistentDataPath);
	}
    private void emitSpark()
    {
        GameObject.Find("SPARKLE (2)").GetComponent<AudioSource>().Play();
        GameObject.Find("sparking (1)").GetComponent<ParticleSystem>().Play();
    }
}
