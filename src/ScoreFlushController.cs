using UnityEngine;
using UnityEngine.UI;

public class ScoreFlushController : MonoBehaviour {

	Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text> ();
		// Starts invisible; ScoreFlush makes it opaque and Update fades it back.
		text.color = Color.clear;
	}

	// Update is called once per frame
	void Update () {
		// Exponential fade: each frame moves deltaTime/2 of the remaining way to clear.
		text.color = Color.Lerp( text.color, Color.clear, Time.deltaTime / 2f );
	}

	public void ScoreFlush(){
		text.color = new Color( 75f/255, 195f/255, 1f, 1f );
	}
}
