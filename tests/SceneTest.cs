using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity scripts do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene host/ builds, with PlayerPrefs in a fresh folder, and drives it with
/// the host's typed lines.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Folder;
        Application.dataPath = Folder;
        Load();
    }

    void Load()
    {
        GameScene.Build();
        SceneLoop.Advance(0.1f);
    }

    /// <summary>Quits the game and starts it again on the same PlayerPrefs.</summary>
    protected void Restart()
    {
        Unload();
        Load();
    }

    /// <summary>Runs typed lines as the host does and returns what they answered.</summary>
    protected string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Commands.Run));
    }

    /// <summary>Past the loading screen into the main menu, the tutorial already seen.</summary>
    protected void ToMenu()
    {
        PlayerPrefs.SetInt("toturial", 1);
        Run("wait 5", "tap BtnPlay", "wait 1");
    }

    protected static GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    protected static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    void Unload()
    {
        GameScene.Unload();
    }

    public void Dispose()
    {
        Unload();
        UnityIap.Instance = new UnityIap();
        Directory.Delete(Folder, true);
    }
}
