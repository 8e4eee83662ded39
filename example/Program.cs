/*
 * Drives the scene from the console: Main loads "All Models 2" through Start, prints the status,
 * then hands each typed line to Play until input ends or Play returns false. Play treats a line
 * either as a pause-menu command, passed to Menu, or as an optional frame count followed by keys
 * and a look delta. It replaces InputSystem.state with those values and steps the engine that many
 * frames, stopping once Application.quitRequested is set, then prints Status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;

// Does the host's part: builds "All Models 2" and runs frames from typed lines (see README.md).
public static class Example
{
    /// <summary>
    /// Each word maps to a binding path that PlayerControls listens on; a held key is written as
    /// (1, 0).
    /// </summary>
    static readonly Dictionary<string, string> Keys = new Dictionary<string, string>
    {
        ["w"] = "<Keyboard>/w", ["a"] = "<Keyboard>/a", ["s"] = "<Keyboard>/s", ["d"] = "<Keyboard>/d",
        ["space"] = "<Keyboard>/space", ["shift"] = "<Keyboard>/leftShift", ["q"] = "<Keyboard>/q",
        ["esc"] = "<Keyboard>/escape", ["lmb"] = "<Mouse>/leftButton", ["rmb"] = "<Mouse>/rightButton",
    };

    public static void Start()
    {
        Engine.Reset();
        AllModels2.Register();
        Engine.Load(AllModels2.Name);
    }

    // One typed line; false once the run has ended.
    public static bool Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && Menu(words)) return !Application.quitRequested;
        int frames = 1, i = 0;
        // TryParse sets frames to 0 when it fails, hence the reset: "30 w shift" runs 30 frames,
        // while "w" runs 1.
        if (words.Length > 0 && int.TryParse(words[0], out frames)) i = 1;
        else frames = 1;
        var held = new Dictionary<string, Vector2>();
        for (; i < words.Length; i++)
        {
            if (Keys.TryGetValue(words[i], out var path)) held[path] = new Vector2(1, 0);
            else if (words[i] == "look" && i + 2 < words.Length && Number(words[i + 1], out var x) && Number(words[i + 2], out var y))
            {
                // For example, "look 5 -2" sets the mouse delta to (5, -2) and consumes both
                // numbers; "look" without two numbers falls through to the unknown-word case.
                held["<Mouse>/delta"] = new Vector2(x, y);
                i += 2;
            }
            else
            {
                // An unknown word drops the whole line: no input changes, no frame runs, and the
                // run goes on.
                Console.WriteLine($"Unknown word '{words[i]}': line skipped");
                return true;
            }
        }
        // Clearing first releases every key not named on this line, and the same input then holds
        // for all of the line's frames.
        InputSystem.state.Clear();
        foreach (var h in held) InputSystem.state[h.Key] = h.Value;
        for (int f = 0; f < frames && !Application.quitRequested; f++) Engine.Step();
        Console.WriteLine(Status());
        return !Application.quitRequested;
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" reads the same in every locale.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    // The pause menu's buttons and sliders, as those controls call them; a frame follows.
    static bool Menu(string[] words)
    {
        float value = 0;
        // A value is taken only when the line has exactly two words.
        bool valued = words.Length == 2 && Number(words[1], out value);
        var menu = AllModels2.Menu;
        if (words.Length == 1 && words[0] == "resume") menu.Resume();
        else if (words.Length == 1 && words[0] == "quit") menu.QuitGame();
        else if (words.Length == 1 && words[0] == "reset") menu.ResetScene();
        else if (valued && words[0] == "fov") menu.SetCameraFOV(value);
        else if (valued && words[0] == "sensitivity") menu.SetCameraSensitivity(value);
        else return false;
        // The empty line runs one frame with nothing held and prints the status; it cannot
        // re-enter Menu, since it has no words.
        Play("");
        return true;
    }

    public static string Status()
    {
        var player = AllModels2.Player;
        // On the stub Animator, currentState is the last name given to CrossFade.
        var anim = player.GetComponent<Animator>().currentState;
        var weapon = player.GetComponent<WeaponController>();
        var quest = AllModels2.QuestWaypoint.transform.position;
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} pos={1} state={2} weapon={3} anim={4} left={5} door={6:0.00} quest=({7:0}, {8:0}) paused={9}",
            Time.time, player.transform.position, player.GetComponent<PlayerController>().PlayerState, weapon.WeaponState,
            anim, weapon.LeftActive, AllModels2.Door.transform.position.y, quest.x, quest.y, PauseMenu.GamePaused);
    }

    static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null && Play(line)) { }
    }
}
