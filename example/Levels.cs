/*
 * Builds each level's objects in code: Register maps level names to builder methods, which Engine
 * calls when a level loads. Each builder makes a camera, then the named objects and fields its
 * script uses. It does so through helpers that stack up: Obj places a named object, Sprite adds a
 * tk2d sprite of the same name, Button adds a tk2dButton, and Script adds an AudioSource and the
 * script. Objects meant to appear later are built and then deactivated.
 */
using UnityEngine;

/// <summary>
/// Builds each level's objects as the engine would load its scene: just what the level's script finds by
/// name or takes in its public fields, with no art.
/// </summary>
public static class Levels
{
    public static void Register()
    {
        // Keys are the names Commands.Load and Application.LoadLevel use; LoadLevel(0) in Main
        // becomes "0". Level 1 is only a camera.
        Engine.levels["0"] = Title;
        Engine.levels["1"] = MakeCamera;
        Engine.levels["2"] = Mixing;
        Engine.levels["3"] = Oven;
        Engine.levels["4"] = Decorating;
        Engine.levels["dough"] = Dough;
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position: the parent setter keeps the world position, so
        // the coordinates written next stay local to the parent, as playbtn ends up at (6.42, -8).
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Sprite(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<tk2dSprite>().SetSprite(name);
        return go;
    }

    static GameObject Button(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = Sprite(name, x, y, parent);
        go.AddComponent<tk2dButton>();
        return go;
    }

    static T Script<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject go = Obj(name, 0f, 0f);
        // The AudioSource comes first because AddComponent runs the script's Awake at once, so it
        // is already on the object when Awake runs.
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    static void MakeCamera()
    {
        // At z -10 the camera sits in front of everything at z 0; Camera.main takes the first
        // active camera, so each level relies on the old one being destroyed on load.
        Obj("tk2dCamera", 0f, 0f).AddComponent<Camera>().transform.localPosition = new Vector3(0f, 0f, -10f);
    }

    static void Sparks(string particles)
    {
        Obj("SPARKLE (2)", 0f, 0f).AddComponent<AudioSource>();
        Obj(particles, 0f, 0f).AddComponent<ParticleSystem>();
    }

    static void Title()
    {
        MakeCamera();
        GameObject controls = Obj("controls", 6.42f, 0f);
        Button("playbtn", 0f, -8f, controls);
        Button("moreFun", -3f, -3f, controls).AddComponent<scaleBounceEfeect>();
        Button("likeus", 3f, -3f, controls).AddComponent<scaleupAndDown>();
        Sprite("logo", 6.42f, 6f);
        Obj("spark", 6.42f, 0f).AddComponent<ParticleSystem>();
        Sprite("tye1", 4f, -4f).AddComponent<rotateSomething>().speed = 5f;
        Sprite("tye2", 9f, -4f).AddComponent<rotateSomething>().speed = 5f;
        Sprite("cloud", 3f, 4f).AddComponent<moveleftAndRight>().timeDelay = 2f;
        Sprite("balloon", 10f, 2f).AddComponent<moveupandDown>().timeDelay = 2f;
        Sprite("sun", 11f, 4f).AddComponent<rotateEffect1>();
        Obj("music", 0f, 0f).AddComponent<AudioSource>().gameObject.AddComponent<dontDestroy>();

        GameObject popup = Sprite("Rateus", 6.42f, 0f);
        popup.AddComponent<rateUs>();
        GamesAd ads = popup.AddComponent<GamesAd>();
        // The three ad buttons are children of the popup, paired with adsLink by index, and start
        // inactive.
        ads.totalAds = new GameObject[] { Button("ad1", 0f, 1f, popup), Button("ad2", 0f, 0f, popup), Button("ad3", 0f, -1f, popup) };
        ads.adsLink = new string[] { "https://example.com/ad1", "https://example.com/ad2", "https://example.com/ad3" };
        foreach (GameObject ad in ads.totalAds)
        {
            ad.SetActive(false);
        }

        game title = Script<game>("game");
        title.controlBtn = controls;
        title.scenes = new GameObject[0];
    }

    static void Mixing()
    {
        MakeCamera();
        Obj("bowl", 0f, 0f).AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
        GameObject[] items = new GameObject[7];
        // Seven items stand at x 4 from y 3 down to y -3, each with an animator and a bowlItem of
        // the same number at the bowl.
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Sprite("Item" + i, 4f, 3f - i);
            items[i].AddComponent<tk2dSpriteAnimator>();
            Sprite("bowlItem" + i, 0f, 0f);
        }
        Button("next", 6f, -4f);
        Button("back", -6f, -4f);
        Obj("saltParticle", 0f, 0f).AddComponent<ParticleSystemRenderer>();
        Sparks("sparking");
        Script<makingScript>("making").items = items;
    }

    static void Oven()
    {
        MakeCamera();
        GameObject oven = Sprite("Oven", 0f, 0f);
        oven.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 1f);
        // Lid sits 1.5 above the oven as its child, mirrored vertically by the negative y scale.
        Sprite("Lid", 0f, 1.5f, oven).transform.localScale = new Vector3(1f, -0.59f, 1f);
        Sprite("bakingItem1", 0f, 0f, oven).AddComponent<tk2dSpriteAnimator>();
        Button("bakenext", 6f, -4f);
        Button("bakeback", -6f, -4f);
        Sparks("sparking (1)");
        Script<bakeScene>("baking").items = new GameObject[] { Sprite("cup", 5f, -2f) };
    }

    static void Decorating()
    {
        MakeCamera();
        Button("next", 6f, -4.15f);
        Button("prev", -6f, -4.15f);
        GameObject scrollBar = Obj("ScrollBar", 0f, -1.378152f);
        string[] menus = { "cup", "cream", "fruit", "toppings" };
        GameObject[] dialogues = new GameObject[menus.Length];
        // Per menu: a button on the scroll bar, 2 apart from x -3 (cupBtn -3 up to toppingsBtn 3),
        // and an inactive dialogue holding a cross and three items at x -1, 0 and 1; every
        // dialogue's close button shares the name cross.
        for (int i = 0; i < menus.Length; i++)
        {
            Button(menus[i] + "Btn", -3f + 2f * i, 0f, scrollBar);
            dialogues[i] = Sprite(menus[i] + "Dialogue", -0.88f, 9.49f);
            Button("cross", 3f, 2f, dialogues[i]);
            for (int k = 1; k <= 3; k++)
            {
                Button(menus[i] + "Item" + k, -2f + k, 0f, dialogues[i]);
            }
            dialogues[i].SetActive(false);
        }
        GameObject cupcake = Obj("Cupcake", 0f, -1f);
        // The Cupcake box is centred at z 10, reaching from 9.5 to 10.5, so the raycast, which
        // prefers the lowest z, picks any box around z 0 over it.
        cupcake.AddComponent<BoxCollider>().center = new Vector3(-0.09248472f, -0.246624f, 10f);
        Sprite("CupCover", 0f, -1f);
        Sprite("cream", 0f, 0f);
        Sprite("Flavour", 0f, 1f).GetComponent<tk2dSprite>().Collection = new tk2dSpriteCollectionData { name = "decorations" };
        // At (20, 20) the mask lies outside the camera's view, about 16.7 by 10 units around the
        // origin.
        Obj("mask", 20f, 20f);
        Obj("eatSOund", 0f, 0f).AddComponent<AudioSource>();
        Sparks("sparking (1)");

        Scene4 scene = Script<Scene4>("decorate");
        scene.dialgues = dialogues;
        scene.scrollBar = scrollBar;
        scene.bakingBg = Obj("bakingBg", 0f, 0f);
        scene.sideorder = Obj("sideorder", 0f, 0f);
        scene.sideorderBtn = Button("sideorderBtn", 0f, -4f);
        scene.fbbtn = Button("fbbtn", 6f, 4f);
        scene.replaybtn = Button("replaybtn", 4f, 4f);
        scene.screenshotBtn = Button("screenshotBtn", 2f, 4f);
        scene.finalSceneEatBtn = Button("eat", 0f, -4f);
        // The end-screen objects start inactive once their fields are filled.
        foreach (GameObject go in new GameObject[] { scene.bakingBg, scene.sideorder, scene.sideorderBtn, scene.fbbtn, scene.replaybtn, scene.screenshotBtn, scene.finalSceneEatBtn })
        {
            go.SetActive(false);
        }
    }

    static void Dough()
    {
        MakeCamera();
        Sprite("Tool", 3f, 0f);
        Button("next", 6f, -4f);
        Button("back", -6f, -4f);
        Script<doughMaking>("dough");
    }
}
