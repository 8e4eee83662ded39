using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's scene afresh and keeps what the console shows.
static class Game
{
    public static StringWriter Output;

    public static void Start()
    {
        PauseMenu.GamePaused = false;
        Output = new StringWriter();
        Console.SetOut(Output);
        Example.Start();
    }

    public static void Play(string line) => Example.Play(line);
    public static GameObject Player => AllModels2.Player;
    public static T Get<T>() where T : Component => Player.GetComponent<T>();
    public static Vector3 Position => Player.transform.position;

    // Walks through the left blade's pickup.
    public static void PickUpLeftBlade()
    {
        Put(0, 6);
        Play("30 w");
    }

    // From (x, z), aims straight ahead, throws the right blade and lets it land.
    public static void Throw(float x, float z)
    {
        Put(x, z);
        Play("30 lmb");
        Play("");
        Play("30");
    }

    // Puts the player on the floor at (x, z), facing +z.
    public static void Put(float x, float z)
    {
        Player.transform.position = new Vector3(x, 1, z);
        Play("5");
    }
}

static class Private
{
    public static object Get(object o, string field) =>
        o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
}
