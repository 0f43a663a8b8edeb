/*
 * Loads the saved "PLAYER" record from PlayerPrefs into the scene's PlayerInfo object, then starts
 * the shop by passing the result of CreateShopItem.Init to CoinManager.Init on the same
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//プレイヤー情報をPlayerInfoに格納する
public class ShopController : MonoBehaviour
{

    [Serializable]
    public class Info
    {
        public string playerName;
        public int coin;
        public int yuri;
        public int gameMode;
        public bool itemCanBuy;
        public int itemNo;
        public int bgmNo;
        public int spriteNo;
        public List<int> unlockBGM;
        public List<int> unlockSprite;
    }

    public PlayerInfo playerInfo;
    // Start is called before the first frame update
    void Start()
    {
        // Any failure here, such as no PlayerInfo object in the scene, is only logged; the shop
        // setup below runs either way.
        try
        {
            playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
            var data = PlayerPrefsUtils.GetObject<Info>("PLAYER");
            playerInfo.Init(data.playerName, data.coin, data.yuri, data.gameMode, data.itemCanBuy, data.itemNo, data.bgmNo, data.spriteNo, data.unlockBGM, data.unlockSprite);
        } catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
        CoinManager coinManager = GetComponent<CoinManager>();
        CreateShopItem createShopItem = GetComponent<CreateShopItem>();
        coinManager.Init(createShopItem.Init());
    }

    
}
