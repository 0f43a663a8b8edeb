/*
 * Each test saves a profile named Alice, starts at the title and clicks ConfigButton. It then
 * checks lines of the returned screen dump and the PLAYER entry that Player() reads back. Saving
 * is shown by changing the live PlayerInfo or the stored prefs first and reading them afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConfigTests : GameTest
{
    /// <summary>
    /// itemCanBuy follows itemNo == 0, so holding an item also closes buying. Each id in unlocked
    /// sets that unlockBGM entry to 1, on top of NewPlayer's list, which opens only entry 0.
    /// </summary>
    string OpenConfig(int coin = 12, int yuri = 3, int itemNo = 4, params int[] unlocked)
    {
        var player = NewPlayer();
        (player.playerName, player.coin, player.yuri, player.itemNo, player.itemCanBuy) = ("Alice", coin, yuri, itemNo, itemNo == 0);
        foreach (int id in unlocked) player.unlockBGM[id] = 1;
        Saved(player);
        Start();
        return Run("click ConfigButton");
    }

    [Fact]
    public void ShowsTheProfile()
    {
        string screen = OpenConfig();
        Assert.Contains("Canvas/Name: Alice", screen);
        Assert.Contains("Canvas/Coin: 12", screen);
        Assert.Contains("Canvas/Yuri: 3", screen);
        Assert.Contains("[image] Canvas/PlayerImage: Player0", screen);
        Assert.Contains("Canvas/BGM: Normal", screen);
        Assert.Contains("[image] Canvas/ItemImage: Shield", screen);
    }

    [Fact]
    public void NoItemClearsTheItemImage()
    {
        // With itemNo 0 the item image leaves the dump, yet Find still returns it with alpha 0, so
        // it is hidden rather than removed.
        Assert.DoesNotContain("ItemImage", OpenConfig(itemNo: 0));
        Assert.Equal(0, Find<Image>("ItemImage").color.a);
    }

    [Fact]
    public void TypingRenamesAndAnEmptyEntryKeepsTheName()
    {
        OpenConfig();
        Assert.Contains("Canvas/Name: Bob", Run("type Bob"));
        Assert.Equal("Bob", Player().playerName);
        // The PLAYER entry is blanked and then reads back as Bob, so an empty entry keeps the name
        // and still writes the save again.
        PlayerPrefs.SetString("PLAYER", "");
        Assert.Contains("Canvas/Name: Bob", Run("type"));
        Assert.Equal("Bob", Player().playerName);
    }

    [Fact]
    public void ListHoldsUnlockedBgmsAndChoosingOneSwitchesTheSprite()
    {
        Assert.Single(OpenConfig().Split('\n'), l => l.StartsWith("[button] BGMContent/"));
        // The first three arguments repeat the defaults because unlocked is a params list after
        // them. Unlocking 1 and 2 beside entry 0 gives three buttons, and Cyber is not listed.
        string screen = OpenConfig(12, 3, 4, 1, 2);
        Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("[button] BGMContent/")));
        Assert.DoesNotContain("Name: Cyber", screen);

        screen = Run("click Horror");
        Assert.Contains("SE: SELECT2", screen);
        Assert.Contains("Canvas/BGM: Horror", screen);
        Assert.Contains("[image] Canvas/PlayerImage: Player1", screen);
        // Horror sets bgmNo 2 and spriteNo 1, while EuroBeat below gives bgmNo 1 and spriteNo 0,
        // so the sprite follows the chosen track.
        Assert.Equal((2, 1), (Player().bgmNo, Player().spriteNo));

        Assert.Contains("[image] Canvas/PlayerImage: Player0", Run("click EuroBeat"));
        Assert.Equal((1, 0), (Player().bgmNo, Player().spriteNo));
    }

    [Fact]
    public void DeleteAndPResetTheSave()
    {
        OpenConfig();
        PlayerPrefs.SetString("ScoreRanking", "9,9,9,9,9");
        // Delete alone leaves the profile as it is. Only Delete and P held together reset the name
        // to PLAYER and the coin to 0, and empty the ranking seeded just above.
        Assert.Contains("Canvas/Name: Alice", Run("press Delete"));
        string screen = Run("hold Delete+P 2");
        Assert.Contains("Canvas/Name: PLAYER", screen);
        Assert.Contains("Canvas/Coin: 0", screen);
        Assert.Equal("", PlayerPrefs.GetString("ScoreRanking"));
        Assert.Equal(0, Player().coin);
    }

    [Fact]
    public void BackSavesAndTheTitleShowsTheSame()
    {
        OpenConfig();
        Run("type Bob");
        // The coin is changed on the live PlayerInfo, not in the save, so reading 30 back shows
        // that Back writes the in-memory state.
        GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().coin = 30;
        string screen = Run("click BackButton");
        Assert.Contains("SE: BACK", screen);
        Assert.Contains("CoinStatus/Text: 30", screen);
        Assert.Equal(("Bob", 30), (Player().playerName, Player().coin));
    }

    [Fact]
    public void EscapeSavesAndQuits()
    {
        OpenConfig();
        GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().yuri = 8;
        Run("press Escape");
        Assert.True(Application.quitRequested);
        Assert.Equal(8, Player().yuri);
    }
}
