/*
 * Looks BGM entries up by id, building a static dictionary from the BGMMasterData asset in
 * Resources on the first call and reusing it after that. A duplicate id makes the build throw, and
 * an unknown id throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class BGMMasterData : ScriptableObject
{
    [SerializeField] BGMData[] data;
    static Dictionary<int, BGMData> dictionary;

    public static BGMData GetValue(int key)
    {
        if (dictionary == null)
        {
            dictionary = new Dictionary<int, BGMData>();
            BGMMasterData master = Resources.Load("BGMMasterData") as BGMMasterData;
            foreach (BGMData bgmData in master.data)
            {
                dictionary.Add(bgmData.id, bgmData);
            }
        }
        return dictionary[key];
    }
}
[System.Serializable]
public class BGMData
{
    public int id;
    public string name;
    public int prise;
}
