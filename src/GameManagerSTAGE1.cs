/*
 * Runs one play session. On start it resets the run counters, reads the persistent player record,
 * and uses the chosen BGM's name to pick the scroll speed and a camera effect, then fills the HUD
 * and starts the music. Each frame it eases the shared static speed toward a target that
 * ChangeSpeed raises, refreshes the HUD and checks the player for game over, which saves, shows
 * the end panels and freezes time. Saving adds this run's coins and yuri onto the stored totals,
 * each capped at 9999.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameManagerSTAGE1 : MonoBehaviour
{
    private PlayerSTAGE1 player;
    public PlayerInfo playerInfo;
    /// <summary>
    /// Static, so the result scene can read the final score after this scene unloads.
    /// </summary>
    public static int score;
    public GameObject scoreText;
    public GameObject hpText;
    public GameObject itemSprite;
    public GameObject itemPrefab;
    public GameObject canvasGame;

    /// <summary>
    /// Target scroll step that speedSTAGE1 eases toward in Update.
    /// </summary>
    [SerializeField]
    private float speed;
    /// <summary>
    /// Shared per-frame scroll step that ground, items and enemies read each frame.
    /// </summary>
    public static float speedSTAGE1;

    public int coinCount;
    public int yuriCount;
    public int itemCounter;

    public float specialYuriValue;

    /// <summary>
    /// Totals from before this run, so the result screen can count up from old to new.
    /// </summary>
    public static int oldCoin;
    public static int oldYuri;

    /// <summary>
    /// Limits the debug X key to one special-item spawn per session.
    /// </summary>
    private bool spItemSpawnFlag;

    /// <summary>
    /// Keeps GameOver from running again on later frames while the player stays dead.
    /// </summary>
    private bool gameOverFlag;

    public Window gameOverPanelWindow;
    public CTTDemoManager ctt;

    public Image profileImage;
    public Text profileName;
    public GameObject hpBar;
    public GameObject tensionBar;
    public Text message;

    /// <summary>
    /// Upper bound for the target speed, and also the starting speed for the EuroBeat track.
    /// </summary>
    private float limitSpeed = 60f;

    public GameObject mainCamera;
    // Start is called before the first frame update
    void Start()
    {
        gameOverFlag = false;
        score = 0;
        coinCount = 0;
        yuriCount = 0;
        itemCounter = 0;
        specialYuriValue = 1.0f;
        player = GameObject.Find("Player").GetComponent<PlayerSTAGE1>();

        //PlayerInfo
        try
        {
            playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
            oldCoin = playerInfo.coin;
            oldYuri = playerInfo.yuri;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
        if (BGMMasterData.GetValue(playerInfo.bgmNo).name == "EuroBeat")
        {
            speedSTAGE1 = limitSpeed;
            speed = limitSpeed;
        }
        else
        {
            speedSTAGE1 = 15f;
            speed = 15f;
        }
        spItemSpawnFlag = true;

        // Each of these tracks flips one image effect on the camera, inverting whatever enabled
        // state it has in the scene.
        if (BGMMasterData.GetValue(playerInfo.bgmNo).name == "Horror")
        {
            bool flag=mainCamera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().enabled;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().enabled = !flag;
        }
        else if (BGMMasterData.GetValue(playerInfo.bgmNo).name == "Cyber") 
        {
            bool flag = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = !flag;
        }
        else if (BGMMasterData.GetValue(playerInfo.bgmNo).name == "Grand") 
        {
            bool flag = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = !flag;
        }
        else if (BGMMasterData.GetValue(playerInfo.bgmNo).name == "Japanesque") 
        {
            bool flag = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled;
            mainCamera.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = !flag;
        }

        UIInit();

        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(BGMMasterData.GetValue(playerInfo.bgmNo).name, 0.9f);
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp by deltaTime closes a fraction of the gap each frame; e.g. at 60 fps, going from 15
        // toward 20, the first frame adds about 5/60 ≈ 0.083.
        speedSTAGE1 = Mathf.Lerp(speedSTAGE1, speed, Time.deltaTime);

        //エスケープキーが押されたとき
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }

        //UIの変更
        ChangeUI();

        //デバッグ用
        if (Input.GetKeyDown(KeyCode.X) && playerInfo.itemCanBuy == false && spItemSpawnFlag)
        {
            spItemSpawnFlag = false;
            SpawnSpecialItem();
        }

        // デストロイすると動かず、サウンドが爆音エラーになるので保留
        if (player.IsGameOver() && !gameOverFlag)
        {
            GameOver();
        }
    }

    //ゲームオーバーの処理
    private void GameOver()
    {
        //bgm消す
        SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
        SingletonMonoBehaviour<AudioManager>.Instance.AttachSESource.Stop();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("DEAD");

        //プラスにしたコインと百合をプレイヤー情報に上乗せして保管(下限に注意)
        Save();

        gameOverFlag = true;
        //DEAD画面表示
        gameOverPanelWindow.gameObject.SetActive(true);

        //CTT表示
        ctt.transform.gameObject.SetActive(true);

        // Freezing time stops the ground, item, enemy and bullet movers, because each returns
        // early when timeScale is 0.
        Time.timeScale = 0;
    }

    //スペシャルアイテムを出す処理
    private void SpawnSpecialItem()
    {
        // SetParent with worldPositionStays false keeps the local values, so the item sits at
        // (-400, 200) inside the game canvas.
        GameObject specialItem = Instantiate(itemPrefab, new Vector2(-400, 200), Quaternion.identity);
        specialItem.transform.SetParent(this.canvasGame.gameObject.transform, false);

        // Fills the sprite only when the prefab has none, using the item chosen in the player
        // record.
        if (specialItem.GetComponent<Image>().sprite == null) {
            specialItem.GetComponent<Image>().sprite = ItemMasterData.GetValue(playerInfo.itemNo).sprite;
            Debug.Log("miria");
        }
    }

    // UIの初期化
    private void UIInit()
    {
        hpText.GetComponent<Text>().text = player.GetHP().ToString();
        scoreText.GetComponent<Text>().text = "0";
        // Item 0 means no item; ChangeUI hides the slot in that case.
        if (playerInfo.itemNo != 0)
        {
            itemSprite.GetComponent<Image>().sprite = ItemMasterData.GetValue(playerInfo.itemNo).sprite;
        }
        profileImage.sprite = SpriteMasterData.GetValue(playerInfo.spriteNo).sprite;
        profileName.text = playerInfo.playerName;
        hpBar.GetComponent<Image>().fillAmount = 1;
        tensionBar.GetComponent<Image>().fillAmount = 0;
        message.text = "Speed UPだゾ";
    }

    // UI更新の処理
    // UpdateでUI反映
    private void ChangeUI()
    {
        // This runs every frame, so the displayed score, HP and tension follow their values
        // without any events.
        scoreText.GetComponent<Text>().text = score.ToString();
        hpText.GetComponent<Text>().text = player.GetHP().ToString();
        hpBar.GetComponent<Image>().fillAmount = player.GetHP() / 100;
        tensionBar.GetComponent<Image>().fillAmount = player.GetTension() / 100;
        if (playerInfo.itemNo == 0)
        {
            itemSprite.gameObject.SetActive(false);
        }
    }

    // Messageの変更、外部から更新できるように
    // Updateでは参照されていないので、これで変更
    public void ChangeMassage(string input)
    {
        message.text = input;
    }

    public void LoadTitleScene()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
        Save();
        SceneManager.LoadScene("TitleScene");
    }

    public void LoadResultScene()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
        // Saving first matters because the result scene's Awake reloads the player record from the
        // PLAYER key.
        Save();
        SceneManager.LoadScene("ResultScene");
    }

    //スコアを加算する処理
    public void AddScore(int adder)
    {
        score += adder;

        //上限到達
        if (score >= 99999999)
        {
            // Caps the score so it never exceeds eight digits.
            score = 99999999;
        }
    }


    //アイテムゲットのカウンターを1カウントして、コインと百合のカウンターを更新
    public void AddItemCounter(string name)
    {
        itemCounter++;
        // Any name other than the yuri clone counts as a coin.
        if (name == "Yuri(Clone)")
        {
            yuriCount++;
        }
        else
        {
            coinCount++;
        }
    }

    // アイテム数を参照可能に
    // Enemyの速さの補正に使用
    public int GetItemCount()
    {
        return itemCounter;
    }

    //Speedを徐々に早くする
    public void ChangeSpeed()
    {
        // The new target builds on the current eased speed, so repeated calls keep raising it;
        // e.g. speed 15 with 60 items gives 15.2, capped at limitSpeed.
        speed = speedSTAGE1 + GetItemCount() / 300f;
        if (speed >= limitSpeed)
        {
            speed = limitSpeed;
        }
    }

    //ゲームを終了
    private void Quit()
    {
        Save();
        Application.Quit();
    }

    //セーブ
    private void Save()
    {
        //プラスにしたコインと百合をプレイヤー情報に上乗せして保管(下限に注意)
        Info info = new Info()
        {
            playerName = playerInfo.playerName,
            coin = Mathf.Min(9999, coinCount + playerInfo.coin),
            yuri = Mathf.Min(9999, yuriCount + playerInfo.yuri),
            gameMode = playerInfo.gameMode,
            itemCanBuy = playerInfo.itemCanBuy,
            itemNo = playerInfo.itemNo,
            bgmNo = playerInfo.bgmNo,
            spriteNo = playerInfo.spriteNo,
            unlockBGM = playerInfo.unlockBGM,
            unlockSprite = playerInfo.unlockSprite
        };
        // Stored as JSON under PLAYER, where the result scene reads it back using a class with the
        // same fields.
        PlayerPrefsUtils.SetObject("PLAYER", info);
        // Writes the preferences to disk now instead of waiting for a normal quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Serializable so that JsonUtility writes its public fields; field names must match the
    /// reader's class for the JSON to load.
    /// </summary>
    [System.Serializable]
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

}
