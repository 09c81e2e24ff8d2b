using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, empty PlayerPrefs and a fresh scene, with the printed
/// lines captured and the ranking server stand-in on a loopback port.
/// </summary>
public abstract class GameTest
{
    static readonly int Port = RankingServer.FreePort();
    static readonly RankingServer Server = new RankingServer(Port);
    protected readonly StringWriter Out = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        PlayerPrefs.DeleteAll();
        CustomSaveData.save_field = new CustomSaveData.SaveField();
        GameController.GameCount = 0;
        Console.SetOut(Out);
        Property.ApiUrl = "http://127.0.0.1:" + Port + "/";
        GameScene.Load();
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, giving a web request real time; fails past the limit.
    /// </summary>
    protected static void Until(Func<bool> condition, int limit = 3000)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < limit, "condition not met in time");
            Engine.Frame();
            if (GameController.RankingFlag)
            {
                System.Threading.Thread.Sleep(5);
            }
        }
    }

    protected static void Tap(string button)
    {
        GameObject.Find(button).GetComponent<UIButtonMessage>().OnClick();
        Frames(1);
    }

    /// <summary>
    /// From the menu into play, through the how-to on a first run.
    /// </summary>
    protected static void Play()
    {
        Tap("start");
        if (App.UI.HowTo.gameObject.activeSelf)
        {
            Tap("howto-close");
        }
        Frames(2);
    }

    protected static ApplicationManager App
    {
        get { return ApplicationManager.Instance; }
    }

    protected static GameController.STATE GameState
    {
        get { return GameController.Instance.GetCurrentStateNo(); }
    }

    protected static Character Dwarf
    {
        get { return Character.Instance; }
    }

    protected static int ShadowsLeft
    {
        get { return Dwarf.Shadows.Count(f => f.renderer.enabled); }
    }

    /// <summary>
    /// Puts a clone of a prefab on the dwarf, as if it had fallen onto it.
    /// </summary>
    protected static GameObject Drop(UnityEngine.Object prefab)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab is Component c ? c.gameObject : prefab, Dwarf.transform.position, Quaternion.identity);
    }

    protected static void GameOver()
    {
        Until(() => GameState == GameController.STATE.RESULT);
    }

    protected string Printed
    {
        get { return Out.ToString(); }
    }
}
