/*
 * Builds every scene in code and registers one builder per scene name with Engine, so loading that
 * name runs its builder. The builders share small helpers. These make RectTransform objects under
 * an optional parent, add labels, sprites loaded from Resources and buttons with listeners, and
 * write fields by reflection whether public or not. Each builder calls Kept, either directly or
 * through ShopMenu, so a scene has a PlayerInfo and an AudioManager when none survived from an
 * earlier scene. The stage builder also makes inactive prefab objects for its scripts to copy.
 */
using System.Reflection;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the editor's scene files would hold them: the objects, names,
/// tags, layers and inspector values that the scripts use, and the buttons' wiring.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["LoadingScene"] = Loading;
        Engine.scenes["TitleScene"] = Title;
        Engine.scenes["ConfigScene"] = Config;
        Engine.scenes["ShopScene"] = Shop;
        Engine.scenes["ShopSceneBGM"] = ShopBGM;
        // ShopSceneSprite has no builder of its own: it is the shop menu on a fresh canvas, which
        // also brings in the kept objects.
        Engine.scenes["ShopSceneSprite"] = () => ShopMenu(Make("Canvas"));
        Engine.scenes["STAGE1"] = Stage1;
        Engine.scenes["ResultScene"] = Result;
    }

    // PlayerInfo and AudioManager keep themselves across scenes; a scene brings them only when none is kept yet.
    static void Kept()
    {
        // GameObject.Find looks for active objects by name, so a kept object must stay active and
        // keep its name, or a second copy is made.
        if (GameObject.Find("PlayerInfo") == null) new GameObject("PlayerInfo", typeof(PlayerInfo));
        if (GameObject.Find("AudioManager") == null) new GameObject("AudioManager", typeof(AudioManager));
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false the local values stay as set under the new parent; a null
        // parent makes a scene root.
        g.transform.SetParent(parent?.transform, false);
        // The active state is set last; an inactive object hides itself and its children from the
        // host's screen and clicks.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static Image Picture(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Make(name, parent, active).AddComponent<Image>();
        // A path that loads no Sprite leaves the image without one, and the host then prints no
        // image line for it.
        image.sprite = sprite == null ? null : Resources.Load(sprite) as Sprite;
        return image;
    }

    static void Click(string name, GameObject parent, params UnityAction[] calls)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // Listeners run in the order given, so Config's back button calls PlayBackSE before
        // LoadTitleScene.
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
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
        // Private fields go through Set, which finds them by name; a misspelt name makes GetField
        // return null, and Set then throws NullReferenceException.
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
        // The start button sits under ModeNormal, which starts inactive, so the host can click it
        // only after the title script activates that mode's UI.
        Click("StartButton", title.uiObject[0], title.LoadGameScene);
        Click("ShopButton", canvas, title.LoadShopScene);
        Click("ConfigButton", canvas, title.LoadConfigScene);
        title.coinStatus = Make("CoinStatus", canvas);
        // Both status labels are named Text, so only their parents, CoinStatus and YuriStatus,
        // tell them apart.
        Label("Text", title.coinStatus);
        title.yuriStatus = Make("YuriStatus", canvas);
        Label("Text", title.yuriStatus);
        title.itemStatus = Make("ItemStatus", canvas);
        Picture("Image", title.itemStatus);
        title.rankingText = Label("Ranking", canvas);
        // TitleIntro and Transition start inactive and show nothing until a script activates them.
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
        // The listener looks up InputManager only when the event fires, so adding that component
        // on the next line is soon enough.
        input.AddComponent<InputField>().onEndEdit.AddListener(text => input.GetComponent<InputManager>().InputLogger());
        input.AddComponent<InputManager>();
        BGMListManager list = Make("BGMList", canvas).AddComponent<BGMListManager>();
        // These are the same six BGM ids the BGM shop offers.
        Set(list, "bgmIds", new[] { 0, 1, 2, 3, 4, 5 });
        Set(list, "shopContent", Make("BGMContent", canvas).transform);
        Click("BackButton", canvas, config.PlayBackSE, config.LoadTitleScene);
    }

    static void Shop()
    {
        GameObject canvas = Make("Canvas");
        // The yes/no canvas is built first, so the shop list and the coin manager are given the
        // same object.
        GameObject yesNo = YesNoCanvas(canvas);
        // The ShowItemData on the canvas itself holds the item a shop button chose, and
        // CoinManager's Yes handler reads its price and id from it.
        ShowItemData shown = yesNo.AddComponent<ShowItemData>();
        shown.image = Picture("ItemImage", yesNo);
        shown.itemName = Label("ItemName", yesNo);
        shown.price = Label("ItemPrice", yesNo);
        GameObject shop = Make("ShopController", canvas);
        shop.AddComponent<ShopController>();
        // Ids 1 to 8 become one button each when CreateShopItem's Init runs.
        ShopList(shop.AddComponent<CreateShopItem>(), "itemIds", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, yesNo);
        // CoinManager must share this object with CreateShopItem, whose listener reaches
        // coinManager.res through GetComponent.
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
        // YuriManager shares the object with CreateShopBGM, whose Start finds it by GetComponent
        // and hands it the listener.
        YuriManager yuri = shop.AddComponent<YuriManager>();
        Set(yuri, "yesNoCanvas", yesNo);
        Set(yuri, "yuriText", Label("Yuri", canvas));
        ShopMenu(canvas);
    }

    static void ShopList(MonoBehaviour list, string ids, int[] values, GameObject yesNo)
    {
        Set(list, ids, values);
        // Each list gets its own ShopContent child to hold the buttons it creates.
        Set(list, "shopContent", Make("ShopContent", list.gameObject).transform);
        Set(list, "yesNoCanvas", yesNo);
    }

    // Yes and No also close the canvas, as the scene's buttons do.
    static GameObject YesNoCanvas(GameObject canvas)
    {
        // It starts hidden, and a shop button's listener shows it.
        GameObject yesNo = Make("YesNoCanvas", canvas, false);
        GameObject panel = Make("YesNoPanel", yesNo);
        // These hiding listeners are added before the managers add their buy listeners, so they
        // run first; the buy handler still reads the canvas's data while the canvas is hidden.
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

    static void Stage1()
    {
        Kept();
        GameObject canvas = Make("CanvasGame");
        // Stands for the prefab assets: never active itself, only copied.
        GameObject prefabs = Make("Prefabs", null, false);
        GameManagerSTAGE1 gm = Make("GameManagerSTAGE1", canvas).AddComponent<GameManagerSTAGE1>();
        gm.canvasGame = canvas;
        gm.scoreText = Label("Score", canvas).gameObject;
        gm.hpText = Label("HP", canvas).gameObject;
        gm.itemSprite = Picture("ItemSprite", canvas).gameObject;
        gm.profileImage = Picture("ProfileImage", canvas);
        gm.profileName = Label("ProfileName", canvas);
        gm.hpBar = Picture("HPBar", canvas).gameObject;
        gm.tensionBar = Picture("TensionBar", canvas).gameObject;
        gm.message = Label("Message", canvas);
        GameObject gameOver = Make("GameOver", canvas, false);
        gm.gameOverPanelWindow = gameOver.AddComponent<Window>();
        Click("Title", gameOver, gm.LoadTitleScene);
        Click("Result", gameOver, gm.LoadResultScene);
        gm.ctt = Make("CTT", canvas, false).AddComponent<CTTDemoManager>();
        gm.mainCamera = new GameObject("Main Camera");
        // Each camera effect is added disabled, so the stage starts with none of them on.
        foreach (System.Type effect in new[] { typeof(NoiseAndScratches), typeof(NoiseAndGrain), typeof(MotionBlur), typeof(SepiaTone) })
        {
            ((Behaviour)gm.mainCamera.AddComponent(effect)).enabled = false;
        }
        // The special item is a 100-unit trigger box tagged SpecialItem, with no sprite.
        gm.itemPrefab = Body("SpecialItem", prefabs, "SpecialItem", null, 100);
        Picture("ImageDamage", canvas).gameObject.AddComponent<FlushController>();

        // Tiles 1600 apart, so a wrap always leaves ground under the player. The top at -345 holds
        // the player above its -322 floor at every scale the items give (0.5, 1, 1.5).
        for (int i = 0; i < 2; i++)
        {
            // These are solid boxes 3200 wide: tile 0 spans -1600 to 1600 and tile 1 spans 0 to
            // 3200, both with their top at -395 + 50 = -345.
            GameObject ground = Body("Ground", canvas, "Ground", null, 100, false);
            ground.GetComponent<BoxCollider2D>().size = new Vector2(3200, 100);
            ground.transform.localPosition = new Vector3(1600 * i, -395, 0);
            ground.AddComponent<Ground>();
        }

        GameObject playerObject = Body("Player", canvas, "Player", null, 100, false);
        // The 100-unit box centred at -295 puts the player's bottom at -345, right on the ground's
        // top.
        playerObject.transform.localPosition = new Vector3(-400, -295, 0);
        Rigidbody2D body = playerObject.AddComponent<Rigidbody2D>();
        body.gravityScale = 200;
        // Sealed: no moving sideways until an item unseals the player.
        body.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        // The damage sound sits on the player's own AudioSource, apart from AudioManager's
        // sources.
        playerObject.AddComponent<AudioSource>().clip = Resources.Load("Audio/SE/DAMAGE") as AudioClip;
        PlayerSTAGE1 player = playerObject.AddComponent<PlayerSTAGE1>();
        player.playerImage = playerObject.GetComponent<Image>();
        (player.jumpForce, player.jumpThreshold, player.runForce, player.runSpeed, player.runThreshold) = (80000, 50, 60, 600, 1);
        // Equipment starts hidden with no sprite; equipSprites holds the shield at index 0 and the
        // gun at index 1.
        player.equipment = Picture("Equipment", playerObject, null, false).gameObject;
        player.equipSprites = new[] { Resources.Load("Sprites/Equip/Shield") as Sprite, Resources.Load("Sprites/Equip/Gun") as Sprite };
        // Bullets are 40-unit trigger boxes, left Untagged, unlike the Item and Enemy prefabs.
        player.bulletPrefab = Body("Bullet", prefabs, "Untagged", "Sprites/Stage/Bullet", 40);
        player.bulletPrefab.AddComponent<Bullet>();
        player.bulletSpawnPoint = canvas.transform;
        player.icePrefab = Picture("Ice", prefabs, "Sprites/Stage/Ice").gameObject;
        player.iceSpawnPoint = canvas.transform;
        player.scoreFlush = Label("ScoreFlush", canvas).gameObject;
        player.scoreFlush.AddComponent<ScoreFlushController>();

        SpawnerScript spawner = Make("Spawner", canvas).AddComponent<SpawnerScript>();
        GameObject yuri = Pickup("Yuri", prefabs, 100);
        // Of the pickups, only Yuri is moved to layer 9.
        yuri.layer = 9;
        GameObject enemy = Body("Enemy", prefabs, "Enemy", "Sprites/Stage/Enemy", 100);
        enemy.AddComponent<Enemy>();
        // The point values are Coin 50, RedCoin 200 and Yuri 100; the enemy, a 100-unit trigger
        // tagged Enemy, is the fourth entry.
        spawner.items = new[] { Pickup("Coin", prefabs, 50), Pickup("RedCoin", prefabs, 200), yuri, enemy };
    }

    static GameObject Body(string name, GameObject parent, string tag, string sprite, float size, bool trigger = true)
    {
        // Each body is an Image with a square box collider of the given size; it is a trigger
        // unless told otherwise, as ground and player are.
        GameObject g = Picture(name, parent, sprite).gameObject;
        g.tag = tag;
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(size, size), trigger);
        return g;
    }

    static GameObject Pickup(string name, GameObject prefabs, int point)
    {
        // The sprite path is built from the name, so Coin loads Sprites/Stage/Coin; every pickup
        // is a 60-unit trigger tagged Item.
        GameObject item = Body(name, prefabs, "Item", "Sprites/Stage/" + name, 60);
        item.AddComponent<MoveItems>().point = point;
        return item;
    }

    static void Result()
    {
        Kept();
        GameObject canvas = Make("Canvas");
        ResultManagementScript result = Make("ResultManager", canvas).AddComponent<ResultManagementScript>();
        result.playerImage = Picture("PlayerImage", canvas);
        result.scoreText = Label("Score", canvas);
        result.rankingText = Label("Ranking", canvas);
        result.rankInObj = Picture("RankIn", canvas, "Sprites/RankIn").gameObject;
        result.seniUI = Make("Transition", canvas, false);
        Label("Yuri", canvas).gameObject.AddComponent<SlideNumberEffectControllerYuri>();
        Text comment = Label("Comment", canvas);
        // The comment label is handed to its own SetResultComment script as resText.
        comment.gameObject.AddComponent<SetResultComment>().resText = comment;
        Click("Restart", canvas, result.RestartButtonClicked);
        Click("Title", canvas, result.TitleButtonClicked);
    }
}
