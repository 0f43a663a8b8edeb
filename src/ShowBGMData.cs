/*
 * Shows one BGM entry's name and price from the master data and keeps the entry for its price and
 * id; GetPrice and GetId throw NullReferenceException before SetBGMData has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBGMData : MonoBehaviour
{
    BGMData bgmData;
    public Text bgmName;
    public Text price;

    public void SetBGMData(int id)
    {
        bgmData = BGMMasterData.GetValue(id);
        bgmName.text = bgmData.name;
        price.text = bgmData.prise.ToString();
    }
    public int GetPrice
    {
        get
        {
            return bgmData.prise;
        }
    }
    public int GetId
    {
        get
        {
            return bgmData.id;
        }
    }
}
