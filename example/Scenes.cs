// The engine's part of the start: builds the scenes "Game" and "Help" from the game's classes, as
// Unity would load them from its scene files. Art is blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // The update-info message is shown on the first load of "Game" in a run only.
    static bool updateInfoShown;

    /// <summary>Loads "Game" as the app starts, and runs its first frame.</summary>
    public static void Start()
    {
        // Build is handed to SceneManager as the scene builder before "Game" is loaded, so the
        // load can build the scene from its name.
        SceneManager.build = Build;
        SceneManager.LoadScene("Game");
        // Two frames are stepped before Main prints the first status.
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// Both scenes get the camera, the sound source and the two fade objects; any name but "Help"
    /// builds the game scene.
    /// </summary>
    static void Build(string name)
    {
        GameObject camera = Make("Main Camera", 0f, 5f, null);
        // The camera stands at z -10, in front of the scene at z 0, and is centred on y 5, where
        // the walls and the fade objects are centred too.
        camera.transform.localPosition = new Vector3(0f, 5f, -10f);
        camera.AddComponent<Camera>();
        GameObject sound = Make("SoundSource", 0f, 0f, null);
        sound.AddComponent<AudioSource>();
        SoundSource soundSource = sound.AddComponent<SoundSource>();
        // Each clip carries only a name.
        soundSource.jumpClip = new AudioClip { name = "jump" };
        soundSource.dieClip = new AudioClip { name = "die" };
        soundSource.hatDownClip = new AudioClip { name = "hat down" };
        soundSource.clickClip = new AudioClip { name = "click" };
        GameObject startFade = Fader("StartFadeBackground");
        GameObject closeFade = Fader("CloseFadeBackground");
        // The closing fade gets a LoadSceneOnDestroy for "Game" in both scenes.
        closeFade.AddComponent<LoadSceneOnDestroy>().sceneName = "Game";
        if (name == "Help")
        {
            BuildHelp(startFade, closeFade);
        }
        else
        {
            BuildGame(camera, soundSource, startFade, closeFade);
        }
    }

    static void BuildHelp(GameObject startFade, GameObject closeFade)
    {
        // The three help pages share one spot above the next button, and only the first starts
        // active.
        GameObject button = Button("HelpNextBtn", 0f, 1.6f, null);
        MenuHelp menuHelp = button.AddComponent<MenuHelp>();
        menuHelp.menuComponents1 = Text("HelpPage1", 0f, 6f, "TAP TO JUMP TO THE OTHER WALL", null).gameObject;
        menuHelp.menuComponents2 = Text("HelpPage2", 0f, 6f, "HOLD TO CLIMB", null).gameObject;
        menuHelp.menuComponents3 = Text("HelpPage3", 0f, 6f, "KEEP AWAY FROM TRAPS AND SAWS", null).gameObject;
        menuHelp.menuComponents2.SetActive(false);
        menuHelp.menuComponents3.SetActive(false);
        menuHelp.startFadeBackground = startFade;
        menuHelp.closeFadeBackground = closeFade;
    }

    static void BuildGame(GameObject camera, SoundSource soundSource, GameObject startFade, GameObject closeFade)
    {
        // One object carries the engine, with the other game-wide components added beside it.
        GameObject engineObject = Make(".ENGINE", 0f, 0f, null);
        GameEngine gameEngine = engineObject.AddComponent<GameEngine>();
        engineObject.AddComponent<GameAds>();
        engineObject.AddComponent<AdMobAds>();
        engineObject.AddComponent<UnityAdsTools>();
        engineObject.AddComponent<AppsflyerIntegration>();
        engineObject.AddComponent<FPSDisplay>();
        gameEngine.gameSpeed = 6f;
        gameEngine.soundSource = soundSource;
        gameEngine.fadeBackground = startFade;

        // One score text, starting at "0m" near the top of the view, is shared by the engine and
        // the camera controller.
        TextMesh score = Text("Score", 0f, 9f, "0m", null);
        gameEngine.score = score;
        gameEngine.scoreObj = score.gameObject;
        gameEngine.cameraController = camera.AddComponent<CameraController>();
        gameEngine.cameraController.score = score.gameObject;
        // The tip gets a Fade and a blank sprite and stays active, so Status lists it as open from
        // the start.
        Faded(Make("Tip", 0f, 6f, null)).AddComponent<SpriteRenderer>();
        gameEngine.tapToResume = Text("TapToResume", 0f, 6f, "TAP TO RESUME", null).gameObject;
        // It stays hidden until the engine shows it.
        gameEngine.tapToResume.SetActive(false);

        // The walls at x ±2 are 0.4 wide and span y -10 to 20; they are not under
        // ScrolledElements, so they stay put, and their inner faces are at ±1.8, where the beams
        // stand.
        Box("LeftWallCollider", -2f, 5f, 0.4f, 30f, null);
        Box("RightWallCollider", 2f, 5f, 0.4f, 30f, null);
        gameEngine.bottom = Make("Bottom", 0f, 0.5f, null);
        gameEngine.backgroundCity1 = Make("BackgroundCity1", 0f, 3f, null);
        gameEngine.backgroundCity2 = Make("BackgroundCity2", 0f, 3.5f, null);
        gameEngine.backgroundCity3 = Make("BackgroundCity3", 0f, 4f, null);
        gameEngine.scrolledBackgroundGroup = Make("ScrolledBackgroundGroup", 0f, 5f, null);

        // Everything the tower carries scrolls down with ScrolledElements.
        Transform scrolled = Make("ScrolledElements", 0f, 0f, null).transform;
        gameEngine.scrolledElements = scrolled.gameObject;
        // There are two beams a side, 10 apart.
        gameEngine.l1Beam = Make("L1Beam", -1.8f, 0f, scrolled);
        gameEngine.r1Beam = Make("R1Beam", 1.8f, 0f, scrolled);
        gameEngine.l2Beam = Make("L2Beam", -1.8f, 10f, scrolled);
        gameEngine.r2Beam = Make("R2Beam", 1.8f, 10f, scrolled);
        for (int i = 1; i <= 2; i++)
        {
            // Saw i sits at local (0, 0) in a group at y 2 + 10i, so the saws start at y 12 and
            // 22; Saw moves them along x and turns them back past ±1.3, inside the walls' inner
            // faces.
            GameObject saw = Box("Saw" + i, 0f, 0f, 0.5f, 0.5f, Make("SawWithBackground" + i, 0f, 2f + 10f * i, scrolled).transform);
            // The "Saw" tag makes Status list it as a hazard.
            saw.tag = "Saw";
            saw.AddComponent<Animator>();
            saw.AddComponent<Saw>().speed = 1.5f;
            saw.GetComponent<Saw>().maxX = 1.3f;
        }
        // The first two traps, tagged by side, stand near the walls at y 14, and each gets a
        // Destroyer with yPosToDestroy -6.
        Trap("LeftTrap0", "TrapLeft", -1.65f, 14f, scrolled).AddComponent<Destroyer>().yPosToDestroy = -6f;
        Trap("RightTrap0", "TrapRight", 1.65f, 14f, scrolled).AddComponent<Destroyer>().yPosToDestroy = -6f;
        // PoolManager parents its copies under its own object, so with the pool under
        // ScrolledElements the pooled traps scroll with the tower.
        gameEngine.poolManager = Make("Pool", 0f, 0f, scrolled).AddComponent<PoolManager>();
        // Prefabs are assets, kept out of the scene.
        gameEngine.leftTrapPrefab = Prefab(Trap("LeftTrap", "TrapLeft", 0f, 0f, null));
        gameEngine.rightTrapPrefab = Prefab(Trap("RightTrap", "TrapRight", 0f, 0f, null));
        // The sprite renderer is added after Prefab, and the blood prefab keeps it.
        GameObject blood = Prefab(Make("BloodExplosion", 0f, 0f, null));
        blood.AddComponent<SpriteRenderer>();

        // The player starts at (-1.5, 2) beside the left wall, with its collider off and no
        // gravity; its positive scale of 5 reads as facing right in Status.
        GameObject player = Box("Player", -1.5f, 2f, 0.1f, 0.16f, null);
        player.transform.localScale = new Vector3(5f, 5f, 5f);
        player.GetComponent<Collider2D>().enabled = false;
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>().gravityScale = 0f;
        GamePlayer gamePlayer = player.AddComponent<GamePlayer>();
        // The hat point is a child of the player, so it follows the player; Hat is given the same
        // object.
        gamePlayer.hatPoint = Make("HatPoint", 0f, 0.5f, player.transform);
        gamePlayer.bloodExplosionPrefab = blood;
        gamePlayer.gameEngine = gameEngine;
        gameEngine.player = player;
        gameEngine.playerAnimator = player.GetComponent<Animator>();

        // The hat starts 0.5 above the player, kinematic and without gravity.
        GameObject hatObject = Box("Hat", -1.5f, 2.5f, 0.1f, 0.1f, null);
        hatObject.AddComponent<SpriteRenderer>();
        Rigidbody2D hatBody = hatObject.AddComponent<Rigidbody2D>();
        hatBody.isKinematic = true;
        hatBody.gravityScale = 0f;
        Hat hat = hatObject.AddComponent<Hat>();
        hat.hatPoint = gamePlayer.hatPoint;
        // There are 24 hat sprites, "hat0" to "hat23", one for each shop button of the same index.
        hat.hats = new Sprite[24];
        for (int i = 0; i < hat.hats.Length; i++)
        {
            hat.hats[i] = new Sprite { name = "hat" + i };
        }

        // A menu is made before the dialogs it opens, as the frame runs the objects in this order.
        GameObject menu = Make("MenuGameOver", 0f, 0f, null);
        GameObject shop = Make("MenuShop", 0f, 0f, null);
        // The exit dialog holds the yes and no buttons and its question, starts hidden, and is
        // shared by the engine, the player and the game-over menu.
        GameObject exitDialog = Make("ExitGameDialog", 0f, 0f, null);
        ExitGameDialog exitGameDialog = exitDialog.AddComponent<ExitGameDialog>();
        exitGameDialog.yesBtn = Button("YesBtn", -0.8f, 4.31f, exitDialog.transform);
        exitGameDialog.noBtn = Button("NoBtn", 0.8f, 4.31f, exitDialog.transform);
        Text("ExitQuestion", 0f, 5.5f, "EXIT GAME?", exitDialog.transform);
        exitDialog.SetActive(false);
        gameEngine.exitGameDialog = exitDialog;
        gamePlayer.exitGameDialog = exitDialog;

        // The message dialog is made before the code dialog that opens it.
        GameObject messageDialog = Make("GiftCodeMSG", 0f, 0f, null);
        messageDialog.AddComponent<GiftCodeMSG>().button = Button("MessageOkBtn", 0f, 3f, messageDialog.transform);
        GameObject codeDialog = Make("GiftCodeDialog", 0f, 0f, null);
        GiftCodeDialog giftCodeDialog = codeDialog.AddComponent<GiftCodeDialog>();
        giftCodeDialog.button = Button("CheckCodeBtn", 0f, 3.5f, codeDialog.transform);
        giftCodeDialog.inputFieldCode = Make("CodeInput", 0f, 5f, codeDialog.transform).AddComponent<InputField>();
        giftCodeDialog.giftCodeMsgDialog = messageDialog;
        // The four message texts start empty.
        giftCodeDialog.updateInfoHeader = Text("MessageHeader", 0f, 7f, "", messageDialog.transform);
        giftCodeDialog.updateInfoLine1 = Text("MessageLine1", 0f, 6f, "", messageDialog.transform);
        giftCodeDialog.updateInfoLine2 = Text("MessageLine2", 0f, 5.5f, "", messageDialog.transform);
        giftCodeDialog.updateInfoButtonText = Text("MessageButtonText", 0f, 3f, "", messageDialog.transform);
        messageDialog.SetActive(false);
        // Both gift-code dialogs start hidden; while either is active, MenuShop ignores all input.
        codeDialog.SetActive(false);

        MenuShop menuShop = shop.AddComponent<MenuShop>();
        menuShop.hatBtns = new GameObject[24];
        for (int i = 0; i < menuShop.hatBtns.Length; i++)
        {
            // Buttons run six to a row, 0.7 apart from x -1.75 to 1.75, with rows 0.9 apart going
            // down from y 8: hat 13 is in column 1 of row 2 at (-1.05, 6.2), and hat 23 is at
            // (1.75, 5.3).
            menuShop.hatBtns[i] = Button("HatBtn" + i, -1.75f + i % 6 * 0.7f, 8f - i / 6 * 0.9f, shop.transform);
        }
        menuShop.giftCodeBtn = Button("GiftCodeBtn", 0f, 1.2f, shop.transform);
        menuShop.giftCodeDialog = codeDialog;
        menuShop.giftCodeMsgDialog = messageDialog;
        // The shop is hidden until opened; MenuShop greys the buttons of locked hats.
        shop.SetActive(false);
        gameEngine.menuShop = shop;

        // Every child of the game-over menu fades in with it.
        MenuGameOver menuGameOver = menu.AddComponent<MenuGameOver>();
        // Faded returns its argument, so each button is stored with its Fade added: restart and
        // shop at the bottom, sound and help at the top left, and a column at x 2.28 stepping down
        // by 1 from y 6.5.
        menuGameOver.restartBtn = Faded(Button("RestartBtn", -0.8f, 1.92f, menu.transform));
        menuGameOver.shopBtn = Faded(Button("ShopBtn", 0.8f, 1.92f, menu.transform));
        menuGameOver.soundBtn = Faded(Button("SoundBtn", -2f, 8.98f, menu.transform));
        menuGameOver.helpBtn = Faded(Button("HelpBtn", -2f, 8f, menu.transform));
        menuGameOver.watchAdToContinue = Faded(Button("ContinueBtn", 2.28f, 6.5f, menu.transform));
        menuGameOver.leadeboardBtn = Faded(Button("LeaderboardBtn", 2.28f, 5.5f, menu.transform));
        menuGameOver.shareTextBtn = Faded(Button("ShareBtn", 2.28f, 4.5f, menu.transform));
        menuGameOver.rateGameBtn = Faded(Button("RateBtn", 2.28f, 3.5f, menu.transform));
        menuGameOver.gotoDesc = Text("gotoDesc", 0f, 7.5f, "", menu.transform);
        // Text returns the TextMesh, so its object is faded on a line of its own.
        Faded(menuGameOver.gotoDesc.gameObject);
        menuGameOver.gameOverArrow = Faded(Make("gameOverArrow", 0f, 7f, menu.transform));
        menuGameOver.gameOverArrow.AddComponent<SpriteRenderer>();
        // The score, best and total texts are not kept in fields here.
        Faded(Text("menuScore", -1f, 5.5f, "", menu.transform).gameObject);
        Faded(Text("menuBest", -1f, 4.5f, "", menu.transform).gameObject);
        Faded(Text("menuTotal", -1f, 3.5f, "", menu.transform).gameObject);
        // "NEW BEST" starts hidden.
        Faded(Text("newBestScore", 0.5f, 4.5f, "NEW BEST", menu.transform).gameObject).SetActive(false);
        menuGameOver.menuShop = shop;
        menuGameOver.exitGameDialog = exitDialog;
        menuGameOver.closeFadeBackground = closeFade;
        menuGameOver.gameEngine = gameEngine;
        // These sprites are told apart only by name, which Status prints for buttons.
        menuGameOver.menuShopSprite = new Sprite { name = "shop" };
        menuGameOver.menuShopNewHatSprite = new Sprite { name = "shop new hat" };
        menuGameOver.soundOn = new Sprite { name = "sound on" };
        menuGameOver.soundOff = new Sprite { name = "sound off" };
        // The menu starts hidden, and the engine holds its MenuGameOver.
        menu.SetActive(false);
        gameEngine.menuGameOver = menuGameOver;

        GameObject updateInfo = Make("UpdateInfoDialog", 0f, 0f, null);
        updateInfo.AddComponent<UpdateInfoDialog>().button = Button("UpdateOkBtn", 0f, 3f, updateInfo.transform);
        Text("UpdateInfoText", 0f, 6f, "NEW HATS TO WIN", updateInfo.transform);
        // The dialog is shown on the first build of "Game" in a run and hidden on every later
        // build, such as the reload after a restart or after a hat is chosen.
        updateInfo.SetActive(!updateInfoShown);
        updateInfoShown = true;
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent, or world
    /// coordinates when it is null.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    /// <summary>
    /// The collider is a width × height box around the object's position.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, Transform parent)
    {
        GameObject gameObject = Make(name, x, y, parent);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    /// <summary>
    /// Every trap is a 0.3 × 0.6 box, and its tag is what Status shows.
    /// </summary>
    static GameObject Trap(string name, string tag, float x, float y, Transform parent)
    {
        GameObject trap = Box(name, x, y, 0.3f, 0.6f, parent);
        trap.tag = tag;
        return trap;
    }

    /// <summary>
    /// The object stays built and is returned; only its entry in Engine.objects goes.
    /// </summary>
    static GameObject Prefab(GameObject gameObject)
    {
        Engine.objects.Remove(gameObject);
        return gameObject;
    }

    /// <summary>Buttons are on layer 8, which the player and the hat pass through.</summary>
    static GameObject Button(string name, float x, float y, Transform parent)
    {
        // Each button is a 0.6 square, the area MenuShop tests with OverlapPoint, with an empty
        // sprite renderer, so Status lists it only once it has a sprite or a grey.
        GameObject button = Box(name, x, y, 0.6f, 0.6f, parent);
        button.layer = 8;
        button.AddComponent<SpriteRenderer>();
        return button;
    }

    static TextMesh Text(string name, float x, float y, string text, Transform parent)
    {
        GameObject gameObject = Make(name, x, y, parent);
        // A Renderer goes beside each TextMesh.
        gameObject.AddComponent<Renderer>();
        TextMesh textMesh = gameObject.AddComponent<TextMesh>();
        textMesh.text = text;
        return textMesh;
    }

    static GameObject Faded(GameObject gameObject)
    {
        gameObject.AddComponent<Fade>();
        return gameObject;
    }

    static GameObject Fader(string name)
    {
        // Fade objects sit at y 5, the camera's centre, on layer 9, each with a sprite and a Fade,
        // and they start hidden.
        GameObject fader = Faded(Make(name, 0f, 5f, null));
        fader.layer = 9;
        fader.AddComponent<SpriteRenderer>();
        fader.SetActive(false);
        return fader;
    }
}
