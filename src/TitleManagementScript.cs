/*
 * Runs the title screen. Awake restores timeScale and loads the saved player record into the
 * scene's PlayerInfo component, creating a default record on first launch. Start enables the UI
 * for the saved game mode and fills the coin, Yuri, item and ranking displays. It plays the intro
 * only on the first visit in a run. Buttons load the stage, shop or config scenes, and Escape
 * saves the record and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class TitleManagementScript : MonoBehaviour {

	public GameObject[] uiObject;

	private string[] gameScenes = { "STAGE1", "STAGE2" };
	private int gameMode;

	/// <summary>
	/// Static and set by Login, which must run before Start reads gameMode.
	/// </summary>
	private static PlayerInfo playerInfo;

	public GameObject coinStatus;
	public GameObject yuriStatus;
	public GameObject itemStatus;

	//player情報を保存するinfoリスト
	[System.Serializable]
	public class Info
	{
		public string playerName;
		//コインの枚数
		public int coin;
		public int yuri;
		//ゲームモード(難易度)
		public int gameMode;
		//商品を買ったらfalse
		public bool itemCanBuy;
		//所持しているアイテム
		public int itemNo;
		//プレイヤーが使用しているbgmの番号,Shopの同キーと連携
		public int bgmNo;
		public int spriteNo;
		//アンロックされているbgmのリスト
		public List<int> unlockBGM;
		public List<int> unlockSprite;
	}

	//アニメーション
	public GameObject canvasAnimTitle;
	public GameObject animBackGround;
	/// <summary>
	/// Counts title visits in this run; AnimTitle plays the full intro only when the count is 1.
	/// </summary>
	public static int animCount;

	/// <summary>
	/// Resets the counter once, after the first scene loads at startup, not on later scene loads.
	/// </summary>
	[RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.AfterSceneLoad)]
	static void FirstInit()
	{
		animCount = 0;
	}
	//
	void Awake () {

		// A paused game can return here with timeScale 0, which would freeze the Invoke delays and
		// the load wait.
		if(Time.timeScale==0.0f){ Time.timeScale = 1.0f; } //時間速度リセット

		//ここにログイン処理
		Login();
	}

	// Use this for initialization
	void Start () {
		//gameMode初期化
		gameMode = playerInfo.gameMode;

		//gameModeに合ったUI
		uiObject[gameMode].SetActive(true);

		StatusUIInit();

		//オーディオ
        AnimTitle();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Quit();
		}
	}

	//ログイン
	/// <summary>
	/// Login this instance.
	/// </summary>
	static void Login()
	{

		playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		//ここでプレイヤー情報を読み込んで初期化
		//プレイヤーデータがなかったら初期化して新規作成
		if(!PlayerPrefsUtils.HasKey<Info> ("PLAYER"))
		{
			var info = new Info()
			{
				//初期化
				playerName = "PLAYER",//プレイヤーネーム
				coin = 0,//コインは0
				yuri = 0,//ユリの書は0冊
				gameMode = 0, //ゲームモードをノーマルに
				itemCanBuy = true,//アイテムを買える状態に
				itemNo = 0, //アイテムを0番に
				bgmNo = 0, //BGMを0番に
				spriteNo = 0, //スプライトの番号を0番に
				unlockBGM = new List<int>(){1, 0, 0, 0, 0, 0},//アンロックBGMリスト
				unlockSprite = new List<int>(){1, 0, 0, 0, 0}, //アンロックスプライトリスト
			};
			//キーをplayer名に設定してセーブ
			PlayerPrefsUtils.SetObject(info.playerName, info);
		}

		var data = PlayerPrefsUtils.GetObject<Info> ("PLAYER");
        playerInfo.Init(data.playerName, data.coin, data.yuri, data.gameMode, data.itemCanBuy, data.itemNo, data.bgmNo, data.spriteNo, data.unlockBGM, data.unlockSprite);
	}

	//アニメーション
	/// <summary>
	/// Anims the title.
	/// ここでアニメーションをスキップするか、
	/// </summary>
	public void AnimTitle(){

		//タイトルアニメーションする
		animCount ++;
        // The first visit gets the logo animation and welcome sound, with BGM and logo removal
        // after 3 seconds; later visits start the BGM at once.
        if (animCount <= 1)
        {
			//タイトルロゴアニメーション発火
			canvasAnimTitle.gameObject.SetActive(true);
            //SE
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("welcome_to_paripi", 0.2f);
			//他のアニメーション発火(先にBGMだけ変更する)
			Invoke("SetTitleBGM", 3.0f);
            Invoke("AnimBackGround", 3.0f);
		} 
		//アニメーションスキップ
		else 
		{
			//スキップして既に再生されているタイトルのBGMを再生
			Invoke("SetTitleBGM", 0.0f);
		}
			
	}


    void SetTitleBGM()
    {
		//タイトルのBGMを再生
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM(Title)", 0.9f);
    }
   

	void AnimBackGround()
	{
		//タイトルロゴアニメーション消滅
		canvasAnimTitle.gameObject.SetActive(false);
	}
    
	public void LoadGameScene()
	{
		
		// The transition UI doubles as a guard, so repeated clicks start only one load.
		if(!seniUI.activeSelf)
		{
			seniUI.SetActive(true);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("TITLE_CALL", 0);
			if(SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.isPlaying)
				SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
			StartCoroutine(LoadGame());
		}
	}

	IEnumerator LoadGame()
	{
		yield return new WaitForSeconds(1.5f);

		// The scene is chosen by gameMode: 0 loads STAGE1 and 1 loads STAGE2.
		AsyncOperation async = SceneManager.LoadSceneAsync(gameScenes[playerInfo.gameMode]);
		while (!async.isDone) {
			yield return null;
		}
	}

	//ショップシーン呼び出し
	public void LoadShopScene()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SELECT");
		SceneManager.LoadScene("ShopScene");
	}

	//コンフィグシーン呼び出し
	public void LoadConfigScene()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SELECT");
		SceneManager.LoadScene("ConfigScene");
	}

	public void PlaySelectSE()
	{
	    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SELECT");
	}

	public void PlayBackSE()
	{
	    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("BACK");
	}

	/// <summary>
	/// Destroys the first object found with the given name and does nothing if none exists.
	/// </summary>
	public static void DestoryIfExist (string name)
	{
		var obj = GameObject.Find(name);

		if (obj == null)
		    return;

		Destroy(obj);
	}

    void StatusUIInit()
    {
        coinStatus.transform.FindChild("Text").GetComponent<Text>().text = playerInfo.coin.ToString();
        yuriStatus.transform.FindChild("Text").GetComponent<Text>().text = playerInfo.yuri.ToString();

        //アイテムは使っていないならノーデータ
        if (playerInfo.itemNo != 0)
        {
            itemStatus.transform.FindChild("Image").GetComponent<Image>().sprite = ItemMasterData.GetValue(playerInfo.itemNo).sprite;
        }
        else
        {
            itemStatus.transform.FindChild("Image").GetComponent<Image>().sprite = null;

            itemStatus.transform.FindChild("Image").gameObject.SetActive(false);
        }

		string rankingStr = PlayerPrefs.GetString(RANKING_PREF_KEY);
		// An empty or missing pref leaves ranking as five zeros. Otherwise up to five
		// comma-separated values are parsed, and int.Parse throws on any non-number.
		if( rankingStr.Length > 0 )
		{
			string[] strAry = rankingStr.Split(","[0]);
			ranking = new int[5];
			for( int i=0; i<strAry.Length && i<5; ++i )
				ranking[i] = int.Parse(strAry[i]);
		}
		string rankStr = "";
		// Joins the five scores with newlines and no newline after the last; for example, 300,
		// 200, 0, 0, 0 becomes five lines.
		for( int i=0; i<ranking.Length; ++i )
		{

			if( i != ranking.Length-1 )
			{
					rankStr += ranking[i].ToString() + '\n';
			}
			else
			{
				rankStr += ranking[i].ToString();
			}
		}
		rankingText.text = rankStr;
    }

	string RANKING_PREF_KEY = "ScoreRanking";
	int[] ranking = new int[5];

	[SerializeField]
	public Text rankingText;

	public GameObject seniUI;

	/// <summary>
	/// Saves the record under "PLAYER" before quitting.
	/// </summary>
	public void Quit()
    {
        PlayerPrefsUtils.SetObject<PlayerInfo>("PLAYER", playerInfo);
		PlayerPrefs.Save();
        Application.Quit();
    }
}
