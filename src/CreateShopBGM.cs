/*
 * Fills the BGM shop with one prefab button per id and gives YuriManager a listener that decides
 * which buttons can be pressed. Start passes Init's listener to YuriManager.Init, so the buttons
 * exist before the first count arrives. Each button opens the yes/no canvas showing its track.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BGMショップのボタンを並べる
/// </summary>
public class CreateShopBGM : MonoBehaviour
{
    [SerializeField] private int[] bgmIds;
    [SerializeField] private Transform shopContent;
    [SerializeField] private GameObject yesNoCanvas;

    void Start()
    {
        GetComponent<YuriManager>().Init(Init());
    }

    // 戻り値はユリの書が変わったときのリスナー
    public System.Action<int> Init()
    {
        List<ShowBGMData> bgms = new List<ShowBGMData>();
        foreach (int id in bgmIds)
        {
            Transform button_t = (Instantiate(Resources.Load("Prefabs/BGMListButton")) as GameObject).transform;
            button_t.SetParent(shopContent, false);
            ShowBGMData bgm = button_t.GetComponent<ShowBGMData>();
            bgm.SetBGMData(id);
            button_t.GetComponent<Button>().onClick.AddListener(() =>
            {
                yesNoCanvas.SetActive(true);
                yesNoCanvas.GetComponent<ShowBGMData>().SetBGMData(id);
            });
            bgms.Add(bgm);
        }
        YuriManager yuriManager = GetComponent<YuriManager>();
        // まだ解放していなくて、ユリの書が足りるボタンだけ押せる
        return (yuri) =>
        {
            foreach (ShowBGMData bgm in bgms)
            {
                // unlockBGM is indexed by BGM id, where 0 means locked; with 300 yuri, a locked
                // track priced 500 stays disabled.
                bgm.GetComponent<Button>().interactable = yuriManager.res.unlockBGM[bgm.GetId] == 0 && yuri >= bgm.GetPrice;
            }
        };
    }
}
