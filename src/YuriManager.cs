/*
 * Handles buying BGM tracks with yuri: Init loads the saved "PLAYER" record, registers the
 * caller's listener and a label update on one change event, and wires the Yes/No buttons of a
 * confirmation panel. Every balance change is written to PlayerPrefs and then announced through
 * that event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class YuriManager : MonoBehaviour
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

    [SerializeField] private GameObject yesNoCanvas;
    [SerializeField] private Text yuriText;
    public PlayerInfo playerInfo;
    public Info res;

    //EventListener の実体
    System.Action<int> onChangeYuri = (yuri) => { };

    public void Init(
        System.Action<int> onChangeYuri){

        try
        {
            playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
            res = PlayerPrefsUtils.GetObject<Info>("PLAYER");
        } catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }

        // The caller's listener is added before the label update, so it runs first on each change.
        this.onChangeYuri += onChangeYuri;

        //表示更新のイベントを作る
        this.onChangeYuri +=(yuri)=>
        {
            yuriText.text = yuri.ToString();
        };
        //YesでBGMを購入、Noで戻る
        yesNoCanvas.transform.Find("YesNoPanel/Yes").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The index is the BGM id; 0 means locked and 1 means unlocked. A locked track is paid
            // for first, and stays locked when SubYuri refuses (a negative price or short balance).
            if (this.res.unlockBGM[yesNoCanvas.GetComponent<ShowBGMData>().GetId] == 0
                && SubYuri(yesNoCanvas.GetComponent<ShowBGMData>().GetPrice))
            {
                // SubYuri reloads res from PlayerPrefs, so the unlock flag is set on that fresh
                // copy and saved after the yuri deduction.
                this.res.unlockBGM[yesNoCanvas.GetComponent<ShowBGMData>().GetId] = 1;
                PlayerPrefsUtils.SetObject<Info>("PLAYER", this.res);
                PlayerPrefs.Save();
                this.onChangeYuri(this.res.yuri);
            }
            // The buy sound plays whether or not a purchase happened.
            AudioManager.Instance.PlaySE("BUY");
        });

        yesNoCanvas.transform.Find("YesNoPanel/No").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySE("BACK");
        });
        // Runs the listeners once with the stored balance so the label starts correct.
        this.onChangeYuri(LoadYuri());
    }

    private int LoadYuri()
    {
        // Reassigns res from storage, replacing any unsaved changes to it.
        res = PlayerPrefsUtils.GetObject<Info>("PLAYER");
        return res.yuri;
        
    }
    private void ChangeYuri(int _yuri)
    {
        //集合体を取得して変更して集合体を保存
        res.yuri = _yuri;
        PlayerPrefsUtils.SetObject<Info>("PLAYER", res);
        PlayerPrefs.Save();
        //イベントリスナーを呼び出す
        onChangeYuri(res.yuri);
    }

    public void AddYuri(int yuri)
    {
        // Negative amounts are ignored, so this can only increase the balance.
        if (yuri < 0)
        {
            return;
        }
        //    現在の値を取得し引数の値を足して（ChangeYuri）を呼ぶ
        ChangeYuri(LoadYuri() + yuri);
    }

    private bool SubYuri(int yuri)
    {
        if (yuri < 0)
        {
            return false;
        }
        // Example: a balance of 500 and a price of 300 leaves 200 and succeeds; a price of 600
        // would reach -100, so it returns false with nothing saved.
        if (LoadYuri() - yuri < 0)
        {
            return false;
        }
        //    現在の値を取得し引数の値を減らして（ChangeYuri）を呼ぶ
        ChangeYuri(LoadYuri() - yuri);
        return true;
    }

}
