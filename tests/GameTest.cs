using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game as example/ hosts it, in a folder of its own for PlayerPrefs.json.
/// </summary>
public abstract class GameTest
{
    protected Host host;

    protected GameTest() => Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

    protected static TitleManagementScript.Info NewPlayer() => new TitleManagementScript.Info
    {
        playerName = "PLAYER", itemCanBuy = true,
        unlockBGM = new List<int> { 1, 0, 0, 0, 0, 0 }, unlockSprite = new List<int> { 1, 0, 0, 0, 0 },
    };

    // What the game finds saved when it starts.
    protected static void Saved(TitleManagementScript.Info player, string ranking = null)
    {
        var prefs = new Dictionary<string, string> { ["PLAYER"] = JsonUtility.ToJson(player) };
        if (ranking != null) prefs["ScoreRanking"] = ranking;
        File.WriteAllText("PlayerPrefs.json", System.Text.Json.JsonSerializer.Serialize(prefs));
    }

    protected static TitleManagementScript.Info Player() => PlayerPrefsUtils.GetObject<TitleManagementScript.Info>("PLAYER");

    protected string Start(string scene = "TitleScene")
    {
        host = new Host(scene);
        return host.Run("wait 1");
    }

    protected string Run(params string[] commands) => string.Concat(commands.Select(host.Run));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
