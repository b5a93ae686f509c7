// The levels as the engine would load them from scene files, which these sources don't have: each
// object that the scripts find by field, tag, name or layer, with blank placeholder textures, clips
// and meshes named for what they show, and the fields wired.
using System.Linq;
using UnityEngine;

public static class Levels
{
    /// <summary>
    /// Level 0 gets the menu scene; any other number gets the game scene.
    /// </summary>
    public static void Build(int level)
    {
        if (level == 0) Menu();
        else Game();
    }

    /// <summary>
    /// The parent is set before the position, so the coordinates are relative to the parent, or to
    /// the world when parent is null; for example eye0 at (0, 1.2, 0.3) under the target at (-33,
    /// 2.9, 0) ends up at (-33, 4.1, 0.3).
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The material gets a new blank texture under the given name, which is what Program.Show
    /// prints; enabled false keeps coins and the props on the boss invisible until a script turns
    /// them on.
    /// </summary>
    static Renderer Mesh<T>(GameObject go, string texture, bool enabled = true) where T : Renderer, new()
    {
        var renderer = go.AddComponent<T>();
        renderer.material.mainTexture = new Texture(texture);
        renderer.enabled = enabled;
        return renderer;
    }

    static Renderer Mesh(GameObject go, string texture, bool enabled = true) => Mesh<Renderer>(go, texture, enabled);

    /// <summary>
    /// Returns the collider so a caller can chain to its gameObject to set a layer; only the swipe
    /// area and the waypoints are triggers.
    /// </summary>
    static Collider Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        var collider = go.AddComponent<Collider>();
        collider.size = new Vector3(x, y, z);
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>
    /// One asset per name in argument order, so indexes follow the call: Textures("step0", "step1",
    /// "step2", "step3")[0] is step0.
    /// </summary>
    static Texture[] Textures(params string[] names) => names.Select(n => new Texture(n)).ToArray();
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

    // Looks out over the balcony toward +x; tilting the phone pans it back in x behind the parapet.
    static Camera MainCamera()
    {
        var go = Make("Main Camera", -40.85f, 11, 0);
        // Camera.main, which Program.Show reads, finds the camera by this tag.
        go.tag = "MainCamera";
        // Pitched 30 degrees down and turned 90 degrees about y, so it faces +x toward the swipe
        // area and the boss.
        go.transform.rotation = Quaternion.Euler(30, 90, 0);
        return go.AddComponent<Camera>();
    }

    static void Menu()
    {
        MainCamera();
        // The tutorial texture starts on step0 and hidden; Menu1 gets both it and all four step
        // textures.
        var tutorial = Make("Tutorial", 0, 0, 0).AddComponent<GUITexture>();
        var menu = Make("Menu", 0, 0, 0).AddComponent<Menu1>();
        menu.tutorial = tutorial;
        menu.stepTexture = Textures("step0", "step1", "step2", "step3");
        tutorial.texture = menu.stepTexture[0];
        tutorial.enabled = false;
        menu.openfeintTexture = new Texture("openfeint");
        menu.menuTexture = new Texture("menu");
        menu.nextTexture = new Texture("next");
        menu.playTexture = new Texture("play");
        menu.tutorialTexture = new Texture("tutorial");
        menu.moregameTexture = new Texture("moregame");
        menu.loadlevelTexture = new Texture("loading");
        menu.mySkin = new GUISkin();
    }

    /// <summary>
    /// The order matters: an item's index fixes its rack slot and its layer, and the casts after
    /// the loop rely on it (1 scoreboard, 2 swim ring, 3 bucket, 4 matongxi, 7 flowerpot, 8 bomb).
    /// Each name must be a script class, and without its first five letters it names the item's
    /// mesh child.
    /// </summary>
    static readonly string[] Throwables =
    {
        "ThrowCake", "ThrowScoreBoard", "ThrowSwimRing", "ThrowBucket", "ThrowMatongxi", "ThrowDumbbell",
        "ThrowFlowervase", "ThrowFlowerpot", "ThrowBomb"
    };

    static void Game()
    {
        var camera = MainCamera();
        var moveCamera = camera.gameObject.AddComponent<MoveCamera>();
        var blur = camera.gameObject.AddComponent<BlurEffect>();
        blur.enabled = false;
        // A child of the camera at its origin, so it moves with the camera; the throwback gets it
        // as camera_collider.
        var eye = Make("Eye_camera", 0, 0, 0, camera.transform);
        eye.layer = 14;
        Box(eye, 0.8f, 0.8f, 0.8f);

        // A thin trigger slab 2.35 units in front of the camera (x -38.5 against -40.85), 30 by 30
        // across.
        Box(Make("SwipeArea", -38.5f, 11, 0), 0.2f, 30, 30, true).gameObject.layer = 9;
        // Spans x -42.2 to -40.3 and y 0 to 9.85, so the camera at y 11 is 1.15 above its top, and
        // the rack's 0.2 boxes at y 10 sit just over it.
        Box(Make("Parapet", -41.25f, 4.925f, 0), 1.9f, 9.85f, 20).gameObject.layer = 10;
        // The top is at 1.4 (centre 0.9 plus half of 1); the boss's box, 3 high around y 2.9,
        // bottoms out at exactly 1.4.
        Box(Make("Ground", -25, 0.9f, 0), 30, 1, 40);

        var audioObject = Make("Audio", 0, 0, 0);
        // The AudioSource is added first because AudioPlay plays every clip through its own
        // object's audio source.
        audioObject.AddComponent<AudioSource>();
        var audio = audioObject.AddComponent<AudioPlay>();
        audio.commonSound = Clips("tap", "common1", "spotted2", "spotted3");
        audio.hitSound = Clips("hit0", "hit1", "hit2");
        audio.specialSound = new AudioClip("special");
        audio.throwbackSound = Clips("throwback0", "throwback_hit", "throwback2");

        // The boss walks on the ground between its waypoints, within reach of a throw.
        var target = Make("Target", -33, 2.9f, 0);
        target.layer = 11;
        // Kinematic, so physics doesn't move the boss.
        target.AddComponent<Rigidbody>().isKinematic = true;
        Box(target, 1, 3, 1);
        Mesh<SkinnedMeshRenderer>(target, "boss0");
        var clips = target.AddComponent<Animation>();
        // Registers each clip by name with its length, for example throw at 0.5.
        foreach (var (clip, length) in new[] { ("up", 1f), ("walk", 1f), ("yun", 1.5f), ("L_head", 0.8f), ("R_head", 0.8f), ("yubei", 0.7f), ("throw", 0.5f) })
            clips.AddClip(clip, length);
        var boss = target.AddComponent<TargetMovement>();
        Make("eye0", 0, 1.2f, 0.3f, target.transform);
        Make("eye1", -0.15f, 1.2f, 0.3f, target.transform);
        Make("eye2", 0.15f, 1.2f, 0.3f, target.transform);
        // Offset (0.6, 0.8, 0.3) from the boss; the throwback starts from its world position.
        var hand = Make("hand", 0.6f, 0.8f, 0.3f, target.transform);
        boss.texture = Textures("boss0", "boss1", "boss2", "boss3", "boss4", "boss5");
        // Three trigger waypoints at the boss's height around its start at x -33: one at x -31.5
        // and two at x -34.5 with z -1.5 and 1.5. boss.obj keeps their transforms in that order.
        boss.obj = new[] { Make("Waypoint0", -31.5f, 2.9f, 0), Make("Waypoint1", -34.5f, 2.9f, -1.5f), Make("Waypoint2", -34.5f, 2.9f, 1.5f) }
            .Select(w => Box(w, 0.5f, 3, 0.5f, true).transform).ToArray();
        // The assignment inside the call stores the object on the boss and gives it a mesh in one
        // step.
        Mesh(boss.angerFireParticle = Make("AngerFire", 0, 1.8f, 0, target.transform), "anger_fire");
        Mesh(boss.angerSignParticle = Make("AngerSign", 0.4f, 1.8f, 0, target.transform), "anger_sign");
        // These four start hidden and are handed, once the rack is built, to the throws that show
        // them on the boss.
        var ringOnBoss = Mesh(Make("SwimRingOnBoss", 0, 0.3f, 0, target.transform), "swimring", false);
        var bucketOnBoss = Mesh(Make("BucketOnBoss", 0, 1.5f, 0, target.transform), "bucket", false);
        var flowersOnBoss = Mesh(Make("FlowersOnBoss", 0, 1.5f, 0, target.transform), "flowers", false);
        var matongxiOnBoss = Mesh(Make("MatongxiOnBoss", 0, 1.5f, 0, target.transform), "matongxi", false);
        var ouch = Make("Ouch", 0, 2, 0, target.transform);
        ouch.AddComponent<Animation>().AddClip("Ouch", 1);
        boss.ouchScript = ouch.AddComponent<Ouch>();
        // The cast holds because Mesh<SkinnedMeshRenderer> added that type and only returns it as
        // Renderer.
        boss.ouchScript.rendererInChildren = (SkinnedMeshRenderer)Mesh<SkinnedMeshRenderer>(ouch, "ouch");
        // Not a child of the boss, so it stays at (-33, 4.4, 0), 1.5 above the boss's starting
        // centre, wherever the boss walks.
        var stars = Make("Stars", -33, 4.4f, 0);
        Mesh(stars, "star0", false);
        boss.hitEffect = stars.AddComponent<HitEffect>();
        boss.hitEffect.starTexture = Textures("star0", "star1", "star2");
        boss.audioPlayScript = audio;

        var spawner = Make("Spawner", 0, 0, 0).AddComponent<Spawner>();
        // Makes an object and marks it as a prefab; when cacheSize is above 0 it also appends a
        // cache for it to the spawner, so the hand (size 0) gets none.
        GameObject Prefab(string name, string texture, int cacheSize, float x = 0, float y = 0, float z = 0)
        {
            var go = Make(name, x, y, z);
            Mesh(go, texture);
            Engine.Prefab(go);
            if (cacheSize > 0) spawner.caches = spawner.caches.Append(new ObjectCache { prefab = go, cacheSize = cacheSize }).ToArray();
            return go;
        }
        // Runs before the first Prefab call, because Append on a null array would throw.
        spawner.caches = new ObjectCache[0];
        // The spawner keeps 3 land effects and 2 each of touch trails and explosions, which
        // ObjectCache hands out in turn.
        var landEffect = Prefab("LandEffect", "land_effect", 3);
        var touchEffect = Prefab("TouchEffect", "touch_trail", 2);
        var explosion = Prefab("BombExplosion", "explosion", 2);

        var scoreShow = Make("Score", 0, 0, 0).AddComponent<ScoreShow>();
        scoreShow.currentScoreTextMesh = Make("CurrentScore", -34.87f, 10.48f, 1.2f).AddComponent<TextMesh>();
        scoreShow.recordTextMesh = Make("Record", -34.87f, 10.48f, -1.2f).AddComponent<TextMesh>();
        var goldAmountObject = Make("GoldAmount", -34.87f, 10, 0);
        goldAmountObject.tag = "GoldAmount";
        // The TextMesh goes on first because GoldAmountShow's Awake takes the TextMesh from its
        // own object.
        goldAmountObject.AddComponent<TextMesh>();
        var goldAmount = goldAmountObject.AddComponent<GoldAmountShow>();
        var goldShow = boss.goldShowScript = Make("Gold", 0, 0, 0).AddComponent<GoldShow>();
        // Ten hidden coins at the boss's starting point, so GoldShow drops at most ten at a time.
        goldShow.coins = Enumerable.Range(0, 10).Select(i => Mesh(Make("Coin" + i, -33, 2.9f, 0), "coin", false).gameObject).ToArray();
        goldShow.target = target.transform;
        goldShow.goldAmountShowScript = goldAmount;
        var bar = boss.barShowScript = Make("Bar", 0, 0, 0).AddComponent<BarShow>();
        bar.barTexture = new Texture("bar");
        var leanPhone = boss.leanPhoneScript = Make("LeanPhone", 0, 0, 0).AddComponent<LeanPhone>();
        leanPhone.leanPhoneTexture = leanPhone.gameObject.AddComponent<GUITexture>();
        leanPhone.leanPhoneTexture.texture = new Texture("leanphone");
        leanPhone.leanPhoneTexture.pixelInset = new Rect(140, 300, 200, 200);
        boss.scoreShowScript = scoreShow;

        // Built at the root from the hand's world position, so the boss's movement doesn't carry
        // it; its Rigidbody is left non-kinematic.
        var throwBackObject = Make("ThrowBack", hand.transform.position.x, hand.transform.position.y, hand.transform.position.z);
        throwBackObject.layer = 12;
        throwBackObject.AddComponent<Rigidbody>();
        Box(throwBackObject, 0.5f, 0.5f, 0.5f);
        var throwBack = boss.throwback = throwBackObject.AddComponent<ThrowBackObject>();
        // Three meshes, throwback0 to throwback2, as children at its origin.
        throwBack.throwobackThing = Enumerable.Range(0, 3)
            .Select(i => Mesh(Make("Throwback" + i, 0, 0, 0, throwBackObject.transform), "throwback" + i).gameObject).ToArray();
        throwBack.barShowScript = bar;
        throwBack.audioPlayScript = audio;
        throwBack.hand = hand.transform;
        throwBack.camera_collider = eye.transform;
        throwBack.blurEffect = blur;
        throwBack.movecamera = moveCamera;
        throwBack.targetMovementScript = boss;
        throwBack.scoreShowScript = scoreShow;
        throwBack.goldAmountShowScript = goldAmount;

        var locked = Make("LockedThings", 0, 0, 0).AddComponent<LockedThings>();
        locked.audioPlayScript = audio;
        // The five price textures name the same five items that go on layer 18, in reverse rack
        // order, bomb first.
        locked.lockTexture = Textures("price_bomb", "price_flowerpot", "price_flowervase", "price_dumbbell", "price_matongxi");
        locked.unlockNowTexture = new Texture("unlock_now");
        locked.nextTimeTexture = new Texture("next_time");
        locked.hitTexture = new Texture("price_100hit");
        var rateHint = Make("RateHint", 0, 0, 0).AddComponent<RateHint>();
        rateHint.ratehintTexture = new Texture("ratehint");
        rateHint.loadlevelTexture = new Texture("loading");
        Make("Menu2", 0, 0, 0).AddComponent<Menu2>().rateHint = rateHint;
        Make("ScoreBoardTransform", 0, 0, 0).tag = "ScoreBoardTransform";

        // The rack lies on the parapet in view and in reach of the hidden camera: rows of three at
        // z -0.3, 0 and 0.3; the board rests at y = 10.
        var items = new Component[Throwables.Length];
        // i / 3 (integer division) picks the x row and i % 3 the z column; ThrowMatongxi at i = 4
        // lands at x -41.2, z 0, and ThrowBomb at i = 8 at x -40.8, z 0.3. All three rows fall
        // inside the parapet's x span.
        for (var i = 0; i < Throwables.Length; i++)
        {
            var go = Make(Throwables[i], -41.6f + 0.4f * (i / 3), 10, 0.3f * (i % 3) - 0.3f);
            // The first four items go on layer 8 and the last five on layer 18, the same layer as
            // the 100% hit item.
            go.layer = i >= 4 ? 18 : 8;
            go.AddComponent<Rigidbody>();
            Box(go, 0.2f, 0.2f, 0.2f);
            go.AddComponent<ResetPosition>();
            // Drops "Throw": ThrowSwimRing's child is SwimRing, textured swimring, and the loop
            // below finds it again by that name.
            var mesh = Make(Throwables[i].Substring(5), 0, 0, 0, go.transform);
            Mesh(mesh, mesh.name.ToLowerInvariant());
            // Looks up the script class by name in MainLogic's assembly.
            items[i] = go.AddComponent(typeof(MainLogic).Assembly.GetType(Throwables[i]));
        }
        var tryMe = Make("TryMe", -41.6f, 10.38f, 0);
        Mesh(tryMe, "tryme", false);
        // Sits 0.38 above the first rack row at its centre, hidden, and is given the scoreboard
        // item.
        tryMe.AddComponent<TryMe>().scoreboardInScene = items[1].gameObject;
        // Past the last rack row (x -40.4 against -40.8), with the items' box.
        var oneHundredPercent = Make("100%Hit", -40.4f, 10, 0);
        oneHundredPercent.layer = 18;
        Box(oneHundredPercent, 0.2f, 0.2f, 0.2f);
        Mesh(oneHundredPercent, "hit100");

        var mainLogic = boss.mainLogic = locked.mainLogicScript = Make("MainLogic", 0, 0, 0).AddComponent<MainLogic>();
        mainLogic.handMoveAction = Prefab("HandMoveAction", "hand", 0, -38.5f, 10.3f, 0);
        mainLogic.audioPlayScript = audio;
        mainLogic.targetTransform = target.transform;
        // The cake's Rigidbody.
        mainLogic.throwObject = items[0].rigidbody;
        mainLogic.touch_effect = touchEffect;
        mainLogic.cameraPivot = camera;

        foreach (var script in items)
        {
            // dynamic sets the fields the throw scripts share by name, resolved at run time; a
            // class lacking one of them throws a RuntimeBinderException here.
            dynamic item = script;
            item.audioPlayScript = audio;
            item.land_effect = landEffect;
            item.mainLogicScript = mainLogic;
            item.targetMovementScript = boss;
            // ThrowScoreBoard is skipped because its throwObject is an array of three parts, set
            // below.
            if (!(script is ThrowScoreBoard)) item.throwObject = script.transform.Find(script.gameObject.name.Substring(5)).gameObject;
        }
        var board = (ThrowScoreBoard)items[1];
        var scoreMesh = board.transform.Find("ScoreBoard").gameObject;
        // Renames the ScoreBoard child to ScoreMesh and tags it ScoreMesh; its texture stays
        // scoreboard.
        scoreMesh.name = scoreMesh.tag = "ScoreMesh";
        // The board's parts go in as frame, stand and score mesh, in that order.
        board.throwObject = new[]
        {
            Mesh(Make("BoardFrame", 0, 0, 0, board.transform), "board_frame").gameObject,
            Mesh(Make("BoardStand", 0, 0, 0, board.transform), "board_stand").gameObject, scoreMesh
        };
        ((ThrowSwimRing)items[2]).swimRingRenderer = ringOnBoss;
        ((ThrowBucket)items[3]).bucketRenderer = bucketOnBoss;
        ((ThrowMatongxi)items[4]).rendererInTarget = matongxiOnBoss;
        ((ThrowFlowerpot)items[7]).flowerRenderer = flowersOnBoss;
        var bomb = (ThrowBomb)items[8];
        bomb.bomb_explosion = explosion;
        // The spark is a child 0.1 above the bomb's origin, so it moves with the bomb.
        Mesh(bomb.bomb_spark = Make("Spark", 0, 0.1f, 0, bomb.transform), "spark");
    }
}
