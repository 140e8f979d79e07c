// The start. It plays the host's part for the game's scripts: it builds the race scene from them as the
// editor's scene would, then plays as the player at the keyboard and the engine would, with 1 to 4
// players (default 2): dotnet run --project example -- 3
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Race
{
    /// <summary>
    /// Step is the seconds each played frame lasts. StartX is the x where every bottle starts and
    /// where the respawn point is set.
    /// </summary>
    public const float Step = 0.02f, StartX = -15;
    /// <summary>
    /// Indexed by player slot 0 to 3. The same index names that slot's beer stream and ingredient
    /// zone, while only Brands[0] gets a cap machine.
    /// </summary>
    static readonly string[] Brands = { "Red", "Green", "Blue", "Gold" };
    /// <summary>Each player's forward, backward, left and right keys.</summary>
    static readonly KeyCode[][] Keys =
    {
        new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D },
        new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow },
        new[] { KeyCode.I, KeyCode.K, KeyCode.J, KeyCode.L },
        new[] { KeyCode.T, KeyCode.G, KeyCode.F, KeyCode.H },
    };

    public static void Main(string[] args)
    {
        // Keys has four rows, so the count must be 1 to 4 for the press and release loops below.
        // An argument that is not a number makes int.Parse throw.
        int players = args.Length > 0 ? int.Parse(args[0]) : 2;
        // The scene is built before any frame, so no script wakes yet: Awake and OnEnable come in
        // the first Host.Frame, after every field below is already set.
        Build(players);
        GameObject.Find("ResumeButton").GetComponent<MenuButtonsController>().ResumeGame();
        // Each player holds only its forward key, column 0 of its row, for the whole race. Press
        // also marks the key as gone down for the next frame.
        for (int i = 0; i < players; i++) Host.Press(Keys[i][0]);
        while (GameObject.Find("ScoresScreen") == null) Host.Frame(Step);
        // The score and beer texts sit in panels under the scores screen. An inactive panel makes
        // Find return null, and that player is skipped.
        for (int i = 1; i <= 4; i++)
        {
            if (GameObject.Find($"Player{i}Score") is GameObject score)
                Console.WriteLine($"Player {i}: score {score.GetComponent<Text>().text}, beer {GameObject.Find($"Player{i}Beer").GetComponent<Text>().text}");
        }
        // With the forward keys up, Space is the only key that goes down in the last frame.
        // Input.down is emptied at that frame's end.
        for (int i = 0; i < players; i++) Host.Release(Keys[i][0]);
        Host.Press(KeyCode.Space);
        Host.Frame(Step);
        // A scene load asked for in that frame takes effect at the frame's end, so the name
        // printed is that of the new scene.
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
    }

    /// <summary>The race scene: a track along +x, one lane along z for each player.</summary>
    public static void Build(int players)
    {
        var persistent = Make("PersistentGO", null);
        persistent.tag = "PersistentGO";
        // numPlayers is set before the first frame, so it is in place before any of
        // GlobalController's messages run.
        persistent.AddComponent<GlobalController>().numPlayers = players;

        // Prefabs is inactive, so the cap under it neither runs nor triggers. Its copies keep the
        // cap's own active flag, so copies made under another parent are live.
        var prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        var cap = Make("BottleCap", prefabs);
        var pool = Make("PlayersPool", null);
        pool.AddComponent<MultiplayerCamController>();
        var timer = Make("Timer", null).AddComponent<TimerController>();
        var scores = Make("ScoresScreen", null).AddComponent<ScoresScript>();
        // The scores camera sits at y 101, one unit above the podiums that Player places at y 100.
        Host.Set(scores, "scoresCamera", Make("ScoresCamera", scores.gameObject, 0, 101, -5).AddComponent<Camera>());
        // All four slots are built whatever the player count, and each one is left inactive.
        for (int i = 0; i < 4; i++) Player(i, pool, scores);
        scores.enabled = false;
        scores.gameObject.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            var stream = Zone<BeerStreamTrigger>(Brands[i] + "Beer", -10 + i, 0.3f);
            // Euler(90, 0, 0) turns the stream's local z axis down onto -y.
            stream.transform.rotation = Quaternion.Euler(90, 0, 0);
            stream.beerFillId = i;
            // Make takes world coordinates, so the Stream child lands at (-10 + i, 1, 3) whatever
            // its parent's rotation. For i = 2 that is x -8, over the 0.3-wide box at -8.
            Host.Set(stream, "beerStream", Make("Stream", stream.gameObject, -10 + i, 1, 3).transform);
            Zone<IngredientCollector>(Brands[i] + "Ingredient", -4 + i);
        }
        // With T as BoxCollider, Zone returns the trigger box itself and adds no script, so the
        // ice pickup is just a tagged box.
        Zone<BoxCollider>("Ice", -5).gameObject.tag = "IceCollectable";
        Zone<GravityChangeEnter>("GravityChangeEnter", 1.847f, 3.13f);
        Zone<GravityChangeExit>("GravityChangeExit", 10.9365f, 5.187f);
        // bottleCap is the inactive prefab cap, not a live one.
        var machine = Zone<CapMachine>(Brands[0] + "CapMachine", 15, 0.3f);
        machine.gameObject.tag = "CapMachine";
        machine.bottleCap = cap;
        Zone<JumpTrigger>("JumpZone", 18);
        Zone<LowVelocityZone>("LowVelocityZone", 20);
        Zone<IceZone>("IceZone", 22);
        Zone<LastRampTrigger>("LastRampTrigger", 24, 0.5f);
        Zone<LastRampJump>("LastRampJump", 26);
        var finish = Zone<RaceFinishedController>("FinishLine", 30, 0.5f);
        Host.Set(finish, "timerController", timer);
        // Moved to y -60, the box's height of 40 spans y -80 to -40, and its width of 400 spans x
        // -200 to 200, far under the track where a sinking bottle passes.
        var respawn = Zone<RespawnScript>("RespawnZone", 0, 400);
        respawn.transform.position = new Vector3(0, -60, 0);
        // respawnPoint is on the start line at StartX. respawnLookAt is one unit along +z from it,
        // and respawnCamPoint is 3 back in x and 1.5 up.
        Host.Set(respawn, "respawnPoint", Make("RespawnPoint", null, StartX, 0, 0).transform);
        Host.Set(respawn, "respawnLookAt", Make("RespawnLookAt", null, StartX, 0, 1).transform);
        Host.Set(respawn, "respawnCamPoint", Make("RespawnCamPoint", null, StartX - 3, 1.5f, 0).transform);
        Make("Barrels", null, 5, 2, -2).AddComponent<BarrelsUpDown>();
        Make("RotatingBarrel", null, 6, 0, -2).AddComponent<RotatingBarrel>();
        var belt = Make("Conveyor", null, 7, -1, 3);
        belt.AddComponent<Renderer>();
        belt.AddComponent<ScrollTex>();

        var end = Make("EndGame", null).AddComponent<EndGameScript>();
        var text = Make("EndGameText", null);
        text.SetActive(false);
        Host.Set(end, "timerController", timer);
        Host.Set(end, "raceController", finish);
        Host.Set(end, "playersPool", pool.transform);
        Host.Set(end, "endGameText", text);
        Host.Set(end, "endGameGO", scores.gameObject);

        var menu = Make("PauseMenu", null);
        foreach (var button in new[] { "ResumeButton", "QuitButton", "MainMenuButton" }) Make(button, menu).AddComponent<MenuButtonsController>();
    }

    /// <summary>
    /// An inactive player slot in the pool: the bottle with its collectors, its camera, force pivot
    /// and HUD beer bar; and its panel and podium on the scores screen.
    /// </summary>
    static void Player(int i, GameObject pool, ScoresScript scores)
    {
        // Lanes are 2 apart along z: 0, 2, 4 and 6 for slots 0 to 3, all inside the 10-deep zones
        // centred at z 3.
        float z = 2 * i;
        var slot = Make("Player" + (i + 1), pool);
        slot.SetActive(false);
        var bottle = Make("Bottle" + (i + 1), slot, StartX, 0, z);
        bottle.tag = "Player";
        var player = bottle.AddComponent<PlayerController>();
        player.myBrand = Brands[i];
        bottle.AddComponent<Rigidbody>();
        bottle.AddComponent<CapsuleCollider>().size = new Vector3(0.2f, 0.6f, 0.2f);
        bottle.AddComponent<BottlesGravity>();
        string[] keys = { "forward", "backward", "left", "right" };
        // The names in keys follow Keys' column order, so column k of the player's row goes into
        // the field named keys[k].
        for (int k = 0; k < 4; k++) Host.Set(player, keys[k], Keys[i][k]);

        // The pivot starts 3 behind the bottle in x and, with forward set to +x, faces down the
        // track.
        var pivot = Make("ForcePivot", slot, StartX - 3, 0, z);
        pivot.transform.forward = Vector3.right;
        Host.Set(pivot.AddComponent<ImpulseController>(), "Player", bottle.transform);
        Host.Set(player, "camPivot", pivot.transform);
        var cam = Make("PlayerCam", slot, StartX - 3, 1.5f, z);
        Host.Set(cam.AddComponent<CameraController>(), "Player", bottle.transform);
        // Camera fields on the pool controller count from player0, while the scores fields below
        // count from player1.
        Host.Set(pool.GetComponent<MultiplayerCamController>(), "player" + i, cam.AddComponent<Camera>());
        var bar = Make("BeerBar", slot);
        bar.transform.localScale = new Vector3(1, 2, 1);
        Host.Set(bar.AddComponent<BeerBarFiller>(), "playerController", player);

        // These are children of the bottle, 0.3 below and above its centre, so they move with it.
        var low = Make("LowPoint", bottle, StartX, -0.3f, z).transform;
        var high = Make("HighPoint", bottle, StartX, 0.3f, z).transform;
        // Both cap collectors share the same low and high points; only their height differs.
        foreach (var (name, y) in new[] { ("HighScore", 0.3f), ("LowScore", -0.3f) })
        {
            var collector = Collector<CapCollector>(name, bottle, y);
            Host.Set(collector, "lowPoint", low);
            Host.Set(collector, "highPoint", high);
        }
        Collector<BeerCollectTrigger>("BeerCollector", bottle, 0.5f);
        Host.Set(Collector<IceCollector>("IceCollector", bottle, 0), "playerCam", cam.GetComponent<Camera>());

        int n = i + 1;
        Host.Set(scores, "player" + n, bottle);
        var panel = Make($"Player{n}Panel", scores.gameObject);
        Host.Set(scores, $"player{n}Canvas", panel);
        // Podiums line up at x -3, -1, 1 and 3 for slots 0 to 3, all at y 100.
        Host.Set(scores, $"posPlayer{n}", Make("Podium" + n, scores.gameObject, 2 * i - 3, 100, 0).transform);
        Host.Set(scores, $"player{n}Score", Make($"Player{n}Score", panel).AddComponent<Text>());
        Host.Set(scores, $"player{n}Beer", Make($"Player{n}Beer", panel).AddComponent<Text>());
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        // The parent setter keeps the world pose, and position is then set in world space, so x, y
        // and z are world coordinates under any parent.
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// A trigger box across every lane, with its script (or the box itself). Bottles sink, as nothing
    /// holds them up here, so it reaches far down.
    /// </summary>
    static T Zone<T>(string name, float x, float sizeX = 1) where T : Component, new()
    {
        // At y -15 with a height of 40, the box spans y -35 to 5. At z 3 with a depth of 10, it
        // spans z -2 to 8, so it covers every lane and the space below them.
        var zone = Make(name, null, x, -15, 3);
        var box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(sizeX, 40, 10);
        // When T is BoxCollider, the cast gives the box itself. For any other T the cast gives
        // null, and T is added beside the box.
        return box as T ?? zone.AddComponent<T>();
    }

    /// <summary>A small trigger on the bottle, y above its centre, with its script.</summary>
    static T Collector<T>(string name, GameObject bottle, float y) where T : Component, new()
    {
        // Position is read in world space, so y is measured from the bottle's centre, and the
        // trigger then rides along as the bottle's child.
        var p = bottle.transform.position;
        var box = Make(name, bottle, p.x, p.y + y, p.z).AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.1f, 0.1f, 0.1f);
        var script = box.gameObject.AddComponent<T>();
        // Host.Set needs the field to exist, so every T used here must declare a playerController
        // field.
        Host.Set(script, "playerController", bottle.GetComponent<PlayerController>());
        return script;
    }
}
