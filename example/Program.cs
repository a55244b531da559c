// The engine host: starts the engine stand-in, loads the scene and plays it from typed commands.
using System;
using System.Globalization;
using UnityEngine;

GameScene scene = null;
Engine.Start(() => scene = GameScene.Load());
Engine.Frame(1f / 60f);
Console.WriteLine(scene.Describe());

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (p.Length == 0)
    {
        continue;
    }
    Console.WriteLine("> " + line.Trim());
    string note = null;
    bool frame = true;
    float x, y;
    NumberStyles n = NumberStyles.Float;
    CultureInfo c = CultureInfo.InvariantCulture;
    if (p[0] == "tap" && p.Length == 2)
    {
        note = scene.Tap(p[1]);
    }
    else if (p[0] == "touch" && p.Length == 3 && float.TryParse(p[1], n, c, out x) && float.TryParse(p[2], n, c, out y))
    {
        note = scene.Touch(x, y);
    }
    else if (p[0] == "release" && p.Length == 1)
    {
        scene.Release();
    }
    else if (p[0] == "contact" && p.Length == 3)
    {
        note = scene.Contact(p[1], p[2]);
    }
    else if (p[0] == "wait" && p.Length == 2 && float.TryParse(p[1], n, c, out x) && x >= 0f)
    {
        scene.Wait(x);
        frame = false;
    }
    else if (p[0] == "show" && p.Length == 1)
    {
        frame = false;
    }
    else
    {
        Console.WriteLine("unknown command; use: tap NAME | touch X Y | release | contact A B | wait SECONDS | show");
        continue;
    }
    if (note != null)
    {
        Console.WriteLine(note);
    }
    if (frame)
    {
        Engine.Frame(1f / 60f);
    }
    Console.WriteLine(scene.Describe());
}
