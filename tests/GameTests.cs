// One test for each thing the game does, through the scenes that example/ builds and its click, key
// and wait path, then the rules that these rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Lines 1 to 5 of CheckLine1 to CheckLine5: the row of each column.
    private static readonly int[][] payLines =
    {
        new[] { 1, 1, 1, 1, 1 },
        new[] { 0, 0, 0, 0, 0 },
        new[] { 2, 2, 2, 2, 2 },
        new[] { 0, 1, 2, 1, 0 },
        new[] { 2, 1, 0, 1, 2 }
    };
    /// <summary>
    /// The six buttons whose BoxColliders the game turns off during a spin, the same ones that Host
    /// puts in listButtons.
    /// </summary>
    private static readonly string[] listButtons = { "BetLinePlus", "BetLineMinus", "BetLineMax", "BetPointPlus", "BetPointMinus", "SpinClicked" };

    // Each test starts as a new run with no saved game.
    public GameTests()
    {
        // Deleting the prefs file drops credits, score and level saved by other tests. The
        // GamePlay statics outlive scene loads within a run, and Engine.quit is set by the quit
        // test. Since this state is shared, the assembly runs its tests one at a time.
        PlayerPrefs.DeleteAll();
        GamePlay.lineNo = 0;
        GamePlay.betPoint = 0;
        GamePlay.betPointValue = null;
        Engine.quit = false;
    }

    private static GameObject Find(string name)
    {
        return Engine.scene.Find(o => o.name == name);
    }

    private static string Text(string name)
    {
        return Find(name).GetComponent<tk2dTextMesh>().text;
    }

    private static float Number(string name)
    {
        // Parses with the current culture, the one that float.ToString uses by default.
        return float.Parse(Text(name), CultureInfo.CurrentCulture);
    }

    private static bool Showing(string name)
    {
        // An object under a hidden popup counts as not showing.
        return Find(name).activeInHierarchy;
    }

    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    private static void StartTable()
    {
        // Command runs the extra frame after the load, so GamePlay's Start has run when this
        // returns.
        Host.Boot();
        Run("GameStartButton");
    }

    private static bool SpinSoundPlays()
    {
        return Find("GamePlay").GetComponent<AudioSource>().isPlaying;
    }

    private static SlotController[,] Reels()
    {
        SlotController[,] reels = new SlotController[3, 5];
        foreach (GameObject shown in Engine.scene)
        {
            SlotController slot = shown.GetComponent<SlotController>();
            if (slot != null && slot.row >= 0 && slot.row < 3)
            {
                // No two slots may fill the same cell.
                Assert.Null(reels[slot.row, slot.col]);
                reels[slot.row, slot.col] = slot;
            }
        }
        return reels;
    }

    // Checks the pay, the blinking symbols and the credits of the spin just stopped against the
    // reels it stopped on.
    private static void CheckPay(float credits)
    {
        float totalBet = Number("totalBetShow");
        int lines = int.Parse(Text("betLine"));
        SlotController[,] reels = Reels();
        HashSet<SlotController> blinking = new HashSet<SlotController>();
        int pay = 0;
        for (int line = 0; line < lines; line++)
        {
            Dictionary<SlotId, List<SlotController>> seen = new Dictionary<SlotId, List<SlotController>>();
            for (int col = 0; col < 5; col++)
            {
                SlotController slot = reels[payLines[line][col], col];
                if (!seen.ContainsKey(slot.slotId))
                {
                    seen[slot.slotId] = new List<SlotController>();
                }
                seen[slot.slotId].Add(slot);
            }
            foreach (List<SlotController> same in seen.Values)
            {
                if (same.Count >= 2)
                {
                    pay += 1 << (same.Count - 1);
                    blinking.UnionWith(same);
                }
            }
        }
        Assert.Equal(pay.ToString(), Text("paidValue"));
        foreach (SlotController slot in reels)
        {
            // A slot's block shows exactly when it belongs to a paying group on some bet line.
            Assert.Equal(blinking.Contains(slot), slot.blockRenderer.enabled);
        }
        Assert.Equal(credits - totalBet + pay * totalBet, Number("priCredit"), 0.011);
    }

    [Fact]
    public void SlotBlockBlinksUpThreeASecondAndHides()
    {
        Host.Boot();
        // The copy joins scene 0's list, so Engine.Frame runs its Update.
        GameObject slot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Slot"), new Vector3(), Quaternion.identity);
        SlotController controller = slot.GetComponent<SlotController>();
        controller.ShowBlock();
        Assert.True(controller.blockRenderer.enabled);
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.Frame();
        }
        // After 10 frames (1/6 s) the alpha must be one half, and after 21 frames at most 0.06, as
        // a fade over 20 frames (a third of a second) gives.
        Assert.Equal(0.5f, controller.blockRenderer.color.a, 0.001);
        for (int frame = 0; frame < 11; frame++)
        {
            Engine.Frame();
        }
        Assert.InRange(controller.blockRenderer.color.a, 0f, 0.06f);
        controller.HideBlock();
        Assert.False(controller.blockRenderer.enabled);
    }

    [Fact]
    public void StartButtonLoadsTheSlotMachine()
    {
        Host.Boot();
        // The returned screen already shows scene 1, because Command ran the load frame and then
        // the Start frame.
        Assert.Contains("-- scene 1 --", Host.Command("GameStartButton"));
        Assert.NotNull(Find("GamePlay").GetComponent<GamePlay>());
    }

    [Fact]
    public void SettingsPopupShowsAndCloses()
    {
        Host.Boot();
        Run("Settings");
        Assert.True(Showing("SettingsObject"));
        Run("SettingsClose");
        Assert.False(Showing("SettingsObject"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Host.Boot();
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured, then restored before the asserts, so that failures still
        // print.
        Console.SetOut(output);
        Run("Website", "Facebook", "Twitter", "Google");
        Console.SetOut(console);
        Assert.Contains("Open URL: http://studio.example/index.html", output.ToString());
        Assert.Contains("Open URL: https://www.facebook.com/ExampleStudio", output.ToString());
        Assert.Contains("Open URL: https://twitter.com/ExampleStudio", output.ToString());
        Assert.Contains("Open URL: https://plus.google.com/000000000000000000000/about", output.ToString());
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        Host.Boot();
        Run("GameQuitButton");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TableIsSetUpOnStart()
    {
        StartTable();
        // The opening table is 200 credits, 1 line at 0.1 per line (total 0.1) and a target of 50.
        Assert.Equal("200", Text("priCredit"));
        Assert.Equal("200", Text("currentPoint"));
        Assert.Equal("1", Text("levelNo"));
        Assert.Equal("1", Text("betLine"));
        Assert.Equal("0.1", Text("priBetPoint"));
        Assert.Equal("0.1", Text("totalBetShow"));
        Assert.Equal("50", Text("targetScore"));
        Assert.True(Showing("line 1"));
        Assert.False(Showing("line 2"));
        Assert.True(Showing("targetMessageShow"));
        foreach (SlotController slot in Reels())
        {
            Assert.Equal(slot.slotId.ToString(), slot.srenderer.sprite.name);
        }
    }

    [Fact]
    public void OpeningMessagesLeadToPlayOrBackToTheMenu()
    {
        StartTable();
        Run("targetScoreMesssageHide");
        Assert.False(Showing("targetMessageShow"));
        Assert.True(Showing("startGameMessageShow"));
        Run("gameStartMessageQuit");
        Assert.Equal(0, Engine.loadedLevel);
        // Starting again goes through both opening messages once more.
        Run("GameStartButton", "targetScoreMesssageHide", "gameStartMessagePlay");
        Assert.False(Showing("startGameMessageShow"));
    }

    [Fact]
    public void BetLinesRunFromNoneToFive()
    {
        StartTable();
        // Total bet = lines × bet per line: 2 × 0.1 = 0.2, then 5 × 0.1 = 0.5.
        Run("BetLinePlus");
        Assert.Equal("2", Text("betLine"));
        Assert.Equal("0.2", Text("totalBetShow"));
        Assert.True(Showing("line 2"));
        Run("BetLineMax");
        Assert.Equal("0.5", Text("totalBetShow"));
        Assert.True(Showing("line 5"));
        Run("BetLinePlus");
        Assert.Equal("5", Text("betLine"));
        Run("BetLineMinus", "BetLineMinus", "BetLineMinus", "BetLineMinus", "BetLineMinus", "BetLineMinus");
        Assert.Equal("0", Text("betLine"));
        Assert.Equal("0", Text("totalBetShow"));
        Assert.False(Showing("line 1"));
    }

    [Fact]
    public void BetPerLineStepsThroughTheLevelTable()
    {
        StartTable();
        // The steps expected on the level 1 table: 0.1, then 0.15 (2 lines give 0.3), topping out
        // at 0.25, so the third of the next three presses stays. Going down, the fourth Minus
        // stays at 0.1, and 2 × 0.1 = 0.2.
        Run("BetLinePlus", "BetPointPlus");
        Assert.Equal("0.15", Text("priBetPoint"));
        Assert.Equal("0.3", Text("totalBetShow"));
        Run("BetPointPlus", "BetPointPlus", "BetPointPlus");
        Assert.Equal("0.25", Text("priBetPoint"));
        Run("BetPointMinus", "BetPointMinus", "BetPointMinus", "BetPointMinus");
        Assert.Equal("0.1", Text("priBetPoint"));
        Assert.Equal("0.2", Text("totalBetShow"));
    }

    [Fact]
    public void SpinPaysTheLinesBetOnTheReelsItStopsOn()
    {
        StartTable();
        Run("BetLineMax", "SpinClicked");
        // The bet is taken when the spin starts: 200 − 5 × 0.1 = 199.5.
        Assert.Equal("199.5", Text("priCredit"));
        Assert.True(SpinSoundPlays());
        foreach (string button in listButtons)
        {
            Assert.False(Find(button).GetComponent<BoxCollider>().enabled);
        }
        // During the spin every listed collider is off, so Command refuses the click.
        Assert.Contains("SpinClicked can't be clicked", Host.Command("SpinClicked"));
        // 360 frames, enough for the reels to stop.
        Run("wait 6");
        Assert.False(SpinSoundPlays());
        foreach (string button in listButtons)
        {
            Assert.True(Find(button).GetComponent<BoxCollider>().enabled);
            Assert.Equal(Color.white, Find(button).GetComponentInChildren<tk2dSlicedSprite>().color);
        }
        // The score grows by the total bet, 0.5, and the bar shows 0.5 / 50 = 0.01 of the target.
        Assert.Equal("0.5", Text("priScore"));
        Assert.Equal(0.01f, Find("progressLevel").GetComponent<tk2dUIProgressBar>().Value, 0.0001);
        CheckPay(200);

        // With one line, only the middle row pays.
        Run("BetLineMinus", "BetLineMinus", "BetLineMinus", "BetLineMinus");
        float credits = Number("priCredit");
        Run("SpinClicked", "wait 6");
        CheckPay(credits);
    }

    [Fact]
    public void SpinWithoutEnoughCreditsAsksToBuyCoins()
    {
        // The saved cash is read as hundredths (compare the last assert of the level-up test), so
        // this is 0.05 credits, under the 0.1 bet. The spin asks for coins, keeps the button
        // enabled and takes nothing.
        PlayerPrefs.SetInt("_CashValue_", 5);
        StartTable();
        Run("SpinClicked");
        Assert.True(Showing("messageBuyCoin"));
        Assert.True(Find("SpinClicked").GetComponent<BoxCollider>().enabled);
        Run("wait 6");
        Assert.Equal("0.05", Text("priCredit"));
        Assert.Equal("0", Text("priScore"));
    }

    [Fact]
    public void ReachingTheTargetLevelsUpAndPaysTheBonus()
    {
        // One spin at 0.1 brings the score to 50.05, past the target of 50. The expected result is
        // level 2, a target of 400 and a bonus of 20.
        PlayerPrefs.SetFloat("_CurrentScore_", 49.95f);
        StartTable();
        Run("SpinClicked", "wait 6");
        Assert.True(Showing("messageShow"));
        Assert.Equal("Level 2", Text("levelNo"));
        Assert.Equal("400", Text("targetScore"));
        Assert.Equal("20", Text("bonusPointShow"));
        // On the level 2 table, six presses from 0.1 are expected to reach 0.35.
        Run("BetPointPlus", "BetPointPlus", "BetPointPlus", "BetPointPlus", "BetPointPlus", "BetPointPlus");
        Assert.Equal("0.35", Text("priBetPoint"));
        float credits = Number("priCredit");
        Run("MessageButtonOk");
        Assert.False(Showing("messageShow"));
        // The bonus is added only on OK; the bar resets and the credits are saved as hundredths.
        Assert.Equal(credits + 20, Number("priCredit"), 0.001);
        Assert.Equal(0, Find("progressLevel").GetComponent<tk2dUIProgressBar>().Value);
        Assert.Equal(Math.Round((credits + 20) * 100), PlayerPrefs.GetInt("_CashValue_"));
        // The bet on the level 2 table is kept when the table starts again in the same run.
        Run("Escape", "Yes", "GameStartButton");
        Assert.Equal("0.35", Text("priBetPoint"));
    }

    [Fact]
    public void ReachingThreeThousandAtLevelFiveEndsTheGame()
    {
        PlayerPrefs.SetInt("_CurrentLevel_", 5);
        // One 0.1 spin reaches 3000 at level 5. The expected result is game over with the saved
        // level reset to 0, then a return to the menu with the saved cash at 0.
        PlayerPrefs.SetFloat("_CurrentScore_", 2999.95f);
        PlayerPrefs.SetFloat("_InitScore_", 1500);
        StartTable();
        Assert.Equal("3000", Text("targetScore"));
        Run("SpinClicked", "wait 6");
        Assert.True(Showing("gameovermessage"));
        Assert.Equal(0, PlayerPrefs.GetInt("_CurrentLevel_"));
        Run("GameOverButton");
        Assert.Equal(0, Engine.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("_CashValue_"));
    }

    [Fact]
    public void EscapeAsksToQuitUnlessSpinning()
    {
        StartTable();
        Run("Escape");
        Assert.True(Showing("gamequitmessage"));
        // While the reels spin, Escape opens nothing; after they stop, it opens the question
        // again.
        Run("No", "SpinClicked", "Escape");
        Assert.False(Showing("gamequitmessage"));
        Run("wait 6", "Escape", "Yes");
        Assert.Equal(0, Engine.loadedLevel);
    }

    [Fact]
    public void HelpPopupShowsAndHides()
    {
        StartTable();
        Run("helpMessageShow");
        Assert.True(Showing("helpmessage"));
        Run("helpMessageQuit");
        Assert.False(Showing("helpmessage"));
    }

    [Fact]
    public void SoundOffTogglesTheSpinSound()
    {
        StartTable();
        // SoundOff stops a playing spin sound, and a second press starts it again.
        Run("SpinClicked", "SoundOff");
        Assert.False(SpinSoundPlays());
        Run("SoundOff");
        Assert.True(SpinSoundPlays());
    }

    [Fact]
    public void SavedGameIsReadBackInTheSameRunAndTheNext()
    {
        StartTable();
        Run("BetPointPlus", "SpinClicked", "wait 6");
        string credits = Text("priCredit");
        float progress = Find("progressLevel").GetComponent<tk2dUIProgressBar>().Value;
        Run("Escape", "Yes", "GameStartButton");
        Assert.Equal(credits, Text("priCredit"));
        Assert.Equal("0.15", Text("priScore"));
        Assert.Equal("0.15", Text("priBetPoint"));
        Assert.Equal(progress, Find("progressLevel").GetComponent<tk2dUIProgressBar>().Value);

        // Clearing the statics as a new process would leaves the prefs file as the only carrier.
        // The saved credits then show in currentPoint, and 1 line × 0.15 gives a total bet of
        // 0.15.
        GamePlay.lineNo = 0;
        GamePlay.betPoint = 0;
        GamePlay.betPointValue = null;
        StartTable();
        Assert.Equal(credits, Text("currentPoint"));
        Assert.Equal("0.15", Text("priScore"));
        Assert.Equal("0.15", Text("totalBetShow"));
        Assert.Equal(progress, Find("progressLevel").GetComponent<tk2dUIProgressBar>().Value);
    }
}
