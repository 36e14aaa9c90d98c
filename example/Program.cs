// The start: what Unity's player does with this game. It fills the build's scenes, loads the one
// named on the command line (scene 0 without one) and then plays the device from typed commands.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        Scenes.Register();
        string scene = args.Length > 0 ? args[0] : Scenes.names[0];
        if (Array.IndexOf(Scenes.names, scene) < 0)
        {
            Console.Error.WriteLine("no scene " + scene + "; the scenes: " + string.Join(", ", Scenes.names));
            return 1;
        }
        Host.Load(scene);
        Host.Frame();
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ": type commands (tap NAME, slide NAME VALUE, axis H V, key NAME, mouse X Y [down|up], wait SECONDS, screen)");
        Host.ReadCommands(Console.In);
        return 0;
    }
}
