/*
 * Holds the player's state for the config screen: Start locates the PlayerInfo object and fills
 * the name, coin, yuri, item and BGM widgets from it. Name or BGM changes update PlayerInfo, then
 * Save writes it to PlayerPrefs under "PLAYER" and redraws the UI. Holding Delete with P wipes
 * PlayerPrefs and reloads default data, and Escape saves before quitting.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//プレイヤーの状態を反映(プレイヤー名、持ちコイン、使用中のアイテム)
//プレイヤー名の変更
public class ConfigManager : MonoBehaviour
{
    /// <summary>
    /// Serializable shape of the record saved under "PLAYER"; each unlock list holds 1 for unlocked
    /// and 0 for locked at each index.
    /// </summary>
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


    private PlayerInfo playerInfo;
    public Sprite[] playerSprites;

    public Image playerImage;
    public Text nameText;
    public Text coinText;
    public Text yuriText;
    public Image itemSprite;
    public Text bgmText;

    void Start()
    {
        playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
       
        UIInit();
    }

    // Update is called once per frame
    void Update()
    {


        // GetKey is true on every frame both keys stay held, so the reset repeats each frame until
        // they are released.
        if (Input.GetKey(KeyCode.Delete) && Input.GetKey(KeyCode.P))
        {
            PlayerPrefs.DeleteAll();
            // With the key gone, a default record is written, with only index 0 unlocked in each
            // list.
            if (!PlayerPrefsUtils.HasKey<Info>("PLAYER"))
            {
                Info info = new Info()
                {
                    playerName = "PLAYER",
                    coin = 0,
                    yuri = 0,
                    gameMode = 0,
                    itemCanBuy = true,
                    itemNo = 0,
                    bgmNo = 0,
                    spriteNo = 0,
                    unlockBGM = new List<int>() { 1,0,0,0,0,0},
                    unlockSprite = new List<int>() { 1, 0, 0, 0, 0}
                };
                // The key is the record's playerName, which is "PLAYER" here, so it matches the
                // read below.
                PlayerPrefsUtils.SetObject<Info>(info.playerName, info);
            }
            var data = PlayerPrefsUtils.GetObject<Info>("PLAYER");
            playerInfo.Init(data.playerName, data.coin,data.yuri, data.gameMode, data.itemCanBuy, data.itemNo, data.bgmNo, data.spriteNo, data.unlockBGM, data.unlockSprite);
            Save();
            
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Quit();
        }

    }

    public void PlaySelectSE()
    {
        AudioManager.Instance.PlaySE("SELECT");
    }
    public void PlayBackSE()
    {
        AudioManager.Instance.PlaySE("BACK");
    }




    public void Quit()
    {
        PlayerPrefsUtils.SetObject<PlayerInfo>("PLAYER", playerInfo);
        PlayerPrefs.Save();
        Application.Quit();
    }

    private void UIInit()
    {
        nameText.text = playerInfo.playerName;
        coinText.text = playerInfo.coin.ToString();
        yuriText.text = playerInfo.yuri.ToString();
        playerImage.sprite = SpriteMasterData.GetValue(playerInfo.spriteNo).sprite;
        // Item number 0 means nothing equipped; the image is cleared and made fully transparent.
        if (playerInfo.itemNo != 0)
        {
            itemSprite.sprite = ItemMasterData.GetValue(playerInfo.itemNo).sprite;
        } else
        {
            itemSprite.sprite = null;
            itemSprite.color = new Color(0, 0, 0, 0);
        }
        
        bgmText.text = BGMMasterData.GetValue(playerInfo.bgmNo).name;
    }
    //セーブ処理
    public void Save()
    {
        PlayerPrefsUtils.SetObject<PlayerInfo>("PLAYER", playerInfo);
        PlayerPrefs.Save();
        UIInit();
    }

    //インプットフィールドくんから名前を受け取って保存
    public void ChangeName(string input)
    {
        // An empty string keeps the current name, but the record is still saved and the UI
        // redrawn.
        if(input != "")
        {
            playerInfo.playerName = input;
        }       
        Save();
    }
    public void ChangeBGM(int input)
    {
        playerInfo.bgmNo = input;
        // Choosing the track named "Horror" switches the player sprite to 1; any other track
        // resets it to 0.
        if (BGMMasterData.GetValue(input).name == "Horror")
        {
            playerInfo.spriteNo = 1;
        } else
        {
            playerInfo.spriteNo = 0;
        }
        Save();
    }

    public List<int> GetUnlockBGM()
    {
        return playerInfo.unlockBGM;
    }



    public void LoadTitleScene()
    {
        Save();
        SceneManager.LoadScene("TitleScene");
    }
}
