/*
 * Fills one shop item entry from ItemMasterData by id and exposes that item's price, id and data
 * to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowItemData : MonoBehaviour
{
    ItemData itemData;
    public Image image;
    public Text itemName;
    public Text price;

    public void SetItemData(int id)
    {
        itemData = ItemMasterData.GetValue(id);
        image.sprite = itemData.sprite;
        itemName.text = itemData.name;
        price.text = itemData.prise.ToString();
    }
    /// <summary>
    /// Valid only after SetItemData; before that itemData is null and these getters throw.
    /// </summary>
    public int GetPrice
    {
        get
        {
            return itemData.prise;
        }
    }
    public int GetId
    {
        get
        {
            return itemData.id;
        }
    }
    public ItemData GetItemData
    {
        get
        {
            return itemData;
        }
    }
}
