using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene files hold: scene 0, the menu, and scene 1, the game. Only what the scripts
/// look up, move, show or hide is here; art is left out. Fields are set the way the engine's scene
/// loading sets them, private ones too.
/// </summary>
public static class CS_Scenes
{
    /// <summary>
    /// Where CS_Lift puts every level; each level is built there, so its parts stand where they are
    /// placed here once the level has arrived.
    /// </summary>
    private static readonly Vector3 v3LevelPosition = new Vector3(-17.95295f, 16.2785f, 0.4579455f);

    /// <summary>
    /// The height the player walks at: 1.4 above the lift, where CS_Lift holds it.
    /// </summary>
    private const float fWalkHeight = 5.2f;

    public static void Menu()
    {
        GameObject MenuObject = Make("MenuButtons", null, Vector3.zero);
        MenuObject.AddComponent<AudioSource>();
        CS_MenuButtons MenuButtons = MenuObject.AddComponent<CS_MenuButtons>();

        GameObject Background = Make("Background", null, Vector3.zero);
        GameObject[] Buttons = {
            MakeButton("Play", Background, new Vector3(960, 600, 0), MenuButtons.PlayGame),
            MakeButton("Options", Background, new Vector3(960, 500, 0), MenuButtons.OptionsMenu),
            MakeButton("Exit", Background, new Vector3(960, 400, 0), MenuButtons.OnExit) };
        foreach (GameObject Button in Buttons)
        {
            Button.AddComponent<AudioSource>();
            Button.AddComponent<CS_BoopMouseOver>();
        }

        GameObject Options = Make("OptionsPanel", null, Vector3.zero);
        Slider Volume = Make("Volume", Options, new Vector3(960, 540, 0)).AddComponent<Slider>();
        MakeButton("Back", Options, new Vector3(960, 300, 0), MenuButtons.Back);

        Image[] Story = new Image[4];
        for (int i = 0; i < Story.Length; i++)
        {
            Story[i] = Make("Story" + (i + 1), null, Vector3.zero).AddComponent<Image>();
        }
        Image AnimBack = Make("AnimBack", null, Vector3.zero).AddComponent<Image>();
        AnimBack.color = new Color(0, 0, 0);

        Set(MenuButtons, ("Background", Background), ("Options", Options), ("VolumeS", Volume), ("Buttons", Buttons), ("Animations", Story), ("AnimBack", AnimBack));
    }

    public static void Game()
    {
        GameObject Cam = Make("Main Camera", null, new Vector3(-15, 15, 0), "MainCamera");
        Cam.transform.LookAt(new Vector3(3, fWalkHeight, 0), Vector3.up);
        Cam.AddComponent<Camera>();
        Cam.AddComponent<CS_Cam>();
        Cam.AddComponent<CS_CameraShake>();
        Cam.AddComponent<CS_Debug>();

        GameObject PlayerPrefab = Engine.Prefab(MakePlayer(PlayerPrefabOf: null));
        PlayerPrefab.GetComponent<CS_Physics>().PlayerPrefab = PlayerPrefab;
        GameObject Player = MakePlayer(PlayerPrefab);

        // The pause menu's buttons call a CS_MenuButtons that is not enabled, so it runs no Start or Update of its own.
        GameObject PauseMenu = Make("PauseMenu", null, Vector3.zero, "PauseMenu");
        CS_MenuButtons PauseButtons = PauseMenu.AddComponent<CS_MenuButtons>();
        PauseButtons.enabled = false;
        MakeButton("Main Menu", PauseMenu, new Vector3(960, 600, 0), PauseButtons.MainMenu);
        MakeButton("Exit", PauseMenu, new Vector3(960, 400, 0), PauseButtons.OnExit);

        CS_Narration Narration = Make("Narrative", null, Vector3.zero, "Narrative").AddComponent<CS_Narration>();
        Narration.TrackObject = Player;
        Narration.Offset = new Vector3(0, 60, 0);

        GameObject LiftParent = Make("Lift", null, new Vector3(0, fWalkHeight - 1.4f, 0));
        GameObject LiftTrigger = MakeTrigger("LiftTrigger", LiftParent, new Vector3(0, fWalkHeight, 0), 1.5f);
        AudioSource ElevatorNoise = LiftTrigger.AddComponent<AudioSource>();
        ElevatorNoise.loop = true;
        GameObject[] Levels = { FirstLevel(), SecondLevel(), LastLevel() };
        Set(LiftTrigger.AddComponent<CS_Lift>(), ("Levels", Array.ConvertAll(Levels, Engine.Prefab)), ("LiftPrefab", Engine.Prefab(Make("LiftModel", null, Vector3.zero))),
            ("Parent", LiftParent), ("ElevatorNoise", ElevatorNoise));
    }

    private static GameObject MakePlayer(GameObject PlayerPrefabOf)
    {
        GameObject Player = Make("Player", null, new Vector3(0, fWalkHeight, 0), "Player");
        Player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.8f, 0.5f);
        Player.AddComponent<Animator>();
        Player.AddComponent<AudioSource>();
        Player.AddComponent<CS_CharacterController>();
        Player.AddComponent<CS_ObjectiveCulling>();
        Player.AddComponent<CS_Physics>().PlayerPrefab = PlayerPrefabOf;
        return Player;
    }

    /// <summary>
    /// What every level has, around the spot at x fEntryX where the lift brings the player in: the
    /// exit (LiftPos) 6 along x, the building 4 along z with its trigger, the spawn markers and the
    /// kill zone 4 back along z. No level follows the last, so its exit is out of reach.
    /// </summary>
    private static GameObject MakeLevel(int iLevel, float fEntryX, bool bLast)
    {
        GameObject Level = Make("Level" + iLevel, null, v3LevelPosition);
        Vector3 v3Entry = new Vector3(fEntryX, fWalkHeight, 0);
        Make("LiftPos", Level, v3Entry + new Vector3(6, bLast ? -100 : -1.4f, 0), "LiftPos");

        MakeBuilding("Building", Level, v3Entry + new Vector3(0, 0, 4));

        Make("PSpawn", Level, v3Entry + new Vector3(0, 0, 1.5f), "PSpawn");
        Make("BSpawn", Level, v3Entry + new Vector3(2, 0, 5), "BSpawn");
        MakeTrigger("KillZone", Level, v3Entry + new Vector3(0, 0, -4), 2).AddComponent<CS_Restart>();
        return Level;
    }

    private static void MakeBuilding(string sName, GameObject Level, Vector3 v3Position)
    {
        GameObject Building = Make(sName, Level, v3Position, "Building");
        CS_BuidlingController Controller = Building.AddComponent<CS_BuidlingController>();
        Building.GetComponent<AudioSource>().playOnAwake = true;
        GameObject NormBuilding = Make("NormBuilding", Building, v3Position);
        GameObject PossessedBuilding = Make("PossessedBuilding", Building, v3Position);
        NormBuilding.AddComponent<MeshRenderer>();
        PossessedBuilding.AddComponent<MeshRenderer>();
        Set(Controller, ("NormBuilding", NormBuilding), ("PossessedBuilding", PossessedBuilding), ("ParticleSystem", Make("Particles", Building, v3Position)));
        MakeTrigger("BuildingTrigger", Building, v3Position, 3).AddComponent<CS_BuildingTrigger>();
    }

    /// <summary>
    /// Rises from below in the intro, with the House; holds the walls, the Fall trigger, the moving
    /// platforms, the Collide chime, the rope, the narration, the speech bubble and the effect that tracks the House.
    /// </summary>
    private static GameObject FirstLevel()
    {
        GameObject Level = MakeLevel(0, 0, bLast: false);
        GameObject House = Make("House", Level, new Vector3(-3, 6, -3), "House");
        House.AddComponent<AudioSource>();

        GameObject WallNear = Make("WallNear", Level, new Vector3(4, fWalkHeight, 4), "Walls");
        WallNear.AddComponent<MeshRenderer>();
        Make("Sign", WallNear, new Vector3(4, fWalkHeight + 1, 4)).AddComponent<MeshRenderer>();
        Make("WallFar", Level, new Vector3(20, fWalkHeight, 0), "Walls").AddComponent<MeshRenderer>();

        MakeTrigger("Fall", Level, new Vector3(-4, fWalkHeight, 0), 2).tag = "Fall";

        Make("Bobber", Level, new Vector3(-3, fWalkHeight, -8)).AddComponent<CS_UpTranslate>();
        GameObject Mover = Make("Mover", Level, new Vector3(-8, fWalkHeight, 6));
        Set(Mover.AddComponent<CS_TranslatePlatform>(), ("fAxisValue", 4.0f));
        Make("Crate", Mover, Mover.transform.position, "Collide").AddComponent<BoxCollider>();
        GameObject Chime = MakeTrigger("Chime", Level, new Vector3(-4, fWalkHeight, 6), 1);
        Set(Chime.AddComponent<CS_Collide>(), ("A", Chime.AddComponent<AudioSource>()));

        Set(Make("Rope", Level, new Vector3(-6, 8, -6)).AddComponent<CS_Rope>(), ("EndTransorm", Make("RopeEnd", Level, new Vector3(-2, 8, -6)).transform));

        GameObject Narration = MakeTrigger("NarrationTrigger", Level, new Vector3(3, fWalkHeight, -4), 2);
        GameObject Dialogue = Make("Dialogue", Narration, Vector3.zero);
        Dialogue.AddComponent<AudioSource>();
        CS_NarrationTrigger Trigger = Narration.AddComponent<CS_NarrationTrigger>();
        Trigger.Image = Make("Prompt", Narration, Vector3.zero);
        Trigger.Image.AddComponent<Image>();
        Trigger.Text = Dialogue;
        Trigger.Dialogue = Dialogue.AddComponent<CS_Dialogue>();
        Trigger.Dialogue.DialogueString = new[] { "Find the lift." };

        Make("SpeechBubble", Level, new Vector3(-6, 7, 3)).AddComponent<CS_CameraFacingBillboard>();
        Set(Make("Effect", Level, Vector3.zero).AddComponent<CS_TrackObject>(), ("TrackObject", House), ("Offset", new Vector3(0, 40, 0)));
        return Level;
    }

    /// <summary>
    /// The buttons and the swap take their rest positions in Start, so they stand in a level that is
    /// made again in place when it arrives. A second building stands 3 along S then 4 along D.
    /// </summary>
    private static GameObject SecondLevel()
    {
        GameObject Level = MakeLevel(1, 6, bLast: false);
        MakeBuilding("OtherBuilding", Level, new Vector3(3, fWalkHeight, -4));

        GameObject BridgeButton = MakeTrigger("BridgeButton", Level, new Vector3(3, fWalkHeight, 0), 1);
        GameObject Bridge = Make("Bridge", Level, new Vector3(1, fWalkHeight, 3));
        Bridge.AddComponent<AudioSource>();
        Set(BridgeButton.AddComponent<CS_Button>(), ("Function", "OpenDrawBridge"), ("Bridge", Bridge), ("Pivot", Make("Pivot", Level, new Vector3(1, fWalkHeight, 1))),
            ("TopButton", Make("TopButton", BridgeButton, new Vector3(3, 4.5f, 0))));

        GameObject PlatformButton = MakeTrigger("PlatformButton", Level, new Vector3(9, fWalkHeight, -3), 1);
        Set(PlatformButton.AddComponent<CS_Button>(), ("Function", "ButtonAppear"), ("ButtonPlatFormToShow", Make("HiddenPlatform", Level, new Vector3(9, fWalkHeight, -6))),
            ("TopButton", Make("TopButton", PlatformButton, new Vector3(9, 4.5f, -3))));

        MakeSwap(Level, 9, 7.5f);
        return Level;
    }

    /// <summary>
    /// Only a swap, whose new block waits the full 8 below the old one.
    /// </summary>
    private static GameObject LastLevel()
    {
        GameObject Level = MakeLevel(2, 12, bLast: true);
        MakeSwap(Level, 15, 8);
        return Level;
    }

    // The swap at x fX, 3 along A: the new block waits fDrop below the old one, and rises into its
    // place.
    private static void MakeSwap(GameObject Level, float fX, float fDrop)
    {
        Set(MakeTrigger("SwapTrigger", Level, new Vector3(fX, fWalkHeight, 3), 1).AddComponent<CS_ShowObject>(),
            ("Dissappear", Make("OldBlock", Level, new Vector3(fX + 2, fWalkHeight, 5))), ("Appear", Make("NewBlock", Level, new Vector3(fX + 2, fWalkHeight - fDrop, 5))));
    }

    private static GameObject Make(string sName, GameObject Parent, Vector3 v3Position, string sTag = "Untagged")
    {
        GameObject Made = new GameObject(sName) { tag = sTag };
        Made.transform.parent = Parent ? Parent.transform : null;
        Made.transform.position = v3Position;
        return Made;
    }

    private static GameObject MakeTrigger(string sName, GameObject Parent, Vector3 v3Position, float fSize)
    {
        GameObject Made = Make(sName, Parent, v3Position);
        BoxCollider Box = Made.AddComponent<BoxCollider>();
        Box.size = new Vector3(fSize, 2, fSize);
        Box.isTrigger = true;
        return Made;
    }

    private static GameObject MakeButton(string sName, GameObject Parent, Vector3 v3Position, Action OnClick)
    {
        GameObject Made = Make(sName, Parent, v3Position);
        Made.AddComponent<Button>().onClick = OnClick;
        return Made;
    }

    private static void Set(object Script, params (string sField, object Value)[] Fields)
    {
        foreach ((string sField, object Value) in Fields)
        {
            FieldInfo Field = Script.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Field.SetValue(Script, Value is string sValue && Field.FieldType.IsEnum ? Enum.Parse(Field.FieldType, sValue) : Value);
        }
    }
}
