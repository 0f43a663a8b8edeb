/*
 * Shows a random result comment on start: ids 0–7 for scores under 1,000,000, otherwise 0–14,
 * because Random.Range's integer upper bound is exclusive.
 */
using UnityEngine;
using UnityEngine.UI;//UIをデバッグパネルで使用するため

public class SetResultComment : MonoBehaviour {

    public Animator anime;//アニメーションオブジェクトを格納

	int maxVal;

    public Text resText;//テキストオブジェクトを格納

	void Start () {
		//毎ゲームで表示されるリザルトは違うものとする
		//指定したスコアを超えると別の名言セットから選ばれる
		if (GameManagerSTAGE1.score < 1000000){
			maxVal = 8;
		} else {
			maxVal = 15;
		}
    int commentId = UnityEngine.Random.Range(0,maxVal);
    resText.text = ResultCommentsData.GetValue( commentId ).text;
	}

	void Update () {
	}
}
