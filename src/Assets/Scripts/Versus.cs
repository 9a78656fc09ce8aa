/*
 * Runs the player-versus screen for a roster of registered pro players. It shows the lineup and
 * stat ranks, edits the batting order and team identity, and runs a daily challenge bracket
 * against opponents fetched from a server. Progress lives in static Main state (_proTeam, _team,
 * _week, _month, _coin) and is persisted through SaveData under keys such as proTeam,
 * versusPlayerLog and versusGameLog. A challenge flows tap_DailyCharengeBtn, then optionally
 * insertTeam, openDailySelect, selectDailyCharenge, decideDailyLevel, getDailyTeam and
 * createTournament, and goGame loads the match scene. The static versusFlg tells tap_versusPnl to
 * redraw the bracket when the player comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Versus : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives the scene load in goGame, which sets it true. tap_versusPnl clears it
    /// when there is no bracket to resume, and dailyClear clears it after showing the reward
    /// dialog.
    /// </summary>
    public static bool versusFlg = false;
    public Order order;
    public GameObject orderPnl;
    public Main main;
    public GameObject userIDPnl;
    public InputField userIDIF;
    public InputField teamNameIF;
    public InputField teamIniIF;
    public InputField shortNameIF;
    public GameObject versusPnl;
    public Text userIDTxt;
    public Text teamNameTxt;
    public Image[] teamScoreImg;
    public ProMember[] proMember;
    public GameObject resultPnl;
    public GameObject subPnl;
    public GameObject orderBtn;
    public Text dailyTxt;
    public GameObject dailyCharengePnl;
    public Text dailyCharengeNumTxt;
    public Text dailyReward1Txt;
    public Text dailyReward2Txt;
    public Text dailyReward3Txt;
    public GameObject tournamentPnl;
    public Text tournamentTitleTxt;
    public GameObject ablock;
    public GameObject bblock;
    public Text[] teamName;
    public Image[] myLine;
    public Image[] vs2Line1;
    public Image[] vs2Line2;
    public Image[] vs3Line1;
    public Image[] vs3Line2;
    public Image[] vs3Line3;
    public Image[] vs3Line4;
    public GameObject easyWin;
    public GameObject normalWin;
    public Text goFinalTxt;
    public GameObject nextBtn;
    public GameObject closeBtn;
    public GameObject retireBtn;
    public GameObject finalBase;
    public Text diaTxt;
    public ComfirmWindow comfirmWindow;
    public GameObject comfirmPnl;
    /// <summary>
    /// Per-stat ranks from TeamData.calcProTeamScore, filled only by tap_versusPnl when the roster
    /// is non-empty. insertTeam and updTeamData send element 5 as teamRank, so tap_versusPnl must
    /// have run before either one.
    /// </summary>
    private int[] teamScore;
    /// <summary>
    /// Chooses which of the two roster views is visible: true shows subPnl, false shows resultPnl.
    /// </summary>
    private bool subFlg;
    /// <summary>
    /// Server endpoints that the coroutines below post WWWForm data to.
    /// </summary>
    private string updateURL = "https://game-server.example/koshien/updateUserID.php";
    private string insertURL = "https://game-server.example/koshien/insertProTeam.php";
    private string updTeamURL = "https://game-server.example/koshien/updateProTeam.php";
    private string getDailyURL = "https://game-server.example/koshien/getDailyTeam.php";
    /// <summary>
    /// Opponents for the current daily challenge, in server order. setTeamName reads indexes 0 to
    /// 3, and the list is persisted under versusPlayerLog so an unfinished challenge can resume.
    /// </summary>
    List<Team> changePlayerLog = new List<Team>();
    public void tap_versusPnl()
    {
        // If the pro team has no name, it takes the school team's name plus a suffix, and its
        // short name and initial. When the school team is also unnamed, placeholder values are
        // written into the school team first.
        if (Main._proTeam != null)
        {
            if (Main._proTeam.TeamName == null || Main._proTeam.TeamName == string.Empty)
            {
                if (Main._team.TeamName == string.Empty)
                {
                    Main._team.TeamName = "ななし";
                    Main._team.ShortName = "ななし";
                    Main._team.TeamIni = "N";
                }
                Main._proTeam.TeamName = Main._team.TeamName + "高校OB";
                Main._proTeam.ShortName = Main._team.ShortName;
                Main._proTeam.TeamIni = Main._team.TeamIni;
            }
        }
        teamNameTxt.text = Main._proTeam.TeamName;
        userIDTxt.text = PlayerPrefs.GetString("userID", string.Empty);
        // When fixProTeam returns true, a notice says the order was reloaded and the batting order
        // and positions were reset.
        if (TeamData.fixProTeam())
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "オーダーを再読み込みした為、打順とポジションがリセットされました。\nお手数ですが再度設定をお願いします。", string.Empty, "OK", null, null);
        }
        versusPnl.SetActive(true);
        // The screen always opens on the result view, not the sub view.
        subFlg = false;
        subPnl.SetActive(subFlg);
        resultPnl.SetActive(!subFlg);
        if (Main._proTeam != null && Main._proTeam.ProPlayers.Count > 0)
        {
            teamScore = TeamData.calcProTeamScore(Main._proTeam.ProPlayers);
            // Six stat ranks are drawn. teamScoreImg must hold at least six images and teamScore
            // at least six values.
            for (int j = 0; j < 6; j++)
            {
                teamScoreImg[j].sprite = TeamData.getStatusRank(teamScore[j]);
            }
            // Sorts ascending by Sequence, so list index matches batting slot. The subtraction
            // gives the comparer's sign.
            Main._proTeam.ProPlayers.Sort((Player a, Player b) => { return a.Sequence - b.Sequence; });
            // There are 18 slots. Slots 0 to 8 are starters labelled i+1, and slots 9 to 17 are
            // subs. Slots past the roster are cleared with null. With 12 players, 0 to 8 are
            // starters, 9 to 11 are subs and 12 to 17 are empty.
            for (int i = 0; i < 18; i++)
            {
                if (i >= Main._proTeam.ProPlayers.Count)
                {
                    if (i < 9)
                    {
                        proMember[i].setProMember(null, i + 1);
                    }
                    else
                    {
                        proMember[i].setProMemberSub(null);
                    }
                }
                else
                {
                    if (i < 9)
                    {
                        proMember[i].setProMember(Main._proTeam.ProPlayers[i], i + 1);
                    }
                    else
                    {
                        proMember[i].setProMemberSub(Main._proTeam.ProPlayers[i]);
                    }
                }
            }
        }
        orderBtn.SetActive(true);
        // A DailyClear of 0 means today's challenge is not cleared. Any other value is the cleared
        // level, turned into a label.
        dailyTxt.text = Main._proTeam.DailyClear == 0 ? "未達成" : GetString.getString("デイリー", Main._proTeam.DailyClear) + " クリア";
        List<GameLog> gameLog = SaveData.GetList<GameLog>("versusGameLog", new List<GameLog>());
        // On return from a match, a cleared challenge just drops the flag. Wins or a saved game
        // log mean a challenge is under way, so opponents are reloaded and the bracket is redrawn.
        // Otherwise there is nothing to resume.
        if (versusFlg)
        {
            if (Main._proTeam.DailyClear != 0)
            {
                versusFlg = false;
            }
            else if ((Main._proTeam.DailyWin > 0) || (gameLog != null && gameLog.Count != 0))
            {
                changePlayerLog = SaveData.GetList<Team>("versusPlayerLog", new List<Team>());
                createTournament();
            }
            else
            {
                versusFlg = false;
            }
        }
    }
    public void tap_versusBtn()
    {
        // Only shows a notice that versus matches are not available yet. Nothing else happens.
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "まだ対戦できません。（鋭意開発中です）\n実装までに強い選手を育てて登録しておきましょう！", string.Empty, "OK", null, null);
    }
    public void tap_DailyCharengeBtn()
    {
        // This local list hides the field and is read under the key changePlayerLog, not
        // versusPlayerLog. A non-empty list means, per the message, that a regular match is in
        // progress.
        List<Team> changePlayerLog = SaveData.GetList<Team>("changePlayerLog", new List<Team>());
        // The checks run in order and only the first match acts: match in progress, no roster, NG
        // flag, too few players, not yet uploaded, and otherwise open the level selection.
        if (changePlayerLog != null && changePlayerLog.Count > 0)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "現役の試合中です。試合が終わってから挑戦しよう。", string.Empty, "OK", null, null);
        }
        else if (Main._proTeam == null || Main._proTeam.ProPlayers.Count == 0)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "対人戦チームが参照できません。", string.Empty, "OK", null, null);
        }
        else if(Main._NG.Value == NGFlg.NG)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "問題が発生しています。設定画面の問い合わせから、運営に連絡してください。", string.Empty, "とじる", null, null);
        }
        else if (Main._proTeam != null && Main._proTeam.ProPlayers.Count < 9 && !Main.testMode)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "登録した選手が9人未満です。現役の選手で挑戦しますか？", "やめとく", "する", null, openDailySelect);
        }
        else if (Main._proTeam != null && Main._proTeam.ProPlayers.Count >= 9 && Main._proTeam.InsertTeam == 0)
        {
            StartCoroutine(insertTeam());
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "サーバーと通信しています。", string.Empty, string.Empty, null, null);
        }
        else
        {
            openDailySelect();
        }
    }

    public void openDailySelect()
    {
        dailyCharengePnl.SetActive(true);
        // The shown attempt number is DailyCount+1, because DailyCount only grows when
        // getDailyTeam fetches opponents.
        if (Main._proTeam.DailyClear == 0)
        {
            dailyCharengeNumTxt.text = "デイリーチャレンジ（" + (Main._proTeam.DailyCount + 1).ToString() + "回目）";
        }
        else
        {
            dailyCharengeNumTxt.text = "デイリーチャレンジ（クリア！！）";
        }
        // Picks the reward tier from completed attempts. After a clear, the current attempt is
        // already counted in DailyCount, so 1 is subtracted. Example: the first attempt is fetched
        // (count 1) and cleared, giving 1-1=0 and the first tier. Uncleared with count 1 gives
        // tier 1 for the second attempt. The cleared level's line is marked as received.
        if (Main._proTeam.DailyCount + (Main._proTeam.DailyClear != 0 ? -1 : 0) == 0)
        {
            dailyReward1Txt.text = "x500" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Easy ? "（受取済み）" : string.Empty);
            dailyReward2Txt.text = "スカウトチケットx3" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Normal ? "（受取済み）" : string.Empty);
            dailyReward3Txt.text = "スカウトチケットx3、目覚まし時計x1" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Hard ? "（受取済み）" : string.Empty);
        }
        else if (Main._proTeam.DailyCount + (Main._proTeam.DailyClear != 0 ? -1 : 0) == 1)
        {
            dailyReward1Txt.text = "x400" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Easy ? "（受取済み）" : string.Empty);
            dailyReward2Txt.text = "スカウトチケットx2" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Normal ? "（受取済み）" : string.Empty);
            dailyReward3Txt.text = "スカウトチケットx3" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Hard ? "（受取済み）" : string.Empty);
        }
        else
        {
            dailyReward1Txt.text = "x300" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Easy ? "（受取済み）" : string.Empty);
            dailyReward2Txt.text = "スカウトチケットx1" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Normal ? "（受取済み）" : string.Empty);
            dailyReward3Txt.text = "スカウトチケットx2" + (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Hard ? "（受取済み）" : string.Empty);
        }
    }
    public void closeDailyCharenge()
    {
        dailyCharengePnl.SetActive(false);
    }
    public void selectDailyCharenge(int level)
    {
        // The label for the chosen level comes from GetString under the daily key.
        string proLevel = GetString.getString("デイリー", level);
        if (Main._proTeam.DailyClear != 0)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "今日はもうクリアしてるよ。また明日チャレンジしよう！", string.Empty, "OK", null, null);
        }
        else
        {
            // DailyLevel is stored before the player confirms, so cancelling the dialog leaves the
            // new level in place.
            Main._proTeam.DailyLevel = level;
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "デイリーチャレンジ（" + proLevel + "）に挑戦します。\n途中選手の体力は回復しません。", "やめとく", "挑戦", null, decideDailyLevel);
        }
    }
    /// <summary>
    /// Turns a win count into how many bracket line segments from the start are coloured red: 1→3,
    /// 2→4, 3→6, 4→9, and any other value→0.
    /// </summary>
    int getWinLine(int win)
    {
        if (win == 1)
        {
            return 3;
        }
        else if (win == 2)
        {
            return 4;
        }
        else if (win == 3)
        {
            return 6;
        }
        else if (win == 4)
        {
            return 9;
        }
        return 0;
    }
    public void decideDailyLevel()
    {
        // Saved opponents resume the same bracket without a new fetch, so DailyCount is not
        // incremented again.
        changePlayerLog = SaveData.GetList<Team>("versusPlayerLog", new List<Team>());
        if (changePlayerLog == null || changePlayerLog.Count == 0)
        {
            StartCoroutine(getDailyTeam());
        }
        else
        {
            createTournament();
            closeDailyCharenge();
        }
    }
    public void retireDaily()
    {
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "デイリーチャレンジを棄権しますか？\n選手の体力は回復しますが、挑戦回数はリセットされません。", "やめとく", "棄権する", null, exeRetire);
    }
    /// <summary>
    /// Ends the challenge without a clear. Every player's Life is restored to MaxLife, wins and
    /// level are reset, and both logs and the topbot state are removed. DailyCount and DailyClear
    /// are kept, so the attempt stays used. main.tap_Versus then reopens the screen.
    /// </summary>
    public void exeRetire()
    {
        Main._proTeam.DailyWin = 0;
        Main._proTeam.DailyLevel = 0;
        for (int i = 0; i < Main._proTeam.ProPlayers.Count; i++)
        {
            Main._proTeam.ProPlayers[i].Life = Main._proTeam.ProPlayers[i].MaxLife;
        }
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Remove("versusGameLog");
        SaveData.Remove("versusPlayerLog");
        Main._team.TopBot = TopBot.Undecided;
        PlayerPrefs.DeleteKey("topbot");
        SaveData.Save();
        closeDailyCharenge();
        tournamentPnl.SetActive(false);
        main.tap_Versus();
    }

    /// <summary>
    /// Used when opponents cannot be loaded. It also clears DailyClear and gives back one attempt,
    /// but player Life is left as it is.
    /// </summary>
    public void exeReset()
    {
        Main._proTeam.DailyWin = 0;
        Main._proTeam.DailyLevel = 0;
        Main._proTeam.DailyClear = 0;
        // Clamp keeps the count from going below zero. A count of 3 becomes 2, and 0 stays 0
        // because Clamp(-1, 0, 0) is 0.
        Main._proTeam.DailyCount = Mathf.Clamp(Main._proTeam.DailyCount - 1, 0, Main._proTeam.DailyCount);
        SaveData.Remove("versusGameLog");
        SaveData.Remove("versusPlayerLog");
        Main._team.TopBot = TopBot.Undecided;
        PlayerPrefs.DeleteKey("topbot");
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Save();
        main.tap_Versus();
    }

    /// <summary>
    /// Returns the placeholder name when the entry is null or its name is empty.
    /// </summary>
    private string getTeamName(int index)
    {
        if (changePlayerLog[index] != null && changePlayerLog[index].TeamName != string.Empty)
        {
            return changePlayerLog[index].TeamName;
        }
        else
        {
            return "ななし";
        }
    }
    /// <summary>
    /// Builds bracket labels in the order of the teamName Text array, then copies them across. Easy
    /// fills 4 labels, Normal 8 and Hard 10, so teamName needs that many.
    /// </summary>
    void setTeamName()
    {
        List<string> names = new List<string>();
        names.Add(Main._proTeam.TeamName);       //1回戦
        // Opponents 0 and 1 are always the first-round pair on the player's side. Other entries
        // are picked through TeamData.getDailyTeamIndex offsets.
        names.Add(changePlayerLog[0].TeamName);  //1回戦
        // The week decides the order on the player's side. First and Third put opponent 1 before
        // the second-round team, and other weeks put it after.
        if (Main._week.Value == EWeek.First || Main._week.Value == EWeek.Third)
        {
            names.Add(changePlayerLog[1].TeamName); //1回戦
            names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel)-1)); //2回戦
        }
        else
        {
            names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 1)); //2回戦
            names.Add(changePlayerLog[1].TeamName); //1回戦
        }

        // Normal and above add the far side. The week decides which of its four slots holds
        // opponent 2: Fourth the first, Second the second, Third the third, and otherwise the
        // last.
        if (Main._proTeam.DailyLevel >= (int)EVersusLevelFlg.Normal)
        {
            if (Main._week.Value == EWeek.Fourth)
            {
                names.Add(changePlayerLog[2].TeamName);  //1回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 2));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 3));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 4));  //2回戦
            }
            else if (Main._week.Value == EWeek.Second)
            {
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 2));  //2回戦
                names.Add(changePlayerLog[2].TeamName);  //1回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 3));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 4));  //2回戦
            }
            else if (Main._week.Value == EWeek.Third)
            {
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 2));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 3));  //2回戦
                names.Add(changePlayerLog[2].TeamName);  //1回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 4));  //2回戦
            }
            else
            {
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 2));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 3));  //2回戦
                names.Add(getTeamName(TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel) - 4));  //2回戦
                names.Add(changePlayerLog[2].TeamName);  //1回戦
            }

            // Hard adds a semifinal pair: the player again, and opponent 3.
            if (Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Hard)
            {
                names.Add(Main._proTeam.TeamName);       //準決勝
                names.Add(changePlayerLog[3].TeamName);  //準決勝
            }
        }

        for (int i = 0; i < names.Count; i++)
        {
            teamName[i].text = names[i];
        }
    }
    /// <summary>
    /// Yields one frame, then shows the load failure notice. Confirming it runs exeReset.
    /// </summary>
    IEnumerator nextMessage()
    {
        yield return null;
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "対戦相手を読み込みできませんでした。デイリーチャレンジをリセットします。", string.Empty, "OK", null, exeReset);
    }
    public void createTournament()
    {
        nextBtn.SetActive(true);
        // Reloads the saved opponents if the field is empty, for example when called straight from
        // tap_versusPnl or decideDailyLevel.
        if (changePlayerLog == null || changePlayerLog.Count == 0)
        {
            changePlayerLog = SaveData.GetList<Team>("versusPlayerLog", new List<Team>());
        }
        // && binds tighter than ||. It aborts when the challenge is uncleared and has fewer than
        // DailyLevel+1 opponents, or when there are no opponents at all. Example: an uncleared
        // DailyLevel of 2 needs at least 3 saved opponents.
        if (Main._proTeam.DailyClear == 0 && changePlayerLog.Count < Main._proTeam.DailyLevel + 1 ||
            changePlayerLog.Count == 0)
        {
            StartCoroutine(nextMessage());
            return;
        }
        setTeamName();
        tournamentPnl.SetActive(true);
        tournamentTitleTxt.text = "デイリーチャレンジ（" + GetString.getString("デイリー", Main._proTeam.DailyLevel) + "）";
        // Resets every path segment to the base colour before colouring progress. Only the first
        // three vs2 segments are reset here.
        for (int i = 0; i < myLine.Length; i++)
        {
            myLine[i].color = new Color(0.07f, 0.34f, 0.53f, 1);
            if (i < 3)
            {
                vs2Line1[i].color = new Color(0.07f, 0.34f, 0.53f, 1);
            }
            if (i < 3)
            {
                vs2Line2[i].color = new Color(0.07f, 0.34f, 0.53f, 1);
            }
        }
        // line is a prefix length. Segments with an index below it are coloured red, so 2 wins
        // colour indexes 0 to 3.
        int line = getWinLine(Main._proTeam.DailyWin);
        for (int i = 0; i < myLine.Length; i++)
        {
            if (i < line)
            {
                myLine[i].color = Color.red;
            }
        }
        // The week picks which second-round path belongs to the player's side, matching the name
        // order in setTeamName.
        if (Main._week.Value == EWeek.First || Main._week.Value == EWeek.Third)
        {
            for (int i = 0; i < vs2Line1.Length; i++)
            {
                if (i < line)
                {
                    vs2Line1[i].color = Color.red;
                }
            }
        }
        else
        {
            for (int i = 0; i < vs2Line2.Length; i++)
            {
                if (i < line)
                {
                    vs2Line2[i].color = Color.red;
                }
            }
        }

        // Easy shows only block A, enlarged and shifted. myLine[5] is hidden.
        if (Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Easy)
        {
            ablock.transform.localPosition = new Vector3(-86.2f, -2, 0);
            ablock.transform.localScale = Vector3.one * 1.2f;
            myLine[5].gameObject.SetActive(false);
            easyWin.SetActive(true);
            normalWin.SetActive(false);
            goFinalTxt.text = string.Empty;
            bblock.SetActive(false);
            if (Main._proTeam.DailyWin == 2)
            {
                myLine[4].color = Color.red;
            }
        }
        else if (Main._proTeam.DailyLevel >= (int)EVersusLevelFlg.Normal)
        {
            // Normal and above show both blocks side by side. Hard changes the win marker and
            // final label further down.
            ablock.transform.localPosition = new Vector3(-148.2f, -2, 0);
            ablock.transform.localScale = Vector3.one;
            myLine[5].gameObject.SetActive(true);
            easyWin.SetActive(false);
            normalWin.SetActive(true);
            goFinalTxt.text = string.Empty;
            bblock.SetActive(true);
            bblock.transform.localPosition = new Vector3(148.2f, -2, 0);
            bblock.transform.localScale = Vector3.one;
            // The week picks the vs3 path on the far side that matches where setTeamName put
            // opponent 2. Month parity picks a second far-side path, capped at getWinLine(1)=3
            // segments, which is the first-round length.
            if (Main._week.Value == EWeek.Fourth)
            {
                for (int i = 0; i < vs3Line1.Length; i++)
                {
                    if (i < line)
                    {
                        vs3Line1[i].color = Color.red;
                    }
                }
                if (Main._month.Value % 2 == 0)
                {
                    for (int i = 0; i < vs3Line3.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line3[i].color = Color.red;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vs3Line4.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line4[i].color = Color.red;
                        }
                    }
                }
            }
            else if (Main._week.Value == EWeek.Second)
            {
                for (int i = 0; i < vs3Line2.Length; i++)
                {
                    if (i < line)
                    {
                        vs3Line2[i].color = Color.red;
                    }
                }
                if (Main._month.Value % 2 == 0)
                {
                    for (int i = 0; i < vs3Line3.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line3[i].color = Color.red;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vs3Line4.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line4[i].color = Color.red;
                        }
                    }
                }
            }
            else if (Main._week.Value == EWeek.Third)
            {
                for (int i = 0; i < vs3Line3.Length; i++)
                {
                    if (i < line)
                    {
                        vs3Line3[i].color = Color.red;
                    }
                }
                if (Main._month.Value % 2 == 0)
                {
                    for (int i = 0; i < vs3Line1.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line1[i].color = Color.red;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vs3Line2.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line2[i].color = Color.red;
                        }
                    }
                }
            }
            else if (Main._week.Value == EWeek.First)
            {
                for (int i = 0; i < vs3Line4.Length; i++)
                {
                    if (i < line)
                    {
                        vs3Line4[i].color = Color.red;
                    }
                }
                if (Main._month.Value % 2 == 0)
                {
                    for (int i = 0; i < vs3Line1.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line1[i].color = Color.red;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vs3Line2.Length; i++)
                    {
                        if (i < line && i < getWinLine(1))
                        {
                            vs3Line2[i].color = Color.red;
                        }
                    }
                }
            }

            // On Hard the final label is shown, and the final base appears only after 3 or more
            // wins.
            if (Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Hard)
            {
                normalWin.SetActive(false);
                goFinalTxt.text = "決勝へ";
                if (Main._proTeam.DailyWin >= 3)
                {
                    finalBase.SetActive(true);
                }
                else
                {
                    finalBase.SetActive(false);
                }
            }
        }
        // Once cleared, retire and next are swapped for close, and dailyClear applies the reward.
        if (Main._proTeam.DailyClear != 0)
        {
            retireBtn.SetActive(false);
            closeBtn.SetActive(true);
            nextBtn.SetActive(false);
            dailyClear();
        }
        else
        {
            retireBtn.SetActive(true);
            closeBtn.SetActive(false);
            nextBtn.SetActive(true);
        }
    }
    public void closeTournament()
    {
        tournamentPnl.SetActive(false);
        // After a clear, the main panel is refreshed so the cleared status text updates.
        if (Main._proTeam.DailyClear != 0)
        {
            tap_versusPnl();
        }
    }
    /// <summary>
    /// DailyLevel is reset and the saved opponents are removed, so the next challenge fetches a new
    /// bracket.
    /// </summary>
    void dailyClear()
    {
        Main._proTeam.DailyLevel = 0;
        SaveData.Remove("versusPlayerLog");
        string rewardStr = string.Empty;
        // Only Easy adds coins, decided by DailyCount: 1 gives 500, 2 gives 400, and any other
        // count gives 300. The total is copied into _itemData and saved under point.
        if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Easy)
        {
            if (Main._proTeam.DailyCount == 1)
            {
                Main._coin.Value += 500;
                rewardStr = "500P";
            }
            else if (Main._proTeam.DailyCount == 2)
            {
                Main._coin.Value += 400;
                rewardStr = "400P";
            }
            else
            {
                Main._coin.Value += 300;
                rewardStr = "300P";
            }
            Main._itemData.Coin = (int)Main._coin.Value;
            SaveData.SetClass<Point>("point", Main._itemData);
        }
        else if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Normal)
        {
            if (Main._proTeam.DailyCount == 1)
            {
                rewardStr = "スカウトチケット3枚";
            }
            else if (Main._proTeam.DailyCount == 2)
            {
                rewardStr = "スカウトチケット2枚";
            }
            else
            {
                rewardStr = "スカウトチケット1枚";
            }
        }
        else if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Hard)
        {
            if (Main._proTeam.DailyCount == 1)
            {
                rewardStr = "スカウトチケット3枚と目覚し時計1個";
            }
            else if (Main._proTeam.DailyCount == 2)
            {
                rewardStr = "スカウトチケット3枚";
            }
            else
            {
                rewardStr = "スカウトチケット2枚";
            }
        }
        // The dialog appears only on a return from a match, and the flag is cleared so it is shown
        // at most once for that return. Confirming runs rewardOK.
        if (versusFlg && Main._proTeam.DailyClear > 0)
        {
            versusFlg = false;
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "おめでとう！報酬の" + rewardStr + "を手に入れたよ！\nまた明日チャレンジしよう！", string.Empty, "OK", null, rewardOK);
        }
    }
    public void rewardOK()
    {
        // Hands off to main.getCoin after the reward dialog is confirmed.
        main.getCoin();
    }
    public void goGame()
    {
        // Set before saving and loading so tap_versusPnl redraws the bracket when the player comes
        // back.
        Versus.versusFlg = true;
        saveData(); savePointData();
        // Loading.nexet_secne names the target scene, and the loading scene is opened first.
        // Unused assets are then released and a collection is forced.
        Loading.nexet_secne = "Game";
        SceneManager.LoadScene("loading");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    public void tap_OrderBtn()
    {
        // With fewer than nine players a notice is shown first, then the order opens with
        // changeFlg false. A full roster opens it with changeFlg true.
        if (Main._proTeam.ProPlayers.Count < 9)
        {
            comfirmPnl.SetActive(true);
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "9人以上登録されるまではオーダーを変更できませんのでご注意ください。", string.Empty, "OK", null, openOrder);
		}
		else
        {
            openOrder(true);
        }
    }
    public void openOrder()
    {
        openOrder(false);
    }
    public void openOrder(bool changeFlg)
    {
        // closeOrder is passed as the callback, along with the live roster list and the Versus
        // context.
        order.orderChange(closeOrder, changeFlg, Main._proTeam.ProPlayers, "Versus", false);
    }
    public void closeOrder()
    {
        // The order is saved and the screen rebuilt before upload. tap_versusPnl recomputes
        // teamScore, which updTeamData reads for teamRank.
        saveProTeam();
        tap_versusPnl();
        // Only rosters of nine or more are sent to the server.
        if (Main._proTeam != null && Main._proTeam.ProPlayers.Count >= 9)
        {
            StartCoroutine(updTeamData());
        }
    }
    /// <summary>
    /// Switches between the sub view and the result view. Exactly one is active at a time.
    /// </summary>
    public void tap_changeView()
    {
        subFlg = !subFlg;
        subPnl.SetActive(subFlg);
        resultPnl.SetActive(!subFlg);
    }
    public void tap_UserID()
    {
        userIDPnl.SetActive(true);
        // Fills the inputs with the current pro team values and the saved user ID.
        teamNameIF.text = Main._proTeam.TeamName;
        shortNameIF.text = Main._proTeam.ShortName;
        teamIniIF.text = Main._proTeam.TeamIni;
        userIDIF.text = PlayerPrefs.GetString("userID", string.Empty);
    }
    public void changeUserID()
    {
        // Strips ASCII spaces as the user types. Other whitespace is kept.
        userIDIF.text = userIDIF.text.Replace(" ", string.Empty);
    }
    public void insertUserID()
    {
        // The ID must be at least 6 characters without spaces, and the team must have a TeamID.
        // The error message mentions only the length.
        if (userIDIF.text.Replace(" ", string.Empty).Length >= 6 && Main._team.TeamID != string.Empty)
        {
            StartCoroutine(updUserID());
        }
        else
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ユーザーIDは6文字以上で入力してください。", string.Empty, "OK", null, null);
        }
    }
    public void closeUserIDPnl()
    {
        userIDPnl.SetActive(false);
    }
    IEnumerator updUserID()
    {
        // In testMode nothing is sent and the panel stays open.
        if (Main.testMode)
        {
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("teamID", Main._team.TeamID);
        form.AddField("teamName", teamNameIF.text);
        form.AddField("teamIni", teamIniIF.text);
        form.AddField("shortName", shortNameIF.text);
        form.AddField("userID", userIDIF.text);
        // proFlg is 1 only when a full roster has already been uploaded (InsertTeam 1).
        if (Main._proTeam != null && Main._proTeam.ProPlayers.Count >= 9 && Main._proTeam.InsertTeam == 1)
        {
            form.AddField("proFlg", 1);
        }
        else
        {
            form.AddField("proFlg", 0);
        }

        WWW www = new WWW(updateURL, form);
        yield return www;

        // A non-null error means the request failed. No local value changes, and the panel closes
        // once the notice is confirmed.
        if (www.error != null)
        {
            Debug.Log("upd Error!");
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "すみません。何らかの原因で登録できませんでした。\nしばらくしてからもう一度試して頂くか、サポートに連絡してください。", string.Empty, "OK", null, closeUserIDPnl);
        }
        else
        {
            Debug.Log("upd Success");
            // On success the team name is kept as typed. The initial, short name and user ID are
            // stored without spaces, then the pro team is saved.
            Main._proTeam.TeamName = teamNameIF.text;
            teamNameTxt.text = teamNameIF.text;
            Main._proTeam.TeamIni = teamIniIF.text.Replace(" ", string.Empty);
            Main._proTeam.ShortName = shortNameIF.text.Replace(" ", string.Empty);
            PlayerPrefs.SetString("userID", userIDIF.text.Replace(" ", string.Empty));
            userIDTxt.text = userIDIF.text.Replace(" ", string.Empty);
            SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
            SaveData.Save();
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "更新しました。", string.Empty, "OK", null, closeUserIDPnl);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
        }
    }
    IEnumerator insertTeam()
    {
        // In testMode it exits before any request, and InsertTeam stays 0.
        if (Main.testMode)
        {
            yield break;
        }
        // The whole pro team is sent as JSON together with its identity fields and rank.
        string proTeamData = TeamData.data2Json<ProTeam>(Main._proTeam);

        WWWForm form = new WWWForm();
        form.AddField("teamID", Main._team.TeamID);
        form.AddField("userId", PlayerPrefs.GetString("userID", string.Empty));
        form.AddField("teamName", Main._proTeam.TeamName);
        form.AddField("teamIni", Main._proTeam.TeamIni);
        form.AddField("shortName", Main._proTeam.ShortName);
        form.AddField("teamRank", teamScore[5]);
        form.AddField("teamData", proTeamData);

        WWW www = new WWW(insertURL, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("ins Error!");
            // The dialog is hidden for one frame before the failure notice is shown. The notice
            // still lets the player go on to level selection.
            comfirmPnl.SetActive(false);
            yield return null;
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "チームの登録ができませんでした。そのまま対人戦に進むことは可能ですが、念のためサポートにご連絡ください。", "とじる", "対人戦", null, openDailySelect);
        }
        else
        {
            Debug.Log("ins Success");
            comfirmPnl.SetActive(false);
            // Marking the team as inserted stops tap_DailyCharengeBtn from uploading it again. The
            // flag is saved before selection opens.
            Main._proTeam.InsertTeam = 1;
            saveProTeam();
            openDailySelect();
        }
    }
    IEnumerator updTeamData()
    {
        if (Main.testMode)
        {
            yield break;
        }
        // Sends the roster and weekly results. The outcome is only logged, and no local state
        // changes.
        string proTeamData = TeamData.data2Json<ProTeam>(Main._proTeam);

        WWWForm form = new WWWForm();
        form.AddField("teamID", Main._team.TeamID);
        form.AddField("teamName", Main._proTeam.TeamName);
        form.AddField("teamRank", teamScore[5]);
        form.AddField("weeklyWin", Main._proTeam.WeeklyWin);
        form.AddField("weeklyLose", Main._proTeam.WeeklyLose);
        form.AddField("weeklyPoint", Main._proTeam.WeeklyPoint);
        form.AddField("weeklyRanking", Main._proTeam.Ranking);
        form.AddField("teamData", proTeamData);

        WWW www = new WWW(updTeamURL, form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("upd Error!");
        }
        else
        {
            Debug.Log("upd Success");
        }
    }
    /// <summary>
    /// There is no testMode check here, so level selection always fetches from the server. The
    /// waiting dialog opens one frame after the call.
    /// </summary>
    IEnumerator getDailyTeam()
    {
        yield return null;
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "対戦相手の情報を取得中です。", string.Empty, string.Empty, null, null);
        WWWForm form = new WWWForm();
        form.AddField("level", Main._proTeam.DailyLevel);
        form.AddField("teamID", Main._team.TeamID);

        WWW www = new WWW(getDailyURL, form);
        yield return www;

        // On failure the notice is shown and the selection panel is closed. DailyCount and the
        // opponent list are left unchanged.
        if (www.error != null)
        {
            Debug.Log("select Error!");
            comfirmPnl.SetActive(false);
            yield return null;
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "対戦相手の情報を取得できませんでした。サポートに問い合わせ下さい。", string.Empty, "OK", null, null);
            closeDailyCharenge();
        }
        else
        {
            // Each server entry becomes a Team. Entries with TeamData become playable teams set to
            // TopBot.Middle with full Life. Entries without data become name-only teams marked
            // TopBot.NameOnly.
            List<ServerData> serverDataList = TeamData.json2List<ServerData>(www.text);
            changePlayerLog.Clear();
            for (int i = 0; i < serverDataList.Count; i++)
            {
                if (serverDataList[i].TeamData != string.Empty)
                {
                    Team team = TeamData.json2Data<Team>(serverDataList[i].TeamData);
                    team.TopBot = TopBot.Middle;
                    for (int ii = 0; ii < team.Players.Count; ii++)
                    {
                        team.Players[ii].Life = team.Players[ii].MaxLife;
                    }
                    changePlayerLog.Add(new Team(team));
                }
                else if (serverDataList[i] != null)
                {
                    Team nameOnlyTeam = new Team();
                    nameOnlyTeam.TeamName = serverDataList[i].TeamName;
                    nameOnlyTeam.TopBot = TopBot.NameOnly;
                    changePlayerLog.Add(new Team(nameOnlyTeam));
                }
            }
            // An attempt is counted only when opponents were fetched. openDailySelect and
            // dailyClear read this count for reward tiers.
            Main._proTeam.DailyCount += 1;
            SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
            //名前がかぶっていたら書き換え
            for (int i = 0; i < changePlayerLog.Count; i++)
            {
                for (int ii = 0; ii < changePlayerLog.Count; ii++)
                {
                    if (i != ii && changePlayerLog[i].TeamName == changePlayerLog[ii].TeamName)
                    {
                        changePlayerLog[i].TeamName = "ななし";
                    }
                }
            }
            // The opponents are persisted so tap_versusPnl and decideDailyLevel can resume, then
            // the bracket is drawn and selection closes.
            SaveData.SetList<Team>("versusPlayerLog", changePlayerLog);
            SaveData.Save();
            comfirmPnl.SetActive(false);
            createTournament();
            closeDailyCharenge();
        }
    }
    /// <summary>
    /// Persists the school team before the scene change in goGame.
    /// </summary>
    void saveData()
    {
        print("データを保存");
        SaveData.SetClass("team", Main._team);
        SaveData.Save();
    }
    /// <summary>
    /// Persists the pro team immediately. It is used after order edits and after a successful
    /// upload.
    /// </summary>
    void saveProTeam()
    {
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Save();
    }
    /// <summary>
    /// Persists point data before the scene change in goGame.
    /// </summary>
    void savePointData()
    {
        print("データを保存");
        SaveData.SetClass("point", Main._itemData);
        SaveData.Save();
    }
}
