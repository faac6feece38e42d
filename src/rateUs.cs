using UnityEngine;

/// <summary>
/// The rate-us popup; it stays active when closed, since it is found by name again afterwards.
/// </summary>
public class rateUs : MonoBehaviour {

    public void laterbtn()
    {
        // Shrinks the popup away instead of deactivating it.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "easeType", iTween.EaseType.linear));
    }
}
