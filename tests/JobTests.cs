/*
 * Drives the game through its command interpreter one scene at a time and checks each
 * player-facing job by what the game printed and by the transforms, sprites and components of
 * named objects afterwards. Every test inherits from Session a cleared engine, its own data folder
 * and flavour 1, so Preferences or a different flavour must be set before the load that reads
 * them. Timings come from wait commands, and several tests bracket a timed event between two
 * waits: it must be absent after the first and present after the second. Decorate() is the shared
 * shortcut that opens the decorating level, picks one topping and presses next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played from the start.
/// </summary>
public class JobTests : Session
{
    [Fact]
    public void TitleOpens()
    {
        // After 1.5 s on the title level, the camera, the play button and the closed rate popup (x
        // scale 0) must be at rest, compared to three decimals, and all three ad calls must have
        // been printed.
        string log = Run("load 0", "wait 1.5");
        Assert.Equal(6.42f, Find("tk2dCamera").transform.position.x, 3);
        Assert.Equal(-0.978539f, Find("playbtn").transform.position.y, 3);
        Assert.Equal(0f, Find("Rateus").transform.localScale.x);
        Assert.Contains("ads: initialised", log);
        Assert.Contains("ads: banner shown", log);
        Assert.Contains("ads: interstitial asked for", log);
    }

    [Fact]
    public void PlayDropsTheLogoThenLoadsTheFlavourChoice()
    {
        Run("load 0", "wait 1.5");
        // The press must play the game sound, ask for an interstitial, remove the play button and
        // leave the spark at y -6.83 within 1 s.
        string log = Run("click playbtn PlayPressed 1", "wait 1");
        Assert.Contains("sound: game", log);
        Assert.Contains("ads: interstitial asked for", log);
        Assert.Null(Find("playbtn"));
        Assert.Equal(-6.83f, Find("spark").transform.position.y, 2);
        // The click's own output is prepended, so the load message must be absent for 1 + 2.8 =
        // 3.8 s after the press and appear within the next 0.3 s, i.e. between 3.8 and 4.1 s.
        Assert.DoesNotContain("level 1 loaded", log + Run("wait 2.8"));
        Assert.Contains("level 1 loaded", Run("wait 0.3"));
    }

    [Fact]
    public void MoreFunAndLikeUsOpenTheirPages()
    {
        Run("load 0");
        // No wait follows these clicks, so each link must be opened during the click itself.
        Assert.Contains("open url: https://play.google.com/store/apps/developer?id=ObraLio", Run("click moreFun moreFunPressed"));
        Assert.Contains("open url: https://www.facebook.com/obraLio007/?fref=ts", Run("click likeus likeusBtn"));
    }

    [Fact]
    public void HouseAdOpensItsLinkAndClosesThePopup()
    {
        Run("load 0", "wait 0.5");
        // Single throws unless exactly one of the three house ads exists after 0.5 s.
        string shown = new[] { "ad1", "ad2", "ad3" }.Single(ad => Find(ad) != null);
        // The popup is forced open at scale 1 so the click can be seen closing it back to 0.
        Find("Rateus").transform.localScale = new Vector3(1f, 1f, 1f);
        // The expected link ends in the shown ad's own object name.
        Assert.Contains("open url: https://example.com/" + shown, Run("click " + shown + " gotoAdPage", "wait 0.5"));
        Assert.Equal(0f, Find("Rateus").transform.localScale.x);
    }

    [Fact]
    public void MixingTakesTheItemsInOrderThenShowsNext()
    {
        // Flavour 2 is set before the load so the mixing level starts with it; after 0.2 s next is
        // hidden, Item0 pulses above scale 1 and Item6's sprite carries the flavour number.
        Run("flavour 2", "load 2", "wait 0.2");
        Assert.False(Find("next").GetComponent<MeshRenderer>().enabled);
        Assert.True(Find("Item0").transform.localScale.x > 1f);
        Assert.Equal("btnSelect2", Find("Item6").GetComponent<tk2dSprite>().spriteName);
        // Dragging Item1 before Item0 must leave it at x 4 instead of in the bowl.
        Run("drag Item1 bowl");
        Assert.Equal(4f, Find("Item1").transform.position.x);
        // Item i becomes bowlItem i with sorting order 10 + i (Item3 gives 13) and plays the
        // sparkle sound. Only Item5 starts the strawberry clip for flavour 2, and next becomes
        // enabled only after Item6, the seventh item.
        for (int i = 0; i < 7; i++)
        {
            string log = Run("drag Item" + i + " bowl", "wait 2.2");
            Assert.Equal(10 + i, Find("bowlItem" + i).GetComponent<MeshRenderer>().sortingOrder);
            Assert.Contains("sound: SPARKLE (2)", log);
            Assert.Equal(i == 5, log.Contains("plays strawberry"));
            Assert.Equal(i == 6, Find("next").GetComponent<tk2dButton>().enabled);
        }
        Assert.Contains("level 3 loaded", Run("click next nextBtn"));
        // Mixing is reloaded first, so back is checked from a fresh level.
        Assert.Contains("level 1 loaded", Run("load 2", "click back backBtn"));
    }

    [Fact]
    public void DoughPulsesTheToolAndGoesBack()
    {
        // The dough level is loaded by name and must ask for an interstitial as it opens.
        string log = Run("load dough", "wait 0.2");
        Assert.False(Find("next").GetComponent<tk2dButton>().enabled);
        Assert.True(Find("Tool").transform.localScale.x > 1f);
        Assert.Contains("ads: interstitial asked for", log);
        Assert.Contains("level 1 loaded", Run("click back backBtn"));
    }

    [Fact]
    public void OvenBakesTheCupThenShowsNext()
    {
        // Flavour 4 is set before the load, so the baking clip is expected to be named bake4.
        Run("flavour 4", "load 3", "wait 0.2");
        Assert.True(Find("cup").transform.localScale.x > 1f);
        // Within 3.1 s of the drop, the lid must be closed at y scale 1 and next still hidden.
        // After 4 s more, baking is over: the animator is on bake4, next is enabled, the lid is
        // back at y -0.59 and one sparking burst has been printed.
        Run("drag cup Oven", "wait 3.1");
        Assert.Equal(1f, Find("Lid").transform.localScale.y, 2);
        Assert.False(Find("bakenext").GetComponent<MeshRenderer>().enabled);
        string log = Run("wait 4");
        Assert.Equal("bake4", Find("bakingItem1").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        Assert.True(Find("bakenext").GetComponent<tk2dButton>().enabled);
        Assert.Equal(-0.59f, Find("Lid").transform.localScale.y, 2);
        Assert.Contains("particles: sparking (1)", log);
        Assert.Contains("level 4 loaded", Run("click bakenext nextBtn"));
        // The oven level is reloaded, so its back button is tested on its own.
        Assert.Contains("level 2 loaded", Run("load 3", "click bakeback backBtn"));
    }

    [Fact]
    public void DecoratingSetsEachChoiceThenFinishes()
    {
        // Unlock starts at 1 so that finishing can be seen raising it to 2.
        Preferences.Instance.LevelUnlock = 1;
        Run("load 4", "click cupBtn btnSelection 1", "click cupItem2 onItemsPress 2", "click creamBtn btnSelection 2", "click creamItem3 onItemsPress 3");
        // These clicks must leave a frame dumps folder in the session's data path.
        Assert.True(Directory.Exists(Path.Combine(data, "frame dumps")));
        // Each item press sets its menu's layer to the menu name plus the item number (cup2,
        // cream3), and the cream becomes fully opaque.
        Assert.Equal("cup2", Find("CupCover").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("cream3", Find("cream").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal(1f, Find("cream").GetComponent<tk2dSprite>().color.a);
        Run("click fruitBtn btnSelection 3", "click fruitItem1 onItemsPress 1", "click toppingsBtn btnSelection 4", "click toppingsItem2 onItemsPress 2");
        // Fruit and toppings go to custom1 and custom2, and these pieces gain a Drag component so
        // they can be moved.
        Assert.Equal("fruit1", Find("custom1").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("toppings2", Find("custom2").GetComponent<tk2dSprite>().spriteName);
        Assert.NotNull(Find("custom2").GetComponent<Drag>());
        Assert.True(Find("next").GetComponent<MeshRenderer>().enabled);
        // The cross must remove the toppings dialogue object.
        Run("click cross crossBtn");
        Assert.Null(Find("toppingsDialogue"));
        // Finishing raises the unlock level by one, takes Drag off the placed pieces and must show
        // the four end buttons.
        Run("click next nextBtn");
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        Assert.Null(Find("custom1").GetComponent<Drag>());
        Assert.All(new[] { "fbbtn", "replaybtn", "screenshotBtn", "eat" }, button => Assert.NotNull(Find(button)));
        Assert.Contains("level 1 loaded", Run("click replaybtn replayBtnPressed"));
        // Decorating is reloaded, so prev is tested from a fresh level.
        Assert.Contains("level 3 loaded", Run("load 4", "click prev backBtn"));
    }

    [Fact]
    public void EatingLeavesABiteAtEachTap()
    {
        Decorate();
        // The wait of 1 s after eat lets the eating view settle before the taps.
        Run("click eat eatBtn", "wait 1");
        string log = Run("tap Cupcake", "tap Cupcake");
        // Splitting the output into lines and using Single requires exactly one eat-sound line for
        // two taps, while both taps must leave a bite.
        Assert.Single(log.Split('\n'), line => line == "sound: eatSOund");
        GameObject[] bites = Engine.All().Where(go => go.name == "mask(Clone)").ToArray();
        Assert.Equal(2, bites.Length);
        // The first bite must sit at the x centre of the cupcake's collider, to two decimals.
        Assert.Equal(Find("Cupcake").GetComponent<BoxCollider>().bounds.center.x, bites[0].transform.position.x, 2);
    }

    [Fact]
    public void ScreenshotSavesThePictureThenOpensTheFolder()
    {
        Decorate();
        string log = Run("click screenshotBtn screenshot");
        // Under Session's defaults the picture must be saved as cupcake1.png in the data path,
        // with the activity indicator shown around the save.
        Assert.True(File.Exists(Path.Combine(data, "cupcake1.png")));
        Assert.Contains("activity indicator started", log);
        Assert.Contains("activity indicator stopped", log);
        // The folder must not open within 1.8 s of the click, and must open within the next 0.3 s.
        Assert.DoesNotContain("open url: " + data, log + Run("wait 1.8"));
        Assert.Contains("open url: " + data, Run("wait 0.3"));
    }

    [Fact]
    public void FacebookShareTakesThePictureAndOpensTheSharePage()
    {
        Decorate();
        string log = Run("click fbbtn facebookshare");
        Assert.True(File.Exists(Path.Combine(data, "cupcake1.png")));
        // Sharing must write the same picture and open the share page, with the store page
        // URL-encoded as its u parameter.
        Assert.Contains("open url: https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdeveloper%3Fid%3DObraLio", log);
    }

    [Fact]
    public void PreferencesAreKeptAcrossRunsAndReset()
    {
        Preferences.Instance.Score = 7;
        Preferences.Instance.RateUs = 1;
        Preferences.Instance.LevelUnlock = 3;
        Preferences.Instance.Level = 2;
        // With another data path, PlayerPrefs must read an empty store and return the default 1.
        // Switching back must find all four saved values, so the store belongs to each data path.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(data, "other"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlock", 1));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Assert.Equal(new[] { 7, 1, 3, 2 }, new[] { "score", "rateUs", "levelUnlock", "level" }.Select(key => PlayerPrefs.GetInt(key, 0)));
        // Reset must set score and rateUs to 0 and levelUnlock and level to 1.
        Preferences.Instance.Reset();
        Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { Preferences.Instance.Score, Preferences.Instance.RateUs, Preferences.Instance.LevelUnlock, Preferences.Instance.Level });
    }

    [Fact]
    public void IdleEffectsMoveTurnAndPulse()
    {
        // After 0.6 s only directions are checked: the cloud has moved left, the balloon down, the
        // sun and tye1 have turned, and both buttons pulse above scale 1.
        Run("load 0", "wait 0.6");
        Assert.True(Find("cloud").transform.position.x < 3f);
        Assert.True(Find("balloon").transform.position.y < 2f);
        Assert.True(Find("sun").transform.eulerAngles.z > 0f);
        Assert.True(Find("tye1").transform.eulerAngles.z > 0f);
        Assert.True(Find("moreFun").transform.localScale.x > 1f);
        Assert.True(Find("likeus").transform.localScale.x > 1f);
    }

    [Fact]
    public void MusicOutlivesLevelLoads()
    {
        // The music object must survive the next level load, while the game object must not.
        Run("load 0", "load 1");
        Assert.NotNull(Find("music"));
        Assert.Null(Find("game"));
    }

    [Fact]
    public void DragFollowsThePointerAndKeepsZ()
    {
        Run("load 4", "click fruitBtn btnSelection 3", "click fruitItem1 onItemsPress 1", "drag custom1 Flavour");
        Vector3 piece = Find("custom1").transform.position;
        Assert.Equal(Find("Flavour").transform.position.x, piece.x, 3);
        Assert.Equal(Find("Flavour").transform.position.y, piece.y, 3);
        // The dragged piece must take Flavour's x and y but keep z at 10.
        Assert.Equal(10f, piece.z, 3);
    }
}
