using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 1, the game: camera, player, controllers, the start platform, the dead area, the tower
/// prefabs and the game menu.
/// </summary>
public static class GameScene
{
    public const int PlayerLayer = 8;

    public static void Build()
    {
        Physics.gravity = new Vector3(0, -250, 0);
        Transform prefabs = PrefabHolder();

        GameObject cameraObject = Obj("Main Camera", null, 0, 15, -30);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.projectionMatrix[0] = 1.73f;
        camera.projectionMatrix[5] = 1;
        camera.projectionMatrix[10] = -1;
        camera.projectionMatrix[15] = 1;
        Add<CameraScript>(cameraObject, "m_IndentFromPlayer", new Vector3(-8, 11.25f, -15), "m_CameraRotation", new Vector3(20, 40, 0)).enabled = false;
        cameraObject.AddComponent<MatrixBlender>();

        GameObject dot = Obj("TrajectoryDot", prefabs);
        dot.transform.localScale = Vector3.one * 0.2f;
        dot.AddComponent<MeshRenderer>().materials = new[] { new Material("Dot") };
        GameObject player = Obj("Player", null, -4, 6);
        player.layer = PlayerLayer;
        Add<Rigidbody>(player, "useGravity", false);
        player.AddComponent<AudioSource>();
        player.AddComponent<BoxCollider>();
        Add<PlayerController>(player, "m_TrajectoryDotPrefab", dot, "m_TrajectoryDotsContainer", Obj("TrajectoryDotsContainer"),
            "m_TrajectoryDotColor", Color.white, "m_JumpForseCoef", 100);

        Add<GameController>(Obj("GameController"), "m_Camera", camera);
        Obj("InputController").AddComponent<InputController>();
        Obj("LevelController").AddComponent<LevelController>();
        WorldObjectsController world = Obj("WorldObjectsController").AddComponent<WorldObjectsController>();
        BuildColorSchemes();
        Add<CameraSimpleScript>(Obj("CubeFollower"), "m_FolowObjectCube", player.transform, "m_IndentFromPlayer", new Vector3(0, 2, -6));

        Add<PlatformScript>(Box("StartPlatform", null, -0.75f, new Vector3(4, 0.5f, 2), Color.white), "m_IsStartPlatform", true);
        Box("DeadArea", null, -40, new Vector3(1000000, 2, 100), Color.black).AddComponent<DeadAreaScript>();

        Set(world, "WorldObjects", List(
            Tower("BasicTower", prefabs, TowerScript.TowerTypes.BasicTower, 3, false),
            Tower("DoubleTower", prefabs, TowerScript.TowerTypes.DoubleTower, 5, true),
            Tower("BigTower", prefabs, TowerScript.TowerTypes.BigTower, 6, false)));

        BuildInterface(prefabs);
    }

    private static void BuildColorSchemes()
    {
        GameObject controller = Obj("LevelColorSchemeController");
        Add<LevelColorSchemeController>(controller,
            "m_WhiteSchemes", List(Scheme(controller, "White", 1, new Color(0.95f, 0.55f, 0.3f)), Scheme(controller, "White", 4, new Color(0.3f, 0.7f, 0.95f)), Scheme(controller, "White", 8, new Color(0.6f, 0.35f, 0.9f))),
            "m_BlackSchemes", List(Scheme(controller, "Black", 1, new Color(0.35f, 0.2f, 0.1f)), Scheme(controller, "Black", 4, new Color(0.1f, 0.25f, 0.35f)), Scheme(controller, "Black", 8, new Color(0.25f, 0.1f, 0.3f))));
    }

    private static LevelColorSchemeModel Scheme(GameObject _controller, string _set, int _level, Color _tower)
    {
        LevelColorSchemeModel scheme = Obj(_set + "Level" + _level, _controller.transform).AddComponent<LevelColorSchemeModel>();
        scheme.Level = _level;
        scheme.TowerColor = _tower;
        scheme.PerfectJumpColor = new Color(1, 0.85f, 0.2f);
        return scheme;
    }

    /// <summary>
    /// A tower: the platform on top at the root's height, the body below it; the double tower has
    /// a pass-through platform above.
    /// </summary>
    private static GameObject Tower(string _name, Transform _prefabs, TowerScript.TowerTypes _type, float _width, bool _passThrough)
    {
        GameObject tower = Obj(_name, _prefabs);
        GameObject platform = Platform("Platform", tower.transform, -0.25f, _width);
        GameObject body = Box("Tower", tower.transform, -10.5f, new Vector3(_width * 0.6f, 20, 1.5f), Color.white);
        if (_passThrough)
        {
            GameObject pass = Platform("PassPlatform", tower.transform, 3.75f, _width);
            pass.GetComponent<Collider>().isTrigger = true;
            Add<PlatformEffector3D>(pass, "m_CheckPoint", Obj("CheckPoint", pass.transform).transform, "m_Mask", (LayerMask)(1 << PlayerLayer));
        }
        Add<Rigidbody>(tower, "isKinematic", true, "useGravity", false);
        TowerMoveScript move = tower.AddComponent<TowerMoveScript>();
        move.enabled = false;
        TowerVisiableScript visible = Add<TowerVisiableScript>(tower, "m_MeshRenderers", List(platform.GetComponent<MeshRenderer>(), body.GetComponent<MeshRenderer>()), "m_FadeShader", new Shader { name = "Fade" });
        visible.enabled = false;
        Add<TowerScript>(tower, "m_PlatformTransform", platform.transform, "m_TowerTransform", body.transform, "m_MoveScript", move, "m_VisiableScript", visible, "TowerType", _type);
        return tower;
    }

    private static GameObject Platform(string _name, Transform _tower, float _y, float _width)
    {
        GameObject platform = Box(_name, _tower, _y, new Vector3(_width, 0.5f, 2), Color.white);
        GameObject effect = Obj("LandEffect", platform.transform);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<ParticleSystemRenderer>().materials = new[] { new Material("Effect") };
        effect.SetActive(false);
        Add<PlatformScript>(platform, "LandEffectPrefab", effect, "LandEffectSpawnPointsList", List(Obj("SpawnPoint", platform.transform, 0, 0.5f).transform));
        return platform;
    }

    private static void BuildInterface(Transform _prefabs)
    {
        RectTransform canvas = Ui("Canvas", null, 0, 0, 1080, 1920);
        RectTransform hud = Ui("GameInterfaceContainer", canvas);
        Add<ScoreManager>(Obj("ScoreManager"), "m_ScoreText", Label("ScoreText", hud, "0", 0, 850), "m_CurrencyText", Label("CurrencyText", hud, "0", 400, 850));

        RectTransform card = MenuScene.AchievementCard(_prefabs);
        RectTransform menu = Ui("GameMenu", canvas, 0, 0, 1080, 1920);
        GameMenuScript gameMenu = menu.gameObject.AddComponent<GameMenuScript>();
        RectTransform lose = Ui("LoseContainer", menu, 0, 0, 1080, 1200, false);
        Button("Home", lose, gameMenu.HomeButtonClick, -200, -500);
        Button("Restart", lose, gameMenu.RestartButtonClick, 200, -500);
        Add<EndGameUIScript>(menu.gameObject, "m_AchievementPrefab", card, "m_AchievementsContainer", Ui("AchievementsContainer", lose, 0, 200, 1000, 600));
        RectTransform input = Ui("InputContainer", menu, 0, 0, 1080, 800, false);
        Button("Save", input, gameMenu.SaveButtonClick, 0, -200);
        Button("CloseInput", input, gameMenu.CloseInputButtonClick, 440, 300);
        RectTransform extraLife = Ui("ExtraLifeAdContainer", menu, 0, 0, 1080, 800, false);
        RectTransform doubleCoins = Ui("DoubleCoinsAdContainer", menu, 0, 0, 1080, 800, false);
        foreach (RectTransform offer in new[] { extraLife, doubleCoins })
        {
            Button("ShowAd", offer, gameMenu.ShowAdButtonClick, 0, -200);
            Button("CloseAd", offer, gameMenu.CloseAdButtonClick, 440, 300);
        }
        Fill(gameMenu, "m_GameInterfaceContainer", hud, "m_GameMenuCanvasGroup", Group(menu),
            "m_ScoreText", Label("ScoreText", menu, "", 0, 700), "m_BestScoreText", Label("BestScoreText", menu, "", 0, 600),
            "m_LoseContainer", lose, "m_InputContainer", input, "m_ExtraLifeAdContainer", extraLife, "m_DoubleCoinsAdContainer", doubleCoins,
            "m_PlayerNameInputField", Input("PlayerNameInputField", input, "Enter name"), "m_CurrencyText", Label("CurrencyText", menu, "", 400, 850));
    }
}
