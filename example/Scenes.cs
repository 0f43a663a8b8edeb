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
        Engine.scenes["ShopScene"] = Shop;
        Engine.scenes["ShopSceneBGM"] = ShopBGM;
        Engine.scenes["ShopSceneSprite"] = () => ShopMenu(Make("Canvas"));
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

    static void Shop()
    {
        GameObject canvas = Make("Canvas");
        GameObject yesNo = YesNoCanvas(canvas);
        ShowItemData shown = yesNo.AddComponent<ShowItemData>();
        shown.image = Picture("ItemImage", yesNo);
        shown.itemName = Label("ItemName", yesNo);
        shown.price = Label("ItemPrice", yesNo);
        GameObject shop = Make("ShopController", canvas);
        shop.AddComponent<ShopController>();
        ShopList(shop.AddComponent<CreateShopItem>(), "itemIds", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, yesNo);
        CoinManager coins = shop.AddComponent<CoinManager>();
        Set(coins, "yesNoCanvas", yesNo);
        Set(coins, "coinText", Label("Coin", canvas));
        ShopMenu(canvas);
    }

    static void ShopBGM()
    {
        GameObject canvas = Make("Canvas");
        GameObject yesNo = YesNoCanvas(canvas);
        ShowBGMData shown = yesNo.AddComponent<ShowBGMData>();
        shown.bgmName = Label("BGMName", yesNo);
        shown.price = Label("BGMPrice", yesNo);
        GameObject shop = Make("ShopBGM", canvas);
        ShopList(shop.AddComponent<CreateShopBGM>(), "bgmIds", new[] { 0, 1, 2, 3, 4, 5 }, yesNo);
        YuriManager yuri = shop.AddComponent<YuriManager>();
        Set(yuri, "yesNoCanvas", yesNo);
        Set(yuri, "yuriText", Label("Yuri", canvas));
        ShopMenu(canvas);
    }

    static void ShopList(MonoBehaviour list, string ids, int[] values, GameObject yesNo)
    {
        Set(list, ids, values);
        Set(list, "shopContent", Make("ShopContent", list.gameObject).transform);
        Set(list, "yesNoCanvas", yesNo);
    }

    // Yes and No also close the canvas, as the scene's buttons do.
    static GameObject YesNoCanvas(GameObject canvas)
    {
        GameObject yesNo = Make("YesNoCanvas", canvas, false);
        GameObject panel = Make("YesNoPanel", yesNo);
        Click("Yes", panel, () => yesNo.SetActive(false));
        Click("No", panel, () => yesNo.SetActive(false));
        return yesNo;
    }

    static void ShopMenu(GameObject canvas)
    {
        Kept();
        ShopManager menu = Make("ShopManager", canvas).AddComponent<ShopManager>();
        Click("BackButton", canvas, menu.LoadTitleScene);
        Click("ItemShopButton", canvas, menu.LoadItemShopScene);
        Click("BGMShopButton", canvas, menu.LoadBGMShopScene);
        Click("SpriteShopButton", canvas, menu.LoadSpriteShopScene);
    }
}
