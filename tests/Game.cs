using System;
using System.IO;
using System.Linq;
using BaPK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the levels as src/ builds them, as the console host does: touches at screen points and
/// frames, with the program's output and stored records kept apart for each test.
/// </summary>
public class Game : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    public Game()
    {
        Scenes.Register();
        Engine.prefsFile = Path.GetTempFileName();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.prefsFile);
    }

    protected static void Start(string level, int seed = 0)
    {
        UnityEngine.Random.seed = seed;
        Engine.Start(level);
        Engine.Run(0.1f);
    }

    protected static void Tap(string name)
    {
        PKButton button = UnityEngine.Object.FindObjectsOfType<PKButton>().First(b => b.gameObject.name == name);
        Engine.Touch(Camera.main.WorldToScreenPoint(button.transform.position), Vector3.zero);
    }

    protected static void Swipe(float dx, float dy)
    {
        Engine.Touch(new Vector3(Screen.width / 2f, Screen.height / 2f), new Vector3(dx, dy));
    }

    /// <summary>
    /// Swipes 200 pixels each way named, a second apart.
    /// </summary>
    protected static void Swipes(string ways)
    {
        foreach (string way in ways.Split(' '))
        {
            Swipe(way == "left" ? -200 : way == "right" ? 200 : 0, way == "up" ? 200 : way == "down" ? -200 : 0);
            Engine.Run(1);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<TextMesh>().text;
    }

    protected static Vector3 PlayerAt
    {
        get { return Find("Player").transform.position; }
    }

    protected bool Died
    {
        get { return output.ToString().Contains("Death"); }
    }
}
