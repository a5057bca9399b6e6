// The host's part, which Unity and the scene files play in the built game: builds scene 0 (Welcome),
// scene 1 (GamePlay) and the Slot prefab in code with blank placeholder art, runs frames, turns typed
// commands into button clicks and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
    private static GameObject behaviourObject; // the object that the scene's buttons send their messages to
    /// <summary>
    /// Every button made for the loaded scene, whether inside a popup or not. Build starts a new
    /// list on each load, and Command looks a click up in it by name.
    /// </summary>
    private static List<GameObject> buttons;
    /// <summary>
    /// The popup roots of the loaded scene, in the order they were made, which is the order Screen
    /// prints them in.
    /// </summary>
    private static List<GameObject> popups;
    /// <summary>
    /// In scene 1 this is the same array as GamePlay.lineShow, so Screen reads the markers that the
    /// game toggles. In scene 0 it is empty, so the "lines:" row prints nothing.
    /// </summary>
    private static GameObject[] lineMarkers;

    public static void Main()
    {
        Boot();
        Console.Write(Screen());
        string line;
        // Engine.quit is checked before ReadLine, so after GameQuitButton the loop ends without
        // waiting for another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line.Trim()));
        }
    }

    // Registers the Slot prefab in Resources and starts scene 0.
    public static void Boot()
    {
        // The prefab is made before Engine.Load replaces the scene list, so its objects stay out
        // of every loaded scene and get no Start or Update; only copies made from it through
        // Resources.Load("Slot") run.
        Resources.assets["Slot"] = SlotPrefab();
        // Engine.Load and the level switch at the end of a frame both call buildScene, so it must
        // be set before the first Load.
        Engine.buildScene = Build;
        Engine.Load(0);
        // This first frame runs the Start of scene 0's behaviours before the first screen is
        // printed.
        Engine.Frame();
    }

    // A button's message name clicks it, Escape holds the key for a frame, "wait N" lets N seconds
    // pass; at least one frame runs. Returns what the command says and the screen.
    public static string Command(string command)
    {
        string said = string.Empty;
        float seconds = 0;
        if (command == "Escape")
        {
            // Engine.Frame clears keysDown after Update, so the key counts as down for exactly one
            // frame.
            Engine.keysDown.Add(KeyCode.Escape);
        }
        else if (command.StartsWith("wait "))
        {
            // A count that doesn't parse leaves seconds at 0, which still runs one frame. For
            // example, "wait 6" gives 6 × 60 = 360 frames of 1/60 s.
            float.TryParse(command.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        }
        else
        {
            // A button is clickable only while it and every parent are active and, if it has a
            // Collider, that collider is enabled. A button in a hidden popup, or one whose
            // BoxCollider the game has turned off, is refused.
            GameObject button = buttons.Find(b => b.name == command && b.activeInHierarchy && (b.GetComponent<Collider>() == null || b.GetComponent<Collider>().enabled));
            if (button == null)
            {
                said = command + " can't be clicked\n";
            }
            else
            {
                // The message goes to the scene's behaviour object, not to the button, so each
                // button name must be the name of a method there.
                behaviourObject.SendMessage(command);
            }
        }
        // Frames run = seconds × 60, rounded, and at least 1. For example, "wait 0.01" rounds 0.6
        // up to 1 frame.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60)); frame++)
        {
            List<GameObject> loaded = Engine.scene;
            Engine.Frame();
            // Engine.Load assigns a new list, so comparing references tells whether this frame
            // switched scenes; the extra Start frame is not counted against the wait.
            if (Engine.scene != loaded)
            {
                Engine.Frame(); // the new scene's Start
            }
        }
        return said + Screen();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("-- scene " + Engine.loadedLevel + " --\n");
        // Indexed [row, col]. Slots with a row outside 0 to 2 are left out; col is not checked.
        SlotController[,] reels = new SlotController[3, 5];
        foreach (GameObject shown in Engine.scene)
        {
            tk2dTextMesh text = shown.GetComponent<tk2dTextMesh>();
            tk2dUIProgressBar bar = shown.GetComponent<tk2dUIProgressBar>();
            SlotController slot = shown.GetComponent<SlotController>();
            // Texts whose object or a parent is hidden are not printed.
            if (text != null && shown.activeInHierarchy)
            {
                screen.Append(shown.name + ": " + text.text + "\n");
            }
            if (bar != null)
            {
                // The progress bar is printed whether or not its object is active.
                screen.Append("progress: " + bar.Value + "\n");
            }
            if (slot != null && slot.row >= 0 && slot.row < 3)
            {
                reels[slot.row, slot.col] = slot;
            }
        }
        screen.Append("popups:");
        foreach (GameObject popup in popups)
        {
            // Popups are listed by their own active flag.
            screen.Append(popup.activeSelf ? " " + popup.name : string.Empty);
        }
        screen.Append("\nlines:");
        for (int i = 0; i < lineMarkers.Length; i++)
        {
            screen.Append(lineMarkers[i].activeSelf ? " " + (i + 1) : string.Empty);
        }
        screen.Append("\n");
        if (Engine.loadedLevel == 1)
        {
            // Rows print from 2 down to 0, so row 2 is the top line. Each cell is the symbol's
            // sprite name, with "*" while its block shows, padded to 8 characters. All 15 cells
            // must hold a slot, or the lookup throws.
            for (int row = 2; row >= 0; row--)
            {
                for (int col = 0; col < 5; col++)
                {
                    screen.Append((reels[row, col].srenderer.sprite.name + (reels[row, col].blockRenderer.enabled ? "*" : string.Empty)).PadRight(8));
                }
                screen.Append("\n");
            }
            screen.Append("spin sound: " + (behaviourObject.GetComponent<AudioSource>().isPlaying ? "playing" : "off") + "\n");
        }
        return screen.ToString();
    }

    /// <summary>
    /// Engine.Load has already started a fresh scene list, and every GameObject made here adds
    /// itself to it. The three lists are reset first, so Command and Screen see only this scene's
    /// objects.
    /// </summary>
    private static void Build(int level)
    {
        buttons = new List<GameObject>();
        popups = new List<GameObject>();
        lineMarkers = new GameObject[0];
        if (level == 0)
        {
            Welcome welcome = new GameObject("Welcome").AddComponent<Welcome>();
            behaviourObject = welcome.gameObject;
            welcome.SettingsObject = Popup("SettingsObject", "SettingsClose");
            Buttons("GameStartButton", "Settings", "Website", "Facebook", "Twitter", "Google", "GameQuitButton");
            return;
        }
        behaviourObject = new GameObject("GamePlay");
        behaviourObject.AddComponent<AudioSource>();
        GamePlay game = behaviourObject.AddComponent<GamePlay>();
        game.slotIcons = new List<Sprite>();
        // One sprite per SlotId, in enum order, each named after its symbol, so a slot's sprite
        // name can be checked against its slotId.
        foreach (string symbol in Enum.GetNames(typeof(SlotId)))
        {
            game.slotIcons.Add(new Sprite { name = symbol });
        }
        game.spinSound = new AudioClip { name = "spin" };
        // Each public field gets a new object named like the field, carrying a tk2dTextMesh.
        // GetField finds public fields only and gives null for any other name, which makes
        // SetValue throw.
        foreach (string field in new[] { "paidValue", "betLine", "bonusPointShow", "priBetPoint", "currentPoint", "priCredit", "levelNo", "totalBetShow", "priScore", "targetScore" })
        {
            typeof(GamePlay).GetField(field).SetValue(game, new GameObject(field).AddComponent<tk2dTextMesh>());
        }
        // game.lineShow must already be an array of at least 5 elements; it is filled here, not
        // created. The markers start hidden.
        for (int i = 0; i < 5; i++)
        {
            game.lineShow[i] = new GameObject("line " + (i + 1));
            game.lineShow[i].SetActive(false);
        }
        lineMarkers = game.lineShow;
        game.progressLevel = new GameObject("progressLevel").AddComponent<tk2dUIProgressBar>();
        game.messageShow = Popup("messageShow", "MessageButtonOk");
        game.gameovermessage = Popup("gameovermessage", "GameOverButton");
        game.gamequitmessage = Popup("gamequitmessage", "Yes", "No");
        game.messageBuyCoin = Popup("messageBuyCoin");
        game.helpmessage = Popup("helpmessage", "helpMessageQuit");
        game.targetMessageShow = Popup("targetMessageShow", "targetScoreMesssageHide");
        game.startGameMessageShow = Popup("startGameMessageShow", "gameStartMessagePlay", "gameStartMessageQuit");
        game.listButtons = new List<BoxCollider>();
        // Each of these buttons gets a BoxCollider, listed in game.listButtons so the game can
        // switch it, and a child tk2dSlicedSprite that GetComponentInChildren finds.
        foreach (GameObject button in Buttons("BetLinePlus", "BetLineMinus", "BetLineMax", "BetPointPlus", "BetPointMinus", "SpinClicked"))
        {
            game.listButtons.Add(button.AddComponent<BoxCollider>());
            Child(button, button.name + " sprite").AddComponent<tk2dSlicedSprite>();
        }
        // These two have no Collider, so they can be clicked whenever they are active.
        Buttons("helpMessageShow", "SoundOff");
    }

    // A Slot: SlotController with a SpriteRenderer for the symbol and one for the block, off.
    private static GameObject SlotPrefab()
    {
        GameObject slot = new GameObject("Slot");
        SpriteRenderer symbol = Child(slot, "symbol").AddComponent<SpriteRenderer>();
        SpriteRenderer block = Child(slot, "block").AddComponent<SpriteRenderer>();
        // The block stays off until the controller shows it.
        block.enabled = false;
        SlotController controller = slot.AddComponent<SlotController>();
        controller.srenderer = symbol;
        controller.blockRenderer = block;
        return slot;
    }

    /// <summary>
    /// Each button is named by the message it sends. Returns only the buttons made in this call,
    /// after adding them to the scene's clickable list.
    /// </summary>
    private static List<GameObject> Buttons(params string[] names)
    {
        List<GameObject> made = new List<GameObject>();
        foreach (string name in names)
        {
            made.Add(new GameObject(name));
        }
        buttons.AddRange(made);
        return made;
    }

    // A popup holding its buttons, hidden at start.
    private static GameObject Popup(string name, params string[] buttonNames)
    {
        GameObject popup = new GameObject(name);
        // Parenting the buttons to the popup makes them unclickable while the popup is hidden,
        // because Command checks activeInHierarchy.
        foreach (GameObject button in Buttons(buttonNames))
        {
            button.transform.parent = popup.transform;
        }
        popup.SetActive(false);
        popups.Add(popup);
        return popup;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
