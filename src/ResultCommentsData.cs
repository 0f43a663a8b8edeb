/*
 * Loads the ResultCommentsData asset from Resources on the first GetValue call and caches its
 * comments in a static dictionary keyed by id, which is shared for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu]
public class ResultCommentsData : ScriptableObject {

    [SerializeField]
    CommentData[] data;
    
    static Dictionary<int, CommentData> dictionary;

    public static CommentData GetValue(int key){
        if(dictionary == null){
        dictionary = new Dictionary<int, CommentData>();
        var master = Resources.Load("ResultCommentsData") as ResultCommentsData;
        foreach(var d in master.data){
            // A duplicate id makes Add throw, and GetValue throws for any id that is not in the
            // asset.
            dictionary.Add(d.id, d);
        }
        }
        return dictionary[key];
    }

	public static int GetLength() {
		// Before the first GetValue the table is not built yet, so the asset's entries are counted.
		return dictionary == null ? (Resources.Load("ResultCommentsData") as ResultCommentsData).data.Length : dictionary.Count;
	}
}

[System.Serializable]
public class CommentData{
    public int id;
	[TextArea(1,2)]
    public string text;
}
