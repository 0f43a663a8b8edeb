/*
 * Shop hub that looks up the persistent player record on start and provides button handlers that
 * load the title or one of three shop scenes, most of them with a sound effect. If the lookup
 * throws, the error is logged and playerInfo keeps its Inspector value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    public PlayerInfo playerInfo;

    // Start is called before the first frame update
    void Start()
    {
        //PlayerInfoを参照に入れる
        try
        {
            playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void LoadTitleScene()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("BACK");
        SceneManager.LoadScene("TitleScene");
    }

    public void LoadBGMShopScene()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SELECT");
        SceneManager.LoadScene("ShopSceneBGM");
    }

    public void LoadSpriteShopScene()
    {
        SceneManager.LoadScene("ShopSceneSprite");
    }

    public void LoadItemShopScene()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SELECT");
        SceneManager.LoadScene("ShopScene");
    }
}
