// The start: plays the host's part. It boots the game's stand-in, loads the plugin as BepInEx does, then reads
// stdin a line at a time, running frames between lines: "/" presses the slash key, "click <object name>" clicks
// that object, and any other line is typed into the console with Enter, once the console takes typing.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using DiskCardGame;
using UnityEngine;

GameScenes.Boot();
Type plugin = typeof(fenbevan.Plugin).Assembly.GetTypes().First(t => t.GetCustomAttribute<BepInPlugin>() != null);
new GameObject("BepInEx_Manager").AddComponent(plugin);

for (string line; !Application.QuitRequested && (line = Console.ReadLine()) != null;)
{
    if (line == "/")
    {
        Input.ReleaseKey(KeyCode.Slash);
    }
    else if (line.StartsWith("click "))
    {
        GameObject target = GameObject.Find(line.Substring("click ".Length));
        if (target) Input.Click(target.transform.position);
        else Console.WriteLine("nothing is named " + line.Substring("click ".Length));
    }
    else
    {
        RunUntil(TakesTyping, 30);
        Input.Type(line + "\n");
    }
    RunUntil(() => false, 2);
}
RunUntil(() => !EngineLoop.CoroutinesRunning, 60);

static bool TakesTyping()
{
    KeyboardInputHandler keyboard = UnityEngine.Object.FindObjectOfType<KeyboardInputHandler>();
    return keyboard && keyboard.enabled && keyboard.gameObject.GetComponent<CommandLineInterface>().enabled;
}

// Runs frames until the condition holds, the time is up or the game quits.
static void RunUntil(Func<bool> condition, float seconds)
{
    for (float end = Time.time + seconds; !Application.QuitRequested && !condition() && Time.time < end;)
    {
        EngineLoop.Frame();
    }
}
