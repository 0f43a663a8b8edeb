/*
 * A test writes a save with Saved, then builds a Host at a scene with Start, which must come
 * before Run. It drives the game with Run and reads the save back with Player(). Tests run one at
 * a time because each changes the process's current directory and the game keeps static state such
 * as GameManagerSTAGE1.score.
 */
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

    /// <summary>
    /// Every test object gets a fresh temporary folder as its current directory, so the relative
    /// PlayerPrefs.json written by Saved belongs to that test alone.
    /// </summary>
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
        // The prefs file is a flat map of string keys to string values. The PLAYER value is itself
        // JSON from JsonUtility, stored under the same key Player() reads.
        File.WriteAllText("PlayerPrefs.json", System.Text.Json.JsonSerializer.Serialize(prefs));
    }

    protected static TitleManagementScript.Info Player() => PlayerPrefsUtils.GetObject<TitleManagementScript.Info>("PLAYER");

    protected string Start(string scene = "TitleScene")
    {
        host = new Host(scene);
        // One step lets the scene start before its first dump is returned.
        return host.Run("wait 1");
    }

    protected string Run(params string[] commands) => string.Concat(commands.Select(host.Run));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected string StartStage(int bgmNo = 0, int itemNo = 0, int coin = 0, int yuri = 0, string ranking = null)
    {
        var player = NewPlayer();
        (player.bgmNo, player.itemNo, player.itemCanBuy, player.coin, player.yuri) = (bgmNo, itemNo, itemNo == 0, coin, yuri);
        Saved(player, ranking);
        Start();
        Run("click StartButton");
        // Only the dump of the 94-step wait after StartButton is returned. As in OpenConfig,
        // itemCanBuy is derived from itemNo.
        return Run("wait 94");
    }

    protected static PlayerSTAGE1 Player1 => Find<PlayerSTAGE1>("Player");
    protected static GameManagerSTAGE1 Manager => Find<GameManagerSTAGE1>("GameManagerSTAGE1");

    // A copy of one of the spawner's prefabs (0 coin, 1 red coin, 2 lily, 3 enemy) where the player stands.
    protected static GameObject Drop(int index)
    {
        SpawnerScript spawner = Find<SpawnerScript>("Spawner");
        GameObject item = Object.Instantiate(spawner.items[index]);
        item.transform.SetParent(spawner.transform, false);
        // SetParent with false keeps the prefab's local values. The world position is then set to
        // the player's, so the copy overlaps the player at the next physics step.
        item.transform.position = Player1.transform.position;
        return item;
    }
}
