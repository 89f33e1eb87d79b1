// One short test a job, played through the example's scenes as the program plays them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from Game.Start at the menu
    /// with no saved prefs; Player is static, which is why tests run one at a time.
    /// </summary>
    public GameTests() { Game.Start(); }

    static Arrows Level => Player.Find<Arrows>();
    static GameUIManager UI => Player.Find<GameUIManager>();
    static GameObject Shown => Level.Arrow.FirstOrDefault(a => a.activeSelf);
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Holds only the triggers set in the last frame, since Player.Frame clears them each frame.
    /// </summary>
    static List<string> Triggers(string name) => Player.Objects.First(o => o.name == name).GetComponent<Animator>().triggers;

    // plays frames until done, pressing the shown arrow's key if answer; gives the frames played
    static int Until(Func<bool> done, bool answer = false)
    {
        int frames = 0;
        for (; !done(); frames++)
        {
            // Fails after 1000 frames, which is 100 s of game time at 0.1 s a frame.
            Assert.True(frames < 1000);
            // Arrow objects carry their key's name, so the name works as a key press; an empty
            // line plays one frame with no keys.
            Game.Play(answer && Shown != null ? Shown.name : "");
        }
        return frames;
    }

    [Fact]
    public void AuthorsPanelOpensAndCloses()
    {
        var authors = Player.Find<MainMenu>().Authors;
        Assert.False(authors.activeSelf);
        Game.Play("OpenAuthors");
        Assert.True(authors.activeSelf);
        Game.Play("CloseAuthors");
        Assert.False(authors.activeSelf);
    }

    [Fact]
    public void OnlyUnlockedLevelsOpen()
    {
        Assert.Equal(new[] { true, false, false }, Player.Find<LevelManager>().buttons.Select(b => b.interactable));
        // Normal and Hard are locked, so these two clicks leave scene 0, while loadLevel 1 opens
        // Easy.
        Game.Play("NormalLevel");
        Game.Play("loadLevel 3");
        Assert.Equal(0, Scene);
        Game.Play("loadLevel 1");
        Assert.Equal(1, Scene);
        Game.Play("MainMenu");
        Game.Play("EasyLevel");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void ArrowKeysTreatOrDamage()
    {
        Game.Play("EasyLevel");
        // One below the maximum, so the first treatment is capped: 99 + 5 gives 100.
        Level.SpO2 = Level.MaxSpO2 - 1;
        for (int i = 0; i < 4; i++) // arrow objects are named after their keys
        {
            var arrow = Level.Arrow[i];
            int spo2 = Math.Min(Level.SpO2 + Level.threatment, Level.MaxSpO2);
            arrow.SetActive(true);
            Game.Play(arrow.name);
            Assert.False(arrow.activeSelf);
            Assert.Equal(spo2, Level.SpO2);
            arrow.SetActive(true);
            // The next arrow's key is a wrong press, wrapping from Right to Up when i is 3.
            Game.Play(Level.Arrow[(i + 1) % 4].name);
            Assert.False(arrow.activeSelf);
            Assert.Equal(spo2 - Level.damage, Level.SpO2);
            Assert.Contains("Damage", Triggers("Player"));
        }
        // At 0.01 s a frame, FixedUpdate runs every other frame, so the two rounds below press on
        // frames with and without one.
        Player.Step = Player.FixedStep / 2; // frames quicker than FixedUpdate: no press is lost
        for (int i = 0; i < 2; i++)
        {
            Level.SpO2 = 50;
            Level.Arrow[0].SetActive(true);
            Game.Play("UpArrow");
            Assert.False(Level.Arrow[0].activeSelf);
            Assert.Equal(50 + Level.threatment, Level.SpO2);
        }
    }

    [Fact]
    public void MissedArrowIsTakenAwayThenNextWaitsTTITSOAD()
    {
        Game.Play("EasyLevel");
        int spo2 = Level.SpO2;
        Until(() => Shown != null);
        // Easy's Spawn_Time of 2.0 s is 20 frames of 0.1 s, one more or less depending on where
        // the steps fall.
        Assert.InRange(Until(() => Shown == null), 19, 21); // Spawn_Time
        Assert.Equal(spo2 - Level.damage, Level.SpO2);
        Assert.Contains("Damage", Triggers("Player"));
        // TTITSOAD of 1 s is 10 frames.
        Assert.InRange(Until(() => Shown != null), 9, 11); // TTITSOAD
    }

    [Fact]
    public void SpawnTimeSpeedsUpDownToItsMinimum()
    {
        Game.Play("EasyLevel");
        // A level scene has no LevelManager, so this loads Hard from Easy with no lock check;
        // Level builds Hard with Spawn_Time 1.2 s and CurrSpeedUp 0.3.
        Game.Play("HardLevel");
        float start = Level.Spawn_Time;
        // TimeToSpeedUp of 5 s is 50 frames; the next line checks 1.2 - 0.3 = 0.9 to three
        // decimals.
        Assert.InRange(Until(() => Level.Spawn_Time < start, true), 48, 51); // TimeToSpeedUp
        Assert.Equal(start - Level.CurrSpeedUp, Level.Spawn_Time, 3);
        Until(() => Level.Spawn_Time <= Level.MinSpawnTime, true);
        // One more frame after reaching the minimum must leave Spawn_Time at the minimum, not
        // below it.
        Game.Play("");
        Assert.Equal(Level.MinSpawnTime, Level.Spawn_Time);
    }

    [Fact]
    public void LosingShowsLoosePanelAndRestartReloads()
    {
        Game.Play("EasyLevel");
        var level = Level;
        Game.Play("Restart");
        // Restart before the loss keeps the same level object; after the loss it rebuilds the
        // level.
        Assert.Same(level, Level);
        Until(() => Level.LoosePanel.activeSelf);
        Until(() => Player.Find<BotController>().WinTime, true); // any arrow shown after the loss is pressed
        Game.Play("");
        Assert.Null(Shown);
        Assert.True(Level.LoosePanel.activeSelf);
        Assert.False(Level.WinPanel.activeSelf);
        // The loss unlocks nothing, so "levels" stays at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("levels"));
        Assert.Contains("PlayerLoose", Triggers("Player"));
        Assert.Contains("BotWin", Triggers("Bot"));
        Game.Play("Restart");
        Assert.NotSame(level, Level);
        Assert.False(Level.LoosePanel.activeSelf);
        level = Level;
        Game.Play("R");
        // R asks for the reload during this frame's Update, and Player.Frame builds the scene only
        // at the start of the next frame, hence the empty line.
        Game.Play("");
        Assert.NotSame(level, Level);
    }

    [Fact]
    public void OutlastingTheBotWinsAndUnlocksTheNextLevel()
    {
        Game.Play("EasyLevel");
        Until(() => Level.WinPanel.activeSelf, true);
        // Forty frames, 4 s in all, with Shown checked before each one.
        for (int i = 0; i < 40; i++, Game.Play("")) Assert.Null(Shown); // no arrow comes after the win
        Assert.Contains("PlayerWin", Triggers("Player"));
        Assert.Contains("BotLoose", Triggers("Bot"));
        Game.Play("MainMenu");
        Assert.Equal(new[] { true, true, false }, Player.Find<LevelManager>().buttons.Select(b => b.interactable));
        Game.Play("NormalLevel");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void PauseStopsTheLevelAndSwapsWithTheTutorial()
    {
        Game.Play("EasyLevel");
        Until(() => Shown != null);
        var arrow = Shown;
        var bot = Player.Find<BotController>();
        float left = bot.Left_Time;
        int spo2 = Level.SpO2;
        Game.Play("Pause");
        // Fifty idle frames, 5 s, and then a press of the shown arrow, all while paused.
        Game.Play("50");
        Game.Play(arrow.name);
        Assert.Equal(left, bot.Left_Time);
        Assert.True(arrow.activeSelf);
        Assert.Equal(spo2, Level.SpO2);
        Game.Play("OpenTutorial");
        Assert.True(UI.HowToPlayPanel.activeSelf);
        Assert.False(UI.PausePanel.activeSelf);
        Game.Play("CloseTutorial");
        Assert.False(UI.HowToPlayPanel.activeSelf);
        Assert.True(UI.PausePanel.activeSelf);
        Game.Play("Continue");
        Assert.False(UI.PausePanel.activeSelf);
        Assert.True(bot.Left_Time < left);
    }

    [Fact]
    public void LevelButtonsLoadTheirScenesUnpaused()
    {
        Game.Play("EasyLevel");
        // Each button is clicked while paused and must still load its scene with timeScale back at
        // 1.
        foreach (var (button, scene) in new[] { ("NormalLevel", 2), ("HardLevel", 3), ("MainMenu", 0) })
        {
            Game.Play("Pause");
            Game.Play(button);
            Assert.Equal(scene, Scene);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // Quit is clicked on the menu, so Play skips the frame and Main's loop would stop.
        Game.Play("Quit");
        Assert.False(Player.Running);
    }
}
