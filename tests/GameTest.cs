using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does (once a process), then gives each test a fresh scene, fresh
/// saved values (control cohort) and what the stand-ins print.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameScene scene;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".prefs.txt");
        PlayerPrefs.SetString("DalmevanSauce-cohort", "");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.Android;
        BillingStore.answersPaid = false;
        PresageEula.gdprApplies = true;
        Time.timeScale = 1;
        GameStats.Reset(false);
        GameStats.spawnDead = 0;
        GameStats.ringMissed = false;
        GameStats.state = State.Initial;
        Input.ReleaseTouch();
        Console.SetOut(output);
        Engine.UnloadScene();
        Engine.Start(() => scene = GameScene.Load());
        SoundBase.Instance.hasSound = true;
        Engine.Frame(1f / 60f);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    protected void Tap(string name)
    {
        Assert.Null(scene.Tap(name));
        Engine.Frame(1f / 60f);
    }

    protected void Contact(string a, string b)
    {
        Assert.Null(scene.Contact(a, b));
    }

    /// <summary>
    /// Play, then the first touch of the run.
    /// </summary>
    protected void Play()
    {
        Tap("Play");
        scene.Touch(540, 960);
        Engine.Frame(1f / 60f);
    }

    /// <summary>
    /// SphereN takes the jump and flies into the current ring: the physics engine reports it at
    /// the ring's centre, or aside by offset.
    /// </summary>
    protected void Land(int n, float offset = 0f)
    {
        Contact("Sphere" + n, "Jump");
        Contact("Sphere" + n, "JumpEnd");
        scene.Spheres()[n - 1].transform.position = GamePlay.Instance.rings.ring.position + Vector3.right * offset;
        Contact("Sphere" + n, "RingTrigger");
    }

    protected void Miss(int n)
    {
        Land(n, 3f);
    }

    protected void LandAll()
    {
        int count = scene.Spheres().Count;
        for (int n = 1; n <= count; n++)
        {
            Land(n);
        }
    }

    protected void Lose()
    {
        Contact("Sphere1", "Obstacle1");
    }

    protected int Count(string printed)
    {
        return output.ToString().Split(printed).Length - 1;
    }
}
