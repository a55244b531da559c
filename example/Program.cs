// The engine host: starts the engine stand-in, loads the scene and plays it from typed commands.
using System;
using System.Globalization;
using UnityEngine;

// Defaults of 1080 by 1920 pixels, used when there are no arguments and again after a rejected
// pair.
int width = 1080, height = 1920;
NumberStyles whole = NumberStyles.None;
CultureInfo inv = CultureInfo.InvariantCulture;
// Any arguments must be exactly two whole numbers above zero. NumberStyles.None refuses signs,
// spaces and decimal points, so "-5" or "720.5" prints the usage line. A failed TryParse leaves
// its out value at 0, which is why both sizes are set again below.
if (args.Length > 0 && !(args.Length == 2 && int.TryParse(args[0], whole, inv, out width) && int.TryParse(args[1], whole, inv, out height) && width > 0 && height > 0))
{
    Console.WriteLine("usage: dotnet run --project example [-- WIDTH HEIGHT] (two positive whole numbers); starting at 1080 1920");
    width = 1080;
    height = 1920;
}

GameScene scene = null;
// scene is assigned inside the callback, and one 1/60 s frame is stepped before the first Describe
// reads it.
Engine.Start(() => scene = GameScene.Load(width, height));
Engine.Frame(1f / 60f);
Console.WriteLine(scene.Describe());
Console.WriteLine("camera: field of view " + scene.camera.fieldOfView.ToString(inv) + " | canvas match " + scene.canvasScaler.matchWidthOrHeight.ToString(inv)
    + " | score label y " + scene.progressBar.scoreLabel.GetComponent<RectTransform>().anchoredPosition.y.ToString(inv));

string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces collapse, so "tap   Play" works, and a blank line prints nothing.
    string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (p.Length == 0)
    {
        continue;
    }
    Console.WriteLine("> " + line.Trim());
    string note = null;
    // Only wait and show skip the closing 1/60 s frame; wait advances its own time instead.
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
        // A wrong argument count, an unparsable or negative number or an unknown word ends up
        // here, with no frame and no description.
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
