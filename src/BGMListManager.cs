/*
 * Builds the BGM selection list: for each configured id whose unlock flag is 1, it adds a button
 * that switches the current BGM through ConfigManager and plays a select sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGMListManager : MonoBehaviour
{
    private ConfigManager cg;
    [SerializeField] private int[] bgmIds;
    [SerializeField] private Transform shopContent;

    // Start is called before the first frame update
    void Start()
    {
        cg = GameObject.Find("ConfigManager").GetComponent<ConfigManager>();
            foreach (int id in bgmIds)
            {
            if (cg.GetUnlockBGM()[id] == 1)
            {
                Transform button_t = (Instantiate(Resources.Load("Prefabs/BGMListButton")) as GameObject).transform;
                // Passing false keeps the prefab's local layout instead of its world position
                // under the list content.
                button_t.SetParent(shopContent, false);
                button_t.GetComponent<ShowBGMData>().SetBGMData(id);
                // The lambda captures the loop's id, and foreach gives each iteration its own
                // variable, so every button keeps its own id.
                button_t.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debug.Log(id.ToString() + "  OSETAYO!!");
                    cg.ChangeBGM(id);
                    AudioManager.Instance.PlaySE("SELECT2");
                });
            }
            Debug.Log(id);
            }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
