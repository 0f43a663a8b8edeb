using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu]
public class SpriteMasterData : ScriptableObject {

    [SerializeField]
    SpriteData[] data;
    
    static Dictionary<int, SpriteData> dictionary;

    public static SpriteData GetValue(int key){
        // Built lazily once; duplicate ids throw on Add and unknown keys throw on lookup.
        if(dictionary == null){

			dictionary = new Dictionary<int, SpriteData>();
			var master = Resources.Load("SpriteMasterData") as SpriteMasterData;
			foreach(var d in master.data){
				dictionary.Add(d.id, d);
			}

        }
        return dictionary[key];
    }

	public static int GetLength() {
		// Needs a prior GetValue call, otherwise the dictionary is null.
		return dictionary.Count;
	}
}

[System.Serializable]
public class SpriteData{
    public int id;
    public string name;
    public Sprite sprite;
}
