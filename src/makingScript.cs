/*
 * Drives the mixing step, offering one ingredient of items at a time. The current item is made
 * draggable and set pulsing. When its collider overlaps the bowl's, it is snapped into place and
 * its animation plays. When the animation completes, the matching bowl sprite is drawn above the
 * earlier ones and the next item is offered. With flavour 1, index 5 is skipped; flavours 2 to 4
 * play a named clip on that item. The next button appears once the last item has been handled.
 */
using System.Collections;
using UnityEngine;

public class makingScript : MonoBehaviour
{
    AudioSource thisAudio;
    public GameObject[] items;
    /// <summary>
    /// Index into items of the current ingredient; it also picks the "bowlItem" object by name.
    /// </summary>
    private int count;
    /// <summary>
    /// Set once an item lands, so Update ignores it until updateNextTool offers the next item and
    /// clears the flag.
    /// </summary>
    private bool isCollide;

    void Awake()
    {

    }

    void Start()
    {
        thisAudio = GetComponent<AudioSource>();
        // Offers the first item, at index 0.
        addDrag(items[count]);
        blinking(items[count]);
        GameObject.Find("next").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("next").GetComponent<MeshRenderer>().enabled = false;
        GameManager.Instance.isComeFromGameplay = true;
        // The sprite name is built from the flavour; for example, flavour 2 gives "Selec21".
        GameObject.Find("bowlItem6").GetComponent<tk2dSprite>().SetSprite("Selec" + GameManager.Instance.selectedFlavour + "1");
        if (GameManager.Instance.selectedFlavour != 1)
        {
            GameObject.Find("bowlItem5").GetComponent<tk2dSprite>().SetSprite("patch" + GameManager.Instance.selectedFlavour);
            GameObject.Find("Item6").GetComponent<tk2dSprite>().SetSprite("btnSelect" + GameManager.Instance.selectedFlavour);
        }
        adsManager.Instance.showAdmobIntertitial();
    }

    void Update()
    {
        for (int i = 1; i <= 5; i++)
        {
            if (!isCollide)
            {
                // A landing is an overlap of the item's collider bounds with the bowl's, so the
                // item must still have its collider.
                if (items[count].GetComponent<BoxCollider>().bounds.Intersects(GameObject.Find("bowl").GetComponent<BoxCollider>().bounds))
                {
                    // Stops the pulsing tween before the item snaps into place.
                    iTween.Stop(items[count]);
                    isCollide = true;

                    removeDrag(items[count]);
                    items[count].GetComponent<MeshRenderer>().sortingOrder = 50;
                    // Item 4 snaps to a different x than the other items.
                    if (count != 4)
                    {
                        items[count].transform.localPosition = new Vector3(0.52f, 1.080948f, 0f);
                    }
                    else
                    {
                        items[count].transform.localPosition = new Vector3(-0.17f, 1.080948f, 0f);
                    }
                    startAnimation(items[count]);

                }
            }

        }
    }

    private void startAnimation(GameObject obj)
    {
        // For item 5 with flavour 2, 3 or 4, a named clip is started first; every item then gets
        // Play() and the completion handler.
        if (count == 5 && GameManager.Instance.selectedFlavour != 1)
        {
            if (GameManager.Instance.selectedFlavour == 2)
            {
                obj.GetComponent<tk2dSpriteAnimator>().Play("strawberry");

            }
            else if (GameManager.Instance.selectedFlavour == 3)
            {
                obj.GetComponent<tk2dSpriteAnimator>().Play("choclate");

            }
            else if (GameManager.Instance.selectedFlavour == 4)
            {
                obj.GetComponent<tk2dSpriteAnimator>().Play("vinalla");

            }

        }
        obj.GetComponent<tk2dSpriteAnimator>().Play();
        // This assignment replaces any handler set earlier on the same animator.
        obj.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = onAnimationCompleted;
    }

    private void onAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {

        // The bowl sprite name uses the current index; for example, count 2 finds "bowlItem2".
        bowlMaterials(GameObject.Find("bowlItem" + count));

        StartCoroutine(updateNextTool(0f));

    }

    private IEnumerator updateNextTool(float delay)
    {
        yield return new WaitForSeconds(delay);
        items[count].SetActive(false);
        emitSpark();
        // Moves on only while an item is left after this one; once the last has landed, next shows.
        if (count < items.Length - 1)
        {
            // With flavour 1, the index jumps from 4 straight to 6, skipping item 5.
            if (count == 4 && GameManager.Instance.selectedFlavour == 1)
            { count = 6; }
            else { count++; }
            Debug.Log("count" + count);
            addDrag(items[count]);
            blinking(items[count]);
            isCollide = false;
            if (count != 6)
            {
                // Items 5 and 6 slide to their own fixed x positions when offered.
                if (count == 5)
                {
                    iTween.MoveTo(items[count], iTween.Hash("x", 2.997242f, "islocal", true));
                }
            }
            else { Debug.Log("inside dryer"); iTween.MoveTo(items[count], iTween.Hash("x", 2.449061f, "islocal", true)); }
        }
        else
        {
            GameObject.Find("next").GetComponent<tk2dButton>().enabled = true;
            GameObject.Find("next").GetComponent<MeshRenderer>().enabled = true;
        }
        GameObject.Find("saltParticle").GetComponent<ParticleSystemRenderer>().sortingOrder = -20;
    }

    private void addDrag(GameObject obj)
    {
        // Centers the collider on the item so its bounds are where the overlap test expects them.
        obj.AddComponent<Drag>();
        obj.GetComponent<BoxCollider>().center = Vector3.zero;

    }

    private void removeDrag(GameObject obj)
    {
        Destroy(obj.GetComponent<Drag>());
        // Removing the collider means the landed item can't be dragged or overlap the bowl again.
        Destroy(obj.GetComponent<BoxCollider>());

    }

    private void blinking(GameObject obj)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 1.1f, "y", 1.1f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "time", 0.4f));

    }

    private void bowlMaterials(GameObject obj)
    {
        // Later items get higher orders, so they draw on top; for example, count 3 gives order 13.
        obj.GetComponent<MeshRenderer>().sortingOrder = count + 10;
    }

    public void backBtn()
    {
        thisAudio.Play();
        Application.LoadLevel(1);
    }
    public void nextBtn()
    {
        thisAudio.Play();
        Application.LoadLevel(3);
    }
    private void emitSpark()
    {
        GameObject.Find("SPARKLE (2)").GetComponent<AudioSource>().Play();
        GameObject.Find("sparking").GetComponent<ParticleSystem>().Play();
    }
}
