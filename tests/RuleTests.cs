/*
 * Checks the branches and refusals the jobs rest on, through the same Session commands: a flavour
 * that skips a mixing item, the cap on unlocked levels, when next and eating are allowed,
 * Preferences defaults, and the messages printed for bad commands.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: their branches and the ways a step is refused.
/// </summary>
public class RuleTests : Session
{
    [Fact]
    public void FlavourOneSkipsItemFive()
    {
        Run("flavour 1", "load 2");
        for (int i = 0; i < 5; i++)
        {
            Run("drag Item" + i + " bowl", "wait 2.2");
        }
        // With flavour 1, Item5 has no Drag after Item4, so dragging it must play nothing, and
        // Item6 still lands with sorting order 10 + 6 = 16.
        Assert.Null(Find("Item5").GetComponent<Drag>());
        Assert.NotNull(Find("Item6").GetComponent<Drag>());
        Assert.DoesNotContain("plays", Run("drag Item5 bowl", "wait 2.2"));
        Run("drag Item6 bowl", "wait 2.2");
        Assert.True(Find("next").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(16, Find("bowlItem6").GetComponent<MeshRenderer>().sortingOrder);
    }

    [Fact]
    public void UnlockLevelRisesByOneAndStopsAtFour()
    {
        // Starting from 3, one finish must raise the unlock level to 4 and a second must leave it
        // at 4.
        Preferences.Instance.LevelUnlock = 3;
        Decorate();
        Assert.Equal(4, Preferences.Instance.LevelUnlock);
        Decorate();
        Assert.Equal(4, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void DecoratingNextWaitsForAnItemAfterAMenuOpens()
    {
        Run("load 4", "click toppingsBtn btnSelection 4");
        // Opening a menu must keep next disabled until an item of that menu is pressed, even after
        // an earlier menu was completed.
        Assert.Contains("next is disabled: nothing happens", Run("click next nextBtn"));
        Run("click toppingsItem1 onItemsPress 1", "click creamBtn btnSelection 2");
        Assert.Contains("next is disabled: nothing happens", Run("click next nextBtn"));
        Assert.DoesNotContain("nothing happens", Run("click creamItem1 onItemsPress 1", "click next nextBtn"));
    }

    [Fact]
    public void EatingNeedsNextAndEat()
    {
        Run("load 4", "click toppingsBtn btnSelection 4", "click toppingsItem1 onItemsPress 1");
        // Taps before next, and taps after next without pressing eat, must give no eat sound.
        Assert.DoesNotContain("eatSOund", Run("tap Cupcake", "click next nextBtn", "wait 1", "tap Cupcake"));
        Assert.Contains("sound: eatSOund", Run("click eat eatBtn", "tap Cupcake"));
    }

    [Fact]
    public void PreferencesDefaultAndLevelReloadsWhatWasSaved()
    {
        Preferences.Instance.Reset();
        Assert.Equal(1, Preferences.Instance.Level);
        Assert.Equal(1, Preferences.Instance.LevelUnlock);
        // A value written straight to PlayerPrefs must show through Level, so Level is expected to
        // read the store on every get.
        PlayerPrefs.SetInt("level", 3);
        Assert.Equal(3, Preferences.Instance.Level);
    }

    [Fact]
    public void MistakenCommandsSaySoAndTheSessionGoesOn()
    {
        Run("load 2");
        // Each bad command must print a message rather than throw, and the session must still
        // handle the command after it.
        Assert.Contains("no object nothing in this level", Run("click nothing nextBtn"));
        Assert.Contains("next is hidden: nothing happens", Run("click next nextBtn"));
        Assert.Contains("no level 9", Run("load 9"));
        Assert.Contains("level 1 loaded", Run("click back backBtn"));
    }
}
