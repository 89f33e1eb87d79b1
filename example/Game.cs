// The game's start: builds each scene's objects, as the scene files would,
// and plays them through the Unity stand-in, one line of standard input a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Click reads a word's position here plus one as the level it opens, so EasyLevel needs button
    /// 1 and HardLevel needs button 3; any other word gives 0, which skips the lock check.
    /// </summary>
    static readonly string[] LevelButtons = { "EasyLevel", "NormalLevel", "HardLevel" };
    /// <summary>
    /// Only public instance methods that a script class declares itself, so inherited ones such as
    /// ToString or GetType are never taken as button clicks.
    /// </summary>
    const BindingFlags Own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    static Game() //scenes in build order
    {
        // Player.Frame loads a scene by its place in this list, so Menu is 0, Easy 1, Normal 2 and
        // Hard 3, the same numbers Click uses for the level buttons.
        Player.Register("Menu", Menu);
        Player.Register("Easy", () => Level(1));
        Player.Register("Normal", () => Level(2));
        Player.Register("Hard", () => Level(3));
    }

    public static void Main()
    {
        Start();
        Console.WriteLine(Status(""));
        string line;
        while (Player.Running && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    // start afresh at the main menu
    public static void Start()
    {
        Player.Reset();
        // Reset only queues scene 0. This frame builds the menu and runs its scripts' Start, so a
        // status taken right after shows the menu.
        Player.Frame();
    }

    static GameObject Hidden(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static void Menu()
    {
        var menu = new GameObject("MainMenu");
        menu.AddComponent<MainMenu>().Authors = Hidden("Authors");
        // The button order must match LevelButtons, since Click checks buttons[level - 1] for the
        // level a word opens.
        menu.AddComponent<LevelManager>().buttons = new[] {
            new GameObject("Easy").AddComponent<Button>(),
            new GameObject("Normal").AddComponent<Button>(),
            new GameObject("Hard").AddComponent<Button>() };
    }

    // numbers the scene would hold, quicker as the level rises
    static void Level(int level)
    {
        var game = new GameObject("Game");
        var arrows = game.AddComponent<Arrows>();
        var ui = game.AddComponent<GameUIManager>();
        game.AddComponent<GoToNextLevel>().cs = arrows;
        var botObject = new GameObject("Bot");
        var bot = botObject.AddComponent<BotController>();
        bot.anim = botObject.AddComponent<Animator>();
        bot.cs = arrows;
        bot.Level_Time = 30;
        arrows.cs = bot;
        arrows.anim = new GameObject("Player").AddComponent<Animator>();
        arrows.SpO2_Level = new GameObject("Slider").AddComponent<Slider>();
        arrows.Arrow = new[] { Hidden("UpArrow"), Hidden("DownArrow"), Hidden("LeftArrow"), Hidden("RightArrow") };
        arrows.Bg = new[] { Hidden("Bg1"), Hidden("Bg2"), Hidden("Bg3") };
        arrows.LoosePanel = Hidden("LoosePanel");
        arrows.WinPanel = Hidden("WinPanel");
        ui.PausePanel = Hidden("PausePanel");
        ui.HowToPlayPanel = Hidden("HowToPlayPanel");
        // Easy gives Spawn_Time 2.0 s, damage 10 and CurrSpeedUp 0.1; Normal gives 1.6, 15 and
        // 0.2; Hard gives 1.2, 20 and 0.3.
        arrows.Spawn_Time = 2.4f - 0.4f * level;
        arrows.TimeToDestroy = arrows.Spawn_Time;
        arrows.MinSpawnTime = 0.5f;
        arrows.TTITSOAD = 1;
        arrows.TimeToSpeedUp = 5;
        arrows.CurrSpeedUp = 0.1f * level;
        arrows.SpeedUp = arrows.CurrSpeedUp;
        arrows.SpO2 = 50;
        arrows.MaxSpO2 = 100;
        arrows.damage = 5 + 5 * level;
        arrows.threatment = 5;
    }

    // one line: key names and button clicks for one frame, or a number of idle frames
    public static string Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A lone number plays that many frames with no keys, so "50" is five seconds at 0.1 s a
        // frame; "0" plays none and only reports.
        if (words.Length == 1 && int.TryParse(words[0], out int frames))
        {
            for (int i = 0; i < frames; i++) Player.Frame();
            return Status("");
        }
        var keys = new List<KeyCode>();
        string unknown = "";
        for (int i = 0; i < words.Length; i++)
        {
            if (Enum.IsDefined(typeof(KeyCode), words[i])) keys.Add(Enum.Parse<KeyCode>(words[i]));
            else
            {
                // Click may take the following word as its argument, so "loadLevel 3" uses two
                // words and the loop skips the number.
                int used = Click(words[i], i + 1 < words.Length ? words[i + 1] : null);
                if (used == 0) unknown += " " + words[i];
                else i += used - 1;
            }
        }
        // Clicks run before the frame, so a scene load they ask for is built at the start of this
        // frame; once Quit has run, no frame is played.
        if (!Player.Running) return "The game quit.";
        Player.Frame(keys.ToArray());
        return Status(unknown);
    }

    // clicks the button wired to a script's public method, gives the words used (0: unknown);
    // a locked level button does nothing
    static int Click(string word, string next)
    {
        // Looks only at components whose class is in the game's assembly, so Button and Animator
        // are skipped; the first such script in object order that declares the method wins.
        var (script, method) = Player.Components.Where(c => c.GetType().Assembly == typeof(Arrows).Assembly)
            .Select(c => (c, method: c.GetType().GetMethod(word, Own))).FirstOrDefault(s => s.method != null);
        if (method == null) return 0;
        var args = new object[method.GetParameters().Length];
        // A one-parameter method needs an integer as the next word; without one the word counts as
        // unknown and nothing is called.
        if (args.Length == 1)
        {
            if (!int.TryParse(next, out int number)) return 0;
            args[0] = number;
        }
        // "loadLevel 2" gives 2 from its argument, "HardLevel" gives 3 and "Pause" gives 0.
        int level = word == "loadLevel" ? (int)args[0] : Array.IndexOf(LevelButtons, word) + 1;
        var menu = Player.Find<LevelManager>();
        // Calls the method outside the menu, for words that open no level, or when the level's
        // button is interactable; a level past the buttons, such as loadLevel 4, calls nothing but
        // its words still count as used.
        if (menu == null || level < 1 || level <= menu.buttons.Length && menu.buttons[level - 1].interactable) method.Invoke(script, args);
        return 1 + args.Length;
    }

    static string Names(IEnumerable<string> names) { return string.Concat(names.Select(n => " " + n)); }

    // the scene's name, its shown objects, SpO2, the bot's time, the triggers of this frame, the open levels
    static string Status(string unknown)
    {
        // Lists only active objects with no components, which are the Hidden panels, arrows and
        // backgrounds once shown; objects holding scripts, such as Game or Bot, never appear.
        var status = SceneManager.GetActiveScene().name + ":" + Names(Player.Objects.Where(o => o.activeSelf && o.components.Count == 0).Select(o => o.name));
        var arrows = Player.Find<Arrows>();
        if (arrows != null)
        {
            // Level builds Arrows and BotController together, so a BotController exists whenever
            // Arrows does; triggers read as object.trigger, such as Player.Damage.
            status += $" | SpO2 {arrows.SpO2_Level.value} | bot {Player.Find<BotController>().Left_Time:0.0} | triggers:"
                + Names(Player.Components.OfType<Animator>().SelectMany(a => a.triggers.Select(t => a.gameObject.name + "." + t)));
        }
        var menu = Player.Find<LevelManager>();
        if (menu != null) status += " | open:" + Names(menu.buttons.Where(b => b.interactable).Select(b => b.gameObject.name));
        if (unknown != "") status += " | unknown:" + unknown;
        return status;
    }
}
