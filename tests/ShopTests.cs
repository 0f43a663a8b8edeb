/*
 * OpenShop saves a profile with the given coins, lilies and itemCanBuy, then opens the item shop
 * from the title. The tests read prices, buttons and totals from the dump and the save, buy
 * through the Yes/No dialog, and move between the item, BGM and sprite shops.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    string OpenShop(int coin, int yuri, bool itemCanBuy = true)
    {
        var player = NewPlayer();
        (player.coin, player.yuri, player.itemCanBuy) = (coin, yuri, itemCanBuy);
        Saved(player);
        Start();
        return Run("click ShopButton");
    }

    /// <summary>
    /// A shop row line ends in "(disabled)" when that entry can't be bought.
    /// </summary>
    static string[] Buttons(string screen) => screen.Split('\n').Where(l => l.StartsWith("[button] ShopContent/")).ToArray();

    [Fact]
    public void ItemShopListsItemsAndBuysOne()
    {
        string screen = OpenShop(35, 0);
        Assert.Contains("Canvas/Coin: 35", screen);
        Assert.Contains("ShopItemButton(Clone)/Name: 盾", screen);
        Assert.Contains("ShopItemButton(Clone)/Price: 30", screen);
        Assert.Contains("[image] ShopItemButton(Clone)/Icon: Shield", screen);
        // Items 1..8 cost 10, 20, 15, 30, 50, 40, 60, 25: five are within 35 coins.
        Assert.Equal(8, Buttons(screen).Length);
        Assert.Equal(3, Buttons(screen).Count(b => b.EndsWith("(disabled)")));

        screen = Run("click 盾");
        Assert.Contains("YesNoCanvas/ItemName: 盾", screen);
        screen = Run("click No");
        Assert.Contains("SE: BACK", screen);
        Assert.DoesNotContain("YesNoCanvas", screen);
        // No closes the dialog and leaves the coin and the item as they were.
        Assert.Equal((35, 0), (Player().coin, Player().itemNo));

        Run("click 盾");
        screen = Run("click Yes");
        Assert.Contains("SE: BUY", screen);
        Assert.Contains("Canvas/Coin: 5", screen);
        // Buying the 30-coin shield leaves 5 coins and sets itemCanBuy to false, so every row
        // turns disabled. The next test shows the same for too few coins and for a held item.
        Assert.All(Buttons(screen), b => Assert.EndsWith("(disabled)", b));
        Assert.Equal((5, 4, false), (Player().coin, Player().itemNo, Player().itemCanBuy));
    }

    [Fact]
    public void NothingToBuyWhenShortOrAlreadyHolding()
    {
        Assert.All(Buttons(OpenShop(9, 0)), b => Assert.EndsWith("(disabled)", b));
        Assert.All(Buttons(OpenShop(100, 0, itemCanBuy: false)), b => Assert.EndsWith("(disabled)", b));
    }

    [Fact]
    public void BgmShopUnlocksATrackThatConfigThenLists()
    {
        OpenShop(0, 6);
        string screen = Run("click BGMShopButton");
        Assert.Contains("SE: SELECT", screen);
        Assert.Contains("Canvas/Yuri: 6", screen);
        Assert.Contains("BGMListButton(Clone)/Name: Horror", screen);
        // Normal is unlocked already; Grand and Japanesque cost 8 and 10.
        Assert.Equal(3, Buttons(screen).Count(b => b.EndsWith("(disabled)")));

        Run("click Horror");
        screen = Run("click Yes");
        Assert.Contains("SE: BUY", screen);
        // Horror took 5 of the 6 lilies, and with 1 left every remaining track is disabled.
        Assert.Contains("Canvas/Yuri: 1", screen);
        Assert.Equal((1, 1), (Player().yuri, Player().unlockBGM[2]));
        Assert.All(Buttons(screen), b => Assert.EndsWith("(disabled)", b));

        Run("click BackButton");
        // The unlocked track shows up in the config list.
        Assert.Contains("BGMListButton(Clone)/Name: Horror", Run("click ConfigButton"));
    }

    [Fact]
    public void MenuLeadsBetweenShopsAndBack()
    {
        OpenShop(0, 0);
        Assert.Contains("SE: SELECT", Run("click BGMShopButton"));
        Assert.Equal("ShopSceneBGM", Scene);
        Run("click SpriteShopButton");
        Assert.Equal("ShopSceneSprite", Scene);
        Assert.Contains("SE: SELECT", Run("click ItemShopButton"));
        Assert.Equal("ShopScene", Scene);
        // Back from the sprite shop leads straight to the title, not to another shop.
        Run("click SpriteShopButton");
        Assert.Contains("SE: BACK", Run("click BackButton"));
        Assert.Equal("TitleScene", Scene);
    }
}
