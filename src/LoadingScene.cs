/*
 * Loading screen: a coroutine steps the slider to 0.3 over two seconds, then loads the title scene
 * asynchronously and follows its progress while an icon spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    AsyncOperation async;
    public GameObject LoadingUi;
    [SerializeField] private Slider Slider;
    [SerializeField] private RectTransform wekariTransform;

    // Start is called before the first frame update
    void Start()
    {
        this.Slider.value = 0;
        // One full turn per second; SetLoops(-1) repeats it forever.
        wekariTransform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetLoops(-1);
        LoadNextScene();
        
    }

    //ロード開始
    public void LoadNextScene()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.5f);
        Slider.value += 0.1f;
        yield return new WaitForSeconds(0.2f);
        Slider.value += 0.1f;
        yield return new WaitForSeconds(0.3f);
        Slider.value += 0.1f;
        yield return new WaitForSeconds(1);
        async = SceneManager.LoadSceneAsync("TitleScene");
        while (!async.isDone)
        {
            // Load progress stops at 0.9 until activation, so dividing by 0.9 fills the bar; 0.45
            // gives 0.5, and the 0.3 floor stops it falling below the staged steps.
            var progressVal = Mathf.Max(0.3f, Mathf.Clamp01(async.progress / 0.9f));
            this.Slider.value = progressVal;
            yield return null;
        }
    }
}
