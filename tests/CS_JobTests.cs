using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one running scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, each run from the example's scenes with its typed commands.
/// </summary>
public class CS_JobTests
{
    /// <summary>
    /// Offset above the lift's position where a riding player is expected to stand.
    /// </summary>
    private static readonly Vector3 v3Up = new Vector3(0, 1.4f, 0);

    // Runs the commands as the example does and returns what they printed.
    private static string Run(params string[] Commands)
    {
        // The console is saved so the finally block restores it even when a command throws;
        // otherwise later tests would print into this StringWriter.
        TextWriter Console0 = Console.Out;
        StringWriter Printed = new StringWriter();
        Console.SetOut(Printed);
        try
        {
            // Commands run in the given order, each call to Program.Command returning before the
            // next begins.
            Array.ForEach(Commands, Program.Command);
        }
        finally
        {
            Console.SetOut(Console0);
        }
        return Printed.ToString();
    }

    // The game scene once the intro is over.
    private static void Game()
    {
        // The wait of 450 outlasts the intro, which IntroRaisesLevelThenHouseWhileCameraShakes
        // sees settle with the house at y 9 after 446.
        Program.Start(1);
        Run("wait 450");
    }

    // From the lift's place in a level, through the next lift to the next level.
    private static void RideToNextLevel() => Run("hold W 120", "wait 1020");

    /// <summary>
    /// Sorting on !activeInHierarchy puts active objects first (false before true), so an active
    /// object beats an inactive one of the same name. The stable OrderBy otherwise keeps
    /// Engine.Objects order. No match gives null, and then Get and Position throw.
    /// </summary>
    private static GameObject Find(string sName) => Engine.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == sName);

    private static T Get<T>(string sName) => Find(sName).GetComponent<T>();

    private static Vector3 Position(string sName) => Find(sName).transform.position;

    /// <summary>
    /// Null when FindWithTag finds no object tagged Player, as after going back to the menu.
    /// </summary>
    private static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>
    /// Passes when the vectors lie under 0.01 apart; the failure message prints both at two
    /// decimals.
    /// </summary>
    private static void Near(Vector3 v3Expected, Vector3 v3Actual) => Assert.True(Vector3.Distance(v3Expected, v3Actual) < 0.01f, v3Expected + " != " + v3Actual);

    [Fact]
    public void OptionsShowsPanelAndBackHidesIt()
    {
        Program.Start(0);
        Run("click Options");
        Assert.False(Find("Background").activeSelf);
        Assert.True(Find("OptionsPanel").activeSelf);
        Run("click Back");
        Assert.True(Find("Background").activeSelf);
        Assert.False(Find("OptionsPanel").activeSelf);
    }

    [Fact]
    public void VolumeSliderSetsListenerVolume()
    {
        Program.Start(0);
        Run("click Options", "slider 0.25", "wait 1");
        Assert.Equal(0.25f, AudioListener.volume);
        Run("slider 1", "wait 1");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PlayDropsButtonsThenTellsStoryThenLoadsGame()
    {
        Program.Start(0);
        Run("click Play", "wait 3");
        float fPlayY = Position("Play").y;
        // Soon after Play every menu button has a Rigidbody, and Play's lower y later shows it
        // falling.
        Assert.All(new[] { "Play", "Options", "Exit" }, s => Assert.NotNull(Get<Rigidbody>(s)));
        Run("wait 310");
        Assert.True(Position("Play").y < fPlayY);
        Assert.True(Get<Image>("AnimBack").enabled);
        Assert.False(Find("Background").activeSelf);
        Assert.True(Get<AudioSource>("MenuButtons").isPlaying);
        Assert.InRange(Get<Image>("Story1").color.a, 0.1f, 0.9f);
        Run("wait 290");
        // The third argument is xUnit's decimal precision, so any alpha that rounds to 0.0 passes.
        Assert.Equal(0f, Get<Image>("Story1").color.a, 1);
        Assert.InRange(Get<Image>("Story2").color.a, 0.1f, 0.9f);
        Run("wait 940");
        Assert.NotNull(Player);
    }

    [Fact]
    public void ExitQuitsAndMainMenuReloadsMenu()
    {
        Program.Start(0);
        Run("click Exit");
        // Exit is seen through Engine.bQuit. Program.Start(1) then opens the game scene directly,
        // where Escape brings up the pause menu with its Main Menu button.
        Assert.True(Engine.bQuit);
        Program.Start(1);
        Run("press Escape", "click Main Menu", "wait 1");
        // NotNull and Null test the reference itself, so Play must exist and FindWithTag must
        // return no object at all.
        Assert.NotNull(Find("Play"));
        Assert.Null(Player);
    }

    [Fact]
    public void HoverPlaysThatButtonsSound()
    {
        Program.Start(0);
        Run("hover Options");
        Assert.True(Get<AudioSource>("Options").isPlaying);
        Assert.False(Get<AudioSource>("Play").isPlaying);
    }

    [Fact]
    public void IntroRaisesLevelThenHouseWhileCameraShakes()
    {
        Program.Start(1);
        // Taken before any wait; the last check compares exactly, so the shake must leave the
        // camera precisely where it began.
        Vector3 v3Rest = Camera.main.transform.position;
        Run("wait 1");
        Assert.True(Get<AudioSource>("LiftTrigger").isPlaying);
        Assert.True(Position("Level0").y < 0);
        Assert.Equal(Position("LiftTrigger"), Player.transform.position);
        Run("wait 345");
        Assert.InRange(Position("House").y, 6.01f, 8.99f);
        Assert.True(Get<AudioSource>("House").isPlaying);
        Assert.NotEqual(v3Rest, Camera.main.transform.position);
        Run("wait 100");
        Assert.Equal(9f, Position("House").y);
        Assert.False(Get<AudioSource>("LiftTrigger").isPlaying);
        Assert.Equal(v3Rest, Camera.main.transform.position);
    }

    [Fact]
    public void WalkingMovesAlongMappedKeysWithAnimation()
    {
        Game();
        Run("hold W 20");
        // In the front view 20 of W moved the player one unit along +x; D below moves it one unit
        // along -z.
        Near(new Vector3(1, 5.2f, 0), Player.transform.position);
        Assert.Equal(5, Get<Animator>("Player").GetInteger("iAnimState")); // WalkAway
        Run("wait 1");
        Assert.Equal(1, Get<Animator>("Player").GetInteger("iAnimState")); // IdleAway
        Run("hold D 20");
        Near(new Vector3(1, 5.2f, -1), Player.transform.position);
        Assert.Equal(7, Get<Animator>("Player").GetInteger("iAnimState")); // WalkRight
    }

    [Fact]
    public void PauseShowsMenuAndFreezesPlayer()
    {
        Game();
        Run("press Escape");
        Assert.True(Find("PauseMenu").activeSelf);
        Assert.False(Find("Narrative").activeSelf);
        Run("hold W 10");
        // Exactly 0: while paused, holding W must not move the player at all. P then unpauses.
        Assert.Equal(0f, Player.transform.position.x);
        Run("press P", "hold W 10");
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.True(Find("Narrative").activeSelf);
        Assert.True(Player.transform.position.x > 0);
    }

    [Fact]
    public void ViewTurnsOnlyFromLevelTwo()
    {
        Game();
        Vector3 v3Front = Camera.main.transform.position;
        Run("press Q", "wait 110");
        Assert.Equal(v3Front, Camera.main.transform.position);
        RideToNextLevel();
        RideToNextLevel();
        Assert.Equal(2, CS_Lift.Instance.iLevelNumber);
        Run("press Q", "wait 110");
        CS_Cam Cam = Camera.main.GetComponent<CS_Cam>();
        Assert.Equal(CS_Cam.Direction.Left, Cam.CurrentDirection);
        Assert.Equal(KeyCode.A, Cam.Away);
        // After turning left, the front view's x distance is expected along -z, with x at 0 and
        // the same height. For example, a front camera at x 10 should end near (0, y, -10).
        Near(new Vector3(0, v3Front.y, -v3Front.x), Camera.main.transform.position);
        Run("press E", "wait 110");
        Assert.Equal(CS_Cam.Direction.Front, Cam.CurrentDirection);
        Assert.Equal(KeyCode.W, Cam.Away);
    }

    [Fact]
    public void PossessionOnlyInTriggerMovesBuildingWithPlayer()
    {
        Game();
        CS_CharacterController Character = Player.GetComponent<CS_CharacterController>();
        // Space outside a building's trigger does nothing; 50 of A first brings the player into
        // one.
        Run("press Space", "wait 1");
        Assert.False(Character.isPossesing);
        Run("hold A 50", "press Space", "wait 1");
        Assert.True(Character.isPossesing);
        Assert.Equal(8, Character.Anim.GetInteger("iAnimState"));
        Assert.True(Get<AudioSource>("Player").isPlaying);
        Assert.False(Find("Narrative").activeSelf);
        Assert.True(Find("PossessedBuilding").activeSelf);
        Run("hold W 20");
        // The possessed building moves one unit in x with W and the player keeps its x; 3 is the
        // decimal precision.
        Assert.Equal(1f, Position("Building").x, 3);
        Assert.Equal(Position("Building").x, Player.transform.position.x);
        Assert.True(Get<AudioSource>("Building").isPlaying);
        Run("press Space", "wait 1");
        Assert.False(Character.isPossesing);
        Assert.Equal(9, Character.Anim.GetInteger("iAnimState"));
        Assert.True(Find("NormBuilding").activeSelf);
        Assert.False(Get<AudioSource>("Building").isPlaying);

        // Beside another building, only the one whose trigger holds the player is possessed.
        Game();
        RideToNextLevel();
        Run("hold A 50", "press Space", "wait 1", "hold W 20");
        Assert.Equal(7f, Position("Building").x, 3);
        Assert.Equal(Position("Building").x, Player.transform.position.x);
        Assert.Equal(3f, Position("OtherBuilding").x);
    }

    [Fact]
    public void LiftMovesToExitThenRidesToNextLevel()
    {
        Game();
        Run("hold W 25");
        Assert.NotNull(Find("LiftModel"));
        Assert.Equal(Position("LiftPos"), Position("Lift"));
        Run("hold W 100", "wait 500");
        Near(Position("Lift") + v3Up, Player.transform.position);
        Assert.Equal(1, CS_Lift.Instance.iLevelNumber);
        Assert.True(Position("Level1").y < 0);
        Assert.True(Position("Level0").y > 30);
        Run("wait 520");
        Near(new Vector3(-17.95295f, 16.2785f, 0.4579455f), Position("Level1"));
        // Assert.Null checks the reference, so Level0 must be gone from Engine.Objects and not
        // just destroyed.
        Assert.Null(Find("Level0"));
        Assert.False(CS_Lift.Instance.bTriggerEnter);
    }

    [Fact]
    public void ButtonsOpenBridgeAndRaisePlatform()
    {
        Game();
        RideToNextLevel();
        Run("hold S 50", "wait 250");
        // eulerAngles gives 0 to 360, so a bridge turned down shows between 80 and 86 about x.
        Assert.InRange(Find("Bridge").transform.rotation.eulerAngles.x, 80f, 86f);
        Assert.True(Get<AudioSource>("Bridge").isPlaying);
        Run("hold W 120", "hold D 50", "wait 10");
        Assert.True(Find("HiddenPlatform").activeSelf);
        Assert.InRange(Position("HiddenPlatform").y, 2.2f, 5.1f);
        Run("wait 250");
        Assert.Equal(5.2f, Position("HiddenPlatform").y, 2);
    }

    [Fact]
    public void KillZoneRespawnsPlayerAndBuildingButNotWhileRiding()
    {
        Game();
        Run("hold D 56");
        // Walking right into the kill zone puts the player back at x 0 and a z of about 1.45.
        Assert.Equal(0f, Player.transform.position.x);
        Assert.InRange(Player.transform.position.z, 1.4f, 1.5f); // at PSpawn
        Run("wait 60");
        Assert.Equal(Position("BSpawn").x, Position("Building").x);
        Assert.Equal(Position("BSpawn").z, Position("Building").z);
        Assert.True(Position("Building").y < 4);

        // The kill zone passing the player on the lift does nothing.
        Run("wait 100", "hold D 30", "hold W 130");
        Assert.True(CS_Lift.Instance.bTriggerEnter);
        Find("KillZone").transform.position = Player.transform.position;
        Run("wait 1");
        Near(Position("Lift") + v3Up, Player.transform.position);
    }

    [Fact]
    public void SwapSinksOneAndRaisesOtherIntoItsPlace()
    {
        Game();
        RideToNextLevel();
        Vector3 v3Old = Position("OldBlock");
        Run("hold W 60", "hold A 50", "wait 60");
        // Sixty after the button press the old block has sunk over 2 units. After 100 more it is
        // removed and the new one shown, and after another 100 the new one stands exactly where
        // the old one was.
        Assert.True(Position("OldBlock").y < v3Old.y - 2);
        Run("wait 100");
        Assert.Null(Find("OldBlock"));
        Assert.True(Find("NewBlock").activeSelf);
        Run("wait 100");
        Assert.Equal(v3Old, Position("NewBlock"));
        Assert.True(CS_Restart.Instance.bStartSearching);

        // The last level's new block waits the full 8 below, and stays in the old one's place too.
        Run("hold D 50", "hold W 60", "wait 1020");
        v3Old = Position("OldBlock");
        Run("hold W 60", "hold A 50", "wait 420");
        Assert.Equal(v3Old, Position("NewBlock"));
    }

    [Fact]
    public void NarrationTypesWaitsForClickAndStartsAgain()
    {
        Game();
        Run("hold W 60", "hold D 60");
        Text Dialogue = Get<Text>("Dialogue");
        Assert.False(Find("Prompt").activeSelf);
        Assert.True(Find("Dialogue").activeSelf);
        // xUnit's StartsWith takes the expected start first, so this checks that "Find the lift."
        // begins with the text typed so far; the next line checks typing is unfinished.
        Assert.StartsWith(Dialogue.text, "Find the lift.");
        Assert.NotEqual("Find the lift.", Dialogue.text);
        Assert.True(Get<AudioSource>("Dialogue").isPlaying);
        Run("wait 30");
        Assert.Equal("Find the lift.", Dialogue.text);
        Assert.False(Get<AudioSource>("Dialogue").isPlaying);
        Run("press Mouse0", "wait 1");
        // A click after the full line restarts the typing, which shows only the first letter one
        // step later.
        Assert.Equal("F", Dialogue.text);
    }

    [Fact]
    public void ScreenTrackingFollowsObjectPlusOffset()
    {
        Game();
        Run("hold W 20");
        // Exact equality: Narrative sits 60 above the player's screen point and Effect 40 above
        // the house's.
        Assert.Equal(Camera.main.WorldToScreenPoint(Player.transform.position) + new Vector3(0, 60, 0), Position("Narrative"));
        Assert.Equal(Camera.main.WorldToScreenPoint(Position("House")) + new Vector3(0, 40, 0), Position("Effect"));
    }

    [Fact]
    public void BillboardFacesTheWayTheCameraFaces()
    {
        Game();
        Near(Camera.main.transform.forward, Find("SpeechBubble").transform.forward);
    }

    [Fact]
    public void RopeSagsAndSwaysButLogsWithoutEnd()
    {
        Game();
        LineRenderer Line = Get<LineRenderer>("Rope");
        // Ten points run from Rope (index 0) to RopeEnd (index 9); index 5 hangs over half a unit
        // below the start and moves within 10.
        Assert.Equal(10, Line.positionCount);
        Near(Position("Rope"), Line.positions[0]);
        Near(Position("RopeEnd"), Line.positions[9]);
        Vector3 v3Middle = Line.positions[5];
        Assert.True(v3Middle.y < Position("Rope").y - 0.5f);
        Run("wait 10");
        Assert.NotEqual(v3Middle, Line.positions[5]);

        // Clearing the private EndTransorm field through reflection makes the next update print
        // the quoted message, which Run returns.
        typeof(CS_Rope).GetField("EndTransorm", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Get<CS_Rope>("Rope"), null);
        Assert.Contains("No Endpoint Transform assigned toRope", Run("wait 1"));
    }

    [Fact]
    public void PlatformsMoveOnceLevelStartedAndBobberStillWhileRiding()
    {
        Game();
        Vector3 v3Mover = Position("Mover"), v3Bobber = Position("Bobber");
        Run("wait 20");
        // Before the level starts, Mover and Bobber stay exactly in place. After walking right and
        // waiting 145, the mover is about 4 out in x, and each further 150 swings it to the other
        // end.
        Assert.Equal(v3Mover, Position("Mover"));
        Assert.Equal(v3Bobber, Position("Bobber"));
        Run("hold D 25", "wait 145");
        Assert.InRange(Position("Mover").x, v3Mover.x + 3.8f, v3Mover.x + 4);
        Assert.NotEqual(v3Bobber.y, Position("Bobber").y);
        Run("wait 150");
        Assert.InRange(Position("Mover").x, v3Mover.x, v3Mover.x + 0.2f);
        Run("wait 150");
        Assert.InRange(Position("Mover").x, v3Mover.x + 3.8f, v3Mover.x + 4);

        Run("hold A 25", "hold W 120");
        // While riding, Bobber's height above Level0 stays the same to three places.
        float fBobberHeight = Position("Bobber").y - Position("Level0").y;
        Run("wait 10");
        Assert.Equal(fBobberHeight, Position("Bobber").y - Position("Level0").y, 3);
    }

    [Fact]
    public void WallCullingHidesWallsNearPlayer()
    {
        Game();
        Assert.False(Get<MeshRenderer>("WallNear").enabled);
        Assert.False(Get<MeshRenderer>("Sign").enabled);
        Assert.True(Get<MeshRenderer>("WallFar").enabled);
    }

    [Fact]
    public void FallReplacesPlayerAfterTwoSeconds()
    {
        Game();
        GameObject Fallen = Player;
        Run("hold S 60");
        Assert.NotNull(Fallen.GetComponent<Rigidbody>());
        Run("wait 90");
        // Assert.True uses Object's bool conversion, so the kept reference reads false once the
        // object is destroyed.
        Assert.True(Fallen);
        Run("wait 10");
        Assert.False(Fallen);
        Near(new Vector3(1.04f, 5.186f, -0.24f), Player.transform.position);

        // The new player possesses the building, and the lift holds it on the ride.
        Run("hold A 55", "press Space", "wait 1", "hold W 20");
        Assert.Equal(1f, Position("Building").x, 3);
        Assert.Equal(Position("Building").x, Player.transform.position.x);
        Run("press Space", "hold D 80", "hold W 130", "wait 1");
        Near(Position("Lift") + v3Up, Player.transform.position);
    }

    [Fact]
    public void CollideTaggedObjectPlaysTriggerSound()
    {
        Game();
        Run("hold D 25", "wait 80");
        Assert.False(Get<AudioSource>("Chime").isPlaying);
        Run("wait 50");
        Assert.True(Get<AudioSource>("Chime").isPlaying);
    }

    [Fact]
    public void KeyPressesAreLogged()
    {
        Game();
        string sPrinted = Run("press W", "press Space");
        // Each key press prints "KeyCode down: " followed by the key's name, captured by Run.
        Assert.Contains("KeyCode down: W", sPrinted);
        Assert.Contains("KeyCode down: Space", sPrinted);
    }
}
