using UnityEngine;

public class dontDestroy : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Keeps this object alive across level loads.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
