/*
 * Fills the item shop with one button per id from the ShopItemButton prefab and returns a listener
 * for coin changes that sets which buttons are enabled. Each button's click shows the yes/no
 * canvas and puts its item there for the Yes handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテムショップのボタンを並べる
/// </summary>
public class CreateShopItem : MonoBehaviour
{
    [SerializeField] private int[] itemIds;
    [SerializeField] private Transform shopContent;
    [SerializeField] private GameObject yesNoCanvas;

    // 戻り値はコインが変わったときのリスナー
    public System.Action<int> Init()
    {
        List<ShowItemData> items = new List<ShowItemData>();
        foreach (int id in itemIds)
        {
            Transform button_t = (Instantiate(Resources.Load("Prefabs/ShopItemButton")) as GameObject).transform;
            button_t.SetParent(shopContent, false);
            ShowItemData item = button_t.GetComponent<ShowItemData>();
            item.SetItemData(id);
            button_t.GetComponent<Button>().onClick.AddListener(() =>
            {
                yesNoCanvas.SetActive(true);
                // foreach gives each pass its own id, so each listener keeps the id of its own
                // button.
                yesNoCanvas.GetComponent<ShowItemData>().SetItemData(id);
            });
            items.Add(item);
        }
        CoinManager coinManager = GetComponent<CoinManager>();
        // 買える状態で、コインが足りるボタンだけ押せる
        return (coin) =>
        {
            foreach (ShowItemData item in items)
            {
                // After a purchase itemCanBuy is false, so every button is disabled whatever the
                // coins; with 120 coins, an item priced 150 also stays disabled.
                item.GetComponent<Button>().interactable = coinManager.res.itemCanBuy && coin >= item.GetPrice;
            }
        };
    }
}
