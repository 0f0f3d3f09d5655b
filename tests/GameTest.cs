using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes as the start does, through the same typed commands. The engine is one per
/// process, so the tests run one at a time; each starts from its own profile.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly ChickenRoad.Const.MinMax _carSpeed = Settings.Instance.CarSpeed;

    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        Time.timeScale = 1;
        Player.Instance.Silver = 100;
        Player.Instance.Gold = 5;
        Player.Instance.Score = 0;
        Player.Instance.League = 0;
        Player.Instance.CurrentChicken = 0;
        Player.Instance.OwnedSkins = new List<int> { 0 };
    }

    public void Dispose()
    {
        Settings.Instance.CarSpeed = _carSpeed;
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Assert.Equal("", Program.Run(command));
        }
    }

    /// <summary>What the commands write to the log.</summary>
    protected static string Logged(params string[] commands)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Find<UnityEngine.UI.Text>(name)?.text ?? Find<TMPro.TMP_Text>(name).text;

    /// <summary>Loads the match with the cars standing still at the ends of their roads.</summary>
    protected static void LoadQuietMatch()
    {
        Settings.Instance.CarSpeed = new ChickenRoad.Const.MinMax(0, 0);
        Do("load Game", "wait 0.1");
    }

    /// <summary>Puts a car on the chicken's side dz along z: by 2.4 it overlaps that chicken only.</summary>
    protected static void HitByCar(ChickenMover chicken, float dz = -2.4f)
    {
        GameController.Instance.Cars[0].transform.position = chicken.transform.position + new Vector3(0, 0, dz);
        Do("wait 0.05");
    }
}
