/*
 * Runs the baking step. The current item in items blinks and can be dragged, and once its collider
 * overlaps the Oven's it snaps into place. The lid then closes and the chosen flavour's bake clip
 * plays. When the clip ends, the lid opens, sparks play and the next button appears. count is
 * never changed here, so items[0] is always the item used.
 */
using UnityEngine;
using System.Collections;

public class bakeScene : MonoBehaviour {

    private AudioSource thisAudio;
    public GameObject [] items;

    private int count;

    private bool isCollide;

    private bool isLidOpen;
	// Use this for initialization
	void Start () {
        thisAudio = GetComponent<AudioSource>();
        addDrag(items[count]);
        blinking(items[count]);
        // The next button stays hidden and disabled until openOvenDoor turns it back on after
        // baking.
        GameObject.Find("bakenext").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("bakenext").GetComponent<MeshRenderer>().enabled = false;

        // The sprite name is built from the flavour; for example, flavour 2 gives bakeCup2, which
        // must exist in the sprite collection.
        GameObject.Find("bakingItem1").GetComponent<tk2dSprite>().SetSprite("bakeCup"+GameManager.Instance.selectedFlavour);

        adsManager.Instance.showAdmobIntertitial();
	}

    // Update is called once per frame
    void Update()
    {

        for (int i = 1; i <= 1; i++)
        {
            // isCollide latches after the first overlap, so the snap and the coroutine start only
            // once, and the collider destroyed in removeDrag is never queried again.
            if (isCollide == false)
            {

                if (items[count].GetComponent<BoxCollider>().bounds.Intersects(GameObject.Find("Oven").GetComponent<BoxCollider>().bounds))
                {

                    // Stopping iTween first cancels the blinking scale loop before the item is
                    // moved onto the oven.
                    iTween.Stop(items[count]);
                    items[count].GetComponent<tk2dSprite>().SortingOrder = 4;
                    isCollide = true;
                    removeDrag(items[count]);

                    iTween.MoveTo(items[count], iTween.Hash("x", 0.7288084f, "y", 0.5058739f, "islocal", true));

                    StartCoroutine(startAnimation());
                  
                }
            }
        }
    }


    /// <summary>
    /// The timing is a 1 s wait, then a 2 s lid scale to y 1, then a further 2.2 s wait so that the
    /// lid has finished before the bake clip starts.
    /// </summary>
    IEnumerator startAnimation()
    {
        yield return new WaitForSeconds(1f);
        iTween.ScaleTo(GameObject.Find("Lid"), iTween.Hash("y", 1f, "islocal", true, "time", 2f));

        yield return new WaitForSeconds(2.2f);

        GameObject.Find("bakingItem1").GetComponent<tk2dSpriteAnimator>().Play("bake"+GameManager.Instance.selectedFlavour);
        // The callback is assigned right after Play and fires when the clip ends, which leads to
        // openOvenDoor.
        GameObject.Find("bakingItem1").GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnimationCompleted;
   }

    void onAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        StartCoroutine(openOvenDoor(0.6f));
    }

    IEnumerator openOvenDoor(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject.Find("bakenext").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("bakenext").GetComponent<MeshRenderer>().enabled = true;
        iTween.ScaleTo(GameObject.Find("Lid"), iTween.Hash("y", -0.59f, "islocal", true, "time", 2f));
        emitSpark();
    }
   

    void addDrag(GameObject obj)
    {
        obj.AddComponent<Drag>();
        obj.GetComponent<BoxCollider>().center = Vector3.zero;
    }

    void removeDrag(GameObject obj)
    {
       
        Destroy(obj.GetComponent<Drag>());
        Destroy(obj.GetComponent<BoxCollider>());
    }
    void blinking(GameObject obj)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 1.1f, "y", 1.1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "time", 0.4f));
    }

    //// Back Button
    public void backBtn()
    {
        thisAudio.Play();
        // Scenes are loaded by build-settings index, so reordering the build changes where these
        // buttons lead.
        Application.LoadLevel(2);
    }

    ///// Next Button
    public void nextBtn()
    {
        thisAudio.Play();
        Application.LoadLevel(4);
    }

    void emitSpark()
    {
        GameObject.Find("SPARKLE (2)").GetComponent<AudioSource>().Play();
        // Both objects are looked up by exact name, spaces and parentheses included.
        GameObject.Find("sparking (1)").GetComponent<ParticleSystem>().Play();
    }
}
