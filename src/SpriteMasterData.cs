/*
 * Loads the SpriteMasterData asset from Resources on the first GetValue call and caches its
 * sprites in a static dictionary keyed by id for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu]
public class SpriteMasterData : ScriptableObject {

    [SerializeField]
    SpriteData[] data;
    
    static Dictionary<int, SpriteData> dictionary;

    public static SpriteData GetValue(int key){
        if(dictionary == null){

			dictionary = new Dictionary<int, SpriteData>();
			var master = Resources.Load("SpriteMasterData") as SpriteMasterData;
			foreach(var d in master.data){
				// A duplicate id makes Add throw, and GetValue throws for an unknown id.
				dictionary.Add(d.id, d);
			}

        }
        return dictionary[key];
    }

	public static int GetLength() {
		// Before the first GetValue the table is not built yet, so the asset's entries are counted.
		return dictionary == null ? (Resources.Load("SpriteMasterData") as SpriteMasterData).data.Length : dictionary.Count;
	}
}

[System.Serializable]
public class SpriteData{
    public int id;
    public string name;
    public Sprite sprite;
}
