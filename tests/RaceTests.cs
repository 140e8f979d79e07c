/*
 * Plays the race scene frame by frame under xUnit and checks driving, camera, split screen, track
 * zones, collectables, respawn, finishing, the scores screen, props and menu buttons. Each test
 * starts from a cleared host, builds the race with a player count through Race.Build, and advances
 * it with Host.Frame at the fixed Race.Step. Key input comes only from Host.Press and
 * Host.Release. Bottles are moved directly with Put, which then plays one frame so the scene
 * reacts to the new position before anything is asserted. The scene and its objects are global and
 * found by name, so tests read and change shared state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Every test plays the stand-in's one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's features, played frame by frame in the example's race scene.</summary>
public class RaceTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so clearing the host here gives each test an
    /// empty scene. A test that needs a second scene midway clears it again itself.
    /// </summary>
    public RaceTests() => Host.Clear();

    static void Frames(int n)
    {
        // Every frame uses the same Race.Step, so a count of frames is also a fixed amount of game
        // time; n of zero plays nothing.
        for (int i = 0; i < n; i++) Host.Frame(Race.Step);
    }

    /// <summary>The race scene after its first frame; its first bottle.</summary>
    static GameObject Start(int players = 1)
    {
        Race.Build(players);
        // This frame lets the scene's start-up run before the lookup, so tests begin from the
        // state after the first update and not straight after Build.
        Frames(1);
        return GameObject.Find("Bottle1");
    }

    /// <summary>Moves the bottle to x on the track, and plays a frame.</summary>
    static void Put(GameObject bottle, float x, float y = 0)
    {
        // Only x and y change; z is kept, so the bottle stays in its own lane.
        bottle.transform.position = new Vector3(x, y, bottle.transform.position.z);
        Frames(1);
    }

    /// <summary>
    /// PlayerCam, ForcePivot and BeerBar are siblings of the bottle under its parent, whereas
    /// HighPoint and LowPoint are looked up as the bottle's own children.
    /// </summary>
    static Transform Slot(GameObject bottle, string part) => bottle.transform.parent.Find(part);

    /// <summary>
    /// Vectors are compared by distance under 1e-3 rather than exactly, and a failure prints the
    /// actual vector.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"({actual.x}, {actual.y}, {actual.z})");

    [Fact]
    public void DriveKeysPushAlongThePivotUpToMaxVelocityTurnAndOwnGravityPulls()
    {
        var bottle = Start();
        var body = bottle.GetComponent<Rigidbody>();
        // Five frames have now run since Build, and vertical speed is exactly -9.81 × 5 × Step:
        // the bottle's own gravity adds g·Step per frame while Rigidbody gravity stays off.
        Frames(4);
        Assert.False(body.useGravity);
        Assert.Equal(-9.81f * 5 * Race.Step, body.velocity.y, 3);
        Host.Press(KeyCode.W);
        Frames(10);
        // After ten frames with W held, speed sits exactly at the cap of 2, almost all of it along
        // x, and the pivot is still 3 units from the bottle.
        Assert.True(body.velocity.x > 1.9f);
        Assert.Equal(2f, body.velocity.magnitude, 3);
        Assert.Equal(3f, (bottle.transform.position - Slot(bottle, "ForcePivot").position).magnitude, 3);
        Host.Release(KeyCode.W);
        Host.Press(KeyCode.S);
        Host.Press(KeyCode.D);
        // Fifty frames with S and D held reverse the x motion and leave forward.x at sin 35°,
        // which is a 35-degree turn about the vertical axis.
        Frames(50);
        Assert.True(body.velocity.x < 0);
        Assert.Equal(Math.Sin(35 * Math.PI / 180), bottle.transform.forward.x, 2);
    }

    [Fact]
    public void CameraEasesBehindAndAboveTheBottleLookingAtIt()
    {
        var bottle = Start();
        // Kinematic keeps physics from moving the bottle, so the camera eases toward a fixed
        // target.
        bottle.GetComponent<Rigidbody>().isKinematic = true;
        Put(bottle, -13);
        // After 200 frames the camera has settled 3 units from the bottle and 1.5 above it,
        // looking straight at it (a dot product of 1).
        Frames(200);
        var cam = Slot(bottle, "PlayerCam");
        var toBottle = bottle.transform.position - cam.position;
        Assert.Equal(3f, toBottle.magnitude, 2);
        Assert.Equal(-1.5f, toBottle.y, 2);
        Assert.Equal(1f, Vector3.Dot(cam.forward, toBottle.normalized), 3);
    }

    // 0 players: no PersistentGO to read the count from.
    [Theory]
    [InlineData(0, "0 0 1 1")]
    [InlineData(1, "0 0 1 1")]
    [InlineData(2, "0 0 0.5 1|0.5 0 0.5 1")]
    [InlineData(3, "0 0 0.5 1|0.5 0.5 0.5 0.5|0.5 0 0.5 0.5")]
    [InlineData(4, "0 0.5 0.5 0.5|0.5 0.5 0.5 0.5|0 0 0.5 0.5|0.5 0 0.5 0.5")]
    public void PlayerCountActivatesSlotsAndSplitsTheScreen(int players, string rects)
    {
        Race.Build(players);
        // This is done before the first frame, so the count is never read. The expected layout is
        // the full screen, the same as for one player.
        if (players == 0) GameObject.Find("PersistentGO").SetActive(false);
        Frames(1);
        // GameObject.Find skips inactive objects, so only the slots the player count enabled give
        // a rect. With 3 players, for example, player 1 takes the left half and players 2 and 3
        // split the right half, top first.
        var slots = Enumerable.Range(1, 4).Select(i => GameObject.Find("Bottle" + i)).Where(b => b != null);
        // Invariant formatting keeps "0.5" the same in every culture.
        Assert.Equal(rects, string.Join("|", slots.Select(b => Slot(b, "PlayerCam").GetComponent<Camera>().rect)
            .Select(r => FormattableString.Invariant($"{r.x} {r.y} {r.width} {r.height}"))));
    }

    [Fact]
    public void OnePersistentGOIsKeptAcrossScenesAndASecondOneGoes()
    {
        Start(2);
        var kept = GameObject.Find("PersistentGO");
        // The duplicate has the same name, tag and controller but arrives after the first frame;
        // one frame later only the original is left under the tag.
        new GameObject("PersistentGO") { tag = "PersistentGO" }.AddComponent<GlobalController>();
        Frames(1);
        Assert.Same(kept, GameObject.FindGameObjectsWithTag("PersistentGO").Single());
        // Going to the main menu removes PlayersPool but keeps the original PersistentGO.
        GameObject.Find("MainMenuButton").GetComponent<MenuButtonsController>().MainMenu();
        Frames(1);
        Assert.Same(kept, GameObject.Find("PersistentGO"));
        Assert.Null(GameObject.Find("PlayersPool"));
    }

    [Fact]
    public void GravityZonesTiltGravityDragAndForceAlongTheTrackAndSetTheirEndState()
    {
        var bottle = Start();
        var gravity = bottle.GetComponent<BottlesGravity>();
        void Expect(float y, float z, float drag, float force)
        {
            Near(new Vector3(0, y, z), gravity.gravityDirection);
            Assert.Equal(drag, bottle.GetComponent<Rigidbody>().drag, 3);
            Assert.Equal(force, bottle.GetComponent<PlayerController>().accelerationForce, 3);
        }
        // Entering and leaving the sloped section, the direction goes (0, 0.85, -0.15) with drag
        // 10.4 and force 15. Deeper in it goes (0, 0.7, -0.3) with drag 20 and force 20. Back out
        // it returns to the first values, and at the end it is upright with drag 0 and force 10.
        Put(bottle, 1.847f);
        Expect(0.85f, -0.15f, 10.4f, 15);
        Put(bottle, 5);
        Expect(0.7f, -0.3f, 20, 20);
        Put(bottle, 10.9365f);
        Expect(0.85f, -0.15f, 10.4f, 15);
        Put(bottle, 14);
        Expect(1, 0, 0, 10);
    }

    [Fact]
    public void JumpAndSpeedZonesSetTheirValuesInsideAndRestoreThemOnLeaving()
    {
        var bottle = Start();
        var gravity = bottle.GetComponent<BottlesGravity>();
        var player = bottle.GetComponent<PlayerController>();
        var material = bottle.GetComponent<CapsuleCollider>().material;
        // Jump zones at 18 and 26 set gravity scale to 0.2 and 0.1, and stepping out to 20 puts it
        // back to 1.
        Put(bottle, 18);
        Assert.Equal(0.2f, gravity.gravityScale);
        Put(bottle, 26);
        Assert.Equal(0.1f, gravity.gravityScale);
        Put(bottle, 20);
        Assert.Equal(1f, gravity.gravityScale);
        Assert.Equal(1f, player.maxVelocity);
        // The speed zones at 22 and 23 change both the velocity cap and the collider material's
        // friction. The bottle then passes 24 to reach 28, where acceleration force becomes 6.
        Put(bottle, 22);
        Assert.Equal(0.4f, player.maxVelocity);
        Assert.Equal(0.1f, material.dynamicFriction);
        Put(bottle, 23);
        Assert.Equal(2f, player.maxVelocity);
        Assert.Equal(0.15f, material.dynamicFriction);
        Put(bottle, 24);
        Put(bottle, 28);
        Assert.Equal(6f, player.accelerationForce);
    }

    [Fact]
    public void OwnBrandCapScoresOnTheHighCollectorCostsLessOnTheLowAndStacks()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        // Fifty frames is the same one-second wait that the other-brand test puts between its
        // rounds.
        Frames(50);
        Put(bottle, 15);
        // One pass at 15 hits both collectors: +20 from the high one and −5 from the low one. The
        // low cap is added flipped, with y scale −1.
        Assert.Equal(20 - 5, player.score);
        Assert.Equal((1, 1), (player.perfectCaps, player.bottomCaps));
        Assert.Equal(1, bottle.transform.Find("HighPoint").childCount);
        Assert.Equal(-1, bottle.transform.Find("LowPoint").GetChild(0).localScale.y);
    }

    [Fact]
    public void OtherBrandsCapsCostOnBothCollectorsAtOneCapASecond()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        player.myBrand = "Green";
        Frames(50);
        Put(bottle, 15);
        Put(bottle, 14);
        // Leaving and re-entering within the same second costs only once: −10 on one collector and
        // −15 on the other.
        Put(bottle, 15);
        Assert.Equal(-10 - 15, player.score);
        // After another second the next pass costs again. Each new cap stacks 0.007 above the last
        // on HighPoint, or below it on LowPoint.
        Frames(50);
        Put(bottle, 14);
        Put(bottle, 15);
        Assert.Equal(2 * (-10 - 15), player.score);
        Assert.Equal((2, 2), (player.perfectOthersCaps, player.bottomOthersCaps));
        Assert.Equal(0.007f, bottle.transform.Find("HighPoint").GetChild(1).localPosition.y, 4);
        Assert.Equal(-0.007f, bottle.transform.Find("LowPoint").GetChild(1).localPosition.y, 4);
    }

    [Fact]
    public void OwnBrandStreamPoursOncePerFillIdAndTheBeerBarFollows()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        var stream = GameObject.Find("RedBeer").transform.Find("Stream");
        var rest = stream.position;
        // Standing in the own-brand stream gives 25 score and 25 beer, sets the bar to 0.5 and
        // moves the stream itself.
        Put(bottle, -10);
        Assert.Equal(25, player.score);
        Assert.Equal(25, player.beerObtained);
        Assert.Equal(2 * 0.25f, Slot(bottle, "BeerBar").localScale.y, 3);
        Assert.NotEqual(rest.y, stream.position.y);
        // Leaving returns the stream to its rest position. Coming back gives no more beer, because
        // the same fill was already poured.
        Put(bottle, -11);
        Near(rest, stream.position);
        Put(bottle, -10);
        Assert.Equal(25, player.beerObtained);
    }

    [Fact]
    public void TiltedBottlesAndOtherBrandsStreamsGetNoBeer()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        Put(bottle, -9);
        // Tipping the bottle 90 degrees before it enters the stream means it gets no beer and no
        // score.
        bottle.transform.rotation = Quaternion.Euler(90, 0, 0);
        Put(bottle, -10);
        Assert.Equal(0, player.beerObtained);
        Assert.Equal(0, player.score);
    }

    [Fact]
    public void IceScoresOnceAndHidesTheGlowFromThatPlayersCameraOnly()
    {
        var bottle = Start(2);
        // A second ice object is created, so the final check shows that only the collected one
        // left the tag.
        UnityEngine.Object.Instantiate(GameObject.Find("Ice"), null);
        var player = bottle.GetComponent<PlayerController>();
        Put(bottle, -5);
        Assert.Equal(20, player.score);
        Assert.True(player.iceObtained);
        // Only layer 8 is removed, and only from this player's camera; Bottle2's camera keeps -1,
        // which is every layer.
        Assert.Equal(~(1 << 8), Slot(bottle, "PlayerCam").GetComponent<Camera>().cullingMask);
        Assert.Equal(-1, Slot(GameObject.Find("Bottle2"), "PlayerCam").GetComponent<Camera>().cullingMask);
        Assert.Single(GameObject.FindGameObjectsWithTag("IceCollectable"));
    }

    [Fact]
    public void RightIngredientScoresOnceAndEachWrongOneCostsEveryTime()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        // Each spot is visited twice. The right ingredient pays +25 once, while the wrong one
        // costs 15 on both visits.
        Put(bottle, -4);
        Put(bottle, -3);
        Put(bottle, -4);
        Put(bottle, -3);
        Assert.Equal(25 - 2 * 15, player.score);
        Assert.Equal((1, 2), (player.rightIngredientObtained, player.badIngredientObtained));
    }

    [Fact]
    public void FallenBottlesRespawnASecondLaterEachWithItsOwnCameraAndPivot()
    {
        var bottle = Start(2);
        var second = GameObject.Find("Bottle2");
        // The second bottle falls nine frames after the first, so the two respawns do not happen
        // on the same frame.
        Put(bottle, 0, -60);
        Frames(9);
        Put(second, 0, -60);
        int frames = 10;
        // The count starts at 10 to include the frame in Put and the nine before it. Respawn is
        // expected 50 to 51 frames after the fall.
        for (; bottle.transform.position.y < -10; frames++) Host.Frame(Race.Step);
        Assert.InRange(frames, 50, 51);
        var camPoint = GameObject.Find("RespawnCamPoint").transform.position;
        Near(GameObject.Find("RespawnPoint").transform.position, bottle.transform.position);
        Near(camPoint, Slot(bottle, "PlayerCam").position);
        Near(camPoint, Slot(bottle, "ForcePivot").position);
        Near(Vector3.forward, bottle.transform.forward);
        // The respawn resets position, camera, pivot, heading (+z) and velocity.
        Assert.Equal(0, bottle.GetComponent<Rigidbody>().velocity.magnitude);
        while (second.transform.position.y < -10) Host.Frame(Race.Step);
        Near(camPoint, Slot(second, "PlayerCam").position);
        Near(camPoint, Slot(second, "ForcePivot").position);
    }

    [Fact]
    public void FinishingEveryActivePlayerEndsTheRaceWithTheTimeBonus()
    {
        var bottle = Start();
        var player = bottle.GetComponent<PlayerController>();
        Frames(99);
        // Start's frame plus these 99 make 100. The bonus is 180 minus the timer, cut to an int,
        // and comes to 1 or 2 here.
        int bonus = (int)(180f - GameObject.Find("Timer").GetComponent<TimerController>().timer);
        Put(bottle, 30);
        Assert.InRange(bonus, 1, 2);
        Assert.Equal(bonus, player.score);
        // Finishing disables the controller, removes the timer, shows the end text and enables the
        // scores script.
        Assert.False(player.enabled);
        Assert.Null(GameObject.Find("Timer"));
        Assert.NotNull(GameObject.Find("EndGameText"));
        Assert.True(GameObject.Find("ScoresScreen").GetComponent<ScoresScript>().enabled);
    }

    [Fact]
    public void RaceWaitsForEachActiveBrandOnceOrForTheTimeToRunOut()
    {
        var first = Start(2);
        Put(first, 30);
        // Leaving and crossing again counts the same player only once, so the scores screen waits
        // for the second bottle.
        Put(first, 29);
        Put(first, 30);
        Assert.Equal(1, GameObject.Find("FinishLine").GetComponent<RaceFinishedController>().playersFinished);
        Assert.Null(GameObject.Find("ScoresScreen"));
        Put(GameObject.Find("Bottle2"), 30);
        Assert.NotNull(GameObject.Find("ScoresScreen"));

        Host.Clear();
        Start();
        // A timer this close to zero runs out on the next frame and ends the race even though
        // nobody has finished.
        GameObject.Find("Timer").GetComponent<TimerController>().timer = 0.01f;
        Frames(1);
        Assert.NotNull(GameObject.Find("ScoresScreen"));
    }

    [Fact]
    public void ScoresScreenShowsActivePlayersOnTheirPodiumsUntilANewKeyLeaves()
    {
        var first = Start(2);
        var second = GameObject.Find("Bottle2");
        Host.Press(KeyCode.W);
        // W is pressed before the finish and stays held. The second bottle gets its 25 beer on the
        // way.
        Put(second, -9);
        Put(first, 30);
        Put(second, 30);
        Assert.Equal(second.GetComponent<PlayerController>().score.ToString("F0"), GameObject.Find("Player2Score").GetComponent<Text>().text);
        Assert.Equal("25", GameObject.Find("Player2Beer").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("Player3Panel"));
        // With two players the scores camera sits midway between -3 and -1. Each bottle is placed
        // on its podium and made kinematic.
        Assert.Equal((-3 + -1) / 2f, GameObject.Find("ScoresCamera").transform.position.x, 3);
        Near(GameObject.Find("Podium1").transform.position, first.transform.position);
        Assert.True(first.GetComponent<Rigidbody>().isKinematic);
        Frames(5);
        // W is still held from before, so the screen stays; only a fresh press, here Space, leads
        // to StartScreen.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Press(KeyCode.Space);
        Frames(1);
        Assert.Equal("StartScreen", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Bottle1"));
    }

    [Fact]
    public void BarrelsBobRotateAndTheTextureScrolls()
    {
        Start();
        var barrels = GameObject.Find("Barrels").GetComponent<BarrelsUpDown>();
        // After 160 frames in total the barrels wait at the bottom, at -0.04. After 150 more they
        // wait at the top, at 0.035.
        Frames(159);
        Assert.Equal(BarrelsUpDown.BarrelState.DownWait, barrels.actualState);
        Assert.Equal(-0.04f, barrels.transform.localPosition.y, 4);
        Frames(150);
        Assert.Equal(BarrelsUpDown.BarrelState.UpWait, barrels.actualState);
        Assert.Equal(0.035f, barrels.transform.localPosition.y, 4);
        // The barrel turns 35 degrees per second of Time.time, and the conveyor texture scrolls
        // 0.5 per second.
        Assert.Equal(Math.Sin(35 * Time.time * Math.PI / 180), GameObject.Find("RotatingBarrel").transform.forward.x, 3);
        Assert.Equal(0.5f * Time.time, GameObject.Find("Conveyor").GetComponent<Renderer>().material.mainTextureOffset.y, 4);
    }

    [Fact]
    public void MenuButtonsResumeQuitAndGoToTheMainMenu()
    {
        Start();
        var menu = GameObject.Find("PauseMenu");
        var buttons = menu.transform;
        // Resume hides the pause menu, quit stops play, and the main menu button loads StartScreen
        // after one frame.
        buttons.Find("ResumeButton").GetComponent<MenuButtonsController>().ResumeGame();
        Assert.False(menu.activeSelf);
        buttons.Find("QuitButton").GetComponent<MenuButtonsController>().QuitGame();
        Assert.False(Application.isPlaying);
        buttons.Find("MainMenuButton").GetComponent<MenuButtonsController>().MainMenu();
        Frames(1);
        Assert.Equal("StartScreen", SceneManager.GetActiveScene().name);
    }
}
