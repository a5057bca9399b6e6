/*
 * Runs a five-column, three-row slot game with paylines, credits, bet levels and level
 * progression. Start restores cash, level, score and bet from PlayerPrefs, builds the pay table
 * and spawns a four-row field of slot objects. Methods such as BetLinePlus and BetPointPlus set
 * the line count and stake, and SpinClicked charges the stake and sets spinning. Each frame,
 * Update uses spinning and wasSpinning to find the frames where a spin starts and ends. It
 * animates and shifts columns through slotTable and colSpinCompleted, then scores the active lines
 * once per spin, pays out and advances levels. Cash is kept in hundredths of the shown amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour
{

    //add for game check
    public List<Sprite> slotIcons;
    //end

    //add for game logic
    private List<SlotController> allSlots = new List<SlotController>();
    /// <summary>
    /// Visible grid indexed [row][col], three rows by five columns, read by the CheckLine methods.
    /// Update clears and refills a column's cells each time that column steps.
    /// </summary>
    private SlotController[][] slotTable;
    /// <summary>
    /// Per-column speed multiplier between 1 and about 1.33. It is rerolled at each spin start, so
    /// the columns step at different rates.
    /// </summary>
    public float[] colSpinSpeed;
    /// <summary>
    /// Per-column vertical offset that grows more negative during a spin. Once it passes
    /// -slotVertDist, the column steps one row and the offset goes back to 0.
    /// </summary>
    public float[] colPosOffset;
    /// <summary>
    /// Set for a column that steps this frame. Update shifts that column's symbols one row and
    /// clears the flag at the end of the same frame.
    /// </summary>
    public bool[] colSpinCompleted;
    public float slotHorizDist = 2.2f;
    public float slotVertDist = 0.25f;
    /// <summary>
    /// Time.time at which the running spin ends. It stays at float.MaxValue until the first spin
    /// start sets it five seconds ahead.
    /// </summary>
    private float spinStopTime = float.MaxValue;
    public bool spinning;
    /// <summary>
    /// Keeps a finished spin from being scored more than once; it is reset at each spin start.
    /// </summary>
    private bool pointCalculated;
    /// <summary>
    /// Value of spinning at the end of the previous Update, compared with spinning to find the
    /// start and end frames of a spin.
    /// </summary>
    private bool wasSpinning;
    public GameState state;
    //end

    //added for UI update
    public tk2dTextMesh paidValue;
    public tk2dTextMesh betLine;
    public tk2dTextMesh bonusPointShow;

    //added for bet point control
    public static float[] betPointValue;
    /// <summary>
    /// Index into betPointValue. BetPointPlus and BetPointMinus keep it within 0 to Length - 1.
    /// </summary>
    public static int betPoint;
    public tk2dTextMesh priBetPoint;
    public tk2dTextMesh currentPoint;
    public tk2dTextMesh priCredit;
    //end
    public GameObject[] lineShow = new GameObject[5];

    //end


    //added for points value
    private int[][] payTable;
    /// <summary>
    /// Credits in hundredths, saved under _CashValue_; 20000 is shown as 200.
    /// </summary>
    private int totalCashValue;
    public static int lineNo = 0;
    //end

    //added for Button Colldier detector
    public List<BoxCollider> listButtons;
    //end

    //added for datafrom controller
    public tk2dUIProgressBar progressLevel;
    /// <summary>
    /// Score target for each level, indexed by currentLevel - 1: level 1 needs 50 and level 5 needs
    /// 3000.
    /// </summary>
    private float[] numToReachNextLevel = { 50, 400, 800, 1500, 3000 };
    public GameObject messageShow;
    public GameObject gameovermessage;
    public GameObject gamequitmessage;
    public GameObject messageBuyCoin;
    public tk2dTextMesh levelNo;
    public GameObject helpmessage;
    /// <summary>
    /// Running sum of totalBet over every spin started. Level-ups never reduce it, so the targets
    /// are cumulative.
    /// </summary>
    private float currentLevelScore;
    private int currentLevel;

    //added fro bet per point.
    public float totalBet;
    public tk2dTextMesh totalBetShow;
    public tk2dTextMesh priScore;
    public tk2dTextMesh targetScore;
    /// <summary>
    /// Score at the last level-up. The progress bar measures the span from here to the current
    /// target.
    /// </summary>
    public float initScore;
    /// <summary>
    /// Level-up bonus in hundredths, added to cash by MessageButtonOk.
    /// </summary>
    public int bonusPoint;

    //added for sound playing
    public AudioClip spinSound;
    private AudioSource audio;
    public GameObject targetMessageShow;
    public GameObject startGameMessageShow;
    public bool soundPlay = true;

    //ended

    void Start()
    {
        targetMessageShow.SetActive(true);
        // PlayerPrefs.GetInt returns 0 for a missing key, so a zero balance is treated as new and
        // set to 20000 (200.00). A balance spent down to exactly 0 is also refilled on the next
        // load.
        totalCashValue = PlayerPrefs.GetInt("_CashValue_");
        if (totalCashValue == 0)
        {
            totalCashValue = 20000;
            PlayerPrefs.SetInt("_CashValue_", totalCashValue);
        }


        // For progress, score and initial score, the zero checks write back 0. That creates the
        // keys without changing the values.
        progressLevel.Value = PlayerPrefs.GetFloat("_ProgressLevel_");
        if (progressLevel.Value == 0)
        {
            progressLevel.Value = 0;
            PlayerPrefs.SetFloat("_ProgressLevel_", progressLevel.Value);
        }

        // Level defaults to 1 because it is used as currentLevel - 1 to index numToReachNextLevel.
        currentLevel = PlayerPrefs.GetInt("_CurrentLevel_");
        if (currentLevel == 0)
        {
            currentLevel = 1;
            PlayerPrefs.SetInt("_CurrentLevel_", currentLevel);
        }

        currentLevelScore = PlayerPrefs.GetFloat("_CurrentScore_");
        if (currentLevelScore == 0)
        {
            currentLevelScore = 0;
            PlayerPrefs.SetFloat("_CurrentScore_", currentLevelScore);
        }

        initScore = PlayerPrefs.GetFloat("_InitScore_");
        if (initScore == 0)
        {
            initScore = 0;
            PlayerPrefs.SetFloat("_InitScore_", initScore);
        }
        // The bet table of a later level and the index on it outlive the scene; a new game starts
        // again on the first entry of the level 1 table.
        if (betPointValue == null || PlayerPrefs.GetFloat("_BetPointValue_") == 0)
        {
            betPointValue = new float[] { 0.10f, 0.15f, 0.20f, 0.25f };
            betPoint = 0;
        }
        // Stake per spin is the bet value times the line count. It is computed again below, after
        // lineNo may have been raised.
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
        // This overwrites the entry at betPoint in the table above with the saved
        // value, falling back to 0.10 when none is stored.
        betPointValue[betPoint] = PlayerPrefs.GetFloat("_BetPointValue_");
        if (betPointValue[betPoint] == 0)
        {
            betPointValue[betPoint] = 0.10f;
            PlayerPrefs.SetFloat("_BetPointValue_", betPointValue[betPoint]);
        }
        // Pay multipliers indexed [symbol id][matching count]. Columns 0 and 1 stay 0, and every
        // symbol pays 2, 4, 8 or 16 for two to five matches.
        payTable = new int[9][];
        for (int i = 0; i < 9; i++)
        {
            payTable[i] = new int[6];
        }
        payTable[0][2] = 2;
        payTable[0][3] = 4;
        payTable[0][4] = 8;
        payTable[0][5] = 16;
        payTable[1][2] = 2;
        payTable[1][3] = 4;
        payTable[1][4] = 8;
        payTable[1][5] = 16;
        payTable[2][2] = 2;
        payTable[2][3] = 4;
        payTable[2][4] = 8;
        payTable[2][5] = 16;
        payTable[3][2] = 2;
        payTable[3][3] = 4;
        payTable[3][4] = 8;
        payTable[3][5] = 16;
        payTable[4][2] = 2;
        payTable[4][3] = 4;
        payTable[4][4] = 8;
        payTable[4][5] = 16;
        payTable[5][2] = 2;
        payTable[5][3] = 4;
        payTable[5][4] = 8;
        payTable[5][5] = 16;
        payTable[6][2] = 2;
        payTable[6][3] = 4;
        payTable[6][4] = 8;
        payTable[6][5] = 16;
        payTable[7][2] = 2;
        payTable[7][3] = 4;
        payTable[7][4] = 8;
        payTable[7][5] = 16;
        payTable[8][2] = 2;
        payTable[8][3] = 4;
        payTable[8][4] = 8;
        payTable[8][5] = 16;
        // Ensures at least one line is played when the scene opens. A lineNo above 0 kept from an
        // earlier load is left unchanged.
        if (lineNo < 1)
        {
            lineNo++;
            betLine.text = string.Empty + lineNo;
            lineShow[0].SetActive(true);
            betLine.Commit();

            totalBet = betPointValue[betPoint] * lineNo;
            totalBetShow.text = string.Empty + totalBet;
            totalBetShow.Commit();
        }
        // Credits are shown in units by dividing the hundredths by 100.
        priCredit.text = string.Empty + totalCashValue / 100.00f;
        currentPoint.text = string.Empty + totalCashValue / 100.00f;
        levelNo.text = string.Empty + currentLevel;
        levelNo.Commit();
        priBetPoint.text = string.Empty + betPointValue[betPoint];
        priBetPoint.Commit();

        PlayerPrefs.SetFloat("_BetPointValue_", betPointValue[betPoint]);
        priScore.text = string.Empty + currentLevelScore;
        priScore.Commit();
        // Shows the target for the current level, which is 50 on level 1.
        targetScore.text = string.Empty + numToReachNextLevel[currentLevel - 1];
        targetScore.Commit();
        slotTable = new SlotController[3][];
        for (int i = 0; i < 3; i++)
        {
            slotTable[i] = new SlotController[5];
        }

        // Spawns four rows of five slots. Row 3 sits above the visible area as a buffer and is
        // kept out of slotTable. With the default spacing, x runs from -4.4 to 4.4, and rows 0 to
        // 3 sit at y -0.75, -0.5, -0.25 and 0.
        GameObject slotPref = (GameObject)Resources.Load("Slot");
        for (int spawnY = 0; spawnY < 4; spawnY++)
        {
            for (int spawnX = 0; spawnX < 5; spawnX++)
            {
                Vector3 displace = new Vector3((spawnX - 2) * slotHorizDist, (spawnY - 1) * slotVertDist - 0.5f, 0);
                GameObject go = (GameObject)Instantiate(slotPref, displace, Quaternion.identity);

                SlotController slotController = go.GetComponent<SlotController>();

                // Integer Random.Range excludes its upper bound, so this draws 1 to 999 and folds
                // it onto an icon index. That index is also cast to SlotId, so the order of
                // slotIcons must match SlotId. It must also have at most 9 entries to fit the
                // count arrays in the CheckLine methods.
                int id = Random.Range(1, 1000) % slotIcons.Count;
                slotController.SetSlotId(slotIcons[id], (SlotId)id);
                slotController.col = spawnX;
                slotController.row = spawnY;

                if (slotController.row < 3)
                {
                    slotTable[slotController.row][slotController.col] = slotController;
                }

                allSlots.Add(slotController);
            }
        }
        colSpinSpeed = new float[5];
        colPosOffset = new float[5];
        colSpinCompleted = new bool[5];
        for (int c = 0; c < 5; c++)
        {
            // Initial speed, from 1.0 up to 1.0 + 1/3.
            colSpinSpeed[c] = 1.0f + Random.value / 3.0f;
            colPosOffset[c] = 0;
            colSpinCompleted[c] = false;
        }
    }
    /// <summary>
    /// Adds a line, capped at 5, shows marker lineNo - 1 and recomputes the stake.
    /// </summary>
    void BetLinePlus()
    {
        if (lineNo >= 5)
            return;
        lineNo++;
        lineShow[lineNo - 1].SetActive(true);
        Debug.Log(lineNo);
        betLine.text = string.Empty + lineNo;
        betLine.Commit();
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
    }

    /// <summary>
    /// Removes a line, stopping at 0. After the decrement, lineNo is the marker index of the
    /// removed line: going from 3 to 2 hides lineShow[2].
    /// </summary>
    void BetLineMinus()
    {
        if (lineNo <= 0)
            return;
        lineNo--;
        lineShow[lineNo].SetActive(false);
        Debug.Log(lineNo);
        betLine.text = string.Empty + lineNo;
        betLine.Commit();
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
    }

    /// <summary>
    /// Plays all five lines and shows every marker.
    /// </summary>
    void BetLineMax()
    {
        lineNo = 5;
        Debug.Log(lineNo);
        for (int i = 0; i < lineNo; i++)
        {
            lineShow[i].SetActive(true);
        }
        betLine.text = string.Empty + lineNo;
        betLine.Commit();
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
    }
    /// <summary>
    /// Moves to the next bet value in the current table. It saves the value itself, not the index,
    /// under _BetPointValue_, and Start writes that value back into the slot at betPoint.
    /// </summary>
    void BetPointPlus()
    {
        if (betPoint >= betPointValue.Length - 1)
            return;
        betPoint++;
        priBetPoint.text = string.Empty + betPointValue[betPoint];
        priBetPoint.Commit();
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
        PlayerPrefs.SetFloat("_BetPointValue_", betPointValue[betPoint]);
    }

    /// <summary>
    /// Moves to the previous bet value and saves it, the mirror of BetPointPlus.
    /// </summary>
    void BetPointMinus()
    {
        if (betPoint <= 0)
            return;
        betPoint--;
        priBetPoint.text = string.Empty + betPointValue[betPoint];
        priBetPoint.Commit();
        totalBet = betPointValue[betPoint] * lineNo;
        totalBetShow.text = string.Empty + totalBet;
        totalBetShow.Commit();
        PlayerPrefs.SetFloat("_BetPointValue_", betPointValue[betPoint]);

    }

    /// <summary>
    /// Scores the middle row (row 1). It counts each symbol id across the five cells, and every id
    /// seen at least twice pays by its count. The matches need not be adjacent. For example, ids
    /// 3,3,5,3,7 give count[3] = 3 and pay payTable[3][3] = 4, while ids 1,1,2,2,4 pay two pairs
    /// for 2 + 2 = 4.
    /// </summary>
    int CheckLine1()
    {
        int[] slotIdCount = new int[9];
        slotIdCount[(int)slotTable[1][0].slotId]++;
        slotIdCount[(int)slotTable[1][1].slotId]++;
        slotIdCount[(int)slotTable[1][2].slotId]++;
        slotIdCount[(int)slotTable[1][3].slotId]++;
        slotIdCount[(int)slotTable[1][4].slotId]++;
        int total = 0;

        for (int i = 0; i < slotIdCount.Length; i++)
        {
            // Highlights every cell on this line that holds a symbol appearing two or more times.
            if (slotIdCount[i] >= 2)
            {
                if ((int)slotTable[1][0].slotId == i)
                {
                    slotTable[1][0].ShowBlock();
                }
                if ((int)slotTable[1][1].slotId == i)
                {
                    slotTable[1][1].ShowBlock();
                }
                if ((int)slotTable[1][2].slotId == i)
                {
                    slotTable[1][2].ShowBlock();
                }
                if ((int)slotTable[1][3].slotId == i)
                {
                    slotTable[1][3].ShowBlock();
                }
                if ((int)slotTable[1][4].slotId == i)
                {
                    slotTable[1][4].ShowBlock();
                }
            }

            // Each id pays for at most one count, so the else-if ladder picks the single
            // multiplier for that id.
            if (slotIdCount[i] == 2)
            {
                total += payTable[i][2];
                Debug.Log("Line1-2");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 3)
            {
                total += payTable[i][3];
                Debug.Log("Line1-3");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 4)
            {
                total += payTable[i][4];
                Debug.Log("Line1-4");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 5)
            {
                total += payTable[i][5];
                Debug.Log("Line1-5");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }

        }
        return total;
    }
    /// <summary>
    /// Scores the top row (row 0) by the same counting rule as CheckLine1.
    /// </summary>
    int CheckLine2()
    {
        int[] slotIdCount = new int[9];
        slotIdCount[(int)slotTable[0][0].slotId]++;
        slotIdCount[(int)slotTable[0][1].slotId]++;
        slotIdCount[(int)slotTable[0][2].slotId]++;
        slotIdCount[(int)slotTable[0][3].slotId]++;
        slotIdCount[(int)slotTable[0][4].slotId]++;
        int total = 0;


        for (int i = 0; i < slotIdCount.Length; i++)
        {
            if (slotIdCount[i] >= 2)
            {
                if ((int)slotTable[0][0].slotId == i)
                {
                    slotTable[0][0].ShowBlock();
                }
                if ((int)slotTable[0][1].slotId == i)
                {
                    slotTable[0][1].ShowBlock();
                }
                if ((int)slotTable[0][2].slotId == i)
                {
                    slotTable[0][2].ShowBlock();
                }
                if ((int)slotTable[0][3].slotId == i)
                {
                    slotTable[0][3].ShowBlock();
                }
                if ((int)slotTable[0][4].slotId == i)
                {
                    slotTable[0][4].ShowBlock();
                }
            }
            if (slotIdCount[i] == 2)
            {
                total += payTable[i][2];
                Debug.Log("Line2-2");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 3)
            {
                total += payTable[i][3];
                Debug.Log("Line2-3");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 4)
            {
                total += payTable[i][4];
                Debug.Log("Line2-4");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 5)
            {
                total += payTable[i][5];
                Debug.Log("Line2-5");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
        }
        return total;
    }

    /// <summary>
    /// Scores the bottom row (row 2) by the same counting rule as CheckLine1.
    /// </summary>
    int CheckLine3()
    {
        int[] slotIdCount = new int[9];
        slotIdCount[(int)slotTable[2][0].slotId]++;
        slotIdCount[(int)slotTable[2][1].slotId]++;
        slotIdCount[(int)slotTable[2][2].slotId]++;
        slotIdCount[(int)slotTable[2][3].slotId]++;
        slotIdCount[(int)slotTable[2][4].slotId]++;
        int total = 0;
        for (int i = 0; i < slotIdCount.Length; i++)
        {
            if (slotIdCount[i] >= 2)
            {
                if ((int)slotTable[2][0].slotId == i)
                {
                    slotTable[2][0].ShowBlock();
                }
                if ((int)slotTable[2][1].slotId == i)
                {
                    slotTable[2][1].ShowBlock();
                }
                if ((int)slotTable[2][2].slotId == i)
                {
                    slotTable[2][2].ShowBlock();
                }
                if ((int)slotTable[2][3].slotId == i)
                {
                    slotTable[2][3].ShowBlock();
                }
                if ((int)slotTable[2][4].slotId == i)
                {
                    slotTable[2][4].ShowBlock();
                }
            }
            if (slotIdCount[i] == 2)
            {
                total += payTable[i][2];
                Debug.Log("Line3-2");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 3)
            {
                total += payTable[i][3];
                Debug.Log("Line3-3");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 4)
            {
                total += payTable[i][4];
                Debug.Log("Line3-4");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 5)
            {
                total += payTable[i][5];
                Debug.Log("Line3-5");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
        }
        return total;
    }

    /// <summary>
    /// Scores a V across the columns: rows 0, 1, 2, 1, 0.
    /// </summary>
    int CheckLine4()
    {
        int[] slotIdCount = new int[9];
        slotIdCount[(int)slotTable[0][0].slotId]++;
        slotIdCount[(int)slotTable[1][1].slotId]++;
        slotIdCount[(int)slotTable[2][2].slotId]++;
        slotIdCount[(int)slotTable[1][3].slotId]++;
        slotIdCount[(int)slotTable[0][4].slotId]++;
        int total = 0;

        for (int i = 0; i < slotIdCount.Length; i++)
        {
            if (slotIdCount[i] >= 2)
            {
                if ((int)slotTable[0][0].slotId == i)
                {
                    slotTable[0][0].ShowBlock();
                }
                if ((int)slotTable[1][1].slotId == i)
                {
                    slotTable[1][1].ShowBlock();
                }
                if ((int)slotTable[2][2].slotId == i)
                {
                    slotTable[2][2].ShowBlock();
                }
                if ((int)slotTable[1][3].slotId == i)
                {
                    slotTable[1][3].ShowBlock();
                }
                if ((int)slotTable[0][4].slotId == i)
                {
                    slotTable[0][4].ShowBlock();
                }
            }
            if (slotIdCount[i] == 2)
            {
                total += payTable[i][2];
                Debug.Log("Line4-2");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 3)
            {
                total += payTable[i][3];
                Debug.Log("Line4-3");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 4)
            {
                total += payTable[i][4];
                Debug.Log("Line4-4");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 5)
            {
                total += payTable[i][5];
                Debug.Log("Line4-5");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
        }
        return total;
    }
    /// <summary>
    /// Scores the inverted V: rows 2, 1, 0, 1, 2.
    /// </summary>
    int CheckLine5()
    {
        int[] slotIdCount = new int[9];
        slotIdCount[(int)slotTable[2][0].slotId]++;
        slotIdCount[(int)slotTable[1][1].slotId]++;
        slotIdCount[(int)slotTable[0][2].slotId]++;
        slotIdCount[(int)slotTable[1][3].slotId]++;
        slotIdCount[(int)slotTable[2][4].slotId]++;
        int total = 0;

        for (int i = 0; i < slotIdCount.Length; i++)
        {
            if (slotIdCount[i] >= 2)
            {
                if ((int)slotTable[2][0].slotId == i)
                {
                    slotTable[2][0].ShowBlock();
                }
                if ((int)slotTable[1][1].slotId == i)
                {
                    slotTable[1][1].ShowBlock();
                }
                if ((int)slotTable[0][2].slotId == i)
                {
                    slotTable[0][2].ShowBlock();
                }
                if ((int)slotTable[1][3].slotId == i)
                {
                    slotTable[1][3].ShowBlock();
                }
                if ((int)slotTable[2][4].slotId == i)
                {
                    slotTable[2][4].ShowBlock();
                }
            }
            if (slotIdCount[i] == 2)
            {
                total += payTable[i][2];
                Debug.Log("Line5-2");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 3)
            {
                total += payTable[i][3];
                Debug.Log("Line5-3");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 4)
            {
                total += payTable[i][4];
                Debug.Log("Line5-4");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
            else if (slotIdCount[i] == 5)
            {
                total += payTable[i][5];
                Debug.Log("Line5-5");
                Debug.Log(string.Empty + (SlotId)i + " count : " + slotIdCount[i]);
            }
        }
        return total;
    }

    // Update is called once per frame
    void Update()
    {

        // The quit prompt opens only when no spin is running and none ended on the previous frame.
        if ((!wasSpinning) && (!spinning) && Input.GetKeyDown(KeyCode.Escape))
        {
            gamequitmessage.SetActive(true);
        }

        // Start frame of a spin: SpinClicked set spinning since the last Update.
        if ((wasSpinning == false) && (spinning == true))
        {
            spinStopTime = Time.time + 5.0f;
            pointCalculated = false;

            //added for calculation
            currentLevelScore += totalBet;
            PlayerPrefs.SetFloat("_CurrentScore_", currentLevelScore);

            //ended.

            for (int i = 0; i < 5; i++)
            {
                colSpinSpeed[i] = 1.0f + Random.value / 3.0f;
                colPosOffset[i] = 0;
            }

            // Buttons are disabled and dimmed for the whole spin, so lines and bet cannot change
            // until the end frame re-enables them.
            foreach (BoxCollider button in listButtons)
            {
                button.enabled = false;
                tk2dSlicedSprite sprite = button.GetComponentInChildren<tk2dSlicedSprite>();
                sprite.color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            }

            // Clears the win highlights from the previous spin.
            foreach (SlotController controller in allSlots)
            {
                controller.HideBlock();
            }
        }

        if (spinning == true)
        {
            // The audio field is refreshed here, and SoundOff relies on it.
            audio = GetComponent<AudioSource>();
            audio.clip = spinSound;

            for (int i = 0; i < 5; i++)
            {
                // At 60 fps with speed 1.2, each frame moves the offset by about 0.0167 × 10 × 1.2
                // = 0.2. After two frames it reaches -0.4, which is below -0.25, so the column
                // steps about every other frame.
                colPosOffset[i] -= Time.deltaTime * 10.0f * colSpinSpeed[i];
                if (colPosOffset[i] < -slotVertDist)
                {
                    colPosOffset[i] = 0;
                    colSpinCompleted[i] = true;
                }
                else
                {
                    colSpinCompleted[i] = false;
                }
            }
            foreach (SlotController controller in allSlots)
            {
                Vector3 pos = controller.transform.position;
                // A stepping column is drawn one extra slotVertDist lower here. The shift loop
                // below places it again in the same frame.
                pos.y = (controller.row - 1) * slotVertDist + colPosOffset[controller.col] - (colSpinCompleted[controller.col] ? slotVertDist : 0.0f) - 0.5f;
                controller.transform.position = pos;
            }
            // After five seconds the spin stops. wasSpinning is still true, so the end-frame block
            // below runs in this same frame.
            if (Time.time > spinStopTime)
            {
                spinning = false;
                state = GameState.NotSpinning;
                audio.Stop();
            }
        }

        // End frame of a spin. Marking every column completed with offset 0 forces one last step,
        // which lands each column on whole rows and triggers scoring below.
        if ((spinning == false) && (wasSpinning == true))
        {
            for (int i = 0; i < 5; i++)
            {
                colPosOffset[i] = 0.0f;
                colSpinCompleted[i] = true;
            }

            foreach (BoxCollider button in listButtons)
            {
                button.enabled = true;
                tk2dSlicedSprite sprite = button.GetComponentInChildren<tk2dSlicedSprite>();
                sprite.color = Color.white;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                gamequitmessage.SetActive(true);
            }

        }

        // Clears the slotTable cells of each column stepping this frame so the shift loop can
        // refill them. Columns that do not step keep their cells.
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 5; col++)
            {
                if (colSpinCompleted[col] == true)
                {
                    slotTable[row][col] = null;
                }
            }
        }

        bool spinCompletedAll = false;
        // Each slot in a stepping column moves down one row, and the one leaving row 0 wraps to
        // buffer row 3 with a new random symbol. If a column holds A, B, C, D in rows 0 to 3, it
        // becomes B, C, D and a new symbol.
        for (int col = 0; col < 5; col++)
        {
            foreach (SlotController controller in allSlots)
            {
                if ((colSpinCompleted[col] == true) && (controller.col == col))
                {
                    controller.row -= 1;
                    if (controller.row < 0)
                    {
                        controller.row = 3;
                        int id = Random.Range(1, 1000) % slotIcons.Count;
                        controller.SetSlotId(slotIcons[id], (SlotId)id);
                    }


                    if ((controller.row >= 0) && (controller.row < 3))
                    {
                        slotTable[controller.row][controller.col] = controller;
                    }

                    Vector3 pos = controller.transform.position;
                    pos.y = (controller.row - 1) * slotVertDist + colPosOffset[controller.col] - 0.5f;
                    controller.transform.position = pos;
                    controller.name = "Slot " + controller.row + "," + controller.col;
                }

                // A row-0 slot below y -0.75 is hidden. Every other slot is visible only in rows 0
                // to 2, so the buffer row is never drawn. This check runs inside the column loop,
                // so it repeats for every slot five times per frame.
                if (controller.row == 0)
                {
                    if (controller.transform.position.y < -1.0f * slotVertDist - 0.5f)
                    {
                        controller.srenderer.enabled = false;
                        continue;
                    }
                }
                controller.srenderer.enabled = (controller.row >= 0) && (controller.row < 3);
            }
            // This is true only on the end frame, because colSpinCompleted is set outside a spin
            // only by the end-frame block.
            if (!spinning && colSpinCompleted[col])
            {
                spinCompletedAll = true;
            }

            // Cleared so that only this frame's wraps count as steps on the next frame.
            colSpinCompleted[col] = false;
        }

        if (spinCompletedAll && !pointCalculated)
        {
            spinCompletedAll = false;
            pointCalculated = true;

            // Every column has just stepped, so all fifteen slotTable cells are filled for this
            // log and for the line checks.
            for (int i = 0; i < 3; i++)
            {
                string str = string.Empty;
                for (int j = 0; j < 5; j++)
                {
                    str += (int)slotTable[i][j].slotId + ", ";
                }
                Debug.Log(str);
            }


            // Lines are added in order up to lineNo, and paidValue is updated after each one.
            int total = 0;
            if (lineNo >= 1)
            {
                total += CheckLine1();
                Debug.Log("Total Sum:" + total);
                paidValue.text = string.Empty + total;
                paidValue.Commit();
            }
            if (lineNo >= 2)
            {
                total += CheckLine2();
                Debug.Log("Total Sum:" + total);
                paidValue.text = string.Empty + total;
                paidValue.Commit();

            }
            if (lineNo >= 3)
            {
                total += CheckLine3();
                paidValue.text = string.Empty + total;
                paidValue.Commit();
            }
            if (lineNo >= 4)
            {
                total += CheckLine4();
                Debug.Log("Total Sum:" + total);
                paidValue.text = string.Empty + total;
                paidValue.Commit();

            }
            // The else branch runs whenever lineNo is not 5 and only logs and shows the same
            // total.
            if (lineNo == 5)
            {
                total += CheckLine5();
                Debug.Log("Total Sum:" + total);
                paidValue.text = string.Empty + total;
                paidValue.Commit();
            }
            else
            {
                Debug.Log(" No matching found");
                Debug.Log("Total Sum:" + total);
                paidValue.text = string.Empty + total;
                paidValue.Commit();
            }


            // Payout is the summed multipliers times the stake, converted to hundredths and
            // rounded up. With a multiplier sum of 4 and a stake of 0.30, cash rises by 120, shown
            // as 1.20.
            totalCashValue = Mathf.CeilToInt(totalCashValue + total * totalBet * 100);
            PlayerPrefs.SetInt("_CashValue_", totalCashValue);
            priCredit.text = string.Empty + totalCashValue / 100.00f;
            priCredit.Commit();
            currentPoint.text = string.Empty + totalCashValue / 100.00f;
            currentPoint.Commit();
            Debug.Log("Total Cash Value:" + totalCashValue / 100.00f);
            //added for uppon the priocess levelUp
            progressLevel.Value += totalBet / (numToReachNextLevel[currentLevel - 1] - initScore);
            PlayerPrefs.SetFloat("_ProgressLevel_", progressLevel.Value);
            priScore.text = string.Empty + currentLevelScore;
            priScore.Commit();



            // At or below 2900 the normal level-up path applies. The level 5 target is 3000, so
            // from level 5 only the branch below can end the game.
            if (currentLevelScore <= 2900)
            {
                // On level-up the bet table is replaced by a longer one with the same leading
                // values, so the kept betPoint still points at the same amount.
                if (currentLevelScore >= numToReachNextLevel[currentLevel - 1])
                {
                    Debug.Log(numToReachNextLevel[currentLevel - 1]);
                    messageShow.SetActive(true);
                    currentLevel++;
                    priScore.text = string.Empty + currentLevelScore;
                    priScore.Commit();
                    targetScore.text = string.Empty + numToReachNextLevel[currentLevel - 1];
                    targetScore.Commit();
                    levelNo.text = "Level " + currentLevel;
                    levelNo.Commit();
                    PlayerPrefs.SetInt("_CurrentLevel_", currentLevel);
                    if (currentLevel == 2)
                    {
                        betPointValue = new float[] { 0.10f, 0.15f, 0.20f, 0.25f, 0.30f, 0.35f };
                        bonusPoint = 2000;
                        // Bonus is shown in units by integer division: 2000 shows as 20.
                        bonusPointShow.text = string.Empty + bonusPoint / 100;
                        bonusPointShow.Commit();
                    }
                    else if (currentLevel == 3)
                    {
                        betPointValue = new float[] { 0.10f, 0.15f, 0.20f, 0.25f, 0.30f, 0.35f, 0.40f, 0.45f };
                        bonusPoint = 5000;
                        bonusPointShow.text = string.Empty + bonusPoint / 100;
                        bonusPointShow.Commit();
                    }
                    else if (currentLevel == 4)
                    {
                        betPointValue = new float[] { 0.10f, 0.15f, 0.20f, 0.25f, 0.30f, 0.35f, 0.40f, 0.45f, 0.50f, 1.00f };
                        bonusPoint = 8000;
                        bonusPointShow.text = string.Empty + bonusPoint / 100;
                        bonusPointShow.Commit();
                    }
                    else if (currentLevel == 5)
                    {
                        betPointValue = new float[] { 0.10f, 0.15f, 0.20f, 0.25f, 0.30f, 0.35f, 0.40f, 0.45f, 0.50f, 1.00f, 1.50f, 2.00f };
                        bonusPoint = 12000;
                        bonusPointShow.text = string.Empty + bonusPoint / 100;
                        bonusPointShow.Commit();
                    }
                    PlayerPrefs.SetFloat("_BetPointValue_", betPointValue[betPoint]);
                    totalBet = betPointValue[betPoint] * lineNo;
                    totalBetShow.text = string.Empty + totalBet;
                    totalBetShow.Commit();
                    Debug.Log(numToReachNextLevel[currentLevel - 1]);
                    // The next progress span starts at the score reached at this level-up.
                    initScore = currentLevelScore;
                    PlayerPrefs.SetFloat("_InitScore_", initScore);



                }
            }
            else  //for case that didit reach the target .
            {
                // Game over deletes every saved key, so the next Start rebuilds the defaults.
                if (currentLevelScore >= numToReachNextLevel[currentLevel - 1])
                {
                    gameovermessage.SetActive(true);
                    PlayerPrefs.DeleteAll();
                }
            }
            //ended.
        }
        wasSpinning = spinning;
    }
    /// <summary>
    /// Plays the spin sound before any checks, so it plays even when the bet cannot be placed. If
    /// cash covers the stake, it takes bet × lines × 100 hundredths, rounded up (0.15 on 2 lines
    /// takes 30). It then sets spinning, which Update picks up on its next frame.
    /// </summary>
    void SpinClicked()
    {
        audio = GetComponent<AudioSource>();
        audio.clip = spinSound;
        audio.Play();
        if (lineNo > 0)
        {
            // Compares cash in units with the stake in units.
            if (totalCashValue / 100.00f >= totalBet)
            {
                totalCashValue = Mathf.CeilToInt(totalCashValue - betPointValue[betPoint] * lineNo * 100);
                priCredit.text = string.Empty + totalCashValue / 100.00f;
                priCredit.Commit();
                paidValue.text = "0";
                paidValue.Commit();
                currentPoint.text = string.Empty + totalCashValue / 100.00f;
                currentPoint.Commit();
                if (spinning)
                    return;

                spinning = true;
                state = GameState.Spinning;
            }
            else
            {
                messageBuyCoin.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Closes the level-up message, resets the progress bar and adds the bonus in hundredths (2000
    /// adds 20.00).
    /// </summary>
    void MessageButtonOk()
    {
        messageShow.SetActive(false);
        progressLevel.Value = 0;
        PlayerPrefs.SetFloat("_ProgressLevel_", progressLevel.Value);
        totalCashValue += bonusPoint;
        PlayerPrefs.SetInt("_CashValue_", totalCashValue);
        priCredit.text = string.Empty + totalCashValue / 100.00f;
        currentPoint.text = string.Empty + totalCashValue / 100.00f;
    }

    /// <summary>
    /// Wipes all saved progress and reloads scene 0.
    /// </summary>
    void GameOverButton()
    {
        gameovermessage.SetActive(false);
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(0);

    }
    /// <summary>
    /// Reloads scene 0 without clearing the saved values.
    /// </summary>
    void Yes()
    {
        Application.LoadLevel(0);
    }
    void No()
    {
        gamequitmessage.SetActive(false);
    }
    void helpMessageShow()
    {
        helpmessage.SetActive(true);
    }
    void helpMessageQuit()
    {
        helpmessage.SetActive(false);
    }

    /// <summary>
    /// Swaps the target message for the start prompt.
    /// </summary>
    void targetScoreMesssageHide()
    {
        targetMessageShow.SetActive(false);
        startGameMessageShow.SetActive(true);
    }
    void gameStartMessageQuit()
    {
        Application.LoadLevel(0);
    }
    void gameStartMessagePlay()
    {
        startGameMessageShow.SetActive(false);
    }

    /// <summary>
    /// Toggles the spin sound only while a spin runs. It uses the AudioSource stored by SpinClicked
    /// or Update.
    /// </summary>
    void SoundOff()
    {
        if (spinning)
        {
            if (soundPlay == true)
            {
                audio.Stop();
                soundPlay = false;
            }
            else
            {
                audio.Play();
                soundPlay = true;
            }
        }
    }
}
