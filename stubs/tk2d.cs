// Stand-in for the 2D Toolkit sprite plug-in (tk2d): sprites keep the name they are set to, buttons can be
// enabled or not, and an animator plays a named clip for its length and then reports that it completed.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData
{
    public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = new Color(1f, 1f, 1f, 1f);
    public tk2dSpriteCollectionData Collection;

    public int SortingOrder
    {
        get { return GetComponent<MeshRenderer>().sortingOrder; }
        set { GetComponent<MeshRenderer>().sortingOrder = value; }
    }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dButton : MonoBehaviour
{
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public float length = 1f;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip DefaultClip = new tk2dSpriteAnimationClip { name = "default" };
    public tk2dSpriteAnimationClip CurrentClip;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    float endsAt = -1f;

    public void Play(string name)
    {
        CurrentClip = new tk2dSpriteAnimationClip { name = name };
        Play();
    }

    public void Play()
    {
        CurrentClip = CurrentClip ?? DefaultClip;
        endsAt = Engine.time + CurrentClip.length;
        Debug.Log("animation: " + name + " plays " + CurrentClip.name);
    }

    void Update()
    {
        if (endsAt >= 0f && Engine.time > endsAt)
        {
            endsAt = -1f;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, CurrentClip);
            }
        }
    }
}
