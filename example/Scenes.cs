using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the editor's scene files would hold them: the objects, names,
/// tags, layers and inspector values that the scripts use, and the buttons' wiring.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.scenes["LoadingScene"] = Loading;
        Engine.scenes["TitleScene"] = Title;
        Engine.scenes["ConfigScene"] = Config;
    }

    // PlayerInfo and AudioManager keep themselves across scenes; a scene brings them only when none is kept yet.
    static void Kept()
    {
        if (GameObject.Find("PlayerInfo") == null) new GameObject("PlayerInfo", typeof(PlayerInfo));
        if (GameObject.Find("AudioManager") == null) new GameObject("AudioManager", typeof(AudioManager));
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent?.transform, false);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Make(name, parent, active).AddComponent<Image>();
        image.sprite = sprite == null ? null : Resources.Load(sprite) as Sprite;
        return image;
    }

    static Button Click(string name, GameObject parent, params UnityAction[] calls)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    // The inspector's way to set a private [SerializeField].
    static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    static void Loading()
    {
        Kept();
        GameObject ui = Make("LoadingUI");
        LoadingScene loading = ui.AddComponent<LoadingScene>();
        loading.LoadingUi = ui;
        Set(loading, "Slider", Make("Slider", ui).AddComponent<Slider>());
        Set(loading, "wekariTransform", Picture("Wekari", ui, "Sprites/Wekari").transform);
    }

    static void Title()
    {
        Kept();
        GameObject canvas = Make("Canvas");
        TitleManagementScript title = canvas.AddComponent<TitleManagementScript>();
        // One UI a game mode; the start button belongs to the normal mode's.
        title.uiObject = new[] { Make("ModeNormal", canvas, false), Make("ModeHard", canvas, false) };
        Click("StartButton", title.uiObject[0], title.LoadGameScene);
        Click("ShopButton", canvas, title.LoadShopScene);
        Click("ConfigButton", canvas, title.LoadConfigScene);
        title.coinStatus = Make("CoinStatus", canvas);
        Label("Text", title.coinStatus);
        title.yuriStatus = Make("YuriStatus", canvas);
        Label("Text", title.yuriStatus);
        title.itemStatus = Make("ItemStatus", canvas);
        Picture("Image", title.itemStatus);
        title.rankingText = Label("Ranking", canvas);
        title.canvasAnimTitle = Make("TitleIntro", canvas, false);
        Picture("TitleLogo", title.canvasAnimTitle, "Sprites/TitleLogo");
        title.seniUI = Make("Transition", canvas, false);
    }

    static void Config()
    {
        Kept();
        GameObject canvas = Make("Canvas");
        ConfigManager config = Make("ConfigManager", canvas).AddComponent<ConfigManager>();
        config.playerImage = Picture("PlayerImage", canvas);
        config.nameText = Label("Name", canvas);
        config.coinText = Label("Coin", canvas);
        config.yuriText = Label("Yuri", canvas);
        config.itemSprite = Picture("ItemImage", canvas);
        config.bgmText = Label("BGM", canvas);
        GameObject input = Make("NameInput", canvas);
        input.AddComponent<InputField>().onEndEdit.AddListener(text => input.GetComponent<InputManager>().InputLogger());
        input.AddComponent<InputManager>();
        BGMListManager list = Make("BGMList", canvas).AddComponent<BGMListManager>();
        Set(list, "bgmIds", new[] { 0, 1, 2, 3, 4, 5 });
        Set(list, "shopContent", Make("BGMContent", canvas).transform);
        Click("BackButton", canvas, config.PlayBackSE, config.LoadTitleScene);
    }
}
