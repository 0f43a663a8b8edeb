/*
 * Keeps the item shop's coin count and purchases in step with the saved player record under the
 * key PLAYER. Init adds the given listener and a label-updating one, and wires Yes to buy the item
 * shown on the yes/no canvas and No to a back sound. It then fires the listeners with the freshly
 * loaded count. A purchase subtracts the price, stores the item id, blocks further buying, saves,
 * and fires the listeners with the new count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// YuriManagerと同じ形でコインとアイテムを扱う。変更はセーブ"PLAYER"と表示に同時に反映する
/// </summary>
public class CoinManager : MonoBehaviour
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
    [SerializeField] private Text coinText;
    public Info res;

    //EventListener の実体
    System.Action<int> onChangeCoin = (coin) => { };

    public void Init(System.Action<int> onChangeCoin)
    {
        this.onChangeCoin += onChangeCoin;

        //表示更新のイベントを作る
        this.onChangeCoin += (coin) =>
        {
            coinText.text = coin.ToString();
        };
        //Yesでアイテムを購入、Noで戻る
        yesNoCanvas.transform.Find("YesNoPanel/Yes").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowItemData item = yesNoCanvas.GetComponent<ShowItemData>();
            // コインが足りないときは買わない
            if (LoadCoin() < item.GetPrice)
            {
                return;
            }
            res.coin -= item.GetPrice;
            res.itemNo = item.GetId;
            res.itemCanBuy = false;
            PlayerPrefsUtils.SetObject<Info>("PLAYER", res);
            PlayerPrefs.Save();
            this.onChangeCoin(res.coin);
            AudioManager.Instance.PlaySE("BUY");
        });

        yesNoCanvas.transform.Find("YesNoPanel/No").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySE("BACK");
        });
        this.onChangeCoin(LoadCoin());
    }

    private int LoadCoin()
    {
        res = PlayerPrefsUtils.GetObject<Info>("PLAYER");
        return res.coin;
    }
}
