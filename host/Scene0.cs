/*
 * Builds scene 0 in code. Build is installed as the scene builder, and on each load it creates
 * objects inactive, wires their fields by assignment or through the reflection helper Set, and
 * then switches on the roots that should run. Shared templates, animator controllers, sounds and
 * weapon prefabs are made by BuildAssets on the first Build only, under an inactive Assets root
 * kept across loads. The static fields hand these to every later Build. Weapon stats come from
 * Data/weapons.csv next to the program, one row per weapon.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 as the game's scene holds it: the assets and prefabs once, then on every load the
/// persistent managers, the canvas with its panels and buttons, the player, the platforms and the
/// camera. Each object is named after the field that holds it; art is a blank placeholder.
/// </summary>
public static class Scene0
{
    /// <summary>
    /// Game.Start installs these as LayerMask.layerNames. Body, BuildPlayer and Game.Hit look
    /// layers up by these names.
    /// </summary>
    public static readonly string[] Layers = { "Default", "Player", "Enemy", "Ground", "No" };
    /// <summary>
    /// One animator controller is made per name, and the enemy receives the first 20 of them.
    /// </summary>
    static readonly string[] characterNames = { "Anbu Female", "Anbu Male", "Choji", "Garaa", "Haku", "Hinata", "Ino", "Iruka", "Itachi", "Jiraiya", "Kakashi", "Kankuro", "Kiba", "Kisame", "Might Guy", "Naruto", "Neji", "Orochimaru", "Rock Lee", "Sakura", "Hokage III (Sarutobi)", "Sasuke", "Shikamaru", "Temari", "Tenten", "Tsunade", "Zazuba" };

    /// <summary>
    /// Root of all templates. It is null until the first Build, which is how Build knows to run
    /// BuildAssets.
    /// </summary>
    static GameObject assets;
    static GameObject[] groundPrefabs;
    /// <summary>
    /// These templates sit under the assets root, which this class never activates, so they stay
    /// inactive.
    /// </summary>
    static GameObject enemy, boss, coin, smoke, itemBlackList, itemWeapon, itemCharacter, coinReward, itemReward;
    static GameObject[] colEffs, shopWeaponPages, shopCharacterPages;
    static TextMesh[] pointHp;
    static Text[] scoreTextMesh;
    static RuntimeAnimatorController[] controllers;
    static RuntimeAnimatorController shurikenController, guideAnim;
    static AudioClip[] clipsShuriken, clipsEff;

    /// <summary>The release trigger that the host moves objects into when they fall below it.</summary>
    public static Collider2D release;

    //------------------------------------------------------------helpers

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        // Only RectTransform goes to the constructor, so it takes the place of the plain
        // Transform. Every other type is added afterwards.
        GameObject go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
        if (parent == null)
        {
            // A parentless object starts inactive so the caller can wire it first. A child follows
            // its parent's state and is parented with worldPositionStays false, keeping its local
            // values.
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in types.Where(t => t != typeof(RectTransform)))
        {
            go.AddComponent(type);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject go = Obj(name, parent, typeof(RectTransform), typeof(T));
        // The requested state is applied here, but a child of an inactive parent still stays
        // hidden.
        go.SetActive(active);
        return go.GetComponent<T>();
    }

    static Text Label(string name, Transform parent, bool active = true)
    {
        return Add<Text>(name, parent, active);
    }

    static Image Pic(string name, Transform parent, bool active = true)
    {
        Image image = Add<Image>(name, parent, active);
        // The sprite is a blank asset named like the object, so screen dumps show the object's
        // name as its sprite.
        image.sprite = Asset<Sprite>(name);
        return image;
    }

    static Slider Bar(string name, Transform parent, bool active = true)
    {
        return Add<Slider>(name, parent, active);
    }

    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
    {
        Button button = Add<Button>(name, parent);
        // Every button also gets an Image; the music and sound buttons are later read back through
        // GetComponent<Image>.
        button.gameObject.AddComponent<Image>();
        if (target != null)
        {
            // The listener is stored with its arguments, so one method can serve several buttons,
            // such as DeActiveGameObj with each panel it hides. A null target leaves the button
            // with no listener.
            button.onClick.AddPersistentListener(target, method, args);
        }
        return button;
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }

    static GameObject Body(string name, string tag, string layer, bool kinematic, params Type[] more)
    {
        // A body is a child of the inactive assets root, so it is a template with a sprite,
        // rigidbody, collider and animator, plus any extra scripts passed in.
        GameObject go = Obj(name, assets.transform, new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator) }.Concat(more).ToArray());
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        // The kinematic flag is chosen per body: weapons are true, while the coin, enemy and boss
        // are false. Rotation is frozen on all of them.
        go.GetComponent<Rigidbody2D>().isKinematic = kinematic;
        go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        return go;
    }

    static GameObject Head(GameObject parent, string tag)
    {
        // The child is named Head so Game.Hit can find it for head shots. It has its own collider
        // and the owner's tag.
        GameObject head = Obj("Head", parent.transform, typeof(Collider2D));
        head.tag = tag;
        return head;
    }

    //------------------------------------------------------------assets

    static void BuildAssets()
    {
        assets = Obj("Assets", null);
        // The root stays inactive and survives scene loads, so the templates below it persist
        // without ever running.
        UnityEngine.Object.DontDestroyOnLoad(assets);
        controllers = characterNames.Select(n => Asset<RuntimeAnimatorController>(n)).ToArray();
        foreach (RuntimeAnimatorController controller in controllers)
        {
            // Every controller is also registered under CharacterController, in characterNames
            // order.
            Resources.Add("CharacterController", controller);
        }
        shurikenController = Asset<RuntimeAnimatorController>("Shuriken");
        guideAnim = Asset<RuntimeAnimatorController>("Guide");
        clipsShuriken = Enumerable.Range(0, 8).Select(i => Asset<AudioClip>("Shuriken" + i)).ToArray();
        clipsEff = new[] { "HeadShot", "Click", "Coin", "Notify" }.Select(n => Asset<AudioClip>(n)).ToArray();
        colEffs = new[] { "colEffHead", "colEffBody", "forceEff", "buffEff" }.Select(n => Obj(n, assets.transform, typeof(SpriteRenderer))).ToArray();

        Sprite arrow = Asset<Sprite>("distanceArrow");
        // The first line of the CSV is a header and is skipped. Each other line is one weapon.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "weapons.csv"));
        foreach (string[] row in lines.Skip(1).Select(l => l.Split(',')))
        {
            // Column 1 chooses the script: exactly "ShurikenScript" gives ShurikenScript, and any
            // other value gives BigShurikenScript.
            GameObject weapon = Body(row[0], "Untagged", "Default", true, row[1] == "ShurikenScript" ? typeof(ShurikenScript) : typeof(BigShurikenScript));
            weapon.GetComponent<SpriteRenderer>().sprite = Asset<Sprite>("Weapon" + row[0]);
            // n holds columns 2 onward truncated to int, so n[k] is column k+2. That makes damage
            // column 2, bullet 3, throw style 4, sound 7, come-back flag 8 and effect flag 9.
            int[] n = row.Skip(2).Select(v => (int)float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            // Columns 5 and 6 are read again as floats because n truncates them. A velocity of
            // 12.5 would be 12 in n.
            float velocity = float.Parse(row[5], CultureInfo.InvariantCulture), speedScroll = float.Parse(row[6], CultureInfo.InvariantCulture);
            if (weapon.GetComponent<ShurikenScript>() is ShurikenScript s)
            {
                s.nameShuriken = row[0]; s.distanceArrow = arrow; s.damage = n[0]; s.bullet = n[1]; s.howToThrow = n[2];
                // canComeBack is set only in this branch; the BigShurikenScript branch does not
                // assign it.
                s.velocity = velocity; s.speedScroll = speedScroll; s.indexSound = n[5]; s.canComeBack = n[6] == 1;
            }
            else
            {
                BigShurikenScript b = weapon.GetComponent<BigShurikenScript>();
                b.nameShuriken = row[0]; b.distanceArrow = arrow; b.damage = n[0]; b.bullet = n[1]; b.howToThrow = n[2];
                b.velocity = velocity; b.speedScroll = speedScroll; b.indexSound = n[5];
            }
            // A 1 in column 9 adds an effect child that holds a SpriteRenderer.
            if (n[7] == 1)
            {
                Obj("Effect" + row[0], weapon.transform, typeof(SpriteRenderer));
            }
            // One prefab and one icon are registered per row, in CSV row order.
            Resources.Add("WeaponPrefabs", weapon);
            Resources.Add("Weapon", Asset<Sprite>("Icon" + row[0]));
        }

        // There are eight ground templates, all tagged Ground, which is the tag Game.Hit searches
        // for a ground target.
        groundPrefabs = Enumerable.Range(0, 8).Select(i => Obj("ground" + i, assets.transform, typeof(SpriteRenderer), typeof(Collider2D))).ToArray();
        foreach (GameObject ground in groundPrefabs)
        {
            ground.tag = "Ground";
        }
        smoke = Obj("smoke", assets.transform, typeof(SpriteRenderer), typeof(Animator));
        coin = Body("coin", "Untagged", "Default", false);

        enemy = Body("enemy", "Enemy", "Enemy", false, typeof(EnemyScript));
        // A scale of -1 on x mirrors the enemy, and the boss gets the same below.
        enemy.transform.localScale = new Vector3(-1, 1, 1);
        Head(enemy, "Enemy");
        // Set skips this assignment if EnemyScript has no such field.
        Set(enemy.GetComponent<EnemyScript>(), "animatorControllers", controllers.Take(20).ToArray());

        boss = Body("boss", "Enemy", "Enemy", false, typeof(BossScript));
        boss.transform.localScale = new Vector3(-1, 1, 1);
        Head(boss, "Enemy");
        boss.GetComponent<BossScript>().smoke = smoke;
        boss.SetActive(false);

        pointHp = new[] { "pointHpBody", "pointHpHead" }.Select(n => Obj(n, assets.transform, typeof(TextMesh)).GetComponent<TextMesh>()).ToArray();
        // Score labels are UI Text objects, unlike the TextMesh hit-point labels above.
        scoreTextMesh = new[] { "scorePointBody", "scorePointHead" }.Select(n => Add<Text>(n, assets.transform)).ToArray();

        // The black list item template has the children nameBoss and animBoss, plus a hidden
        // defeated picture.
        itemBlackList = Obj("itemBlackList", assets.transform, typeof(RectTransform));
        Label("nameBoss", itemBlackList.transform);
        Add<Animator>("animBoss", itemBlackList.transform);
        Pic("defeated", itemBlackList.transform, false);

        // Shop item templates carry their own Button and Image, with children icon, frame and a
        // hidden lock.
        itemWeapon = Obj("itemWeapon", assets.transform, typeof(RectTransform), typeof(Button), typeof(Image));
        Add<Image>("icon", itemWeapon.transform);
        Add<Image>("frame", itemWeapon.transform);
        Pic("lock", itemWeapon.transform, false);

        itemCharacter = Obj("itemCharacter", assets.transform, typeof(RectTransform), typeof(Button), typeof(Image));
        Label("nameCharacter", itemCharacter.transform);
        Add<Animator>("animCharacter", itemCharacter.transform);
        // The mission slider starts hidden. It holds Background and Fill Area children and a value
        // label.
        Transform mission = Bar("sliderMission", itemCharacter.transform, false).transform;
        Obj("Background", mission, typeof(RectTransform));
        Obj("Fill Area", mission, typeof(RectTransform));
        Label("valueMission", mission);
        Pic("new", itemCharacter.transform, false);

        coinReward = Obj("coinReward", assets.transform, typeof(RectTransform), typeof(Animator));
        Add<Image>("coin", coinReward.transform);
        Label("numCoin", coinReward.transform);
        itemReward = Obj("itemReward", assets.transform, typeof(RectTransform), typeof(Animator));
        Obj("item", itemReward.transform, typeof(SpriteRenderer), typeof(Animator));
        Obj("effect", itemReward.transform, typeof(Animator));

        // Weapon pages get a coin limit of 250, and character pages get 500.
        shopWeaponPages = Pages<ShopWeapon>("pageWeapon", 250);
        shopCharacterPages = Pages<ShopCharacter>("pageCharacter", 500);
    }

    static GameObject[] Pages<T>(string name, int coinLimit) where T : MonoBehaviour
    {
        // Each start index f gives a page from f to f + 9, so the three pages cover 1–10, 10–19
        // and 19–28.
        int[] from = { 1, 10, 19 };
        return from.Select(f =>
        {
            GameObject page = Obj(name + f, assets.transform, typeof(RectTransform), typeof(T));
            ((RectTransform)page.transform).sizeDelta = new Vector2(900, 1200);
            T shop = page.GetComponent<T>();
            // The random-unlock button and the video button both call into the page's own shop
            // component. The video button passes 0.
            Button random = Btn("randomBtnRD", page.transform, shop, "RandomUnlock");
            Animator anim = random.gameObject.AddComponent<Animator>();
            Btn("RewardVideoAds", page.transform, shop, "RewardVideoAds", 0);
            // Both item templates are offered to either shop type, and Set leaves out any field
            // the type lacks.
            foreach (var field in new Dictionary<string, object> { { "fromIndex", f }, { "toIndex", f + 9 }, { "coinLimit", coinLimit },
                { "randomBtnRD", random }, { "animBtnRD", anim }, { "itemWeapon", itemWeapon }, { "itemCharacter", itemCharacter } })
            {
                Set(shop, field.Key, field.Value);
            }
            return page;
        }).ToArray();
    }

    /// <summary>Sets a field as the inspector does, public or serialized private; absent fields are skipped.</summary>
    static void Set(object target, string field, object value)
    {
        // Only instance fields are searched, public or not. An unknown name makes GetField return
        // null, so ?. skips the assignment.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.SetValue(target, value);
    }

    //------------------------------------------------------------scene

    public static void Build(int index)
    {
        if (assets == null)
        {
            BuildAssets();
        }

        // All managers share one object. It is created inactive and switched on only after
        // leaderBoard and colEffs are set.
        GameObject managers = Obj("GameManager", null, typeof(GameManager), typeof(WeaponManager), typeof(CharacterManganer), typeof(LeaderBoard), typeof(ShowAdsMaganer));
        managers.GetComponent<GameManager>().leaderBoard = managers.GetComponent<LeaderBoard>();
        managers.GetComponent<WeaponManager>().colEffs = colEffs;
        // The sound object carries two AudioSources beside its SoundManager.
        GameObject sound = Obj("SoundManager", null, typeof(SoundManager), typeof(AudioSource), typeof(AudioSource));
        sound.GetComponent<SoundManager>().clipsShuriken = clipsShuriken;
        sound.GetComponent<SoundManager>().clipsEff = clipsEff;
        // The managers go live before the canvas is built, because BuildCanvas reads
        // GameManager.instance.leaderBoard.
        managers.SetActive(true);
        sound.SetActive(true);

        // The controller and canvas stay inactive until the end of Build, while their fields are
        // filled.
        GamePlayController game = Obj("GamePlayController", null, typeof(GamePlayController)).GetComponent<GamePlayController>();
        Transform canvas = Obj("Canvas", null, typeof(RectTransform)).transform;
        PlayerScript player = BuildPlayer(game);
        BuildCanvas(canvas, game, player);

        game.groundPrefabs = groundPrefabs;
        game.enemy = enemy;
        game.boss = boss;
        // The controller keeps the coin template's Rigidbody2D rather than its GameObject.
        game.coin = coin.GetComponent<Rigidbody2D>();
        game.pointHp = pointHp;
        game.scoreTextMesh = scoreTextMesh;
        game.guideAnim = guideAnim;
        game.groundStart = Obj("groundStart", null, typeof(SpriteRenderer), typeof(Collider2D)).transform;
        game.groundStart.position = new Vector3(0, -6.5f);
        game.groundDemo = Obj("groundDemo", null, typeof(SpriteRenderer), typeof(Collider2D)).transform;
        game.groundDemo.position = new Vector3(0, -3);
        // The player stands 0.5 right of and 1 above groundStart, at (0.5, -5.5).
        player.transform.position = game.groundStart.position + new Vector3(0.5f, 1);

        FollowObj follow = Obj("Main Camera", null, typeof(FollowObj)).GetComponent<FollowObj>();
        // The camera sits at z -10 and follows the player at speed 3.
        follow.transform.position = new Vector3(0, 0, -10);
        follow.transformObj = player.transform;
        follow.speedFollow = 3;
        // Game.Step compares fallen roots against this trigger at y -10. A new trigger is made and
        // assigned on every load.
        release = Obj("ReleaseGameObject", null, typeof(Collider2D), typeof(ReleaseGameObject)).GetComponent<Collider2D>();
        release.transform.position = new Vector3(0, -10);

        // Only these roots are switched on. groundDemo is not in the list and stays inactive.
        foreach (GameObject root in new[] { canvas.gameObject, game.gameObject, player.gameObject, game.groundStart.gameObject, follow.gameObject, release.gameObject })
        {
            root.SetActive(true);
        }
    }

    static PlayerScript BuildPlayer(GamePlayController game)
    {
        GameObject go = Obj("player", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator), typeof(PlayerScript));
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        PlayerScript player = go.GetComponent<PlayerScript>();
        GameObject spawner = Obj("spawner", go.transform, typeof(Animator), typeof(SpawerShurikenScript));
        GameObject pos = Obj("pos", spawner.transform, typeof(SpriteRenderer));
        // The pos marker sits at local (-1.5, 0.5) under the spawner.
        pos.transform.localPosition = new Vector3(-1.5f, 0.5f);
        Head(go, "Player");
        Obj("shadow", go.transform, typeof(SpriteRenderer));
        player.spawner = spawner;
        player.pos = pos.transform;
        player.smoke = smoke;
        game.player = go;
        return player;
    }

    static void BuildCanvas(Transform canvas, GamePlayController game, PlayerScript player)
    {
        // This needs the managers to be active, which Build arranges before calling here.
        LeaderBoard leaderBoard = GameManager.instance.leaderBoard;

        // The black list comes first so that its list exists when the main panel counts it.
        BlackListScript blackList = Obj("blacklistPanel", canvas, typeof(RectTransform), typeof(BlackListScript)).GetComponent<BlackListScript>();
        game.blacklistPanel = blackList.gameObject;
        // The panel also refers to itself as its blackListPanel.
        blackList.blackListPanel = blackList.gameObject;
        blackList.itemBlackList = itemBlackList;
        blackList.title = Label("title", blackList.transform);
        blackList.content = Obj("content", blackList.transform, typeof(RectTransform)).transform;
        blackList.rewardBtn = Btn("rewardBtn", blackList.transform, blackList, "RewardBtn");
        blackList.rewardBtn.gameObject.AddComponent<Animator>();
        blackList.xBtn = Btn("xBtn", blackList.transform, blackList, "DeActive");

        // The shot button calls ShotShuriken on the player, not on the game controller.
        game.shotBtn = Btn("shotBtn", canvas, player, "ShotShuriken");

        // Each panel is created under the canvas and stored on the controller in the same
        // expression.
        Transform main = (game.mainPanel = Obj("mainPanel", canvas, typeof(RectTransform))).transform;
        game.bestScoreTxt = Label("bestScoreTxt", main);
        game.sliderWeapon = Bar("sliderWeapon", main);
        game.sliderCharacter = Bar("sliderCharacter", main);
        game.sliderBlackList = Bar("sliderBlackList", main);
        game.shopWeaponBtn = Btn("shopWeaponBtn", main, game, "ListViewWeapon");
        game.animBtnShopWeapon = game.shopWeaponBtn.gameObject.AddComponent<Animator>();
        game.shopCharacterBtn = Btn("shopCharacterBtn", main, game, "ListViewCharacter");
        game.animBtnShopCharacter = game.shopCharacterBtn.gameObject.AddComponent<Animator>();
        Btn("BlackListView", main, game, "BlackListView");

        Transform data = (game.dataPanel = Obj("dataPanel", canvas, typeof(RectTransform))).transform;
        game.sliderLevel = Bar("sliderLevel", data);
        game.levelTxt = Label("levelTxt", data);
        game.jpyTxt = Label("jpyTxt", data);

        Transform play = (game.gamePlayPanel = Obj("gamePlayPanel", canvas, typeof(RectTransform))).transform;
        // The play, game over and ads panels all start hidden.
        game.gamePlayPanel.SetActive(false);
        game.nameBoss = Label("nameBoss", play, false);
        game.scoreTxt = Label("scoreTxt", play);
        game.headShotTxt = Label("headShotTxt", play, false);
        game.sliderHpBoss = Bar("sliderHpBoss", play, false);

        Transform over = (game.gameOverPanel = Obj("gameOverPanel", canvas, typeof(RectTransform))).transform;
        game.gameOverPanel.SetActive(false);
        game.bestScoreTxt2 = Label("bestScoreTxt2", over);
        game.levelTxt2 = Label("levelTxt2", over);
        Btn("ReStartBtn", over, game, "ReStartBtn");
        Btn("ReLoadScene", over, game, "ReLoadScene");

        Transform ads = (game.adsGameOverPanel = Obj("adsGameOverPanel", canvas, typeof(RectTransform))).transform;
        game.adsGameOverPanel.SetActive(false);
        // Five animators, named element0 to element4.
        game.element = Enumerable.Range(0, 5).Select(i => Add<Animator>("element" + i, ads)).ToArray();
        game.sliderAdsPanel = Bar("sliderAdsPanel", ads);
        // The ads slider starts full, at 5 of 5.
        game.sliderAdsPanel.maxValue = 5;
        game.sliderAdsPanel.value = 5;
        game.continueBtn = Btn("continueBtn", ads, game, "RewardVideoAds", 1);
        // noBtn gets two listeners, which run in order: hide the ads panel, then GameOver. The
        // button itself starts hidden.
        game.noBtn = Btn("noBtn", ads, game, "DeActiveGameObj", game.adsGameOverPanel);
        game.noBtn.onClick.AddPersistentListener(game, "GameOver");
        game.noBtn.gameObject.SetActive(false);

        game.dataMissionPanel = Obj("dataMissionPanel", canvas, typeof(RectTransform));
        game.titleMission = Label("titleMission", game.dataMissionPanel.transform);
        Btn("DeActiveGameObj", game.dataMissionPanel.transform, game, "DeActiveGameObj", game.dataMissionPanel);
        game.dataMissionPanel.SetActive(false);

        game.notifyPanel = Obj("notifyPanel", canvas, typeof(RectTransform));
        game.animNotify = Add<Animator>("animNotify", game.notifyPanel.transform);
        game.notifyPanel.SetActive(false);

        game.rewardCoinPanel = Obj("rewardCoinPanel", canvas, typeof(RectTransform));
        Btn("DeActiveGameObj", game.rewardCoinPanel.transform, game, "DeActiveGameObj", game.rewardCoinPanel);
        game.rewardCoinPanel.SetActive(false);

        FacebookScript facebook = Obj("FacebookScript", canvas, typeof(RectTransform), typeof(FacebookScript)).GetComponent<FacebookScript>();
        Transform setting = (game.settingPanel = Obj("settingPanel", canvas, typeof(RectTransform))).transform;
        // The music and sound buttons are kept as their Images, with the on sprite at index 0 and
        // the off sprite at index 1.
        game.musicBtn = Btn("musicBtn", setting, game, "SetMusic").GetComponent<Image>();
        game.musicIcon = new[] { Asset<Sprite>("musicOn"), Asset<Sprite>("musicOff") };
        game.soundBtn = Btn("soundBtn", setting, game, "SetSound").GetComponent<Image>();
        game.soundIcon = new[] { Asset<Sprite>("soundOn"), Asset<Sprite>("soundOff") };
        foreach (string handler in new[] { "FacebookLogin", "FacebookLogout", "FacebookShare", "FacebookGameRequest", "FacebookInvite", "GetFriendsPlayingThisGame" })
        {
            // Each social button is named after the handler it calls on the script created just
            // above.
            Btn(handler, setting, facebook, handler);
        }
        facebook.FriendsText = Label("FriendsText", setting);
        foreach (string handler in new[] { "LogIn", "OnShowLeaderBoard", "OnLogOut" })
        {
            Btn(handler, setting, leaderBoard, handler);
        }
        Btn("DeActiveGameObj", setting, game, "DeActiveGameObj", game.settingPanel);
        game.settingPanel.SetActive(false);
        // The button that opens settings is made after the panel exists, because the panel is its
        // listener argument.
        Btn("SetActiveGameObj", main, game, "SetActiveGameObj", game.settingPanel);
        Btn("OnShowLeaderBoard", main, game, "OnShowLeaderBoard");
        Btn("RateGame", main, game, "RateGame");

        game.fbSharePanel = Obj("fbSharePanel", canvas, typeof(RectTransform));
        Btn("FacebookLogin", game.fbSharePanel.transform, facebook, "FacebookLogin");
        Btn("DeActiveGameObj", game.fbSharePanel.transform, game, "DeActiveGameObj", game.fbSharePanel);
        game.fbSharePanel.SetActive(false);

        // ListView fills the controller's snap-scroll and marker fields through its out
        // parameters.
        game.listViewWeapon = ListView("listViewWeapon", canvas, game, shopWeaponPages, out game.snapScrollingWeapon, out game.panelIndexWeapon, "panelIndexWeapon");
        game.listViewCharacter = ListView("listViewCharacter", canvas, game, shopCharacterPages, out game.snapScrollingCharacter, out game.panelIndexCharacter, "panelIndexCharacter");

        InfoPanelScript info = Obj("infoDataWeaponPanel", canvas, typeof(RectTransform), typeof(InfoPanelScript)).GetComponent<InfoPanelScript>();
        info.icon = Add<Image>("icon", info.transform);
        info.damageTxt = Label("damageTxt", info.transform);
        info.bulletTxt = Label("bulletTxt", info.transform);
        Btn("DeActive", info.transform, info, "DeActive");
        info.gameObject.SetActive(false);
        game.infoDataWeaponPanel = info;
        // The info panel's open button sits in the weapon list view, not on the panel itself.
        Btn("Active", game.listViewWeapon.transform, info, "Active");

        RewardItemRandom spin = Obj("rewardSpin", canvas, typeof(RectTransform), typeof(RewardItemRandom)).GetComponent<RewardItemRandom>();
        spin.content = Obj("content", spin.transform, typeof(RectTransform)).transform;
        spin.coinReward = coinReward;
        spin.itemReward = itemReward;
        spin.choosePanel = Pic("choosePanel", spin.transform, false).gameObject;
        spin.runtimeAnimatorShuriken = shurikenController;
        // The ok button reloads the scene, and re-spin calls RewardVideoAds with 2.
        spin.okBtn = Btn("okBtn", spin.transform, game, "ReLoadScene");
        spin.reSpinBtn = Btn("reSpinBtn", spin.transform, game, "RewardVideoAds", 2);
        spin.animReSpin = spin.reSpinBtn.gameObject.AddComponent<Animator>();
        spin.gameObject.SetActive(false);
        // The black list panel was built first, so its link to the spin panel is filled in only
        // now.
        blackList.rewardSpin = spin.gameObject;
        game.rewardItemRandom = spin;
    }

    static GameObject ListView(string name, Transform canvas, GamePlayController game, GameObject[] pages, out SnapScrolling snap, out GameObject marker, string markerName)
    {
        GameObject list = Obj(name, canvas, typeof(RectTransform));
        // SnapScrolling lives on the content child, under a horizontal layout with spacing 100.
        // Game's drag command finds it through this child's parent name.
        snap = Obj("content", list.transform, typeof(RectTransform), typeof(HorizontalLayoutGroup), typeof(SnapScrolling)).GetComponent<SnapScrolling>();
        snap.GetComponent<HorizontalLayoutGroup>().spacing = 100;
        snap.panPrefabs = pages;
        snap.scaleOffset = 1;
        snap.snapSpeed = 50;
        marker = Pic(markerName, list.transform).gameObject;
        marker.AddComponent<Animator>();
        Btn("ReturnMainMenu", list.transform, game, "ReturnMainMenu");
        // The whole list view starts hidden.
        list.SetActive(false);
        return list;
    }
}
