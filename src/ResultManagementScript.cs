/*
 * Runs the result screen. Awake unfreezes time, reloads the saved player record into the
 * persistent PlayerInfo object and shows the player's sprite. Start reads the final score from the
 * stage's static field, loads the five-entry ranking from PlayerPrefs, inserts the score and
 * writes the ranking back, while coroutines show the ranking and start the music after a delay.
 * Buttons restart the stage or return to the title, and Escape saves the record and quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultManagementScript : MonoBehaviour
{
    /// <summary>
    /// Matches the stage's save class field for field, so the JSON under PLAYER loads here.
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

    public Text scoreText;
    public Text rankingText;
    public GameObject rankInObj;
    public GameObject seniUI;

    private string RANKING_PREF_KEY = "ScoreRanking";
    /// <summary>
    /// Five slots, highest first, all zero until a stored ranking replaces them.
    /// </summary>
    private int[] ranking = new int[] { 0, 0, 0, 0, 0 };
    private int newScore;
    private bool isRankIn;
    private int indexNewScore;
    private PlayerInfo playerInfo;

    public Image playerImage;

    void Awake()
    {
        //スローリセットボタン
        if (Time.timeScale == 0)
        {
            // Game over left timeScale at 0; resetting it lets WaitForSeconds and other time-based
            // code run.
            Time.timeScale = 1;
        }

        //前の画面の情報を持ってくる
        Info info = PlayerPrefsUtils.GetObject<Info>("PLAYER");
        playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        // Copies the saved record into the object that survives scene loads, so later scenes see
        // the totals saved at game over.
        playerInfo.Init(info.playerName, info.coin, info.yuri, info.gameMode, info.itemCanBuy, info.itemNo, info.bgmNo, info.spriteNo, info.unlockBGM, info.unlockSprite);
        playerImage.sprite = SpriteMasterData.GetValue(playerInfo.spriteNo).sprite;
    }
    void Start()
    {
        indexNewScore = 5;//最初はランク外なので5;
        newScore = GameManagerSTAGE1.score;//前のシーンからスコア取得
        DisplayScore();//スコア表示

        GetRanking();//現在のランキングを取得

        //新しいランキングを保存
        SaveRanking(newScore);

    }


    // Update is called once per frame
    void Update()
    {
        //エスケープキーが押されたとき
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

    //リスタートの処理
    public void LoadTitleScene()
    {
        SceneManager.LoadScene("TitleScene");
    }

    //スコアの表示
    private void DisplayScore()
    {
        // ShowRanking yields before building its text, so Start has finished GetRanking and
        // SaveRanking and the updated list is shown.
        StartCoroutine("ShowRanking");
        StartCoroutine("StartBGM");
        scoreText.text = newScore.ToString();
    }

    //ランキングの順位を登録
    private void GetRanking()
    {
        string rankDataStr = PlayerPrefs.GetString(RANKING_PREF_KEY);
        if (rankDataStr.Length > 0)
        {
            string[] rankDataArray = rankDataStr.Split(","[0]); //","ごとに区切られた5つの数字を配列に格納
            ranking = new int[5];
            for (int i = 0; i < rankDataArray.Length && i < 5; i++)
            {
                ranking[i] = int.Parse(rankDataArray[i]);
            }
        }
        //スコアがランキングの最下位かそれ以上の場合ランクイン
        isRankIn = (newScore >= ranking[ranking.Length - 1]);
        rankInObj.SetActive(isRankIn);

    }
    //スコアの配列に入れ替え
    private void SaveRanking(int newScore)
    {
        if (ranking.Length != 0)
        {
            for (int i = 0; i < ranking.Length; i++)
            {
                // Once the score beats a slot, it takes that slot and the old value carries on to
                // the next comparison, so lower entries shift down and the last one drops off.
                if (ranking[i] < newScore)
                {
                    // E.g. 50,40,30,20,10 with a score of 35 swaps at slots 2, 3 and 4, giving
                    // 50,40,35,30,20 and an index of 5 - 3 = 2.
                    indexNewScore--;
                    int nextValue = ranking[i];
                    ranking[i] = newScore;
                    newScore = nextValue;
                }
            }
        }
        else
        {
            ranking[0] = newScore;
            indexNewScore = 0;
        }
        // Written back as five comma-separated values, the same format GetRanking splits.
        string rankingData = ranking[0].ToString() + "," +
                            ranking[1].ToString() + "," +
                            ranking[2].ToString() + "," +
                            ranking[3].ToString() + "," +
                            ranking[4].ToString();
        PlayerPrefs.SetString(RANKING_PREF_KEY, rankingData); //ランキング情報を保存

    }
    //スコアの順位表示
    IEnumerator ShowRanking()
    {
        yield return new WaitForSeconds(0.0f);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("DEN");
        //表示エリアの初期化
        string rankingText1 = "";

        for (int i = 0; i < ranking.Length; i++)
        {
            // No newline follows the last entry.
            if (i != ranking.Length -1)
            {
                rankingText1 = rankingText1 + ranking[i].ToString() + "\n";
            }
            else
            {
                rankingText1 += ranking[i].ToString();
            }
        }

        rankingText.text = rankingText1; //順位表示エリアに表示
    }

    //BGMを流すタイミングを指定
    IEnumerator StartBGM()
    {
        // Starts the result music two seconds in, after ShowRanking's sound effect.
        yield return new WaitForSeconds(2.0f);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("RESULT", 0.9f);
    }

    //リスタートボタンが押された場合
    public void RestartButtonClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
        SceneManager.LoadScene("STAGE1");
    }

    //タイトルボタンが押された場合
    public void TitleButtonClicked()
    {
        // An active transition UI marks a title load already under way, so repeated clicks start
        // only one load.
        if(!seniUI.activeSelf)
        {
            seniUI.SetActive(true);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("BACK");
            if (SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.isPlaying)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.Stop();
            }

            StartCoroutine(LoadTitle());
        }

    }

    IEnumerator LoadTitle()
    {
        yield return new WaitForSeconds(0.75f);
        AsyncOperation async = SceneManager.LoadSceneAsync("TitleScene");

        // Yields each frame until the async load completes.
        while (!async.isDone)
        {
            yield return null;
        }
    }

    //ゲームを終了する
    public void Quit()
    {
        // Saves the PlayerInfo component itself as JSON; its field names match Info, so the next
        // read of PLAYER still loads.
        PlayerPrefsUtils.SetObject("PLAYER", playerInfo);
        PlayerPrefs.Save();
        Application.Quit();
    }
}
