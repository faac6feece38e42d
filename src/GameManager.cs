/*
 * Holds one lazily created shared instance that the scenes use to pass the chosen flavour, a flag
 * set by the mixing scene and a decoration count between level loads. It also supplies a coroutine
 * that moves a particle object between two fixed points.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameManager
{
    private static GameManager instance;

    public int selectedFlavour = 1;
    public bool isComeFromGameplay = false;

    public int Arrcount;
    private GameManager()
    {
    }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Being a plain class rather than a component, the instance is not tied to any
                // scene and keeps its fields across level loads.
                instance = new GameManager();
            }

            return instance;
        }
    }


    public IEnumerator particleFunc(GameObject particles)
    {
        iTween.MoveTo(particles, iTween.Hash("x", -1.91f, "y", -6.83f, "time", 1.0f, "easeType", "linear"));
        // The 0.6 s wait is shorter than the 1 s tween, so each new MoveTo is issued before the
        // previous move has finished.
        yield return new WaitForSeconds(0.6f);
        iTween.MoveTo(particles, iTween.Hash("x", 5.53f, "y", 0.61f, "time", 1f, "easeType", "linear"));
        yield return new WaitForSeconds(0.6f);
        iTween.MoveTo(particles, iTween.Hash("x", -1.91f, "y", -6.83f, "time", 1.0f, "easeType", "linear"));

    }
}
