/*
 * Checks the scoreboard through the same Scene calls the start uses: clicking buttons, setting
 * toggles, writing into input fields and running frames of 1/60 s. The tests then read back row
 * order, list height, banner text and alpha, firework counts and sort button states. Each test
 * builds a fresh Scene after clearing the three managers' static instance fields. Parallel runs
 * are turned off for the assembly because those statics, the pending-destroy list, the coroutine
 * list and Application.quitting are shared by every test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene that the start builds, as the start does: clicks, typing and frames.
/// </summary>
public class ScoreboardTests
{
    private readonly Scene scene;

    public ScoreboardTests()
    {
        // Without this reset, the new scene's managers would find a previous test's instance still
        // set. The last test shows that a manager in that position loses its component.
        PersonsManager.instance = null;
        SortingManager.instance = null;
        VictoryHandler.instance = null;
        scene = new Scene();
    }

    private void Add_Row(string name, string score1, string score2 = "0", string score3 = "0")
    {
        scene.Click("add");
        // This assumes add appends its row at the bottom, since rows lists them top first.
        PeepObj row = scene.rows.Last();
        row.name.text = name;
        row.score1.text = score1;
        row.score2.text = score2;
        row.score3.text = score3;
    }

    private static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Time.RunFrame(1 / 60f);
        }
    }

    private string[] Names()
    {
        return scene.rows.Select(r => r.name.text).ToArray();
    }

    [Fact]
    public void Add_MakesARowAndGrowsTheList()
    {
        scene.Click("add");
        scene.Click("add");

        Assert.Equal(2, scene.rows.Length);
        // Two rows give a height of 100, so each row adds 50. The removal test confirms this: one
        // row left gives 50.
        Assert.Equal(100, scene.persons.resizer.sizeDelta.y);
    }

    [Fact]
    public void Remove_InDangerMode_TakesTheRowAway()
    {
        Add_Row("Ann", "1");
        Add_Row("Bob", "2");
        scene.Switch("danger", true);

        Assert.True(scene.Remove(1));
        // Destroy waits for the end of a frame, so the removed row is still listed until a frame
        // runs.
        Run(1);

        Assert.Equal(new[] { "Bob" }, Names());
        Assert.Equal(50, scene.persons.resizer.sizeDelta.y);
    }

    [Fact]
    public void DangerMode_ShowsAndHidesEveryRemoveButton()
    {
        scene.Click("add");
        // Remove buttons are hidden until danger mode is on, so the click finds nothing and
        // returns false.
        Assert.False(scene.Remove(1));

        scene.Switch("danger", true);
        scene.Click("add");
        Assert.All(scene.rows, r => Assert.True(r.killButtonObject.activeInHierarchy));

        scene.Switch("danger", false);
        Assert.All(scene.rows, r => Assert.False(r.killButtonObject.activeInHierarchy));
    }

    [Fact]
    public void Sort_RelabelsHighestFirstAndShowsTheTiedWinners()
    {
        Add_Row("Ann", "7", "1", "2");
        Add_Row("Bob", "9", "3", "4");
        Add_Row("Cy", "9", "5", "6");
        Run(1);

        scene.Click("sort");

        Assert.Equal(new[] { "Bob", "Cy", "Ann" }, Names());
        // Whole rows move, so each score 2 stays with its name. The tied 9s keep their added
        // order, Bob then Cy.
        Assert.Equal(new[] { "3", "5", "1" }, scene.rows.Select(r => r.score2.text));
        Assert.Equal("Winner:\nBob & Cy", scene.victory.winnerText.text);
        Assert.All(scene.victory.particles, p => Assert.Equal(100, p.particleCount));
        Run(1);
        // The timing traced here: after 1 frame the banner is barely visible, at 111 frames the
        // background is opaque, at 151 the text is opaque, and at 351 both have faded to 0.
        Assert.InRange(scene.victory.winnerText.color.a, 0.001f, 0.1f);
        Run(110);
        Assert.Equal(1, scene.victory.winBackground.color.a);
        Run(40);
        Assert.Equal(1, scene.victory.winnerText.color.a);
        Run(200);
        Assert.Equal(0, scene.victory.winnerText.color.a);
        Assert.Equal(0, scene.victory.winBackground.color.a);
    }

    [Fact]
    public void SortByScore2And3_RelabelWithoutABanner()
    {
        Add_Row("Ann", "9", "1", "5");
        Add_Row("Bob", "1", "8", "2");
        Add_Row("Cy", "5", "4", "9");
        scene.Switch("extra", true);

        Assert.True(scene.Click("sort2"));
        // Score 2 is 8, 4 and 1, giving the highest-first order Bob, Cy, Ann. The score 1 values
        // follow their rows as 1, 5, 9.
        Assert.Equal(new[] { "Bob", "Cy", "Ann" }, Names());
        Assert.Equal(new[] { "1", "5", "9" }, scene.rows.Select(r => r.score1.text));

        Assert.True(scene.Click("sort3"));
        // Score 3 is 9, 5 and 2, giving Cy, Ann, Bob. The extra sorts leave the banner text empty.
        Assert.Equal(new[] { "Cy", "Ann", "Bob" }, Names());
        Assert.Equal("", scene.victory.winnerText.text);
    }

    [Fact]
    public void ExtraSort_HidesItsControlsUntilToggledOn()
    {
        Assert.All(scene.sorting.extraTexts, t => Assert.Equal(0, t.color.a));
        Assert.All(scene.sorting.extraImages, i => Assert.Equal(0, i.color.a));
        // Before extra mode, the score 2 button is not interactable and the score 1 button is
        // hidden, so both clicks fail.
        Assert.False(scene.Click("sort2"));
        Assert.False(scene.Click("sort1"));

        scene.Switch("extra", true);

        Assert.All(scene.sorting.extraTexts, t => Assert.Equal(1, t.color.a));
        Assert.All(scene.sorting.extraImages, i => Assert.Equal(1, i.color.a));
        Assert.True(scene.Click("sort3"));
        Assert.True(scene.Click("sort1"));
    }

    [Fact]
    public void Quit_RaisesQuitting()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;

        scene.Click("quit");
        // The handler is removed before asserting so it does not stay on the static event for
        // later tests.
        Application.quitting -= onQuit;

        Assert.True(quit);
    }

    [Fact]
    public void Sort_CountsAnEmptyOrNonNumericScoreAs0()
    {
        Add_Row("Ann", "", "1", "");
        Add_Row("Bob", "3", "x", "-1");
        Add_Row("Cy", "x", "", "2");

        scene.Click("sort");
        // Empty and "x" count as 0, so score 1 gives Bob 3, then Ann and Cy tied at 0 in the order
        // they were added.
        Assert.Equal(new[] { "Bob", "Ann", "Cy" }, Names());
        Assert.Equal("Winner:\nBob", scene.victory.winnerText.text);

        scene.Switch("extra", true);
        scene.Click("sort2");
        // Working from Bob, Ann, Cy, score 2 is 0, 1 and 0, so Ann leads and Bob stays ahead of
        // Cy.
        Assert.Equal(new[] { "Ann", "Bob", "Cy" }, Names());
        scene.Click("sort3");
        // Working from Ann, Bob, Cy, score 3 is 0, -1 and 2, so a negative score sorts below an
        // empty one.
        Assert.Equal(new[] { "Cy", "Ann", "Bob" }, Names());
    }

    [Fact]
    public void Sort_WithNoRows_ShowsNoWinner()
    {
        scene.Click("sort");

        Assert.Equal("", scene.victory.winnerText.text);
        Assert.All(scene.victory.particles, p => Assert.Equal(0, p.particleCount));
    }

    [Fact]
    public void ASecondManager_RemovesOnlyItsOwnComponent()
    {
        PersonsManager persons = new GameObject().AddComponent<PersonsManager>();
        SortingManager sorting = new GameObject().AddComponent<SortingManager>();
        VictoryHandler victory = new GameObject().AddComponent<VictoryHandler>();
        // One frame lets the pending destroys take effect before the checks.
        Run(1);

        Assert.Same(scene.persons, PersonsManager.instance);
        Assert.Same(scene.sorting, SortingManager.instance);
        Assert.Same(scene.victory, VictoryHandler.instance);
        // Each extra manager component now converts to false, while its GameObject still converts
        // to true.
        Assert.False(persons || sorting || victory);
        Assert.True(persons.gameObject && sorting.gameObject && victory.gameObject);
    }
}
