// The scenes that Unity's scene files would hold, built in code: the objects, names, tags and inspector
// fields that the scripts look up, and the prefabs and Resources that they load. Art is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using cakeslice;
using EaseTools;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene the player can load. Register hands Prefabs to Host.Build and then binds a
/// builder to each scene name. The static prefab fields filled by Prefabs are read later by Shooter
/// and StageBase.
/// </summary>
static class Scenes
{
    // By stage number % 6, as RandomGenerator picks them.
    static readonly string[] Materials = { "Rock", "Wood", "Snow", "Ice", "Glass", "Stained" };
    /// <summary>
    /// Together with the six materials these nine shapes give 6 × 9 = 54 block resources, named
    /// like "Primitives/IceCube".
    /// </summary>
    static readonly string[] Shapes = { "Brick", "Cube", "Cylinder", "Domino", "Jenga", "Pin", "Sphere", "Statue", "Stick" };
    static GameObject baseBall, bowlingBall, temoBall, lightning, bear, coin;

    /// <summary>
    /// _StageSelect builds its own managers. Title and DestScene0 get theirs through World, and
    /// stages, which are added on top of DestScene0, get none.
    /// </summary>
    public static void Register()
    {
        Host.Build(Prefabs);
        Host.RegisterScene("Loading", () => Make("LoadingDirector", typeof(LoadingDirector)));
        Host.RegisterScene("_TitleScene", Title);
        Host.RegisterScene("_StageSelect", StageSelect);
        Host.RegisterScene("DestScene0", StageBase);
        for (int n = 1; n <= 55; n++)
        {
            // The copy gives each lambda its own number. Capturing n directly would share one
            // variable, and every stage would build as 56, its value after the loop.
            var no = n;
            Host.RegisterScene("DestScene" + no, () => Stage(no));
        }
    }

    static void Prefabs()
    {
        baseBall = Ball("BaseBall");
        bowlingBall = Ball("BowlingBall");
        temoBall = Ball("TemoBall");
        lightning = Make("Lightning");
        Child(lightning, "LightningStart");
        Child(lightning, "LightningEnd");
        // Both children are attached before the object is passed to Host.Asset.
        Host.Asset(lightning);
        bear = Host.Asset(Body("Bear", "Reward", typeof(BearController)));
        coin = Host.Asset(Body("Coin", "Untagged", typeof(CoinController)));
        var piece = Make("MeshPiecePrefab", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Rigidbody),
                         typeof(MeshFader), typeof(CommonObjController));
        // The piece's renderer gets a new material using the Standard shader.
        piece.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Resource("MeshPiecePrefab", piece);
        foreach (var name in new[] { "Particles_Clutter", "Particles_Smoke", "TapEffectParticlePrefab" })
        {
            var particles = Make(name, typeof(ParticleSystem));
            // Tap effects, as the heart bubbles, only emit when told to.
            particles.GetComponent<ParticleSystem>().playOnAwake = name != "TapEffectParticlePrefab";
            Resource(name, particles);
        }
        Host.RegisterResource("OpenSans-Regular", new Font { name = "OpenSans-Regular" });
        // For m = 3 (Ice) and shape "Cube" this registers "Primitives/IceCube", which Stage's Prim
        // loads for each stage number whose remainder mod 6 is 3.
        for (int m = 0; m < Materials.Length; m++)
            foreach (var shape in Shapes) Resource("Primitives/" + Materials[m] + shape, Block(Materials[m], shape));
    }

    /// <summary>
    /// Each body is a cube primitive with a Rigidbody, followed by the given components in order.
    /// </summary>
    static GameObject Body(string name, string tag, params Type[] components)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = name;
        // Tags are among what the scripts look up: Respawn for balls, Explodable for blocks,
        // Reward for the bear.
        go.tag = tag;
        go.AddComponent<Rigidbody>();
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static GameObject Ball(string name)
    {
        // Balls are tagged Respawn and built at half the cube's size.
        var go = Body(name, "Respawn", typeof(MeshExploder), typeof(CommonObjController));
        go.transform.localScale = Vector3.one * 0.5f;
        return Host.Asset(go);
    }

    // A standing block does not fade; BallShootController lets a released one fade once it rests.
    static GameObject Block(string material, string shape)
    {
        // A block is named by material then shape, as "GlassSphere", which is the name under which
        // Prefabs registers it.
        var go = Body(material + shape, "Explodable", typeof(Outline), typeof(MeshFader), typeof(CommonObjController));
        // The outline starts disabled.
        go.GetComponent<Outline>().enabled = false;
        go.GetComponent<MeshFader>().FadeOut = false;
        // The material's name is set to the material word, as "Ice".
        go.GetComponent<Renderer>().sharedMaterial.name = material;
        // Snow and Stained both get a SnowController, with isStained true only for Stained. Ice
        // gets an IceController, and Glass and Rock both get a GlassController, with isRock true
        // only for Rock. Wood gets none of these.
        if (material == "Snow" || material == "Stained") go.AddComponent<SnowController>().isStained = material == "Stained";
        if (material == "Ice") go.AddComponent<IceController>();
        if (material == "Glass" || material == "Rock") go.AddComponent<GlassController>().isRock = material == "Rock";
        return go;
    }

    static void Resource(string name, GameObject prefab) => Host.RegisterResource(name, Host.Asset(prefab));

    static GameObject Make(string name, params Type[] components) => new GameObject(name, components);

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        // With worldPositionStays false, the local transform is kept, so a new child sits at its
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A UI element at a screen pixel.
    static GameObject Ui(GameObject parent, string name, float x, float y, params Type[] components)
    {
        // RectTransform is appended so that every UI element has one, whatever components the
        // caller asks for.
        var go = Child(parent, name, components.Append(typeof(RectTransform)).ToArray());
        // The position is set in world space after parenting, so x and y are the screen pixel
        // whatever the parent is. Describe prints them unprojected.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(GameObject parent, string name, float x, float y, string text = "")
    {
        var label = Ui(parent, name, x, y, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static CanvasGroup Group(GameObject parent, string name, bool shown)
    {
        // With no parent, the group is a new root carrying its own Canvas. With a parent, it is a
        // UI child placed at (360, 640).
        var group = (parent == null ? Make(name, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup)) : Ui(parent, name, 360, 640, typeof(CanvasGroup)))
            .GetComponent<CanvasGroup>();
        // A shown group is opaque, interactable and blocks raycasts. A hidden one is fully
        // transparent and does none of these.
        group.alpha = shown ? 1 : 0;
        group.interactable = group.blocksRaycasts = shown;
        return group;
    }

    // An inspector field that the script keeps private.
    static void Set(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);

    static void Managers()
    {
        var sound = Make("SoundManager", typeof(AudioSource), typeof(SoundManager));
        // One clip is made per SEClip name. Enum.GetNames returns the names sorted by value, so
        // each clip's index matches its enum value.
        Set(sound.GetComponent<SoundManager>(), "SEList",
            Enum.GetNames(typeof(SoundManager.SEClip)).Select(n => new AudioClip { name = n }).ToArray());
        var bgm = Make("BgmManager", typeof(AudioSource), typeof(BgmManager));
        // Four clips, Bgm0 to Bgm3, for BgmManager.Play to pick from by stage number.
        Set(bgm.GetComponent<BgmManager>(), "BGMList", Enumerable.Range(0, 4).Select(i => new AudioClip { name = "Bgm" + i }).ToArray());
        var fade = Make("FadeManager", typeof(FadeManager));
        // The fade image sits on its own canvas under FadeManager. It starts as transparent black
        // and disabled, and FadeManager enables it while fading.
        var image = Ui(Child(fade, "FadeCanvas", typeof(RectTransform), typeof(Canvas)), "FadeImage", 360, 640, typeof(Image)).GetComponent<Image>();
        image.color = new Color(0, 0, 0, 0);
        image.enabled = false;
        fade.GetComponent<FadeManager>().fadeImage = image;
        // AdmobManager gets no fields set.
        Make("AdmobManager", typeof(AdmobManager));
    }

    static Camera World()
    {
        var axis = Make("CameraAxis");
        // The camera hangs under a pivot turned 45° about the vertical axis.
        axis.transform.localRotation = Quaternion.Euler(0, 45, 0);
        var cam = Child(axis, "Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 7, -11);
        // From its local position (0, 7, -11), the camera is aimed along (0, -6, 11), toward the
        // point (0, 1, 0) in the pivot's space.
        cam.transform.localRotation = Quaternion.LookRotation(Vector3.up - cam.transform.localPosition);
        var floor = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The floor's name and tag are both "Floor".
        floor.name = floor.tag = "Floor";
        // The floor is 1 unit high and centred at y = -0.5, so its top face lies at y = 0.
        floor.transform.localPosition = new Vector3(0, -0.5f, 0);
        floor.transform.localScale = new Vector3(20, 1, 20);
        floor.AddComponent<Outline>().enabled = false;
        Make("TapEffectController", typeof(TapEffectController)).GetComponent<TapEffectController>().effectCamera = cam.GetComponent<Camera>();
        Managers();
        return cam.GetComponent<Camera>();
    }

    static BallShootController Shooter(Camera cam, bool isTitle)
    {
        var shooter = Make("BallShootController", typeof(BallShootController)).GetComponent<BallShootController>();
        // cameraAxis is the camera's parent, the pivot World creates.
        shooter.cameraAxis = cam.transform.parent;
        shooter.baseBallPrefab = baseBall;
        shooter.bowlingBallPrefab = bowlingBall;
        shooter.lightningPrefab = lightning;
        shooter.temoBallPrefab = temoBall;
        shooter.isTitle = isTitle;
        return shooter;
    }

    static void Title()
    {
        // The title scene's shooter is built with isTitle true; the stage base's is built with
        // false.
        Shooter(World(), true);
        var model = Body("HukidashiModel", "Untagged", typeof(HukidashiModelController));
        model.transform.position = new Vector3(0, 1.5f, 0);
        var titles = Make("PoiTitles");
        titles.transform.position = new Vector3(0, 4, 0);
        model.GetComponent<HukidashiModelController>().poiTitles = titles;

        // The root canvas is shown, while the InfoPanel and SuperMode groups under it start
        // hidden.
        var canvas = Group(null, "Canvas", true).gameObject;
        Make("InfoManager", typeof(InfoManager)).GetComponent<InfoManager>().infoPanel = Group(canvas, "InfoPanel", false);
        var super = Make("SuperModeController", typeof(SuperModeController)).GetComponent<SuperModeController>();
        super.inputFieldCanvasGrp = Group(canvas, "SuperMode", false);
        // The input field lies inside the hidden SuperMode group, which the type command reaches
        // as "Canvas/SuperMode/InputField".
        super.inputField = Ui(super.inputFieldCanvasGrp.gameObject, "InputField", 360, 900, typeof(InputField)).GetComponent<InputField>();
    }

    static void StageSelect()
    {
        Managers();
        Make("StageSelectController", typeof(StageSelectController));
        var canvas = Group(null, "Canvas", true).gameObject;
        // The no-ads and infinity pairs are built the same way: a button with a Text child, and a
        // purchased label at the button's pixel.
        var store = Make("PurchaseManager", typeof(PurchaseManager)).GetComponent<PurchaseManager>();
        store.buttonNoAds = Ui(canvas, "ButtonNoAds", 200, 200, typeof(Image), typeof(Button));
        Label(store.buttonNoAds, "Text", 200, 200);
        store.noAdsPurchasedText = Label(canvas, "NoAdsPurchased", 200, 200).gameObject;
        store.buttonInfinity = Ui(canvas, "ButtonInfinity", 520, 200, typeof(Image), typeof(Button));
        Label(store.buttonInfinity, "Text", 520, 200);
        store.infinityPurchasedText = Label(canvas, "InfinityPurchased", 520, 200).gameObject;
    }

    // DestScene0, the base under every stage.
    static void StageBase()
    {
        var cam = World();
        var canvas = Group(null, "Canvas", true).gameObject;
        // StageCount is a label inside the StageTitle image, and RemainCount one inside
        // WakuImage2.
        Label(Ui(canvas, "StageTitle", 100, 1220, typeof(Image)), "StageCount", 140, 1220);
        Label(Ui(canvas, "WakuImage2", 620, 1220, typeof(Image)), "RemainCount", 620, 1220);
        Ui(canvas, "ButtonLeft", 50, 640, typeof(Image), typeof(Button));
        Ui(canvas, "ButtonRight", 670, 640, typeof(Image), typeof(Button));
        // The four mode buttons end up at x = 90, 270, 450 and 630, all at y = 90.
        var x = 90;
        foreach (var mode in new[] { "Hand", "Ball", "Bowling", "Lightning" })
        {
            var button = Ui(canvas, "Button" + mode, x, 90, typeof(Image), typeof(Button), typeof(EaseUI));
            // Only Bowling and Lightning get a count label and a PlusText.
            if (mode == "Bowling" || mode == "Lightning")
            {
                Label(button, "CountText", x, 60);
                Ui(button, "PlusText", x, 150, typeof(Text), typeof(EaseUI));
            }
            x += 180;
        }
        Ui(canvas, "ShareImage", 640, 1100, typeof(Image), typeof(Button), typeof(CanvasGroup));
        var rainbow = Ui(canvas, "RainbowImage", 360, 1000, typeof(Image)).GetComponent<Image>();

        // Both reward groups start hidden, and ResultBalls is a third hidden group nested inside
        // ResultPanel.
        var reward = Make("RewardController", typeof(RewardController)).GetComponent<RewardController>();
        reward.bearPrefab = bear;
        reward.canvasGroupAds = Group(canvas, "AdsPanel", false);
        reward.panelObj = Ui(reward.canvasGroupAds.gameObject, "Panel", 360, 640, typeof(Image), typeof(EaseUI));
        reward.adsText = Label(reward.panelObj, "AdsText", 360, 700);
        reward.canvasGroupResult = Group(canvas, "ResultPanel", false);
        reward.resultText1 = Label(reward.canvasGroupResult.gameObject, "ResultText", 360, 760);
        reward.imageOK = Ui(reward.canvasGroupResult.gameObject, "ImageOK", 300, 560, typeof(Image)).GetComponent<Image>();
        reward.imageNG = Ui(reward.canvasGroupResult.gameObject, "ImageNG", 420, 560, typeof(Image)).GetComponent<Image>();
        reward.canvasGroupResult2 = Group(reward.canvasGroupResult.gameObject, "ResultBalls", false);
        reward.resultTextBowling = Label(reward.canvasGroupResult2.gameObject, "BowlingText", 300, 660);
        reward.resultTextLightning = Label(reward.canvasGroupResult2.gameObject, "LightningText", 420, 660);

        var share = Make("ShareController", typeof(ShareController)).GetComponent<ShareController>();
        share.canvasGroupRatePanel = Group(canvas, "RatePanel", false);
        share.ratePanelObj = Ui(share.canvasGroupRatePanel.gameObject, "Panel", 360, 640, typeof(Image), typeof(EaseUI));
        share.reviewText = Label(share.ratePanelObj, "ReviewText", 360, 700, "Do you enjoy this game?" + Environment.NewLine + "Please rate it!");

        var tutorial = Ui(canvas, "TutorialPanel", 360, 400);
        // Twelve pages, Page0 to Page11, all inactive until TutorialController shows one.
        var pages = Enumerable.Range(0, 12).Select(i => Ui(tutorial, "Page" + i, 360, 400, typeof(Image))).ToArray();
        foreach (var page in pages) page.SetActive(false);
        var tutorialController = Make("TutorialController", typeof(TutorialController)).GetComponent<TutorialController>();
        tutorialController.tutorialPages = pages;

        // A root canvas group that starts hidden.
        Group(null, "CanvasOnScreenShot", false);
        // HeartBubbles does not start playing when the scene loads.
        Make("HeartBubbles", typeof(ParticleSystem)).GetComponent<ParticleSystem>().playOnAwake = false;

        var game = Make("GameController", typeof(GameController)).GetComponent<GameController>();
        game.rainbowImg = rainbow;
        game.meigenObjJp = Make("MeigenJp", typeof(RectTransform), typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        game.meigenObjEn = Make("MeigenEn", typeof(RectTransform), typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        game.tutorialController = tutorialController;
        game.bubbleParticle = Make("ClearBubbles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        game.rewardController = reward;
        game.coinPrefab = coin;
        game.shareController = share;
        // The stage shooter shares GameController's RewardController.
        Shooter(cam, false).rewardController = reward;
    }

    // DestScene1 to DestScene55: the blocks, built by the ten layout generators in turn, and the
    // RandomGenerator, whose Generate drops one more block.
    static void Stage(int no)
    {
        // An empty root named "Blocks" and a RandomGenerator are made for every stage, before its
        // layout generator.
        Make("Blocks");
        Make("RandomGenerator", typeof(RandomGenerator));
        // Stage 1 gives Wood, stage 6 gives Rock (6 % 6 = 0), and stage 9 gives Ice.
        var material = Materials[no % 6];
        // Every material and shape pair was registered by Prefabs, so each name built here
        // resolves.
        Transform Prim(string shape) => ((GameObject)Resources.Load("Primitives/" + material + shape)).transform;
        // Stage 1 gives case 0 (Jenga), stage 10 gives 9 (default, CubeRound), stage 11 gives
        // Jenga again, and stage 55 gives 54 % 10 = 4 (Bowling).
        switch ((no - 1) % 10)
        {
            case 0: Make("JengaTowerGenerator", typeof(JengaTowerGenerator)).GetComponent<JengaTowerGenerator>().stickPrefab = Prim("Jenga"); break;
            case 1: Make("CircleTowerGenerator", typeof(CircleTowerGenerator)).GetComponent<CircleTowerGenerator>().cubePrefab = Prim("Cube"); break;
            case 2:
                var remains = Make("RemainsGenerator", typeof(RemainsGenerator)).GetComponent<RemainsGenerator>();
                remains.cubePrefab = Prim("Cube");
                remains.cylinderPrefab = Prim("Cylinder");
                remains.spherePrefab = Prim("Sphere");
                remains.statuePrefab = Prim("Statue");
                break;
            case 3: Make("CubeBuildGenerator", typeof(CubeBuildGenerator)).GetComponent<CubeBuildGenerator>().prefab = Prim("Cube"); break;
            case 4: Make("BowlingGenerator", typeof(BowlingGenerator)).GetComponent<BowlingGenerator>().pinPrefab = Prim("Pin"); break;
            case 5:
                var temple = Make("SacredTempleGenerator", typeof(SacredTempleGenerator)).GetComponent<SacredTempleGenerator>();
                temple.stickPrefab = Prim("Stick");
                temple.brickPrefab = Prim("Brick");
                temple.cubePrefab = Prim("Cube");
                temple.cylinderPrefab = Prim("Cylinder");
                break;
            case 6:
                var sticks = Make("StickTowerGenerator", typeof(StickTowerGenerator)).GetComponent<StickTowerGenerator>();
                sticks.stickPrefab = Prim("Stick");
                sticks.height = 8;
                break;
            case 7: Make("DominoGenerator", typeof(DominoGenerator)).GetComponent<DominoGenerator>().dominoPrefab = Prim("Domino"); break;
            case 8:
                var common = Make("CommonBuildGenerator", typeof(CommonBuildGenerator)).GetComponent<CommonBuildGenerator>();
                common.spherePrefab = Prim("Sphere");
                common.cubePrefab = Prim("Cube");
                common.cylinderPrefab = Prim("Cylinder");
                break;
            default: Make("CubeRoundGenerator", typeof(CubeRoundGenerator)).GetComponent<CubeRoundGenerator>().cubePrefab = Prim("Cube"); break;
        }
    }
}
