// The console host: does the Unity player's part for the game in src/. It registers the levels,
// loads MainMenu, runs frames and turns the commands typed on standard input into touches.
using System;
using System.Linq;
using UnityEngine;
using BaPK;

// Levels must be registered before Start, which looks up MainMenu by name when its first frame
// ends.
Scenes.Register();
Engine.Start("MainMenu");
// 0.1 seconds is 6 frames of 1/60 second, which lets the menu's objects wake and start before the
// first command.
Engine.Run(0.1f);
// The centre of the 768 by 1280 screen, (384, 640), is where every swipe starts.
Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
string[] ways = { "up", "down", "left", "right" };
Vector3[] moves = { new Vector3(0, 200), new Vector3(0, -200), new Vector3(-200, 0), new Vector3(200, 0) };
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // arg is set only for exactly two words, so a bare "tap" or one with extra words ends in the
    // usage line.
    string command = words.Length > 0 ? words[0] : "", arg = words.Length == 2 ? words[1] : null;
    // Only active objects are searched, so buttons on an inactive layer can never be tapped.
    PKButton button = UnityEngine.Object.FindObjectsOfType<PKButton>().FirstOrDefault(b => b.gameObject.name == arg);
    int way = Array.IndexOf(ways, arg);
    float seconds;
    if (command == "tap" && button != null)
        Engine.Touch(Camera.main.WorldToScreenPoint(button.transform.position), Vector3.zero);
    else if (command == "swipe" && way >= 0)
        Engine.Touch(centre, moves[way]);
    else if (command == "wait" && float.TryParse(arg, out seconds))
        Engine.Run(seconds);
    else if (command == "show" && arg == null)
    {
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        Console.WriteLine("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<PKButton>().Select(b => b.gameObject.name)));
        GameObject player = GameObject.Find("Player");
        // The bool conversion is false for a player that is missing or already removed.
        if (player)
            Console.WriteLine("Player at ({0:0.00}, {1:0.00})", player.transform.position.x, player.transform.position.y);
    }
    else
        Console.WriteLine("usage: tap NAME | swipe up|down|left|right | wait SECONDS | show");
}

