/*
 * Lazily builds a static id-to-ItemData table from the "ItemMasterData" asset in Resources on the
 * first GetValue call; that table is then shared by all callers for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class ItemMasterData : ScriptableObject
{
    [SerializeField] ItemData[] data;
    static Dictionary<int, ItemData> dictionary;

    public static ItemData GetValue(int key)
    {
        if (dictionary == null)
        {
            dictionary = new Dictionary<int, ItemData>();


            ItemMasterData status = Resources.Load("ItemMasterData") as ItemMasterData;
            foreach (ItemData itemData in status.data)
            {

                // Dictionary.Add throws on a repeated id, so ids in the asset must be unique.
                dictionary.Add(itemData.id, itemData);
            }
        }
        // An id not in the asset throws KeyNotFoundException.
        return dictionary[key];
    }
    public static int GetLength()
    {
        // Before the first GetValue the table is not built yet, so the asset's entries are counted.
        return dictionary == null ? (Resources.Load("ItemMasterData") as ItemMasterData).data.Length : dictionary.Count;
    }
}
[System.Serializable]
public class ItemData
{
    public int id;
    public string name;
    public int prise;
    [TextArea (1, 2)]
    public string text;
    public Sprite sprite;
    public Effector effect;
}
