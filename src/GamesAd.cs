/*
 * Shows one randomly picked ad object when the scene starts; tapping it opens the link at the same
 * index and sends laterbtn to the object named Rateus.
 */
using UnityEngine;

public class GamesAd : MonoBehaviour {

    public GameObject [] totalAds;
    public string[] adsLink;
   
    private int ran;
	// Use this for initialization
	void Start () {
        displayAds();
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    void displayAds()
    {
        // The integer overload of Random.Range excludes its upper bound, so ran is a valid index;
        // totalAds must not be empty, and adsLink must be at least as long.
        ran = Random.Range(0, totalAds.Length);
        totalAds[ran].SetActive(true);

    }

    public void gotoAdPage()
    {

        Application.OpenURL(adsLink[ran]);
        GameObject.Find("Rateus").SendMessage("laterbtn");

    }
}
