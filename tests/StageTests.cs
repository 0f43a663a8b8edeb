/*
 * Each test starts STAGE1 through StartStage. Tests cover the HUD, how the chosen BGM sets speed
 * and a camera effect, jumping and movement, ground scrolling, spawns by score, pickups, enemy
 * hits, items and their effects, and the end of a run. Drop puts spawner prefabs on the player so
 * they touch it on the next step, and statics such as GameManagerSTAGE1.score and speedSTAGE1 are
 * set and read directly. By the asserts, an unshielded enemy hit costs 10 HP and adds 5 tension.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class StageTests : GameTest
{
    [Fact]
    public void StartShowsTheHud()
    {
        string screen = StartStage();
        Assert.Equal("STAGE1", Scene);
        Assert.Contains("CanvasGame/HP: 100", screen);
        Assert.Contains("CanvasGame/Score: 0", screen);
        Assert.Contains("CanvasGame/ProfileName: PLAYER", screen);
        Assert.Contains("[image] CanvasGame/ProfileImage: Player0", screen);
        Assert.Contains("CanvasGame/Message: Speed UPだゾ", screen);
        Assert.DoesNotContain("ItemSprite", screen);
        Assert.Contains("BGM: Normal", screen);
        // 15 is also the ground's move per step in GroundScrollsAndWraps.
        Assert.Equal(15f, GameManagerSTAGE1.speedSTAGE1);
        Assert.Contains("[image] CanvasGame/ItemSprite: Shield", StartStage(itemNo: 4));
    }

    [Theory]
    [InlineData(1, null)]
    [InlineData(2, typeof(NoiseAndScratches))]
    [InlineData(3, typeof(NoiseAndGrain))]
    [InlineData(4, typeof(MotionBlur))]
    [InlineData(5, typeof(SepiaTone))]
    public void TheChosenBgmSetsSpeedAndEffect(int bgmNo, System.Type effect)
    {
        string screen = StartStage(bgmNo);
        Assert.Contains("BGM: " + BGMMasterData.GetValue(bgmNo).name, screen);
        // Only BGM 1 gives speed 60 and no camera effect; BGMs 2 to 5 each enable exactly one of
        // the four effects.
        Assert.Equal(bgmNo == 1 ? 60f : 15f, GameManagerSTAGE1.speedSTAGE1);
        GameObject camera = Manager.mainCamera;
        foreach (var type in new[] { typeof(NoiseAndScratches), typeof(NoiseAndGrain), typeof(MotionBlur), typeof(SepiaTone) })
        {
            Assert.Equal(type == effect, ((Behaviour)camera.GetComponent(type)).enabled);
        }
    }

    [Fact]
    public void SpaceJumpsAndThePlayerLandsToJumpAgain()
    {
        StartStage();
        Transform player = Player1.transform;
        float ground = player.localPosition.y;
        Assert.Contains("SE: UEI", Run("press Space"));
        Run("wait 30");
        // A midair Space gives no jump sound. The player is back on its ground, to whole units, 60
        // steps later, and Space works again there.
        Assert.True(player.localPosition.y > ground + 200);
        Assert.DoesNotContain("SE: UEI", Run("press Space"));
        Run("wait 60");
        Assert.Equal(ground, player.localPosition.y, 0);
        Assert.True(ground >= -322);
        Assert.Contains("SE: UEI", Run("press Space"));
    }

    // Played on past the ground's wraps: Space jumps at every landing and X brings the held item in reach.
    [Fact]
    public void TheSealedPlayerKeepsItsGroundAndReachesTheHeldItem()
    {
        StartStage(itemNo: 4);
        Transform player = Player1.transform;
        string screen = "";
        // Each pass is a press plus wait 90, which makes 91 steps, across 17 passes. X falls only
        // in the pass at step 455, and x stays at -400 throughout.
        for (int frame = 0; frame < 1500; frame += 91)
        {
            if (frame >= 400 && frame < 491) Run("press X");
            Assert.Contains("SE: UEI", Run("press Space"));
            screen += Run("wait 90");
            Assert.Equal(-400, player.localPosition.x);
        }
        Assert.Contains("SE: SPITEM", screen);
        Assert.Equal(0, Player().itemNo);
    }

    [Fact]
    public void AfterTheScaleItemSpaceStillJumps()
    {
        StartStage(itemNo: 3);
        Run("press X");
        Assert.Contains("SE: SPITEM", Run("press Space", "wait 90"));
        // Item 3 halves the x scale, and the player still jumps ten times afterwards.
        Assert.Equal(0.5f, Player1.transform.localScale.x);
        for (int i = 0; i < 10; i++) Assert.Contains("SE: UEI", Run("press Space", "wait 90"));
    }

    [Fact]
    public void ArrowsMoveOnlyOnceUnsealedAndWithinBounds()
    {
        StartStage();
        Transform player = Player1.transform;
        Run("hold RightArrow 30");
        Assert.Equal(-400, player.localPosition.x);
        // Before Unsealed the arrows leave x at -400; after it, x moves but stops at 770 and -770.
        Player1.Unsealed();
        Run("hold RightArrow 200");
        Assert.Equal(770, player.localPosition.x);
        Run("hold LeftArrow 300");
        Assert.Equal(-770, player.localPosition.x);
    }

    [Fact]
    public void GroundScrollsAndWraps()
    {
        StartStage();
        Transform ground = GameObject.Find("Ground").transform;
        var steps = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 150; i++)
        {
            float x = ground.localPosition.x;
            Run("wait 1");
            steps.Add(ground.localPosition.x - x);
        }
        // Of the 150 steps, 149 move -15 and one jumps back: the wrap adds 3200 in a step that
        // also moves -15, giving +3185.
        Assert.Equal(149, steps.Count(d => d == -15f));
        Assert.Equal(3200 - 15, steps.Single(d => d > 0), 0);
    }

    [Fact]
    public void SpawnsFollowTheScoreAndStayFew()
    {
        Random.InitState(5);
        StartStage();
        // The fixed seed makes spawns repeatable, and the disabled player collider means no spawn
        // is taken while they are counted.
        Player1.GetComponent<BoxCollider2D>().enabled = false;
        Transform spawner = GameObject.Find("Spawner").transform;
        int most = 0;
        // Sets the score, then over the given steps gathers the names of the spawner's children
        // and the highest child count seen.
        System.Collections.Generic.HashSet<string> Spawned(int score, int frames)
        {
            var names = new System.Collections.Generic.HashSet<string>();
            GameManagerSTAGE1.score = score;
            for (int i = 0; i < frames; i++)
            {
                Run("wait 1");
                most = System.Math.Max(most, spawner.childCount);
                foreach (Transform t in spawner) names.Add(t.gameObject.name);
            }
            return names;
        }
        // Score 999 spawns only coins; 9999 adds enemies but no red coins; 14999 adds red coins
        // but no lilies. Lilies come at 15000 once specialYuriValue is 0.25, and no more than 7
        // spawns ever exist at once.
        Assert.Equal(new[] { "Coin(Clone)" }, Spawned(999, 600));
        var names = Spawned(9999, 900);
        Assert.Contains("Enemy(Clone)", names);
        Assert.DoesNotContain("RedCoin(Clone)", names);
        names = Spawned(14999, 900);
        Assert.Contains("RedCoin(Clone)", names);
        Assert.DoesNotContain("Yuri(Clone)", names);
        Manager.specialYuriValue = 0.25f;
        Assert.Contains("Yuri(Clone)", Spawned(15000, 1800));
        Assert.Equal(7, most);
    }

    [Fact]
    public void PickupsScoreCountAndCue()
    {
        StartStage();
        Drop(0);
        string screen = Run("wait 1");
        Assert.Contains("SE: GETCOIN", screen);
        Assert.Contains("CanvasGame/ScoreFlush: + 50", screen);
        // The first coin gives 50 points, one coin count and 0.5 tension, and the speed rises one
        // step later.
        Assert.Equal((50, 1, 0, 0.5f), (GameManagerSTAGE1.score, Manager.coinCount, Manager.yuriCount, Player1.GetTension()));
        Run("wait 1");
        Assert.True(GameManagerSTAGE1.speedSTAGE1 > 15f);

        for (int i = 0; i < 3; i++) Drop(3);
        Drop(2);
        screen = Run("wait 1");
        // 100 for the lily plus 100 for the coin taken before it.
        Assert.Contains("CanvasGame/ScoreFlush: + 200", screen);
        Assert.Contains("SE: KMS", screen);
        Assert.Equal((250, 1, 1), (GameManagerSTAGE1.score, Manager.coinCount, Manager.yuriCount));
        Assert.Equal(70 + 20, Player1.GetHP());
        // Three hits cost 30 HP and the lily gives back 20. Tension gains 5 per hit and 5 for the
        // lily.
        Assert.Equal(0.5f + 3 * 5 + 5, Player1.GetTension());
    }

    [Fact]
    public void EnemyHitsCostHpFlashAndHurt()
    {
        StartStage();
        Drop(3);
        string screen = Run("wait 1");
        Assert.Contains("SE: DAMAGE", screen);
        Assert.Contains("CanvasGame/HP: 90", screen);
        Assert.True(Find<Image>("ImageDamage").color.a > 0.4f);
        Assert.Equal(5, Player1.GetTension());
        // Thirteen hits in all would cost 130 HP, and the HP line shows 0.
        for (int i = 0; i < 12; i++) Drop(3);
        Assert.Contains("CanvasGame/HP: 0", Run("wait 1"));
    }

    [Fact]
    public void GameOverSavesTheRunAndStopsTime()
    {
        // 9990 coins plus 15 is saved as 9999, and 5 lilies plus 2 as 7, so the coin total is
        // capped and the run is saved at game over.
        StartStage(coin: 9990, yuri: 5);
        for (int i = 0; i < 15; i++) Drop(0);
        Drop(2);
        Drop(2);
        Run("wait 1");
        for (int i = 0; i < 10; i++) Drop(3);
        string screen = Run("wait 2");
        Assert.Contains("SE: DEAD", screen);
        Assert.Contains("[button] GameOver/Result", screen);
        Assert.True(Find<CTTDemoManager>("CTT").gameObject.activeSelf);
        // Time stops: timeScale is 0 and the ground keeps its x over 10 more steps. Title puts
        // timeScale back to 1 and leaves the save unchanged.
        Assert.Equal(0, Time.timeScale);
        Assert.False(AudioManager.Instance.AttachBGMSource.isPlaying);
        Assert.Equal((9999, 7), (Player().coin, Player().yuri));
        float x = GameObject.Find("Ground").transform.localPosition.x;
        Run("wait 10");
        Assert.Equal(x, GameObject.Find("Ground").transform.localPosition.x);

        Assert.Contains("[TitleScene]", Run("click Title"));
        Assert.Equal((9999, 7), (Player().coin, Player().yuri));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeSavesTheRunAndQuits()
    {
        StartStage(coin: 3);
        Drop(0);
        Run("wait 1", "press Escape");
        Assert.True(Application.quitRequested);
        // The 3 saved coins plus the one taken are written on Escape.
        Assert.Equal(4, Player().coin);
    }

    [Fact]
    public void UIAnimationsTweenInAndOut()
    {
        StartStage();
        GameObject element = GameObject.Find("ProfileImage");
        // The animations get 90 degrees on z, a start scale of zero and a slide to the right.
        var image = element.AddComponent<UIAnimationImage>();
        var rotate = element.AddComponent<UIAnimationRotate>();
        var scale = element.AddComponent<UIAnimationScale>();
        var slide = element.AddComponent<UIAnimationSlide>();
        (rotate.rotate, scale.startScale, slide.direction) = (new Vector3(0, 0, 90), Vector3.zero, new Vector2(1, 0));
        Transform t = element.transform;
        Vector3 home = t.localPosition;
        // Show returns 0.2 and puts each animation at its start: alpha 0, rotation 270 (that is,
        // -90), scale 0 and x 1920 to the right. Half the scale after 6 steps means 12 steps cover
        // the 0.2, and Hide tweens back to that same start.
        foreach (UIAnimation animation in new UIAnimation[] { image, rotate, scale, slide }) Assert.Equal(0.2f, animation.Show());
        Assert.Equal((0f, 270f, 0f, home.x + 1920), (element.GetComponent<Image>().color.a, t.localRotation.eulerAngles.z, t.localScale.x, t.localPosition.x), new Near());
        Run("wait 6");
        Assert.Equal(0.5f, t.localScale.x, 1);
        Run("wait 6");
        Assert.Equal((1f, 0f, 1f, home.x), (element.GetComponent<Image>().color.a, t.localRotation.eulerAngles.z, t.localScale.x, t.localPosition.x), new Near());
        foreach (UIAnimation animation in new UIAnimation[] { image, rotate, scale, slide }) Assert.Equal(0.2f, animation.Hide());
        Run("wait 12");
        Assert.Equal((0f, 270f, 0f, home.x + 1920), (element.GetComponent<Image>().color.a, t.localRotation.eulerAngles.z, t.localScale.x, t.localPosition.x), new Near());
    }

    /// <summary>
    /// Compares tuples element by element within 0.01, also accepting a difference of 360 so angles
    /// a full turn apart match. GetHashCode returns 0 so that Equals alone decides.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<(float, float, float, float)>
    {
        public bool Equals((float, float, float, float) a, (float, float, float, float) b)
            => new[] { a.Item1 - b.Item1, a.Item2 - b.Item2, a.Item3 - b.Item3, a.Item4 - b.Item4 }.All(d => System.Math.Abs(d) < 0.01f || System.Math.Abs(System.Math.Abs(d) - 360) < 0.01f);
        public int GetHashCode((float, float, float, float) v) => 0;
    }

    [Fact]
    public void XBringsTheHeldItemOnceAndTouchingItUsesIt()
    {
        StartStage(itemNo: 1);
        // Six hits leave HP 40 and tension 30, and the second X brings no second item. The item
        // appears at (-400, 200) with the Cure sprite, and jumping into it uses it: HP +50 and
        // tension +10. The save then frees the slot with itemNo 0 and itemCanBuy true.
        for (int i = 0; i < 6; i++) Drop(3);
        Run("wait 1", "press X", "press X");
        Transform[] items = GameObject.Find("CanvasGame").transform.Cast<Transform>().Where(t => t.gameObject.name == "SpecialItem(Clone)").ToArray();
        Assert.Single(items);
        Assert.Equal((-400f, 200f), (items[0].localPosition.x, items[0].localPosition.y));
        Assert.Equal("Cure", items[0].GetComponent<Image>().sprite.name);
        Assert.Contains("SE: SPITEM", Run("press Space", "wait 45"));
        Assert.Equal(40 + 50, Player1.GetHP());
        Assert.Equal(30 + 10, Player1.GetTension());
        Assert.Equal((0, true), (Player().itemNo, Player().itemCanBuy));
    }

    [Fact]
    public void EachEffectDoesWhatItsClassSays()
    {
        StartStage();
        PlayerSTAGE1 player = Player1;
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // Use applies an item's effect straight to the player, skipping the held slot and X.
        void Use(int itemNo) => ItemMasterData.GetValue(itemNo).effect.Use(player);
        for (int i = 0; i < 8; i++) Drop(3);
        Run("wait 1");
        // Eight hits leave HP at 20, so item 1 adds 50.
        Use(1);
        Assert.Equal(20 + 50, player.GetHP());
        Use(2);
        Assert.Equal(80000 + 20000, player.jumpForce);
        Use(3);
        Assert.Equal(0.5f, player.transform.localScale.x);
        Use(6);
        // Item 6 raises jumpForce by 300, fills HP to 100 and sets the x scale to 1.5 from 0.5.
        Assert.Equal((100000 + 300, 100f, 1.5f), (player.jumpForce, player.GetHP(), player.transform.localScale.x));
        Use(8);
        // Item 8 clears the constraints; then item 5 equips the gun and item 4 the shield, each
        // with its own message line.
        Assert.Equal(RigidbodyConstraints2D.None, body.constraints);
        Assert.Contains("Message: ← → : 左右移動", Run("wait 1"));
        Use(5);
        string screen = Run("wait 1");
        Assert.Contains("[image] Player/Equipment: Gun", screen);
        Assert.Contains("Message: x : SHOOT", screen);
        Use(4);
        screen = Run("wait 1");
        Assert.Contains("[image] Player/Equipment: Shield", screen);
        Assert.Contains("Message: パリピから5回守ってくれる", screen);
        // X is frozen again so that item 7 can be seen clearing it. The shield takes the five
        // hits, and after item 7, HP is 100, specialYuriValue is 0.25 and the shield shows again.
        body.constraints = RigidbodyConstraints2D.FreezePositionX;
        for (int i = 0; i < 5; i++) Drop(3);
        Run("wait 1");
        Use(7);
        Assert.Equal((100f, RigidbodyConstraints2D.None, 0.25f), (player.GetHP(), body.constraints, Manager.specialYuriValue));
        Assert.Contains("[image] Player/Equipment: Shield", Run("wait 1"));
    }

    [Fact]
    public void ShieldTakesFiveHitsThenBreaks()
    {
        StartStage();
        ItemMasterData.GetValue(4).effect.Use(Player1);
        for (int i = 0; i < 4; i++)
        {
            Drop(3);
            Assert.Contains("SE: REFLECT", Run("wait 1"));
        }
        Drop(3);
        string screen = Run("wait 1");
        Assert.Contains("SE: DEEQUIP", screen);
        // Adding "\n" lets an empty Message line at the end of the dump still match.
        Assert.Contains("CanvasGame/Message: \n", screen + "\n");
        Assert.DoesNotContain("Equipment", screen);
        // The shield keeps HP at 100, but each of the five hits still adds 5 tension; once it
        // breaks, a hit costs 10 HP.
        Assert.Equal((100f, 25f), (Player1.GetHP(), Player1.GetTension()));
        Drop(3);
        Assert.Contains("CanvasGame/HP: 90", Run("wait 1"));
    }

    [Fact]
    public void GunShootsForScoreAndItsBulletsKillEnemies()
    {
        StartStage();
        ItemMasterData.GetValue(5).effect.Use(Player1);
        GameManagerSTAGE1.score = 49999;
        // A score of 49999 is too little for a shot; at 100000 one shot costs 50000.
        Assert.DoesNotContain("LASER", Run("press X"));
        GameManagerSTAGE1.score = 100000;
        Assert.Contains("SE: LASER", Run("press X"));
        Assert.Equal(50000, GameManagerSTAGE1.score);
        Transform bullet = GameObject.Find("Bullet(Clone)").transform;
        GameObject enemy = Drop(3);
        // The enemy is placed 60 units ahead of the bullet so they meet on the next step. Both are
        // gone a step later, and the == null checks rely on destroyed objects comparing equal to
        // null. The kill adds 10 tension.
        enemy.transform.position = bullet.position + new Vector3(60, 0, 0);
        Assert.Contains("SE: SCREAM", Run("wait 1"));
        Run("wait 1");
        Assert.True(bullet == null && enemy == null);
        Assert.Equal(10, Player1.GetTension());
        Run("press X");
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
        Run("wait 60");
        // A shot that meets nothing is gone within 60 steps.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void FullTensionBringsTheIceThatTriplesScoresForTenSeconds()
    {
        StartStage();
        // Twenty lilies at 5 tension each fill it to 100, which brings the ice and resets tension
        // to 0.
        for (int i = 0; i < 20; i++) Drop(2);
        string screen = Run("wait 1");
        Assert.Contains("SE: 3xIce", screen);
        Assert.Contains("[image] CanvasGame/Ice(Clone): Ice", screen);
        Assert.Equal(0, Player1.GetTension());
        Drop(0);
        // The expected values add 100 per pickup taken before. This coin follows 20 lilies and is
        // tripled while the ice lasts; the coin after the ice ends follows 21 pickups.
        Assert.Contains("ScoreFlush: + " + (50 + 100 * 20) * 3, Run("wait 1"));
        screen = Run("wait 600");
        Assert.Contains("SE: LOSS", screen);
        Assert.DoesNotContain("Ice(Clone)", screen);
        Drop(0);
        Assert.Contains("ScoreFlush: + " + (50 + 100 * 21), Run("wait 1"));
        // Filling tension directly brings the ice again.
        Player1.Add_Tension(100);
        Assert.Contains("SE: 3xIce", Run("wait 1"));
    }
}
