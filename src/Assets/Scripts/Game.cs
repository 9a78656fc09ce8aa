/*
 * Runs one simulated baseball match in a Unity scene, from building the teams to the result
 * screen. Start creates or restores both teams, decides which side the user's team bats on and
 * fills the pre-game panel; tap_GameBtn then calls initGame and startPlay. Each plate appearance
 * goes through playBall, which takes the next saved GameLog or asks GameSimulater for a new one,
 * applies stamina, growth and stat bookkeeping, then hands the log to gameAnim.startPitch or
 * straight to setCurrentGameStatus. setCurrentGameStatus updates the board and either chains into
 * startPlay or pauses for the user; change() switches halves after three outs, and gameSet()
 * settles rewards, ranking and saves. Static fields such as isTop, _currentOrder, topTeam, botTeam
 * and the point totals are shared with other scripts, and every at-bat and substitution is saved
 * so that re-entering the scene replays the match up to where it stopped.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using SocialConnector;

public class Game : MonoBehaviour
{
	public GameObject teamDataPnl;

	public GameObject GameLogPnl;

	public Manager manager;

	public Material black;
	public Material blue;
	public Material red;
    public Material pink;

	/// <summary>
	/// Uniform renderers for the fielding side; setUniformColor gives them the fielding team's
	/// material.
	/// </summary>
	public PlayerColor[] defense;
	/// <summary>
	/// Uniform renderers for the batting side; setUniformColor gives them the batting team's
	/// material.
	/// </summary>
	public PlayerColor[] offense;

	[SerializeField]
	TeamName teamName;

	public GameObject testPnl;

	public Text test;

	public GameObject eventPnl;

	public EventWindow eventWindow;

	public Text debugLogTxt;

	// 日付
	public Text DateTxt;

	// スコアボード
	public Text[] scoreBoardTop;

	// スコアボード
	public Text[] scoreBoardBot;

	public Text[] scoreBoardInning;

	public Text stageTxt;

	// チーム情報
	public Text topTeamName;
	public Text topTeamRank;
	public Text[] topTeamScore;
	public Image[] topTeamRankImg;
	public Image[] topTeamScoreImg;

	// チーム情報
	public Text botTeamName;
	public Text botTeamRank;
	public Text[] botTeamScore;
	public Image[] botTeamRankImg;
	public Image[] botTeamScoreImg;

    // ゲームセット
    public GameObject gameSetPnl;

	public Image gameResultImg;

	public Sprite winSprite;

	public Sprite loseSprite;

	public Text resultTopNameTxt;

	public Text resultBotNameTxt;

	public Text resultTopPointTxt;

	public Text resultBotPoinTxt;

	public Text resultHRTxt;

	public Text resultTxt;

	public Text resultRankTxt;

	public GameObject backhomeBtn;

    // イニング表示
    public Text inningTxt;

	public Text logDetail;

	// イニング切り替わり演出
	public GameObject cutinPnl;

	public Text cutinTxt;

	// アウトカウント
	public GameObject[] outCountImg;

	// ランナー
	public GameObject[] runnerImg;

	// スコアボード
	public GameObject topMark;

	public GameObject botMark;

	public Text scoreTopName;

	public Text scoreTopPoint;

	public Text scoreBotName;

	public Text scoreBotPoint;

	public Text vsPitcher;

    public Image vsPitcherLifeImg;

    public Text vsSpeed;

    public Image vsControlImg;

    public Image vsBreakingImg;

    public Text vsBatter;

    public Image vsBatterLifeImg;

    public Text vsAverage;

    public Image vsContactImg;

    public Image vsPowerImg;

    public Order order;

	public GameObject replayPnl;

	// アニメーションコントローラー
	public GameAnimation gameAnim;

    // ランナーファーストオブジェクト
    public GameObject firstRunner;

    // ランナーファーストアニメーター
    public Animator firstRunnerAnim;

    // ランナーセカンドオブジェクト
    public GameObject secondRunner;

    // ランナーセカンドアニメーター
    public Animator secondRunnerAnim;

    // ランナーサードオブジェクト
    public GameObject thirdRunner;

    // ランナーサードアニメーター
    public Animator thirdRunnerAnim;

    /// <summary>
    /// Field models: index 0 is the batter (setBatter positions it), and indexes 1-9 are fielders
    /// addressed by position number, with index 2 used as the point every fielder faces.
    /// </summary>
    public GameObject[] player;

    // ピッチャーアニメーター
    public Animator pitcherAnim;

    // 監督演出
    public GameObject managerCutPnl;

	public Text managerCutTxt;

	public GameObject changeStartingMemberBtn;

    // 攻撃守備切り替え
    public static bool isTop = true;

    /// <summary>
    /// True when the user's team is topTeam, so it bats first. The recurring test (topBotFlg
    /// &amp;&amp; isTop) || (!topBotFlg &amp;&amp; !isTop) means the user's team is batting.
    /// </summary>
    private bool topBotFlg;

    // 現在のオーダー
    public static int _currentOrder = 1;

    // 先攻
    public static Team topTeam;

    // 後攻
    public static Team botTeam;

    // 元の状態のチーム情報
    public static Team initTopTeam;

    // 元の状態のチーム情報
    public static Team initBotTeam;

    // 得点
    public static int _topPoint = 0;

    // 得点
    public static int _botPoint = 0;

    // ヒット
    private int topHit = 0;

    // ヒット
    private int botHit = 0;

    // エラー
    private int topError = 0;

    // エラー
    private int botError = 0;

    // アウトカウント
    private int outCount = 0;

    // 回
    private int inning = 1;

    // 攻撃順
    private int topBattintOrder = 1;

    // 攻撃順
    private int botBattintOrder = 1;

    // 守備チーム
    private Team defenseTeam;

	/// <summary>
	/// Pitcher object handed to the simulator. setCurrentPitcher rebuilds it from defenseTeam, and
	/// orderCorrection and the stamina loss in playBall change it directly.
	/// </summary>
	private Player currentPitcher;

    // 打者
    private Player currentBatter;

    /// <summary>
    /// Runners on base after the last play. playBall rebuilds it from clones of the log's runners,
    /// change() clears it, and simulateResult passes it to the simulator.
    /// </summary>
    private List<Runner> currentRunner = new List<Runner>();

    // インプレイフラグ
    private bool inPlayFLg = false;

    /// <summary>
    /// Pause request. While true, setCurrentGameStatus and change() finish the current step but do
    /// not call startPlay again.
    /// </summary>
    private bool timeFlg = false;
    /// <summary>
    /// True while the order selection panel should be open; Update's paused layout shows
    /// orderChangePnl or currentOrderPnl from it.
    /// </summary>
    private bool changeOrderFlg = false;
    // プレイ倍速フラグ
    private int gameSpeed = 1;

	public Image normalSpeedBtn;

	public Image doubleSpeedBtn;

	public Image skipSpeedBtn;

    public GameObject animSkipBtn;
    // 現在のオーダー
    private List<GameOrder> gameOrders = new List<GameOrder>();
    /// <summary>
    /// Saved lineup snapshots. In a normal match index 0 is the opponent and index 1 the user's
    /// team; each later entry is a substitution, matched one-for-one with a substitution record in
    /// saveGameLog.
    /// </summary>
    private List<Team> changePlayerLog = new List<Team>();
    /// <summary>
    /// Multiplier for the BPoint and PPoint gains in calcBPoint and calcPPoint, set once in Start.
    /// </summary>
    private float scoutRate = 1f;
    // 選手交代ログのインデックス
    private int changePlayerLogIndex = 1;
    // 試合ログ
    private GameLog currentLog = new GameLog();

    // ホームラン
    private List<string> resultHR = new List<string>();

	// ゲームセット自動時止め
	private bool stopGameBatterFlg = false;

	/// <summary>
	/// Stop automatic play when the user's team has a runner on second or third; the default is on.
	/// </summary>
	private bool stopGameChanceFlg = false;

    /// <summary>
    /// Stop automatic play when the opponent has a runner on second or third; the default is on.
    /// </summary>
    private bool stopGamePinchFlg = false;
	// 現在のストップ選手
	private string currentStopPlayerID = String.Empty;

    // 自動速さ設定
    private int autoType = 1;

    public Image autoBtn;

    public Image manualBtn;

    public Text autoTypeTxt;

    public Toggle batterTgl;

    public Text stopPlayerID;

    public Toggle chanceTgl;

    public Toggle pinchTgl;

    public GameObject gameSettingPnl;

	public GameObject retireBtn;

	// システムオーダーデータ
	[SerializeField]
	SystemTable _sysData;

    // ゲームオーダーリスト
    public GameObject orderContents;

    // ゲームオーダーボタン
    public GameOrderBtn gameOrderBtnPref;

    // オーダー変更画面
    public GameObject orderChangePnl;

    // 現在のオーダー表示
    public GameObject currentOrderPnl;

	public Text currentOrderText;

    // 管理者フキダシ(オーダーオブジェ右)
    public GameObject fukidashi;

    // 管理者フキダシオブジェ右のテキスト
    public Text fukidashiTxt;

    public GameObject command;

    // 固定ボタン
    public Image koteiBtn;

    // オーダー変更ボタンオブジェ
    public GameObject orderChangeBtn;

	// オーダー変更ボタンオブジェ
	public GameObject playerChangeBtn;

    // タイムボタン
    public Image timeBtn;

    // 決めボタン
    public GameObject autoPlayBtn;
	// 決めボタン
	public GameObject nextPlayBtn;

    // 表時の守備データ
    public GameObject defenseDataPnl;

    // 裏時の守備データ
    public GameObject offenseDataPnl;

    // ピッチャーデータ
    public GameObject pitcherDataPnl;

    // バッターデータ
    public GameObject batterDataPnl;

	// 守備者名前
	public Text[] defenseName;

	// 守備者体力
	public Image[] defenseLifeImg;

	// 走力
	public Image[] runImg;

	// 送球
	public Image[] throwImg;

	// 守備
	public Image[] defenseImg;

    public GameObject settingBtn;

    // ボタンタイプ
    private int commandType;
    // 現在の得点
    private int currentPoint;
    // ゲームログ
    private List<GameLog> saveGameLog = null;

    // ゲームログのインデックス
    private int gameLogIndex = 0;

    // リプレイモード
    private bool replayMode = false;

    // 管理者演出回避
    private int stopInning;

    // アニメーション強制終了コルーチン
    private Coroutine endCoroutine = null;

    // リセットボタン
    public GameObject resetBtn;

    public GameObject movieLifeBtn;

    public GameObject adTxt;

    public GameObject resetItemTxt;

    public Text resetTxt;

    public Text resetDiaTxt;

    // 確認ポップアップ
    public GameObject comfirmPnl;

    //文言表示
    public ComfirmWindow comfirmWindow;

    // 負け試合再挑戦フラグ
    private bool canResetFlg = false;

    /// <summary>
    /// Whether the user's team won, set in gameSet and read by the result screen, tap_Home and
    /// calcRank.
    /// </summary>
    private bool gameWinFlg = false;

	/// <summary>
	/// Keeps the selected order across plays. Without it, each play resets the order to the first
	/// entry.
	/// </summary>
	bool koteiFlg = false;

	// 選手作成
	Team createEnemyTeam(Team enemy)
	{
		// Fills the given Team as the opponent for a normal match and returns it. Its name row
		// comes from a band of teamName.param picked by the user's GameWin: 1 → rows 0-24, 2 →
		// 25-45, 3 → 46-52, 4 → 53-84, 5 → 85-94, anything else → 95-99. Because Random.Range with
		// ints excludes its upper bound, teamName.param must hold at least 100 rows.
		enemy.Events = new List<global::Event>();
		enemy.PracticeMenu = new List<global::Practice>();
		enemy.Mission = new List<global::Mission>();
		int teamdataIndex = 0;
		if (Main._team.GameWin == 1)
		{
			teamdataIndex = UnityEngine.Random.Range(0, 25);
		}
		else if (Main._team.GameWin == 2)
		{
			teamdataIndex = UnityEngine.Random.Range(25, 46);
		}
		else if (Main._team.GameWin == 3)
		{
			teamdataIndex = UnityEngine.Random.Range(46, 53);
		}
		else if (Main._team.GameWin == 4)
		{
			teamdataIndex = UnityEngine.Random.Range(53, 85);
		}
		else if (Main._team.GameWin == 5)
		{
			teamdataIndex = UnityEngine.Random.Range(85, 95);
		}
		else
		{
			teamdataIndex = UnityEngine.Random.Range(95, 100);
		}
		enemy.TeamName = teamName.param[teamdataIndex].Name;
		enemy.ShortName = teamName.param[teamdataIndex].Short;
		enemy.TeamIni = teamName.param[teamdataIndex].Ini;
		// Passes the user's color type and the 0-3 range that getMaterial understands.
		enemy.ColorType = TeamData.deffNumber(Main._team.ColorType, 0, 3);
		// Roster size is 9 to 18 players, because the int upper bound is exclusive; from the third
		// win on it is always 18.
		int count = UnityEngine.Random.Range(9, 19);
        if (Main._team.GameWin >= 3)
        {
            count = 18;
        }
		// July and August count as summer for player generation.
		bool isSummer = (Main._month.Value >= 7 && Main._month.Value <= 8);
		// Shuffles positions 1-9 by sorting on fresh Guids, so the first nine generated players
		// each get a different position and the rest get 0 (bench).
		int[] ArrPosition = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
		int[] randomPosition = ArrPosition.OrderBy(i => Guid.NewGuid()).ToArray();
		// Opponent strength starts at GameWin clamped to 1-5 and is raised for stronger user
		// teams. Example: TeamRank 4 and GameWin 5 draws 4-6, and any draw below 5 becomes 5,
		// giving 5 or 6; GameWin 6 or more gives 7.
		int teamRank = Mathf.Clamp(Main._team.GameWin, 1, 5);
		if (Main._team.TeamRank >= 4)
		{
			if(Main._team.GameWin == 1)
			{
				teamRank = 2;
			}
			else if (Main._team.GameWin > 1 && Main._team.GameWin < 4)
			{
				int randomRank = UnityEngine.Random.Range(3, 5);
				teamRank = randomRank < Main._team.GameWin ? Main._team.GameWin : randomRank;
			}
			else if (Main._team.GameWin >= 4 && Main._team.GameWin < 6)
			{
				int randomRank = UnityEngine.Random.Range(4, 7);
				teamRank = randomRank < Main._team.GameWin ? Main._team.GameWin : randomRank;
			}
			else if (Main._team.GameWin >= 6)
			{
				teamRank = 7;
			}
		}
		else if(Main._team.TeamRank >= 3)
		{
			if (Main._team.GameWin == 1)
			{
				teamRank = UnityEngine.Random.Range(1, 3);
			}
            else if (Main._team.GameWin == 2)
            {
                int randomRank = UnityEngine.Random.Range(2, 4);
                teamRank = randomRank < Main._team.GameWin ? Main._team.GameWin : randomRank;
            }
			else if (Main._team.GameWin == 3)
			{
				teamRank = 4;
			}
			else if (Main._team.GameWin > 3)
			{
				teamRank = Main._team.GameWin;
			}
		}
		// Turns strength into the reputation shown for the opponent: 6+ → 4, 4-5 → 3, 3 → 2, below
		// 3 → 1.
		if (teamRank >= 6)
		{
			enemy.TeamRank = 4;
		}
		else if(teamRank >= 4)
		{
			enemy.TeamRank = 3;
		}
		else if(teamRank >= 3)
		{
			enemy.TeamRank = 2;
		}
		else
		{
			enemy.TeamRank = 1;
		}
		enemy.Players = new List<Player>();
		for (int j = 0; j < count; j++)
		{
			// Each player is generated with the list built so far; slot j of the first nine takes
			// the shuffled position.
			enemy.Players.Add(TeamData.insertEnemyPlayer(isSummer, teamRank, j, j < 9 ? randomPosition[j] : 0, enemy.Players));
		}
        enemy.ScoutPlayers = new List<Player>();
        enemy.RetirePlayers = new List<Player>();
		enemy.ProPlayers = new List<Player>();
		return enemy;
	}

	/// <summary>
	/// Maps a ColorType of 0-3 to its material; any other value falls back to black.
	/// </summary>
	Material getMaterial(int type)
	{
		switch (type)
		{
			case 0:
				return black;
			case 1:
				return blue;
			case 2:
				return red;
			case 3:
				return pink;
		}
		return black;
	}

	public void setUniformColor()
	{
		// The batting team's color goes on the offense models and the fielding team's on the
		// defense models, so change() calls this again after every switch of halves.
		Material offenceMat = getMaterial((isTop ? topTeam : botTeam).ColorType);

		Material defenceMat = getMaterial((isTop ? botTeam : topTeam).ColorType);
		foreach (PlayerColor player in defense)
		{
			player.setUniformColor(defenceMat);
		}
		foreach (PlayerColor player in offense)
		{
			player.setUniformColor(offenceMat);
		}
	}

	/// <summary>
	/// Callback for the tutorial conversation started in Start; it closes the panel and saves the
	/// event flags, including the cleared one-time flag.
	/// </summary>
	public void endEvent()
	{
		eventPnl.SetActive(false);
		SaveData.SetList<global::Event>("event", Main._eventData);
		SaveData.Save();
	}

    /// <summary>
    /// Picks whether the user's team bats first. A stored topBot preference of 1 or 2 forces top or
    /// bottom and any other stored value gives a coin flip, and the key is then deleted, so it
    /// applies to one match only. Without the key, an Undecided TopBot is settled by a coin flip
    /// and a decided one is kept, so a resumed match stays on the same side. The result is saved
    /// with the team.
    /// </summary>
    private bool decideTopBottom(Team myTeam)
    {
        bool topFlg = false;
		if (PlayerPrefs.HasKey("topBot"))
		{
			if (PlayerPrefs.GetInt("topBot") == 1)
			{
				Main._team.TopBot = 1;
				topFlg = true;
			}
			else if (PlayerPrefs.GetInt("topBot") == 2)
			{
				Main._team.TopBot = 2;
				topFlg = false;
			}
			else
			{
				// Random.Range(0, 2) with ints returns 0 or 1, so this is an even split.
				if (UnityEngine.Random.Range(0, 2) > 0)
				{
					Main._team.TopBot = 1;
					topFlg = true;
				}
				else
				{
					PlayerPrefs.DeleteKey("topBot");
					Main._team.TopBot = 2;
					topFlg = false;
				}
			}
            PlayerPrefs.DeleteKey("topBot");
		}
        else if (Main._team.TopBot == TopBot.Undecided)
        {
            if (UnityEngine.Random.Range(0, 2) > 0)
            {
                Main._team.TopBot = 1;
                topFlg = true;
            }
            else
            {
				PlayerPrefs.DeleteKey("topBot");
                Main._team.TopBot = 2;
                topFlg = false;
            }
        }
        else if (Main._team.TopBot == 1)
        {
            topFlg = true;
        }
        else
        {
            topFlg = false;
        }
        saveTeamData();
        SaveData.Save();
        return topFlg;
    }

    /// <summary>
    /// Runs once when the scene loads and prepares everything up to the pre-game panel; play itself
    /// waits for tap_GameBtn.
    /// </summary>
    void Start()
    {
        testPnl.SetActive(Main.testMode);
        isTop = true;
        // Only logs whether a rewarded video is ready; the result screen checks again before
        // offering the video button.
        if (AdMobManager.rewardBasedVideo != null && AdMobManager.rewardBasedVideo.IsLoaded())
        {
            print("Start():動画読み込み済み");
        }
        else
        {
            print("Start():動画読み込み失敗");
        }

        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is non-zero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
        AudioManager.Instance.PlayBGM("gameBGM", 1.5f);
        // ピッチャーアニメーションの初期化
        gameAnim.initPitcher(true);
        // 状態アニメーションの初期化
        gameAnim.initState();
        //守備アニメーションの初期化
        gameAnim.initDefense();

		// Reputation factor times (0.4 × GameWin + 0.6). Example: reputation 4 with GameWin 2
		// gives 1.3 × 1.4 = 1.82.
		if (Main._teamRank.Value == 4)
		{
			scoutRate = 1.3f * (Main._team.GameWin * 0.4f + 0.6f);
		}
		else if (Main._teamRank.Value == 3)
		{
			scoutRate = 1.15f * (Main._team.GameWin * 0.4f + 0.6f);
		}
		else
		{
			scoutRate = 1f * (Main._team.GameWin * 0.4f + 0.6f);
		}

		// The header shows the daily challenge round (the final when DailyWin equals DailyLevel);
		// otherwise it shows month, week and the first queued event, so Events must not be empty
		// in a normal match.
		if (Versus.versusFlg && Main._proTeam.DailyLevel > 0)
		{
			DateTxt.text = "デイリーチャレンジ（" + GetString.getString("デイリー", Main._proTeam.DailyLevel) + "） " + (Main._proTeam.DailyWin == Main._proTeam.DailyLevel ? "決勝" : (Main._proTeam.DailyWin + 1).ToString() + "回戦");
		}
		else
		{
			DateTxt.text = Main._month.Value.ToString() + "月" + Main._week.Value.ToString() + "週\u3000" + Main._team.Events[0].EventName;
		}
        // Daily challenges and normal matches keep their logs under separate keys, so one cannot
        // replay the other's at-bats.
        saveGameLog = Versus.versusFlg ? SaveData.GetList<GameLog>("versusGameLog", new List<GameLog>()) : SaveData.GetList<GameLog>("gameLog", new List<GameLog>());
		changePlayerLog = Versus.versusFlg ? SaveData.GetList<Team>("versusPlayerLog", new List<Team>()) : SaveData.GetList<Team>("changePlayerLog", new List<Team>());
		// Saved at-bats mean the scene was left mid-match; replay mode makes playBall re-run them
		// before simulating anything new.
		if (saveGameLog != null && saveGameLog.Count > 0)
        {
            replayMode = true;
            replayPnl.SetActive(true);
		}
		changeStartingMemberBtn.SetActive(!replayMode);
		Team top = new Team();
		Team bot = new Team();

		// First entry into this match: generate the opponent, snapshot the user's team and save
		// both at indexes 0 and 1, so a restart meets the same opponent.
		if (changePlayerLog.Count == 0)
		{
			bot = createEnemyTeam(bot);
			changePlayerLog.Add(new Team(bot));
			top = new Team(Main._team);
			changePlayerLog.Add(new Team(top));
			saveChangePlayerLogData();
		}
		else if (Versus.versusFlg)
		{
			// In a daily challenge the opponent sits at the index equal to the wins so far, and
			// the user's lineup at the index given by getDailyTeamIndex. If that entry does not
			// exist yet, the lineup is built from the normal team when fewer than nine pro players
			// exist, otherwise from the pro team, with every player at full life.
			bot = new Team(changePlayerLog[Main._proTeam.DailyWin]);
			changePlayerLogIndex = TeamData.getDailyTeamIndex(Main._proTeam.DailyLevel);
			if(changePlayerLog.Count > changePlayerLogIndex)
			{
				top = new Team(changePlayerLog[changePlayerLogIndex]);
			}
			else
			{
				top = new Team(Main._proTeam.ProPlayers.Count < 9 ? Main._team : TeamData.proTeam2Team(Main._proTeam));
                for (int i = 0; i < top.Players.Count; i++)
                {
                    top.Players[i].Life = top.Players[i].MaxLife;
                }
				changePlayerLog.Add(new Team(top));
			}
		}
		else
		{
			bot = new Team(changePlayerLog[0]);
			top = new Team(changePlayerLog[1]);
		}
        // From here on, "top" and "bot" are replaced by topTeam and botTeam according to the side
        // chosen.
        topBotFlg = decideTopBottom(top);
		if (topBotFlg)
		{
			topTeam = top;
			botTeam = bot;
		}
		else
		{
			topTeam = bot;
			botTeam = top;
		}
		// The snapshots are taken before any fatigue or order change so that lifeDown always
		// recomputes from these values.
		initTopTeam = new Team(topTeam);
		initBotTeam = new Team(botTeam);
		setTeamDataPnl();
        currentStopPlayerID = PlayerPrefs.GetString("stopPlayerID", String.Empty);
        if(currentStopPlayerID == String.Empty)
        {
            // topBotFlg ? topTeam : botTeam is the user's team; the same expression picks it
            // throughout the class.
            currentStopPlayerID = TeamData.getStopPlayer(topBotFlg ? topTeam : botTeam, 1).Id;
        }

        // Unsaved toggles default to batter stop off and chance and pinch stops on, the same
        // defaults tap_gameSetting uses.
        stopGameBatterFlg = PlayerPrefs.GetInt("batterTgl", 0) == 1 ? true : false;
        stopGameChanceFlg = PlayerPrefs.GetInt("chanceTgl", 1) == 1 ? true : false;
        stopGamePinchFlg = PlayerPrefs.GetInt("pinchTgl", 1) == 1 ? true : false;
        teamDataPnl.SetActive(true);
        GameLogPnl.SetActive(false);
		// One-time tutorial conversation at the first match of year 1 (July, week 1), gated by
		// event 28's Once flag, which is cleared so it does not repeat.
		if(!Versus.versusFlg && Main._year.Value == 1 && Main._month.Value == 7 && Main._week.Value == 1 && Main._eventData[28].Once == 1)
		{
			eventPnl.SetActive(true);
			List<ManagerMessage> messages = new List<ManagerMessage>();
			messages.Add(new ManagerMessage("ついに試合だね！", 1));
			messages.Add(new ManagerMessage("監督だから基本は見てるだけでいいんだけど", 0));
			messages.Add(new ManagerMessage("状況に応じてサインを出したりしてあげないとね。", 1));
			messages.Add(new ManagerMessage("それと、試合は自動で進んでいくけど、", 0));
			messages.Add(new ManagerMessage("「試合設定」でストップするタイミングを変えられるよ。", 0));
			messages.Add(new ManagerMessage("準備ができたら「試合開始」をタップしてね！", 1));
			messages.Add(new ManagerMessage("よーし、勝つぞー", 3));
			eventWindow.startEvent(eventPnl.transform, messages, 0, endEvent);
			Main._eventData[28].Once = 0;
		}
		setUniformColor();
		SaveData.Save();
    }

	/// <summary>
	/// Each frame, once the match has started, sets which command buttons and data panels are
	/// visible for the current state, and does the work only when commandType changes.
	/// </summary>
	private void Update()
    {
		if (Main.testMode)
		{
			setTestText();
		}

        // If the loading scene is active, jump straight to Main and release unused assets.
        if (SceneManager.GetActiveScene().name == "loading")
        {
            SceneManager.LoadScene("Main");
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        // Order._inPlayFlg is set by tap_GameBtn, so nothing here runs while the pre-game panel is
        // open.
        if (Order._inPlayFlg)
        {
            if (replayMode)
            {
                if (commandType == 1)
                {
                    return;
                }
                commandType = 1;
                timeBtn.gameObject.SetActive(true);
                autoPlayBtn.SetActive(false);
				nextPlayBtn.SetActive(false);
                settingBtn.gameObject.SetActive(false);
                playerChangeBtn.SetActive(false);
                orderChangeBtn.SetActive(false);
                koteiBtn.gameObject.SetActive(false);
            }
            else if (inPlayFLg)
            {
                // A pause has been requested during a running play: hide time, order change and
                // fix buttons until the play finishes.
                if (timeFlg)
                {
                    if (commandType == 3)
                    {
                        return;
                    }
                    commandType = 3;
                    timeBtn.gameObject.SetActive(false);
                    orderChangeBtn.SetActive(false);
                    koteiBtn.gameObject.SetActive(false);
                }
                else
                {
                    if (commandType == 2)
                    {
                        return;
                    }
                    commandType = 2;
                    timeBtn.gameObject.SetActive(true);
                    orderChangeBtn.SetActive(true);
                    koteiBtn.gameObject.SetActive(true);
                    fukidashi.SetActive(false);
                    setManager();
                }
                autoPlayBtn.SetActive(false);
				nextPlayBtn.SetActive(false);
                settingBtn.gameObject.SetActive(false);
                playerChangeBtn.SetActive(false);
                defenseDataPnl.SetActive(false);
                offenseDataPnl.SetActive(false);
            }
            else
            {
                // Paused between plays: show the play, settings and substitution buttons and the
                // order panel or the current order, depending on changeOrderFlg.
                if (commandType == 4)
                {
                    return;
                }
                commandType = 4;
                timeBtn.gameObject.SetActive(false);
                orderChangeBtn.SetActive(false);
                koteiBtn.gameObject.SetActive(true);
                autoPlayBtn.SetActive(true);
				nextPlayBtn.SetActive(true);
				settingBtn.gameObject.SetActive(true);
                playerChangeBtn.SetActive(true);
                fukidashi.SetActive(false);
                // Which data panel is visible depends on whether the user's team is batting and on
                // timeFlg.
                if ((topBotFlg && isTop) || (!topBotFlg && !isTop))
                {
                    offenseDataPnl.SetActive(timeFlg);
                    defenseDataPnl.SetActive(!timeFlg);
                }
                else
                {
                    defenseDataPnl.SetActive(timeFlg);
                    offenseDataPnl.SetActive(!timeFlg);
                }
                orderChangePnl.SetActive(changeOrderFlg);
                currentOrderPnl.SetActive(!changeOrderFlg);
            }
        }
    }

    /// <summary>
    /// Whether a side is shown as a pro team, without the high-school suffix and rank. Outside
    /// versus it is never pro. In a daily challenge only the user's side counts, and only with at
    /// least nine pro players. In versus without a daily level every side counts. Callers pass
    /// topBotFlg for the top team and !topBotFlg for the bottom, so the argument is true for the
    /// user's side.
    /// </summary>
    private bool isProTeam(bool myTeamFlg = false)
    {
        if (!Versus.versusFlg)
        {
            return false;
        }
		if (Main._proTeam.DailyLevel > 0)
        {
			if (myTeamFlg)
            {
				if (Main._proTeam.ProPlayers.Count >= 9)
				{
					return true;
				}
				return false;
			}
			return false;
        }
        return true;
    }

    /// <summary>
    /// Fills the pre-game comparison panel and the scoreboard names for both teams from
    /// TeamData.calcTeamScore's six values.
    /// </summary>
    private void setTeamDataPnl()
    {
        if(!Versus.versusFlg && Main._team.Events.Count > 0)
        {
            stageTxt.text  = Main._team.Events[0].EventName;
        }
		else if (Main._proTeam.DailyLevel > 0)
		{
			stageTxt.text = "デイリーチャレンジ（" + GetString.getString("デイリー", Main._proTeam.DailyLevel) + "） " + (Main._proTeam.DailyWin == Main._proTeam.DailyLevel ? "決勝" : (Main._proTeam.DailyWin + 1).ToString() + "回戦");
		}

        // Scoreboard column 0 holds the team initials; columns 1-9 are innings, 10 hits, 11 runs
        // and 12 errors.
        scoreBoardTop[0].text = topTeam.TeamIni;
        scoreBoardBot[0].text = botTeam.TeamIni;

        int[] topTeamScoreArr = TeamData.calcTeamScore(topTeam.Players);
        int[] botTeamScoreArr = TeamData.calcTeamScore(botTeam.Players);
        topTeamName.text = topTeam.TeamName + (isProTeam(topBotFlg) ? String.Empty: "高校");
        // An empty short name falls back to the full team name on the small scoreboard.
        if(topTeam.ShortName == String.Empty)
        {
            scoreTopName.text = topTeam.TeamName;
        } 
        else
        {
            scoreTopName.text = topTeam.ShortName;
        }
        topTeamRank.text = isProTeam(topBotFlg) ? "-" : GetString.getString("評判", topTeam.TeamRank);
        topTeamScore[0].text = topTeamScoreArr[0].ToString();
        topTeamScore[1].text = topTeamScoreArr[1].ToString();
        topTeamScore[2].text = topTeamScoreArr[2].ToString();
        topTeamScore[3].text = topTeamScoreArr[3].ToString();
        topTeamScore[4].text = topTeamScoreArr[4].ToString();
        topTeamScore[5].text = topTeamScoreArr[5].ToString();
		topTeamRankImg[0].sprite = TeamData.getStatusRank(topTeamScoreArr[0]);
		topTeamRankImg[1].sprite = TeamData.getStatusRank(topTeamScoreArr[1]);
		topTeamRankImg[2].sprite = TeamData.getStatusRank(topTeamScoreArr[2]);
		topTeamRankImg[3].sprite = TeamData.getStatusRank(topTeamScoreArr[3]);
		topTeamRankImg[4].sprite = TeamData.getStatusRank(topTeamScoreArr[4]);
		topTeamRankImg[5].sprite = TeamData.getStatusRank(topTeamScoreArr[5]);
		// Bars show value/100 clamped to 0-1: 42 fills 0.42, and 135 fills the whole bar.
		topTeamScoreImg[0].fillAmount = Mathf.Clamp01(topTeamScoreArr[0] / 100f);
		topTeamScoreImg[1].fillAmount = Mathf.Clamp01(topTeamScoreArr[1] / 100f);
		topTeamScoreImg[2].fillAmount = Mathf.Clamp01(topTeamScoreArr[2] / 100f);
		topTeamScoreImg[3].fillAmount = Mathf.Clamp01(topTeamScoreArr[3] / 100f);
		topTeamScoreImg[4].fillAmount = Mathf.Clamp01(topTeamScoreArr[4] / 100f);
		topTeamScoreImg[5].fillAmount = Mathf.Clamp01(topTeamScoreArr[5] / 100f);
        botTeamName.text = botTeam.TeamName + (isProTeam(!topBotFlg) ? String.Empty : "高校");
        if (botTeam.ShortName == String.Empty)
        {
            scoreBotName.text = botTeam.TeamName;
        }
        else
        {
            scoreBotName.text = botTeam.ShortName;
        }
        botTeamRank.text = isProTeam(!topBotFlg) ? "-" : GetString.getString("評判", botTeam.TeamRank);
        botTeamScore[0].text = botTeamScoreArr[0].ToString();
        botTeamScore[1].text = botTeamScoreArr[1].ToString();
        botTeamScore[2].text = botTeamScoreArr[2].ToString();
        botTeamScore[3].text = botTeamScoreArr[3].ToString();
        botTeamScore[4].text = botTeamScoreArr[4].ToString();
        botTeamScore[5].text = botTeamScoreArr[5].ToString();
		botTeamRankImg[0].sprite = TeamData.getStatusRank(botTeamScoreArr[0]);
		botTeamRankImg[1].sprite = TeamData.getStatusRank(botTeamScoreArr[1]);
		botTeamRankImg[2].sprite = TeamData.getStatusRank(botTeamScoreArr[2]);
		botTeamRankImg[3].sprite = TeamData.getStatusRank(botTeamScoreArr[3]);
		botTeamRankImg[4].sprite = TeamData.getStatusRank(botTeamScoreArr[4]);
		botTeamRankImg[5].sprite = TeamData.getStatusRank(botTeamScoreArr[5]);
		botTeamScoreImg[0].fillAmount = Mathf.Clamp01(botTeamScoreArr[0] / 100f);
		botTeamScoreImg[1].fillAmount = Mathf.Clamp01(botTeamScoreArr[1] / 100f);
		botTeamScoreImg[2].fillAmount = Mathf.Clamp01(botTeamScoreArr[2] / 100f);
		botTeamScoreImg[3].fillAmount = Mathf.Clamp01(botTeamScoreArr[3] / 100f);
		botTeamScoreImg[4].fillAmount = Mathf.Clamp01(botTeamScoreArr[4] / 100f);
		botTeamScoreImg[5].fillAmount = Mathf.Clamp01(botTeamScoreArr[5] / 100f);
	}

    /// <summary>
    /// Resets per-match state and prepares the first at-bat; tap_GameBtn calls it before startPlay.
    /// Automatic modes 1-3 set the speed through the tap handlers. A negative autoType is manual:
    /// timeFlg starts true, so the first pitch waits for the user, and gameSpeed becomes the
    /// magnitude (-2 → 2).
    /// </summary>
    private void initGame()
    {
        isTop = true;
        if (autoType == 1)
        {
            tap_speedNormal();
        }
        else if (autoType == 2)
        {
            tap_speedDouble();
        } 
        else if (autoType == 3)
        {
            tap_speedSkip();
        }
        else
        {
            timeFlg = true;
            gameSpeed = autoType * -1;
            normalSpeedBtn.color = gameSpeed == 1 ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
            doubleSpeedBtn.color = gameSpeed == 2 ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
            skipSpeedBtn.color = gameSpeed == 3 ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
        }
        // Clears the shared growth list so only this match's growth collects in it.
        TeamData.growUpPlayer.Clear();
        // 打順リセット
        _topPoint = 0;
        _botPoint = 0;
        cutinPnl.SetActive(false);

        // 守備チームの設定
        defenseTeam = new Team(isTop ? botTeam : topTeam);

        // 守備者の名前セット
        setDefenseName();

        setDefenseHand();

        // ピッチャーをセット
        setCurrentPitcher();

        // バッターをセット
        setBatter();

        // ランナーなしで初期化
        setRunner(new List<Runner>());

        // 現在のオーダー
        setOrder(new List<Runner>());

        setManager();

        animSkipBtn.SetActive(false);
    }

    /// <summary>
    /// Starts the match from the pre-game panel. Play begins at once unless the mode is manual
    /// (timeFlg) and nothing is being replayed, in which case it waits for tap_autoPlay or
    /// tap_nextPlay.
    /// </summary>
    public void tap_GameBtn()
    {
		teamDataPnl.SetActive(false);
        GameLogPnl.SetActive(true);
        Order._inPlayFlg = true;
        initGame();
        if (!inPlayFLg)
        {
            if (!timeFlg || replayMode)
            {
                inPlayFLg = true;
                startPlay();

            }
            
        }

    }

    /// <summary>
    /// The simulator also receives the current out count and runners, which it uses together with
    /// the players to produce the next play.
    /// </summary>
    private GameLog simulateResult(Player pitcher, Team defenseTeam, Player batter)
    {
        return GameSimulater.simulateGame(pitcher, defenseTeam, batter, outCount, currentRunner);
    }

    /// <summary>
    /// Starts one pitch: runners lead off only when play runs on its own or in replay, then
    /// playBall produces the result.
    /// </summary>
    public void startPlay()
    {
        
        //ランナーの初期化
        if (!timeFlg || replayMode)
        {
            if (firstRunner.activeSelf)
            {
                firstRunnerAnim.SetTrigger("onStartLead");
            }
            if (secondRunner.activeSelf)
            {
                secondRunnerAnim.SetTrigger("onStartLead");
            }
            if (thirdRunner.activeSelf)
            {
                thirdRunnerAnim.SetTrigger("onStartLead");
            }
        }
        playBall();
    }

    /// <summary>
    /// Produces one GameLog and applies it. teamCorrection first reapplies fatigue, order and
    /// position effects. In replay the next saved log is used; a substitution record instead loads
    /// the next lineup snapshot for the user's side, refreshes the display without saving again,
    /// and recurses for the following log. When the saved logs run out, replay ends: a pending
    /// pause stops here, otherwise a fresh log is simulated and appended.
    /// </summary>
    private void playBall()
    {
        teamCorrection();
        if (replayMode && gameLogIndex < saveGameLog.Count)
        {
            currentLog = saveGameLog[gameLogIndex];
            gameLogIndex++;
            if (currentLog.BattingResult != null &&
                currentLog.BattingResult.Contains("選手交代"))
            {
                changePlayerLogIndex++;
                if(changePlayerLog.Count > changePlayerLogIndex)
                { 
                    if (topBotFlg)
                    {
                        topTeam = new Team(changePlayerLog[changePlayerLogIndex]);
                    }
                    else
                    {
                        botTeam = new Team(changePlayerLog[changePlayerLogIndex]);
                    }
                }
                // saveFlg is false because the snapshot and its record are already in the saved
                // lists.
                setChangeOrder(false);
                playBall();
                return;
            }
        }
        else
        {
            if (replayMode)
            {
                replayMode = false;
                replayPnl.SetActive(false);
                if (timeFlg)
                {
                    inPlayFLg = false;
                    return;
                }
                else
                {
                    inPlayFLg = true;
                }
            }
            currentLog = simulateResult(currentPitcher, defenseTeam, currentBatter);
            saveGameLog.Add(currentLog);
        }
        // The user's team is batting, so growth and stats go to the batter. Stats are kept only
        // outside versus.
        if ((topBotFlg && isTop) || (!topBotFlg && !isTop))
        {
            if (!Versus.versusFlg)
            {
                calcBPoint(currentLog, currentBatter);
            }
            if (!Versus.versusFlg)
            {
                growupStatus(currentLog, true, currentBatter);
            }
            if (!Versus.versusFlg)
            {
                TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, currentBatter.Id).BatsCount += currentLog.BatsCount;
            }
            if (currentLog.HitsCount > 0)
            {
                if (!Versus.versusFlg)
                {
                    TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, currentBatter.Id).HitsCount += currentLog.HitsCount;
                }
                if (currentLog.HomerunCount > 0)
                {
                    resultHR.Add("<size=20>" + inning.ToString() + "回</size> " + currentBatter.Name);
                    if (!Versus.versusFlg)
                    {
                        TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, currentBatter.Id).HomerunCount += currentLog.HomerunCount;
                    }
                }
            }
        }
        else if ((topBotFlg && !isTop) || (!topBotFlg && isTop))
        {
            if (!Versus.versusFlg)
            {
                calcPPoint(currentLog, currentPitcher);
            }
            if (!Versus.versusFlg)
            {
                growupStatus(currentLog, false, currentPitcher);
            }
            if (!Versus.versusFlg)
            {
                growupStatus(currentLog, false, defenseTeam.Players.FirstOrDefault(p => p.Posistion == 2));
            }
            if (!Versus.versusFlg && currentLog.Defense != 1 && currentLog.Defense != 2  && currentLog.Defense != 0)
            {
                Player fielder = defenseTeam.Players.FirstOrDefault(p => p.Posistion == currentLog.Defense);
                if (fielder != null)
                {
                    growupStatus(currentLog, false, fielder);
                }
            }
        }
        // ResultType 1 counts as a hit for the batting side and ResultType 2 as an error for the
        // fielding side; an error in a top half is charged to the bottom team.
        topHit += currentLog.ResultType == 1 && isTop ? 1 : 0;
        botHit += currentLog.ResultType == 1 && !isTop ? 1 : 0;
        topError += currentLog.ResultType == 2 && !isTop ? 1 : 0;
        botError += currentLog.ResultType == 2 && isTop ? 1 : 0;
        // 得点処理
        currentPoint += currentLog.AddPoint;
        // アウト人数
        outCount = currentLog.OutCount;
        // Null runner slots are dropped before currentRunner is rebuilt from clones of the log's
        // runners.
        currentLog.Runner.RemoveAll(r => r == null);
        currentRunner = new List<Runner>();
        currentRunner.AddRange(currentLog.Runner.Select(i => (Runner)i.Clone()));
        // Order 23 costs the pitcher 1.8 stamina per batter instead of 0.4. The object in play
        // changes at once (Life 30 becomes 28.2), while the team record gets DecrementLife, which
        // lifeDown applies at the next playBall.
        if (_currentOrder == 23)
        {
            currentPitcher.Life = Mathf.Clamp(currentPitcher.Life - 1.8f, 0, currentPitcher.MaxLife);
            TeamData.selectPlayerWithID((!isTop) ? topTeam.Players : botTeam.Players, currentPitcher.Id).DecrementLife = 1.8f;
        }
        else
        {
            // ピッチャーの体力減少
            currentPitcher.Life = Mathf.Clamp(currentPitcher.Life - 0.4f, 0, currentPitcher.MaxLife);
            TeamData.selectPlayerWithID((!isTop) ? topTeam.Players : botTeam.Players, currentPitcher.Id).DecrementLife = 0.4f;
        }
        // バッターの体力減少
        currentBatter.Life = Mathf.Clamp(currentBatter.Life - 1.3f, 0, currentBatter.MaxLife);
        TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, currentBatter.Id).DecrementLife = 1.3f;
        foreach (Runner r in currentRunner)
        {
            r.Status.Life = Mathf.Clamp(r.Status.Life - 0.8f, 0, r.Status.MaxLife);
            TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, r.Status.Id).DecrementLife += 0.8f;
        }



        // When a fielder handled the ball (Defense not 0 or 2), the catcher is charged 0.2 and
        // that fielder 0.8.
        if (currentLog.Defense != 0 && currentLog.Defense != 2)
        {
            if (isTop)
            {
                TeamData.selectPlayerWithPosition(botTeam.Players, 2).DecrementLife += 0.2f;
                TeamData.selectPlayerWithPosition(botTeam.Players, currentLog.Defense).DecrementLife += 0.8f;
            }
            else
            {
                TeamData.selectPlayerWithPosition(topTeam.Players, 2).DecrementLife += 0.2f;
                TeamData.selectPlayerWithPosition(topTeam.Players, currentLog.Defense).DecrementLife += 0.8f;
            }
        }

        // At skip speed (3 or more) or in replay the pitch animation is skipped and the result is
        // applied directly at 30 fps. Otherwise play runs at 60 fps with a 5-second watchdog that
        // reveals the skip button.
        if (gameSpeed >= 3 || replayMode)
        {

            TeamData.changeFPS(30);
            animSkipBtn.SetActive(false);
			StartCoroutine(setCurrentGameStatus(currentLog));
        }
        else
        {
            TeamData.changeFPS(60);
            endCoroutine = StartCoroutine(forceEnd());
            gameAnim.startPitch(gameSpeed, currentLog, currentPitcher.Hand);
        }
        UnityEngine.MonoBehaviour.print(currentLog.BatterName + ":" + currentLog.BattingResult);
        // New plays are saved right away so that leaving the scene resumes here; replayed logs are
        // already stored.
        if (!replayMode)
        {
            saveGameLogData();
            SaveData.Save();
        }
    }

    /// <summary>
    /// Applies one play's result to the screen and decides what comes next. It stops the watchdog,
    /// shows the result, waits, then updates outs, score and the hit and error columns. A walk-off
    /// in a bottom half ends the match here, three outs hand over to change(), and otherwise the
    /// next batter and order list are set before play either chains into startPlay or pauses.
    /// </summary>
    public IEnumerator setCurrentGameStatus(GameLog currentLog)
    {
        TeamData.changeFPS(30);
        animSkipBtn.SetActive(false);
        if (endCoroutine != null)
        {
            StopCoroutine(endCoroutine);
        }
        logDetail.text = currentLog.BattingResult;
        setPitcherLife();
        debugLogTxt.text = "打撃結果表示";
        // Result sounds play here only when no pitch animation ran.
        if (gameSpeed >= 3 || replayMode)
        {
            setSE(currentLog.BattingResult);
        }
        if (currentLog.AddPoint > 0)
        {
            yield return new WaitForSeconds(0.1f);
            AudioManager.Instance.PlaySE("point");
        }
        // Waits 1 / getGameWait seconds: 1 s at normal speed, about 0.33 s at fast, and 0.2 s at
        // skip or in replay.
        yield return new WaitForSeconds(1 / getGameWait());

        // The batter model stays visible after a stolen-base play, where the same batter
        // continues.
        if (!currentLog.BattingResult.Contains("盗塁"))
        {
            player[0].SetActive(false);
        }
        for (int i = 0; i < outCount; i++)
        {
            outCountImg[i].SetActive(true);
        }
        // The running total grows by this play's runs, while the inning column shows the half
        // inning's runs so far.
        if (currentPoint > 0)
        {
            if (isTop)
            {
                _topPoint += currentLog.AddPoint;
            }
            else
            {
                _botPoint += currentLog.AddPoint;
            }
            setScoreBoard(currentPoint);
        }
        scoreBoardTop[10].text = topHit.ToString();
        scoreBoardBot[10].text = botHit.ToString();
        scoreBoardTop[12].text = topError.ToString();
        scoreBoardBot[12].text = botError.ToString();
        debugLogTxt.text = "スコアセット";

        if (!timeFlg)
        {
            setManager();
        }
        // Only a bottom-half lead can end the match mid-inning; a log with BallType 5 makes
        // setStopGame append X to the inning's runs instead of rewriting them.
        if (!isTop && isSayonara())
        {
			
            setStopGame(currentLog.BallType == 5 ? true : false);
            gameSet();
            yield break;
        }
        firstRunnerAnim.SetTrigger("onIdelRunner");
        secondRunnerAnim.SetTrigger("onIdelRunner");
        thirdRunnerAnim.SetTrigger("onIdelRunner");
        // setRunner returns true when a runner on second or third should stop automatic play.
        bool autoPlayStopFlg = setRunner(currentLog.Runner);
        debugLogTxt.text = "ランナーセット";
        // Unless the order is fixed, it returns to the first entry after every play, and always at
        // three outs.
        if (!koteiFlg || outCount >= 3)
        {
            _currentOrder = 1;
            currentOrderText.text = gameOrders[0].Name;
        }
		// The batting order advances unless the play was a stolen base without a strikeout, or the
		// text contains a swinging miss; in those cases the same batter stays up.
		if (!currentLog.BattingResult.Contains("盗塁") || currentLog.BattingResult.Contains("三振"))
		{
			if (!currentLog.BattingResult.Contains("空振り"))
			{
				if (isTop)
				{
					topBattintOrder = nextBattingOrder(topBattintOrder);
				}
				else
				{
					botBattintOrder = nextBattingOrder(botBattintOrder);
				}
			}
		}
		// Three outs: reset the once-per-inning stop and the fixed order, then let change() finish
		// the half.
		if (outCount >=3)
        {
            stopInning = 0;
            koteiFlg = false;
            koteiBtn.color = Color.white;
            StartCoroutine(change());
            yield break;
        }
		if (gameSpeed < 3 && !replayMode)
        {
			gameAnim.initPitcher(false);

        }
		yield return new WaitForSeconds(1 / getGameWait());
		bool autoPlayBatterFlg = false;
		// Uses the same test as the batting-order advance, so a new batter is loaded exactly when
		// the order moved.
		if (!currentLog.BattingResult.Contains("盗塁") || currentLog.BattingResult.Contains("三振"))
		{
			if (!currentLog.BattingResult.Contains("空振り"))
			{
				autoPlayBatterFlg = setBatter();
				player[0].SetActive(true);
			}
		}
		debugLogTxt.text = "打者表示";
		// 状態アニメーションの初期化
		gameAnim.initState();

		logDetail.text = String.Empty;

		// オーダーのセット
		setOrder(currentLog.Runner);
		// A fixed order that the new situation no longer offers is dropped back to the first
		// entry.
		if (!isOrder())
        {
            koteiFlg = false;
            _currentOrder = 1;
            currentOrderText.text = gameOrders[0].Name;
            koteiBtn.color = Color.white;
        }
		debugLogTxt.text = "オーダーセット";
		// Replay always continues. Otherwise play continues only with no pending pause, no runner
		// stop (or one already used this inning) and no stop batter; && binds tighter than ||, so
		// replayMode alone is enough.
		if (replayMode || !timeFlg && (!autoPlayStopFlg || stopInning==inning) && !autoPlayBatterFlg)
        {
            startPlay();
        } 
        else
        {
            inPlayFLg = false;
            // An automatic stop becomes a pause, and the manager cut-in covers the command and
            // order panels for 1.5 s. The text is "chance" when the user's team bats and "pinch"
            // when it fields; a batter stop keeps the text set by setBatter.
            if (!timeFlg)
            {
                timeFlg = true;
                if (!autoPlayBatterFlg && autoPlayStopFlg)
                {
					if ((isTop && topBotFlg) || (!isTop && !topBotFlg))
                    {
                        managerCutTxt.text = "チャンスだよー！";
                    }
                    else
                    {
                        managerCutTxt.text = "ピンチだ！\n何とかしなきゃ！";
                    }
                    // Recording the inning keeps this runner stop from firing again in the same
                    // half inning.
                    stopInning = inning;
                }
                managerCutPnl.SetActive(true);
                command.SetActive(false);
                currentOrderPnl.SetActive(false);
                StartCoroutine(DelayMethod(1.5f, () =>
                {
                    managerCutPnl.SetActive(false);
                    command.SetActive(true);
                    currentOrderPnl.SetActive(true);
                }));
            }
            else
            {
                // The user had already paused; only the runner stop is recorded.
                if (!autoPlayBatterFlg && autoPlayStopFlg)
                {
					stopInning = inning;
                }
            }
        }
		debugLogTxt.text = String.Empty;
    }

    /// <summary>
    /// Closes a half inning after three outs. It writes the half's runs, ends the match if
    /// isGameSet says so, clears runners, outs and runs, swaps batting and fielding, rebuilds the
    /// defense and next batter, and shows the inning cut-in. Then it chains into startPlay or
    /// pauses; with the bases empty, only the batter stop can pause here.
    /// </summary>
    public IEnumerator change()
    {
		yield return new WaitForSeconds(1.5f / getGameWait());

		setScoreBoard(currentPoint);
		cutinPnl.SetActive(true);

        if (isGameSet())
        {
            cutinTxt.text = "ゲームセット";
            gameSet();
			debugLogTxt.text = String.Empty;
			yield break;
        }
		debugLogTxt.text = "チェンジ";
		cutinTxt.text = "チェンジ";
        // ランナーを消す
        currentRunner.Clear();

		// アウトカウントのリセット
		outCount = 0;
        currentPoint = 0;

        for (int i = 1; i <= 9; i++)
        {
            player[i].SetActive(false);
        }
        debugLogTxt.text = "守備非表示";

		setRunner(new List<Runner>());
		debugLogTxt.text = String.Empty;
		yield return new WaitForSeconds(1 / getGameWait());
		// After every ninth bottom half the scoreboard columns are relabelled and cleared for the
		// next nine innings; after the 9th, column 1 becomes 10.
		if (!isTop && inning % 9 == 0)
		{
			
			
			for (int i = 0; i < 9; i++)
			{
				scoreBoardInning[i].text = (i + inning + 1).ToString();
				scoreBoardTop[i + 1].text = string.Empty;
				scoreBoardBot[i + 1].text = string.Empty;
			}
		}

        // アウトカウントを初期化
        outCountImg[0].SetActive(false);
        outCountImg[1].SetActive(false);
        outCountImg[2].SetActive(false);

        // 攻勢交代
        isTop = !isTop;
        // The inning number grows only when a new top half begins.
        if (isTop)
        {
            // 回を1つ進める
            inning += 1;
        }
		setUniformColor();
		topMark.SetActive(isTop);
        botMark.SetActive(!isTop);
        defenseTeam = new Team(isTop ? botTeam : topTeam);

        setDefenseName();

		yield return new WaitForSeconds(1 / getGameWait());

		setCurrentPitcher();

        setDefenseHand();
		bool autoPlayBatterFlg = setBatter();
		player[0].SetActive(true);

		for (int i = 1; i <= 9; i++)
        {
            player[i].SetActive(true);
        }
		if (gameSpeed < 3 && !replayMode)
        {
            gameAnim.initPitcher(true);
        }
		gameAnim.initState();
		inningTxt.text = inning.ToString() + (isTop ? "表" : "ウラ");
		logDetail.text = String.Empty;
		// The cut-in says attack when the user's team now bats and defense when it fields.
		cutinTxt.text = inning.ToString() + "回" + (isTop ? "表" : "裏") + "の" + ((isTop && topBotFlg) || (!isTop && !topBotFlg) ? "攻撃" : "守備");
        UnityEngine.MonoBehaviour.print(cutinTxt.text);
        yield return new WaitForSeconds(1 / getGameWait());
		cutinPnl.SetActive(false);
		setOrder(new List<Runner>());

        // A fixed order that the new half does not offer is released.
        if (koteiFlg && !isOrder())
        {
            koteiFlg = false;
            _currentOrder = 1;
            currentOrderText.text = gameOrders[0].Name;
            koteiBtn.color = Color.white;
        }
		// Play chains on unless a pause is pending or the leadoff batter is the stop batter; only
		// the stop batter sets the cut-in here.
		if (replayMode || !timeFlg && !autoPlayBatterFlg)
        {
            startPlay();
        }else
        {
            inPlayFLg = false;
            if (!timeFlg && autoPlayBatterFlg)
            {
                timeFlg = true;
                managerCutPnl.SetActive(true);
                command.SetActive(false);
                currentOrderPnl.SetActive(false);
                StartCoroutine(DelayMethod(1.5f, ()=> {
                    managerCutPnl.SetActive(false);
                    command.SetActive(true);
                    currentOrderPnl.SetActive(true);
                }));
            }
        }
	}

	/// <summary>
	/// Re-derives the stats used for the next play, in a set order: fatigue from the snapshots
	/// first, then the selected order's modifiers, the out-of-position penalty and the halving for
	/// injured players on the user's side.
	/// </summary>
	private void teamCorrection()
    {
        lifeDown(topTeam, initTopTeam);
        lifeDown(botTeam, initBotTeam);
        orderCorrection();
        positionDown(defenseTeam, isTop ? topTeam : botTeam);
        dlDown(topBotFlg ? topTeam : botTeam);
    }

    /// <summary>
    /// For each player with pending DecrementLife, subtracts it from Life, clears it, and
    /// recomputes every stat from the snapshot. Example: MaxLife 100 with Life 45 is under half, so
    /// Contact 60 becomes 57. Speed is then kept between 80 and its initial value, so 100 at a 30%
    /// cut becomes 80.
    /// </summary>
    private void lifeDown(Team team, Team initTeam)
    {
        foreach (Player player in team.Players)
        {
            if (player.DecrementLife <= 0f)
            {
                continue;
            }
            // Players without pending fatigue were skipped above, so only these have their stats
            // rebuilt here.
            Player initPlayer = TeamData.selectPlayerWithID(initTeam.Players, player.Id);
            player.Life = Mathf.Clamp(player.Life - player.DecrementLife, 0f, player.MaxLife);
			player.DecrementLife = 0f;
			player.Speed = Mathf.Clamp(calcDecrementLife(player.Life, player.MaxLife, initPlayer.Speed), 80, initPlayer.Speed);
            player.Control = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Control);
            player.Breaking = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Breaking);
            player.Contact = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Contact);
            player.Power = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Power);
            player.Run = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Run);
            player.Throwing = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Throwing);
            player.Defense = calcDecrementLife(player.Life, player.MaxLife, initPlayer.Defense);
        }
    }

    /// <summary>
    /// Applies the selected order's fixed modifiers to the pitcher or batter object given to the
    /// simulator; orders not listed here change no stats.
    /// </summary>
    private void orderCorrection()
    {
        // ピッチャーオーダーによっての力の増減を計算後に追加する
        if (_currentOrder == 18)
        {
            currentPitcher.Breaking -= 15f;
        }
        else if (_currentOrder == 23)
        {
            currentPitcher.Speed += 5f;
            currentPitcher.Control -= 15f;
            currentPitcher.Breaking += 10f;
        }
        else if (_currentOrder == 16)
        {
            currentPitcher.Speed -= 5f;
            currentPitcher.Control += 10f;
            currentPitcher.Breaking += 5f;
        }
        else if (_currentOrder == 13)
        {
            currentPitcher.Speed += 3f;
            currentPitcher.Control += 5f;
            currentPitcher.Breaking -= 5f;
        }
        else if (_currentOrder == 17)
        {
            currentPitcher.Control -= 10f;
        }
        else if (_currentOrder == 3)
        {
            currentBatter.Power -= 10f;
            currentBatter.Contact += 5f;
        }
        else if (_currentOrder == 5)
        {
            currentBatter.Power += 10f;
            currentBatter.Contact -= 10f;
        }
    }

    /// <summary>
    /// For each player in team whose Id also appears in baseTeam, a position other than 0 that
    /// TeamData.isCheckPosition rejects for the player's Utility sets Defense to the base Defense
    /// minus 20, kept within 10 and the base value: 55 → 35, 25 → 10.
    /// </summary>
    private void positionDown(Team team, Team baseTeam)
    {
        foreach (Player player in team.Players)
        {
            foreach (Player baseplayer in baseTeam.Players)
            {
                if (baseplayer.Id == player.Id)
                {
                    if (player.Posistion != 0 && !TeamData.isCheckPosition(player.Posistion, player.Utility))
                    {
                        player.Defense = Mathf.Clamp(baseplayer.Defense - 20, 10, baseplayer.Defense);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 故障中（体調不良）の選手の能力を半分に
    /// </summary>
    /// <param name="team"></param>
    private void dlDown(Team team)
    {
        // Applies to every player whose State is 2 or more, for example Power 70 → 35.
        foreach (Player player in team.Players)
        {
            if (player.State >= 2)
            {
				player.Speed /= 2;
				player.Control /= 2;
				player.Breaking /= 2;
				player.Contact /= 2;
				player.Power /= 2;
				player.Run /= 2;
				player.Throwing /= 2;
                player.Defense /= 2;
            }
        }
    }

    /// <summary>
    /// Rebuilds the order buttons for the situation. User batting: base offense orders, plus order
    /// 10 (runner on third) or 6 with fewer than two outs, plus every runner order except 6 and 10;
    /// with no runners only order 3 is added. User fielding: base defense orders, and with runners
    /// 20 or 19 and 21 (runner on first) under two outs, 18, 22, 16 (bases loaded) and 17 as their
    /// conditions allow.
    /// </summary>
    private void setOrder(List<Runner> runner)
    {
        // オーダーを破棄
        foreach (Transform child in orderContents.transform)
        {
            // Old buttons are destroyed first so the list never mixes two situations.
            GameObject.Destroy(child.gameObject);
        }
        gameOrders = new List<GameOrder>();
        // オーダーの作成
        if ((topBotFlg && isTop) || (!topBotFlg && !isTop))
        {
            for (int i = 0; i < _sysData.Order.Count; i++)
            {
                if (_sysData.Order[i].Category == "攻撃" &&
                   _sysData.Order[i].Runner == 0 &&
				   _sysData.Order[i].OutCount == 0 &&
				   _sysData.Order[i].Skill == 0)
                {
                    gameOrders.Add(_sysData.Order[i]);
                }
            }
			if (runner != null)
            {
				if (runner.Count(x => x != null) > 0)
				{
					if (outCount < 2)
					{
						if (runner.Any(r => r.Bag == GameSimulater.RUNNER.Third))
						{
							gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 10));
						}
						else
						{
							gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 6));
						}
					}
					for (int i = 0; i < _sysData.Order.Count; i++)
					{
						if(_sysData.Order[i].Category == "攻撃" && _sysData.Order[i].Runner > 0 &&
							_sysData.Order[i].No != 6 && _sysData.Order[i].No != 10)
						{
							gameOrders.Add(_sysData.Order[i]);
						}
					}
				}
				else
				{
					gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 3));
				}
			}
			else
			{
				gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 3));
			}
		}
        else
        {
            for (int i = 0; i < _sysData.Order.Count; i++)
            {
                if (_sysData.Order[i].Category == "守備" &&
                   _sysData.Order[i].Runner == 0 &&
				   _sysData.Order[i].OutCount == 0 &&
				   _sysData.Order[i].Skill == 0)
                {
                    gameOrders.Add(_sysData.Order[i]);
                }
            }
            if (runner != null)
            {
				if (runner.Count(x => x != null) > 0)
				{
					if (outCount < 2)
					{
						if (runner.Any(r => r.Bag == GameSimulater.RUNNER.Third))
						{
							gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 20));
						}
						else
						{
							gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 19));
						}

						if (runner.Any(r => r.Bag == GameSimulater.RUNNER.First))
						{
							gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 21));
						}
					}
					// Example: one out, runners on first and third gives 20, 21, 18 (first
					// occupied, second empty) and 17, but not 22 or 16.
					if ((!runner.Any(r => r.Bag == GameSimulater.RUNNER.Third) || (!runner.Any(r => r.Bag == GameSimulater.RUNNER.Second) && runner.Any(r => r.Bag == GameSimulater.RUNNER.First))))
					{
						gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 18));
					}
					if (!runner.Any(r => r.Bag == GameSimulater.RUNNER.First))
					{
						gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 22));
					}
					if (runner.Count == 3)
					{
						gameOrders.Add(TeamData.selectGameOrderWithNo(_sysData.Order, 16));
					}
					gameOrders.AddRange(_sysData.Order.Where(o => o.No == 17));
				}
			}

		}
        // オーダーを初期化
		for (int i = 0; i < gameOrders.Count; i++)
		{
			GameOrderBtn child = Instantiate(gameOrderBtnPref, orderContents.transform);
			// The index is copied into a fresh local each pass so each button's callback keeps its
			// own value.
			int index = i;
			child.setGameOrderBtn(index, gameOrders[i].Name, selectGameOrder);
		}
    }

    /// <summary>
    /// Button callback: closes the panel and selects the order, whose No drives orderCorrection on
    /// the next play.
    /// </summary>
    public void selectGameOrder(int index)
    {
        changeOrderFlg = false;
        orderChangePnl.SetActive(false);
        currentOrderPnl.SetActive(true);
        currentOrderText.text = gameOrders[index].Name;
        _currentOrder = gameOrders[index].No;
    }

    public void editChangeOrder()
    {
        currentOrderPnl.SetActive(true);
    }

    /// <summary>
    /// Whether _currentOrder is among the orders offered now; callers drop a fixed order when it is
    /// not.
    /// </summary>
    private bool isOrder()
    {
        for (int i = 0; i < gameOrders.Count; i++)
        {
            if (gameOrders[i].No == _currentOrder)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Shows name, stamina and throwing and defense ranks in the slot matching each fielder's
	/// position 2-9; the pitcher (1) and bench (0) are skipped, and slots 0 and 10-12 belong to the
	/// batter and runners.
	/// </summary>
	private void setDefenseName()
	{
		foreach (Player player in defenseTeam.Players)
		{
			if (player.Posistion >= 2 && player.Posistion <= 9)
			{
				int index = player.Posistion;
				defenseName[index].text = player.Name;
				defenseLifeImg[index].fillAmount = player.Life / player.MaxLife;
				defenseLifeImg[index].color = TeamData.calcLifeColor(player.MaxLife, player.Life);
				throwImg[index].sprite = TeamData.getStatusRank((int)player.Throwing);
				defenseImg[index].sprite = TeamData.getStatusRank((int)player.Defense);
			}
		}
	}

	/// <summary>
	/// Mirrors each left-handed fielder's model with a negative x scale and turns it toward
	/// player[2]. Every caller runs setBatter afterwards, which sets player[0]'s transform again.
	/// </summary>
	private void setDefenseHand()
    {
        foreach (Player player in defenseTeam.Players)
        {
            if (player.Hand == GameSimulater.HAND.Right)
            {
                this.player[player.Posistion].transform.localScale = Vector3.one;
            }
            else
            {
                this.player[player.Posistion].transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            this.player[player.Posistion].transform.LookAt(this.player[2].transform);
        }
    }

    /// <summary>
    /// Fill is Life / MaxLife, so 24 of 40 shows 0.6.
    /// </summary>
    private void setPitcherLife()
    {
        vsPitcherLifeImg.fillAmount = currentPitcher.Life / currentPitcher.MaxLife;
        vsPitcherLifeImg.color = TeamData.calcLifeColor(currentPitcher.MaxLife, currentPitcher.Life);
    }

    /// <summary>
    /// Takes the fielding side's position-1 player as the pitcher. The name, speed and ranks shown
    /// come from the snapshot, so they ignore fatigue and order modifiers.
    /// </summary>
    private void setCurrentPitcher()
    {
        currentPitcher = new Player(TeamData.selectPlayerWithPosition(defenseTeam.Players, 1));

        Player initPlayer = TeamData.selectPlayerWithID(isTop ? initBotTeam.Players : initTopTeam.Players, currentPitcher.Id);

        vsPitcher.text = "<size=45>投</size>:" + initPlayer.Name;
        vsSpeed.text = ((int)(initPlayer.Speed)).ToString();
        vsControlImg.sprite = TeamData.getStatusRank((int)initPlayer.Control);
        vsBreakingImg.sprite = TeamData.getStatusRank((int)initPlayer.Breaking);

        setPitcherLife();
    }

    private void setBatterLife()
    {
        vsBatterLifeImg.fillAmount = currentBatter.Life / currentBatter.MaxLife;
        vsBatterLifeImg.color = TeamData.calcLifeColor(currentBatter.MaxLife, currentBatter.Life);
    }

    /// <summary>
    /// Loads the batter whose Sequence equals the current batting order, shows the snapshot's name
    /// and ranks with the live stamina, and sets the stance against the pitcher's hand. It returns
    /// true when the batter stop is on, the user's team is batting and this is the chosen player,
    /// and it sets the cut-in text for that case.
    /// </summary>
    private bool setBatter()
    {
        bool stopFlgChk = false;
        if (isTop)
        {
            currentBatter = new Player(TeamData.selectPlayerWithSeq(topTeam.Players, topBattintOrder));
        }
        else
        {
            currentBatter = new Player(TeamData.selectPlayerWithSeq(botTeam.Players, botBattintOrder));
        }

        Player initPlayer = TeamData.selectPlayerWithID(isTop ? initTopTeam.Players : initBotTeam.Players, currentBatter.Id);

        vsBatter.text = currentBatter.Sequence.ToString() + ":" + initPlayer.Name;
        defenseName[0].text = vsBatter.text;

        setBatterLife();
        // Average is hits divided by at-bats, with 0 at-bats shown as .000; 7 hits in 20 gives
        // .350, and anything reaching 1 shows 1.00.
        float batAvg = currentBatter.BatsCount == 0 ? 0 : (float)currentBatter.HitsCount / currentBatter.BatsCount;
        vsAverage.text = batAvg >= 1 ? "1.00" :"." + ((int)(batAvg * 1000)).ToString("D3");



        vsContactImg.sprite = TeamData.getStatusRank((int)initPlayer.Contact);
        vsPowerImg.sprite = TeamData.getStatusRank((int)initPlayer.Power);


        if (stopGameBatterFlg)
		{
			if ((isTop && topBotFlg) || (!isTop && !topBotFlg))
			{
				//自動戦を終了
				if (currentStopPlayerID == currentBatter.Id)
				{
					stopFlgChk = true;
					managerCutTxt.text = currentBatter.Name + "の打席だよー";
				}
			}
		}
		// The stance depends on both the pitcher's hand and the batter's side, as decided by
		// GameSimulater.isBothBatter; a left stance is mirrored, turned 180° and shifted.
		int hand = GameSimulater.isBothBatter(currentPitcher.Hand, currentBatter.Bat);

        if (hand == GameSimulater.HAND.Right)
        {
            player[0].transform.localScale = Vector3.one;
            player[0].transform.eulerAngles = new Vector3(0f, 0, 0);
            player[0].transform.localPosition = Vector3.zero;
        }
        else
        {
            player[0].transform.localScale = new Vector3(-1f, 1f, 1f);
            player[0].transform.eulerAngles = new Vector3(0f, 180f, 0f);
            player[0].transform.localPosition = new Vector3(-1.91f, 0, 0);
        }
        return stopFlgChk;
    }

    /// <summary>
    /// Hides every runner marker and then shows those in the list, skipping nulls. It returns true
    /// when second or third is occupied and the matching stop is on: chance while the user's team
    /// bats, pinch while it fields.
    /// </summary>
    private bool setRunner(List<Runner> runner)
    {
        bool stopFlgChk = false;

        firstRunner.SetActive(false);
        runnerImg[0].SetActive(false);
        defenseName[10].transform.parent.gameObject.SetActive(false);
        secondRunner.SetActive(false);
        runnerImg[1].SetActive(false);
        defenseName[11].transform.parent.gameObject.SetActive(false);
        thirdRunner.SetActive(false);
        runnerImg[2].SetActive(false);
        defenseName[12].transform.parent.gameObject.SetActive(false);

        foreach (Runner r in runner)
        {
            if(r == null)
            {
                continue;
            }
            if (r.Bag == GameSimulater.RUNNER.First)
            {
                firstRunner.SetActive(true);
                runnerImg[0].SetActive(true);
                defenseName[10].transform.parent.gameObject.SetActive(true);
                defenseName[10].text = r.Status.Name;
                defenseLifeImg[10].fillAmount = r.Status.Life / r.Status.MaxLife;
                defenseLifeImg[10].color = TeamData.calcLifeColor(r.Status.MaxLife, r.Status.Life);
                runImg[0].sprite = TeamData.getStatusRank((int)r.Status.Run);
            }
            else if (r.Bag == GameSimulater.RUNNER.Second)
            {
				if ((isTop && topBotFlg) || (!isTop && !topBotFlg))
				{
					stopFlgChk = stopGameChanceFlg ? true : false;
				} 
				else
				{
					stopFlgChk = stopGamePinchFlg ? true : false;
				}
				secondRunner.SetActive(true);
                runnerImg[1].SetActive(true);
                defenseName[11].transform.parent.gameObject.SetActive(true);
                defenseName[11].text = r.Status.Name;
                defenseLifeImg[11].fillAmount = r.Status.Life / r.Status.MaxLife;
                defenseLifeImg[11].color = TeamData.calcLifeColor(r.Status.MaxLife, r.Status.Life);
                runImg[1].sprite = TeamData.getStatusRank((int)r.Status.Run);
            }
            else if (r.Bag == GameSimulater.RUNNER.Third)
            {
				if ((isTop && topBotFlg) || (!isTop && !topBotFlg))
				{
					stopFlgChk = stopGameChanceFlg ? true : false;
				} 
				else
				{
					stopFlgChk = stopGamePinchFlg ? true : false;
				}
				thirdRunner.SetActive(true);
                runnerImg[2].SetActive(true);
                defenseName[12].transform.parent.gameObject.SetActive(true);
                defenseName[12].text = r.Status.Name;
                defenseLifeImg[12].fillAmount = r.Status.Life / r.Status.MaxLife;
                defenseLifeImg[12].color = TeamData.calcLifeColor(r.Status.MaxLife, r.Status.Life);
                runImg[2].sprite = TeamData.getStatusRank((int)r.Status.Run);
            }
        }

        return stopFlgChk;
    }

    /// <summary>
    /// 管理者を呼ぶボタンの処理
    /// </summary>
    private void setManager()
    {
        int sa = Mathf.Abs(_topPoint - _botPoint);
        bool chanceFlg = false;
        if (inning <= 4)
        {
            chanceFlg = sa > 5 ? true : false;
        }
        else if (inning <= 7)
        {
            chanceFlg = sa > 3 ? true : false;
        }
        else
        {
            chanceFlg = sa > 0 ? true : false;
        }

        if (chanceFlg)
        {
            if ((topBotFlg && _topPoint > _botPoint) || (!topBotFlg && _topPoint < _botPoint))
            {
                manager.setManager(1, 2);
            }
            else if ((topBotFlg && _topPoint < _botPoint) || (!topBotFlg && _topPoint > _botPoint))
            {
                if (sa >= 7)
                {
                    manager.setManager(3, 0);
                }
                else
                {
                    manager.setManager(2, 2);
                }
            }
            else
            {
                manager.setManager(0, 1);
            }
        }
        else
        {
            manager.setManager(0, 1);
        }
    }

    /// <summary>
    /// Maps the inning onto columns 1-9: inning 9 uses 9 and inning 12 uses 12 - 9 = 3, matching
    /// the relabelling in change().
    /// </summary>
    private void setScoreBoard(int point)
    {
        int calcInning = inning - ((inning - 1) / 9 * 9);
        if (isTop)
        {
            scoreBoardTop[calcInning].text = point.ToString();
            scoreBoardTop[11].text = _topPoint.ToString();
            scoreTopPoint.text = _topPoint.ToString();
        }
        else
        {
            scoreBoardBot[calcInning].text = point.ToString();
            scoreBoardBot[11].text = _botPoint.ToString();
            scoreBotPoint.text = _botPoint.ToString();
        }
    }

    /// <summary>
    /// Divisor for every delay: 5 in replay, 1 at speed 1 or manual 1, otherwise gameSpeed + 1
    /// (fast 3, skip 5).
    /// </summary>
    private float getGameWait()
    {
        if (replayMode)
        {
            return 5f;
        }
        return gameSpeed < 2 ? 1 : gameSpeed + 1;
    }

    /// <summary>
    /// Picks a sound by searching the result text for walk, strikeout or swinging-miss, or hit
    /// wording; other results play nothing.
    /// </summary>
    private void setSE(string result)
    {

        if (result.Contains("四球"))
        {
            AudioManager.Instance.PlaySE("fourball");
        }
        else if (result.Contains("三振") || result.Contains("空振り"))
        {
            AudioManager.Instance.PlaySE("swing");
        }
        else if (result.Contains("安打") || result.Contains("塁打") || result.Contains("ホームラン") || result.Contains("強襲ヒット"))
        {
            AudioManager.Instance.PlaySE("hit");
        }
    }

    /// <summary>
    /// 試合ログを保存する
    /// </summary>
    private void saveGameLogData()
    {
        // Writes the whole list under the key that matches the mode, the same key Start reads.
        if (Versus.versusFlg)
        {
            SaveData.SetList<GameLog>("versusGameLog", saveGameLog);
        }
        else
        {
            SaveData.SetList<GameLog>("gameLog", saveGameLog);
        }
    }

    private void saveChangePlayerLogData()
    {
        if (Versus.versusFlg)
        {
            SaveData.SetList<Team>("versusPlayerLog", changePlayerLog);
        }
        else
        {
            SaveData.SetList<Team>("changePlayerLog", changePlayerLog);
        }
    }

    /// <summary>
    /// ユーザーデータ保存
    /// </summary>
    private void saveTeamData()
    {
        SaveData.SetClass<Team>("team", Main._team);
    }

    // アニメーション時間の超過に対応したコルーチン
    IEnumerator forceEnd()
    {
        yield return new WaitForSeconds(5f);
        animSkipBtn.SetActive(true);
    }

    // ゲームロジック

    private void calcBPoint(GameLog gameLog, Player p)
    {
        if (gameLog.ResultType == 1)
        {
            if (gameLog.BallType == 3)
            {
                p.BPoint += 0.3f * scoutRate;
            }
            else if (gameLog.BallType == 4)
            {
                p.BPoint += 0.4f * scoutRate;
            }
            else if (gameLog.BallType == 5)
            {
                p.BPoint += 0.7f * scoutRate;
            }
            else
            {
                p.BPoint += 0.05f * scoutRate;
            }
            print(TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, p.Id).Name + ":BPoint前 " + TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, p.Id).BPoint);
            TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, p.Id).BPoint = p.BPoint;
            print(TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, p.Id).Name + ":BPoint後 " + TeamData.selectPlayerWithID(isTop ? topTeam.Players : botTeam.Players, p.Id).BPoint);
        }
    }

    /// <summary>
    /// Only a result text of exactly the strikeout word earns 0.2 times scoutRate; the value is
    /// written to the fielding team's record either way.
    /// </summary>
    private void calcPPoint(GameLog gameLog, Player p)
    {
        if (gameLog.BattingResult == "三振")
        {
            p.PPoint += 0.2f * scoutRate;
        }
        print(TeamData.selectPlayerWithID(!isTop ? topTeam.Players : botTeam.Players, p.Id).Name + ":PPoint前 " + TeamData.selectPlayerWithID(!isTop ? topTeam.Players : botTeam.Players, p.Id).PPoint);
        TeamData.selectPlayerWithID(!isTop ? topTeam.Players : botTeam.Players, p.Id).PPoint = p.PPoint;
        print(TeamData.selectPlayerWithID(!isTop ? topTeam.Players : botTeam.Players, p.Id).Name + ":PPoint後 " + TeamData.selectPlayerWithID(!isTop ? topTeam.Players : botTeam.Players, p.Id).PPoint);
    }

    /// <summary>
    /// Wraps the order so 9 is followed by 1.
    /// </summary>
    private int nextBattingOrder(int battingOrder)
    {
        battingOrder++;
        return battingOrder >= 10 ? 1 : battingOrder;
    }

    /// <summary>
    /// Whether the bottom team's lead ends the match now: 10 or more runs in innings 5-6, 7 or more
    /// in 7-8, and any lead from the 9th. The early margins apply in versus, and in normal play
    /// only when the month is neither 8 nor 3 and the week is not 3.
    /// </summary>
    private bool isSayonara()
    {
		if (Versus.versusFlg || (Main._month.Value != 8 && Main._week.Value != 3 && Main._month.Value != 3))
		{
			if (inning == 5 || inning == 6)
			{
				if (_botPoint - _topPoint >= 10)
				{
					return true;
				}
			}
		}
		if (Versus.versusFlg || (Main._month.Value != 8 && Main._week.Value != 3 && Main._month.Value != 3))
		{
			if (inning == 7 || inning == 8)
			{
				if (_botPoint - _topPoint >= 7)
				{
					return true;
				}
			}
		}
		if (inning >= 9)
		{
			if (_botPoint - _topPoint > 0)
			{
				return true;
			}
		}
		return false;
    }

	/// <summary>
	/// Marks the bottom team's last inning on the scoreboard with X. With hrFlg, X is appended to
	/// the runs already shown; otherwise the column becomes the top score plus one, for example 4X
	/// when the top team has 3.
	/// </summary>
	private void setStopGame(bool hrFlg = false)
	{
		int calcInning = inning - ((inning - 1) / 9 * 9);
        if (hrFlg)
        {
			scoreBoardBot[calcInning].text += "X";
        } else
        {
			scoreBoardBot[calcInning].text = (_topPoint + 1).ToString() + "X";
		}
        
	}

    /// <summary>
    /// Called from change() while isTop still names the half just finished, and uses the same
    /// margins as isSayonara on the absolute gap. A bottom lead ends the match at once with the X
    /// mark, since the bottom team need not bat; a top lead ends it only after a bottom half. A tie
    /// from the 9th goes to extra innings.
    /// </summary>
    private bool isGameSet()
    {
		if (Versus.versusFlg || (Main._month.Value != 8 && Main._week.Value != 3 && Main._month.Value != 3))
		{
			if (inning == 5 || inning == 6)
			{
				if (Mathf.Abs(_botPoint - _topPoint) >= 10)
				{
					if (_botPoint > _topPoint)
					{
						setStopGame();
						return true;
					}
					else if(!isTop)
                    {
						return true;
					}
				}
			}
		}
		if (Versus.versusFlg || (Main._month.Value != 8 && Main._week.Value != 3 && Main._month.Value != 3))
		{
			if (inning == 7 || inning == 8)
			{
				if (Mathf.Abs(_botPoint - _topPoint) >= 7)
				{
					if (_botPoint > _topPoint)
					{
						setStopGame();
						return true;
					}
					else if (!isTop)
					{
						return true;
					}
				}
			}
		}
		if (inning >= 9)
        {
            if(_botPoint != _topPoint)
            {
				if (_botPoint > _topPoint)
				{
					setStopGame();
					return true;
				}
				else if (!isTop)
				{
					return true;
				}
			}
			
        }
        return false;
    }

    /// <summary>
    /// 現在のライフによるステータスダウン値
    /// </summary>
    private float calcDecrementLife(float currentLife, float maxLife, float initStatus)
    {
        float lifeDec = calcLifeDownValue(initStatus, maxLife, currentLife);
        return initStatus - lifeDec;
    }

    /// <summary>
    /// Checks thresholds in order: Life 5 or less cuts 30%, below a fifth of MaxLife 25%, below a
    /// quarter 15%, below a third 10%, below half 5%, otherwise nothing.
    /// </summary>
    private float calcLifeDownValue(float initStatus, float maxLife, float currentLife)
    {
        if (5 >= currentLife)
        {
            return initStatus * 0.3f;
        }
        if (maxLife / 5 > currentLife)
        {
            return initStatus * 0.25f;
        }
        if (maxLife / 4 > currentLife)
        {
            return initStatus * 0.15f;
        }
        if (maxLife / 3 > currentLife)
        {
            return initStatus * 0.1f;
        }
        if (maxLife / 2 > currentLife)
        {
            return initStatus * 0.05f;
        }
        return 0;
    }

    /// <summary>
    /// Builds a ten-slot growth array and passes it to TeamData.changeGrowUp; each slot's rate is
    /// taken from the stat it grows (1 Control, 2 Breaking, 3 Contact, 4 Power, 6 Throwing, 7
    /// Defense, 8 Coop). Batters grow only on hits. Pitchers grow on an exact strikeout or
    /// ResultType 3, catchers only on ResultType 3, and other fielders on every play passed in. No
    /// array means no change.
    /// </summary>
    private void growupStatus(GameLog gameLog, bool offenceFlg, Player target)
    {
        float[] status = null;
        if (offenceFlg)
        {
            if (gameLog.ResultType == 1)
            {
                if (gameLog.BallType == 3)
                {
                    status = new float[] { 0, 0, 0, 0.4f * TeamData.getGrouwupRate(target, target.Contact), 0.3f * TeamData.getGrouwupRate(target, target.Power), 0, 0, 0, 0, 0 };
                }
                else if (gameLog.BallType == 4)
                {
                    status = new float[] { 0, 0, 0, 0.4f * TeamData.getGrouwupRate(target, target.Contact), 0.4f * TeamData.getGrouwupRate(target, target.Power), 0, 0, 0, 0, 0 };
                }
                else if (gameLog.BallType == 5)
                {
                    status = new float[] { 0, 0, 0, 0.4f * TeamData.getGrouwupRate(target, target.Contact), 0.7f * TeamData.getGrouwupRate(target, target.Power), 0, 0, 0, 0, 0 };
                }
                else
                {
                    status = new float[] { 0, 0, 0, 0.4f * TeamData.getGrouwupRate(target, target.Contact), 0, 0, 0, 0, 0, 0 };
                }
            }
        }
        else
        {
            if (target.Posistion == 1)
            {
                if (gameLog.BattingResult == "三振")
                {
                    status = new float[] { 0, 0, 0.2f * TeamData.getGrouwupRate(target, target.Breaking), 0, 0, 0, 0, 0, 0, 0 };
                }
                else if (gameLog.ResultType == 3)
                {
                    status = new float[] { 0, 0.05f * TeamData.getGrouwupRate(target, target.Control), 0, 0, 0, 0, 0, 0, 0, 0 };
                }
            }
            else if (target.Posistion == 2)
            {
                if (gameLog.ResultType == 3)
                {
                    status = new float[] { 0, 0, 0, 0, 0, 0, 0.05f * TeamData.getGrouwupRate(target, target.Throwing), 0.05f * TeamData.getGrouwupRate(target, target.Defense), 0, 0 };
                }
            }
            else
            {
                status = new float[] { 0, 0, 0, 0, 0, 0, 0.2f * TeamData.getGrouwupRate(target, target.Throwing), 0.2f * TeamData.getGrouwupRate(target, target.Defense), 0.2f * TeamData.getGrouwupRate(target, target.Coop), 0 };
            }
        }
        if (status != null)
        {
            TeamData.changeGrowUp(target, status);
        }
    }

    /// <summary>
    /// Settles the match. In versus, a win adds a daily win and either clears the challenge (Easy
    /// at 2, Normal at 3, Hard at 4 wins) with item rewards by DailyCount, or heals the user's side
    /// by half its MaxLife and saves that lineup as the next round's. In a normal match a win
    /// raises GameWin and adds events. A loss that can still be undone only shows its result,
    /// leaving the commit to tap_Home; otherwise the loss is committed at once.
    /// </summary>
    private void gameSet()
    {
        UnityEngine.MonoBehaviour.print("ゲームセット");
        Order._inPlayFlg = false;
        bool lifeUpMovieFlg = false;
		movieLifeBtn.SetActive(false);
        // The win belongs to the user's side: topTeam when topBotFlg, otherwise botTeam.
        gameWinFlg = (topBotFlg && _topPoint > _botPoint) || (!topBotFlg && _topPoint < _botPoint) ? true : false;
		if (Versus.versusFlg)
		{
			initGameData();
			if (gameWinFlg)
			{
				Main._proTeam.DailyWin++;
				if ((Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Easy && Main._proTeam.DailyWin == 2) ||
                    (Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Normal && Main._proTeam.DailyWin == 3) ||
                    (Main._proTeam.DailyLevel == (int)EVersusLevelFlg.Hard && Main._proTeam.DailyWin == 4))
                {
					Main._proTeam.DailyClear = Main._proTeam.DailyLevel;
					if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Easy)
					{

					}
					else if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Normal)
					{
                        // A Normal clear gives 3, 2 or 1 of item 10 for DailyCount 1, 2 or more.
                        if (Main._proTeam.DailyCount == 1)
						{
							Main._itemData.Item[10].Num += 3;
						}
						else if (Main._proTeam.DailyCount == 2)
						{
							Main._itemData.Item[10].Num += 2;
						}
						else {
							Main._itemData.Item[10].Num += 1;
						}
					}
					else if (Main._proTeam.DailyClear == (int)EVersusLevelFlg.Hard)
					{
                        if (Main._proTeam.DailyCount == 1)
						{
							Main._itemData.Item[10].Num += 3;
							Main._itemData.Item[12].Num += 1;
						}
						else if (Main._proTeam.DailyCount == 2)
						{
							Main._itemData.Item[10].Num += 3;
						}
						else
						{
							Main._itemData.Item[10].Num += 2;
						}
					}
					SaveData.SetClass<Point>("point", Main._itemData);
					resultTxt.text = "デイリーチャレンジクリア！";

				}
				else
				{
					if (topBotFlg)
					{
						for (int i = 0; i < topTeam.Players.Count; i++)
						{
							// Healing is copied into the snapshot too, because the snapshot is
							// what gets saved as the next round's lineup.
							topTeam.Players[i].Life += topTeam.Players[i].MaxLife * 0.5f;
							topTeam.Players[i].Life = Mathf.Clamp(topTeam.Players[i].Life, 0, topTeam.Players[i].MaxLife);
							for (int j = 0; j < initTopTeam.Players.Count; j++)
							{
								if (initTopTeam.Players[j].Id == topTeam.Players[i].Id)
								{
									initTopTeam.Players[j].Life = topTeam.Players[i].Life;
								}
							}
						}
					}
					else
					{
						for (int i = 0; i < botTeam.Players.Count; i++)
						{
							botTeam.Players[i].Life += botTeam.Players[i].MaxLife * 0.5f;
							botTeam.Players[i].Life = Mathf.Clamp(botTeam.Players[i].Life, 0, botTeam.Players[i].MaxLife);
							for (int j = 0; j < initBotTeam.Players.Count; j++)
							{
								if (initBotTeam.Players[j].Id == botTeam.Players[i].Id)
								{
									initBotTeam.Players[j].Life = botTeam.Players[i].Life;
								}
							}
						}
					}
                    resultTxt.text = "デイリーチャレンジ\n" + (Main._proTeam.DailyWin == Main._proTeam.DailyLevel ? "決勝":(Main._proTeam.DailyWin+1).ToString() + "回戦") + "進出！";
					changePlayerLog.Add(topBotFlg ? initTopTeam : initBotTeam);
					saveChangePlayerLogData();
				}
			}
			else {
				resultTxt.text = "デイリーチャレンジ 失敗…";
				adTxt.SetActive(true);
			}
			SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
			SaveData.Save();
		}
		else if (gameWinFlg)
        {
            Main._team.GameWin++;

            resetBtn.SetActive(false);

            // The seventh win is the final title: count it, add the title events, and clear the
            // reset flag.
            if (Main._team.GameWin >= 7)
            {
                Main._team.No1Num++;
                TeamData.insertEvents(17);
				if (Main._month.Value == 8 && Main._week.Value == 3)
				{
					TeamData.insertEvents(14);
					TeamData.insertEvents(30);
				}
                Main._itemData.GameReset = 0;
                lifeUpMovieFlg = false;
            }
            else
            {
                TeamData.insertEvents(26);
                if (Main._team.GameWin == 4)
                {
                    Main._team.JpnNum++;
                }
                lifeUpMovieFlg = true;
            }
            refGameResult();
            adTxt.SetActive(false);
        }
        else
        {
			// The loss can be undone only if no reset was used yet (GameReset 0) and the user
			// holds item 12 or at least 100 dia; then rank and result text are previewed without
			// being saved.
			if (Main._itemData.GameReset == 0)
			{
				if (Main._itemData.Item[12].Num > 0 || Main._dia.Value >= 100)
				{
					int teamRankPoint = calcTeamRankPoint();
					resultRankTxt.text = GetString.getString("評判", calcTeamRank(teamRankPoint));
					resultTxt.text = getResult(gameWinFlg, Main._team.GameWin);
					canResetFlg = true;
					adTxt.SetActive(true);
				}
				else
				{
					resetBtn.SetActive(false);
					lifeUpMovieFlg = false;
					Main._itemData.GameReset = 0;
					addLoseEvent();
					refGameResult();
					adTxt.SetActive(true);
				}
			}
			else
			{
				resetBtn.SetActive(false);
				lifeUpMovieFlg = false;
				Main._itemData.GameReset = 0;
				addLoseEvent();
				refGameResult();
				adTxt.SetActive(true);
			}
		}
		// The result screen runs as a coroutine, so the sequence of reveals happens over the next
		// frames.
		StartCoroutine(dispGameResult(lifeUpMovieFlg));
    }

    /// <summary>
    /// Reveals the result in three steps one second apart: win or lose image, then names, scores
    /// and home runs, then result text, rank, home button and any offers. The video offer appears
    /// only for non-final wins when a rewarded video is loaded.
    /// </summary>
    private IEnumerator dispGameResult(bool lifeUpMovieFlg)
    {
		if (gameWinFlg)
        {
            gameResultImg.sprite = winSprite;
        }
        else
        {
            gameResultImg.sprite = loseSprite;
        }
        yield return new WaitForSeconds(1f);

		AudioManager.Instance.PlaySE("wall");
        gameSetPnl.SetActive(true);
        backhomeBtn.SetActive(false);
        resetBtn.SetActive(false);
        resultTopNameTxt.text = topBotFlg ? topTeam.TeamName : botTeam.TeamName;
        resultTopPointTxt.text = topBotFlg ? _topPoint.ToString() : _botPoint.ToString();
        resultBotNameTxt.text = (!topBotFlg) ? topTeam.TeamName : botTeam.TeamName;
        resultBotPoinTxt.text = (!topBotFlg) ? _topPoint.ToString() : _botPoint.ToString();
        resultHRTxt.text = "なし";
        if (resultHR.Count > 0)
        {
            resultHRTxt.text = string.Empty;
            for (int i = 0; i < resultHR.Count; i++)
            {
                resultHRTxt.text += i == 0 ? string.Empty : ",";
                resultHRTxt.text += resultHR[i];
            }
        }
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySE("wall");
        resultTxt.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySE("wall");
        resultRankTxt.gameObject.SetActive(true);
        backhomeBtn.SetActive(true);
        if (AdMobManager.rewardBasedVideo != null && AdMobManager.rewardBasedVideo.IsLoaded())
        {
            movieLifeBtn.SetActive(lifeUpMovieFlg ? true : false);
        }
        // A versus loss offers a full-heal retry for 50 dia; an undoable normal loss offers the
        // undo for item 12 or 100 dia.
        if (Versus.versusFlg && !gameWinFlg)
        {
            resetBtn.SetActive(true);
            resetItemTxt.SetActive(false);
            resetTxt.text = "回復して再戦";
            resetDiaTxt.gameObject.SetActive(true);
            resetDiaTxt.text = "50";
        }
        else if (canResetFlg)
        {
            resetBtn.SetActive(true);
            resetTxt.text = "なかったことにする";
            if (Main._itemData.Item[12].Num > 0)
            {
                resetItemTxt.SetActive(true);
                resetDiaTxt.gameObject.SetActive(false);
            }
            else
            {
                resetItemTxt.SetActive(false);
                resetDiaTxt.gameObject.SetActive(true);
                resetDiaTxt.text = "100";
            }
        }
    }

    /// <summary>
    /// Ends the saved match state so the next entry into the scene starts a new match and not a
    /// replay. In versus only lineup entries with TopBot below 0 are kept; in normal play the
    /// lineup log is cleared and events 1-12 are removed. TopBot returns to Undecided so the next
    /// match decides sides again.
    /// </summary>
    private void initGameData()
    {
        // 試合ログを削除する
        saveGameLog.Clear();
        SaveData.Remove("gameLog");
        SaveData.Remove("versusGameLog");
		if (Versus.versusFlg)
		{
			changePlayerLog.RemoveAll(t => t.TopBot >= 0);
		}
		else
		{
			Main._team.Events.RemoveAll(e => e.EventNo >= 1 && e.EventNo <= 12);
			changePlayerLog.Clear();
			SaveData.Remove("changePlayerLog");
		}
		Main._team.TopBot = TopBot.Undecided;
        PlayerPrefs.DeleteKey("topbot");
        PlayerPrefs.Save();
    }

    private int calcTeamRankPoint()
    {
        return TeamData.calcTeamRankPoint(Main._team.StartTeamRank, Main._team.RankPoint, gameWinFlg, Main._team.GameWin);
    }

    private int calcTeamRank(int teamRankPoint)
    {
        return TeamData.getTeamRank(teamRankPoint);
    }

    /// <summary>
    /// Recomputes RankPoint and TeamRank and queues one event: 44 on a rank rise (also raising
    /// ScoutRank, plus 48 from rank 3 when a stored PlayerPrefs flag is not 1), 45 on a fall, or 49
    /// or 50 when only the points rose or fell.
    /// </summary>
    private void calcRank()
    {
        int teamRank = Main._team.TeamRank;
        int teamRankPoint = Main._team.RankPoint;
        Main._team.RankPoint = calcTeamRankPoint();
        Main._team.TeamRank = calcTeamRank(Main._team.RankPoint);
        if (teamRank < Main._team.TeamRank)
        {
            TeamData.insertEvents(44);
            if (Main._team.ScoutRank < Main._team.TeamRank)
            {
                Main._team.ScoutRank = Main._team.TeamRank;
            }
			if (Main._team.TeamRank >= 3 && PlayerPrefs.GetInt("review", 0) != 1)
			{
				TeamData.insertEvents(48);
			}
		}
        else if (teamRank > Main._team.TeamRank)
        {
            TeamData.insertEvents(45);
        }
        else if (teamRankPoint < Main._team.RankPoint)
        {
            TeamData.insertEvents(49);
        }
        else if (teamRankPoint > Main._team.RankPoint)
        {
            TeamData.insertEvents(50);
        }
    }

    /// <summary>
    /// Commits a finished normal match. The result text is built before GameWin is cleared, so a
    /// loss names the round reached. Growth uses 0.4 × GameWin + 0.6 after a win (GameWin 3 gives
    /// 1.8) and 0.5 after a loss. The week is then advanced and everything saved.
    /// </summary>
    private void refGameResult()
    {
        initGameData();
        calcRank();
        resultRankTxt.text = GetString.getString("評判", Main._team.TeamRank);
        resultTxt.text = getResult(gameWinFlg, Main._team.GameWin);
        // LastGameWin is recorded on a loss or on the title win.
        if (gameWinFlg == false || (gameWinFlg == true && Main._team.GameWin == 7))
        {
            Main._team.LastGameWin = Main._team.GameWin;
        }
        if (gameWinFlg == false)
        {
            Main._team.GameWin = 0;
        }
        float growUpRate = (gameWinFlg ? (Main._team.GameWin * 0.4f + 0.6f) : 0.5f);
        TeamData.refGrowUpStatus(growUpRate, topBotFlg ? topTeam.Players : botTeam.Players);
        if ((gameWinFlg == true && PlayerPrefs.GetInt("review", 0) != 1 &&
                PlayerPrefs.GetInt("review", 0) == 0) || (gameWinFlg == true &&
                Main._team.GameWin == 4 && Main._team.JpnNum == 1 &&
				PlayerPrefs.GetInt("review", 0) != 1))
        {
			TeamData.insertEvents(48);
		}
        TeamData.nextWeek();
        saveTeamData();
        SaveData.Save();
    }

    /// <summary>
    /// Queues events 15 and 32 after a loss, plus 14 and 30 in July or August.
    /// </summary>
    private void addLoseEvent()
    {
        TeamData.insertEvents(15);
		if (Main._month.Value == 7 || Main._month.Value == 8)
		{
			TeamData.insertEvents(14);
			TeamData.insertEvents(30);
		}
		TeamData.insertEvents(32);
    }

    /// <summary>
    /// Maps the win count to a result text, using the count after the increment for wins and the
    /// count at the loss for losses; values without a case give an empty string.
    /// </summary>
    private string getResult(bool winFlg, int gameWinNo)
    {
        string resultTxt = string.Empty;
        if (winFlg)
        {
            switch (gameWinNo)
            {
                case 2:
                    resultTxt = "初戦突破";
                    break;
                case 3:
                    resultTxt = "予選決勝進出！";
                    break;
                case 4:
                    resultTxt = "甲子園出場決定！";
                    break;
                case 5:
                    resultTxt = "甲子園初戦突破";
                    break;
                case 6:
                    resultTxt = "甲子園決勝進出！";
                    break;
                case 7:
                    resultTxt = "全国制覇！！";
                    break;
            }
        }
        else
        {
            switch (gameWinNo)
            {
                case 1:
                    resultTxt = "初戦敗退";
                    break;
                case 2:
                    resultTxt = "予選ベスト４";
                    break;
                case 3:
                    resultTxt = "予選準優勝";
                    break;
                case 4:
                    resultTxt = "甲子園初戦敗退";
                    break;
                case 5:
                    resultTxt = "ベスト４";
                    break;
                case 6:
                    resultTxt = "準優勝！";
                    break;
            }
        }
        return resultTxt;
    }
	/// <summary>
	/// Asks for confirmation before reset. The cost shown is item 12 in a normal match when the
	/// user has one, and otherwise the dia amount dispGameResult put in resetDiaTxt (50 or 100).
	/// </summary>
	public void tap_resetBtn()
	{
		comfirmPnl.SetActive(true);
		string consumeItem = String.Empty;
		if (Main._itemData.Item[12].Num > 0 && !Versus.versusFlg)
		{
			consumeItem = "目覚し時計1つ";
		}
		else
		{
			consumeItem = "ダイヤ" + resetDiaTxt.text + "個";
		}
		if (Versus.versusFlg)
		{
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", consumeItem + "を消費すると体力を全回復して再挑戦できます。", "しない", "再挑戦", null, reset);
		}
		else
		{
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", consumeItem + "を消費してこの試合をなかったことにしますか？", "しない", "する", null, reset);
		}
	}
	/// <summary>
	/// Drops the saved match and lineup logs, marks that a reset was used (GameReset 1), so gameSet
	/// will not offer another undo, charges item 12 or dia (50 in versus, 100 otherwise), and
	/// returns home. When dia is spent, the team data upload is started first.
	/// </summary>
	public void reset()
    {
        saveGameLog.Clear();
        SaveData.Remove("gameLog");
		SaveData.Remove("changePlayerLog");
		SaveData.Remove("versusGameLog");
		if (Versus.versusFlg)
		{
			changePlayerLog.RemoveAll(t => t.TopBot >= 0);
			SaveData.SetList<Team>("versusPlayerLog", changePlayerLog);
		}
		Main._team.TopBot = TopBot.Undecided;
        PlayerPrefs.DeleteKey("topbot");
        Main._itemData.GameReset = 1;
        if (!Versus.versusFlg)
        {
            TeamData.insertEvents(0, 40);
            saveTeamData();
        }
        if (Main._itemData.Item[12].Num > 0 && !Versus.versusFlg)
        {
            Main._itemData.Item[12].Num--;
        }
        else
        {
            if (Versus.versusFlg)
            {
                Main._dia.Value -= 50;
                Main._itemData.UseDia += 50;
            }
            else
            {
                Main._dia.Value -= 100;
                Main._itemData.UseDia += 100;
            }
            Main._itemData.Dia = (int)Main._dia.Value;
            StartCoroutine(updTeamData());
        }
        SaveData.SetClass<Point>("point", Main._itemData);
        SaveData.Save();
        goMain();
    }

    /// <summary>
    /// サーバーにチームのデータを送る
    /// </summary>
    /// <returns></returns>
    IEnumerator updTeamData()
    {
		if (Main.testMode)
		{
			yield break;
		}
		String teamData = TeamData.data2Json<Team>(Main._team);
        String itemData = TeamData.data2Json<Point>(Main._itemData);
        String proTeamData = String.Empty;
        if (Main._proTeam != null && Main._proTeam.ProPlayers.Count > 1)
        {
            proTeamData = TeamData.data2Json<ProTeam>(Main._proTeam);
        }
        WWWForm form = new WWWForm();
        form.AddField("id", Main._team.TeamID);
        form.AddField("dia", Main._itemData.Dia);
        form.AddField("totalRank", Main.totalRank);
        form.AddField("team", teamData);
        form.AddField("item", itemData);
        form.AddField("proTeam", proTeamData);
        form.AddField("compensation", (int)Main._compensation.Value);
		form.AddField("useDiaNum", Main._itemData.UseDia);
        WWW www = new WWW("https://api.example/updateTeam.php", form);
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
    /// Plays the rewarded video when one is loaded; otherwise apologises, and confirming the dialog
    /// calls loadFaild for a smaller heal.
    /// </summary>
    public void tap_movieLifeBtn()
    {
        if (AdMobManager.rewardBasedVideo != null && AdMobManager.rewardBasedVideo.IsLoaded())
        {
            movieLifeBtn.SetActive(false);
            UnityEngine.MonoBehaviour.print("動画スタート");
            AdMobManager.loadGame();
            AdMobManager.rewardBasedVideo.Show();
        }
        else
        {
            UnityEngine.MonoBehaviour.print("準備　未完了");
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "動画の読み込みに失敗したので、お詫びに体力をほんの少し回復させて頂きます。\nしばらく改善されない場合はサポートに連絡してください。", "とじる", "ゆるす", null, loadFaild);
        }
    }

    /// <summary>
    /// Heals every player by 15% of MaxLife, capped at MaxLife: 70 of 80 becomes 80, not 82.
    /// </summary>
    public void endMovie()
    {
        for (int i = 0; i < Main._team.Players.Count; i++)
        {
            Main._team.Players[i].Life = Mathf.Clamp(Main._team.Players[i].Life + Main._team.Players[i].MaxLife * 0.15f, 0, Main._team.Players[i].MaxLife);
        }
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "全員の体力がちょっと回復しました。", String.Empty, "OK", null, null);
    }

    /// <summary>
    /// Fallback heal of 10% of MaxLife when the video could not be shown.
    /// </summary>
    public void loadFaild()
    {
        movieLifeBtn.SetActive(false);
        for (int i = 0; i < Main._team.Players.Count; i++)
        {
            Main._team.Players[i].Life = Mathf.Clamp(Main._team.Players[i].Life + Main._team.Players[i].MaxLife * 0.1f, 0, Main._team.Players[i].MaxLife);
        }
        AudioManager.Instance.PlaySE("kaifuku");
    }

	/// <summary>
	/// Leaves the result screen. A loss kept open for undo is committed now; a versus loss ends the
	/// daily challenge; and a loss with the ad notice visible shows an interstitial instead of
	/// calling goMain here.
	/// </summary>
	public void tap_Home()
	{
		if (canResetFlg)
		{
			addLoseEvent();
			refGameResult();
		}
		if (Versus.versusFlg && !gameWinFlg)
		{
			Main._proTeam.DailyWin = 0;
			Main._proTeam.DailyLevel = 0;
			Versus.versusFlg = false;
			changePlayerLog.Clear();
			SaveData.Remove("versusPlayerLog");
		}
		if (!gameWinFlg && AdMobManager.interstitial != null && adTxt.activeSelf && AdMobManager.interstitial.IsLoaded())
		{
			Debug.Log("interstitial.Show()");
			AdMobManager.loadGame();
			AdMobManager.interstitial.Show();
			adTxt.SetActive(false);
		}
		else
		{
			goMain();
		}
	}

	/// <summary>
	/// Routes through the loading scene with Main as its target, then frees unused assets.
	/// </summary>
	public void goMain()
    {
        UnityEngine.MonoBehaviour.print("ホームへ");
        Loading.nexet_secne = "Main";
        SceneManager.LoadScene("loading");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 保存データを送信する
    /// </summary>
    public void tap_sendData()
    {
        comfirmPnl.SetActive(true);
        if (replayMode)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "試合データを送信します。\n試合でフリーズするなどの不具合を見つけましたら、送信して頂き、サポートへご連絡お願いします。", "しない", "送信する", null, sendData);
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "試合で不具合などが発生した場合にデータを送信してください。", String.Empty, "OK",null, null);
        }
    }

    public void sendData()
    {
        StartCoroutine(updGameLog());
    }

    /// <summary>
    /// サーバーに試合ログを送る
    /// </summary>
    /// <returns></returns>
    IEnumerator updGameLog()
    {
		if (Main.testMode)
		{
			yield break;
		}
		String gameLog = TeamData.list2Json<GameLog>(saveGameLog);
		String gameOrder = TeamData.list2Json<Team>(changePlayerLog);
		WWWForm form = new WWWForm();
        form.AddField("id", Main._team.TeamID);
        form.AddField("gameLog", gameLog);
		form.AddField("gameOrder", gameOrder);
		WWW www = new WWW("https://api.example/updateGameLog.php", form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("upd Error!");
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "送信に失敗しました。", String.Empty, "とじる", null, null);

        }
        else
        {
            Debug.Log("upd Success");
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "送信が完了しました。一旦アプリを終了し、設定画面の問い合わせからサポートにご連絡お願いします。", String.Empty, "OK", null, null);
        }
    }

    /// <summary>
    /// 試合を止める！
    /// </summary>
    public void tap_retireBtn()
    {
		comfirmPnl.SetActive(true);
		comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "試合を棄権し日程を進めます。基本的にメリットはなく、不具合等でどうしても進行できない場合以外には実行しないでください。\n本当に棄権しますか？", "しない", "棄権する", null, retire);
    }

	/// <summary>
	/// Commits the match as a loss without a result screen: lose events, cleared logs, recalculated
	/// rank, win count reset, next week, save, then home.
	/// </summary>
	public void retire()
	{
		gameWinFlg = false;
		Main._itemData.GameReset = 0;
		addLoseEvent();
		initGameData();
		calcRank();
		Main._team.LastGameWin = Main._team.GameWin;
		Main._team.GameWin = 0;
		TeamData.nextWeek();
		saveTeamData();
		SaveData.Save();
		goMain();
	}

    /// <summary>
    /// Toggles keeping the selected order across plays; it is ignored while a pause is pending
    /// mid-play and during replay.
    /// </summary>
    public void tap_koteiBtn()
    {
        if (inPlayFLg && timeFlg)
        {
            return;
        }
		if (replayMode)
		{
			return;
		}
		AudioManager.Instance.PlaySE("se_maoudamashii_se_switch01");
        koteiFlg = !koteiFlg;
        koteiBtn.color = koteiFlg ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
    }

    /// <summary>
    /// Requests a pause. The running play finishes, and setCurrentGameStatus then sees timeFlg and
    /// does not chain.
    /// </summary>
    public void tap_time()
    {
        timeFlg = true;
        fukidashi.SetActive(true);
        timeBtn.gameObject.SetActive(false);
        orderChangeBtn.SetActive(false);
        fukidashiTxt.text = "タイム！";
        manager.setManager(3, 2, 0, fukidashiTxt.text);
    }

    /// <summary>
    /// Resumes automatic play; startPlay is called only when no play chain is already running.
    /// </summary>
    public void tap_autoPlay()
    {
        timeFlg = false;
        if (!inPlayFLg)
        {
            startPlay();
            inPlayFLg = true;
        }
    }

	/// <summary>
	/// Plays a single at-bat: timeFlg is set first, so the chain stops after this play and runners
	/// do not lead off.
	/// </summary>
	public void tap_nextPlay()
	{
		timeFlg = true;
		if (!inPlayFLg)
		{
			startPlay();
			inPlayFLg = true;
		}
	}

	/// <summary>
	/// While paused, opens the order panel directly. During automatic play it shows the manager's
	/// bubble and requests a pause; Update then shows the panel, because changeOrderFlg stays set.
	/// </summary>
	public void changeOrder()
    {
		if (inPlayFLg && timeFlg)
		{
			return;
		}
		if (replayMode)
		{
			return;
		}
		changeOrderFlg = true;
		AudioManager.Instance.PlaySE("se_maoudamashii_se_switch01");
        if (!inPlayFLg && timeFlg)
        {
            orderChangePnl.SetActive(changeOrderFlg);
            currentOrderPnl.SetActive(!changeOrderFlg);
        }
        else
        {
            fukidashi.SetActive(true);
            timeBtn.gameObject.SetActive(false);
            orderChangeBtn.SetActive(false);
            fukidashiTxt.text = "(サイン出すよー)";
            manager.setManager(1, 2, 0, fukidashiTxt.text);
        }
        timeFlg = true;
    }

    /// <summary>
    /// Opens the substitution screen for the user's team with the current runners; setChangeOrder
    /// refreshes the field afterwards.
    /// </summary>
    public void changePlayer()
    {
        order.orderChange(setChangeOrder, true, topBotFlg ? topTeam.Players : botTeam.Players, topBotFlg ? "Top" : "Bot", true, currentLog.Runner);
    }

    public void setChangeOrder()
    {
        setChangeOrder(true);
    }

    /// <summary>
    /// Refreshes the screen after a lineup change: when the user's team fields, the defense, hands
    /// and pitcher are rebuilt; when it bats, the runners are redrawn; the batter is always
    /// reloaded. saveFlg records the change for replay.
    /// </summary>
    public void setChangeOrder(bool saveFlg)
    {
        if ((topBotFlg && !isTop) || (!topBotFlg && isTop))
        {
            defenseTeam = new Team(isTop ? botTeam : topTeam);
            setDefenseName();
            setDefenseHand();
            setCurrentPitcher();
        }
        else if ((topBotFlg && isTop) || (!topBotFlg && !isTop))
        {
            setRunner(currentRunner);
        }
        setBatter();
        if (saveFlg)
        {
            saveChangePlayerLog();
        }
    }

    /// <summary>
    /// Appends the lineup snapshot and a matching substitution record with no outs, so replay's
    /// count of records stays in step with changePlayerLogIndex.
    /// </summary>
    private void saveChangePlayerLog()
    {
        changePlayerLog.Add(new Team(topBotFlg ? topTeam : botTeam));
        saveChangePlayerLogData();
        GameLog gameLog = new GameLog();
        gameLog.OutCount = 0;
        gameLog.Runner = currentRunner;
        gameLog.BattingResult = "選手交代";
        saveGameLog.Add(gameLog);
        saveGameLogData();
    }

    /// <summary>
    /// ふつうボタン
    /// </summary>
    public void tap_speedNormal()
    {
        gameSpeed = 1;
        UnityEngine.MonoBehaviour.print("ふつうボタン");
        normalSpeedBtn.color = new Color(0.98f, 0.74f, 0.12f);
        doubleSpeedBtn.color = Color.white;
        skipSpeedBtn.color = Color.white;
    }

    /// <summary>
    /// はやいボタン
    /// </summary>
    public void tap_speedDouble()
    {
        gameSpeed = 2;
        UnityEngine.MonoBehaviour.print("はやいボタン");
        normalSpeedBtn.color = Color.white;
        doubleSpeedBtn.color = new Color(0.98f, 0.74f, 0.12f);
        skipSpeedBtn.color = Color.white;
    }

    /// <summary>
    /// スキップボタン
    /// </summary>
    public void tap_speedSkip()
    {
        // Skip uses 4, which is at or above the threshold of 3 that bypasses the pitch animation,
        // and gives getGameWait 5.
        gameSpeed = 4;
        UnityEngine.MonoBehaviour.print("スキップボタン");
        normalSpeedBtn.color = Color.white;
        doubleSpeedBtn.color = Color.white;
        skipSpeedBtn.color = new Color(0.98f, 0.74f, 0.12f);
    }

    /// <summary>
    /// Ends the running pitch animation early, for the button the watchdog reveals.
    /// </summary>
    public void tap_animSkip()
    {
        gameAnim.endPlay();
    }

    /// <summary>
    /// Pre-game lineup editing for the user's team; closeOrderPnl stores the result.
    /// </summary>
    public void tap_OrderBtn()
    {
        teamDataPnl.SetActive(false);
        order.orderChange(closeOrderPnl, true, topBotFlg ? topTeam.Players : botTeam.Players, topBotFlg ? "Top" : "Bot", false);
    }

    /// <summary>
    /// Replaces the user's saved lineup. In a normal match index 1 is removed and the new lineup
    /// appended, so with only two entries it takes index 1 again; in versus, entries with TopBot 0
    /// or more are removed before appending.
    /// </summary>
    public void closeOrderPnl()
    {
        if (Versus.versusFlg)
        {
            changePlayerLog.RemoveAll(t => t.TopBot >= 0);
            changePlayerLog.Add(new Team(topBotFlg ? topTeam : botTeam));
            SaveData.SetList<Team>("versusPlayerLog", changePlayerLog);
        }
        else
        {
            changePlayerLog.RemoveAt(1);
            changePlayerLog.Add(new Team(topBotFlg ? topTeam : botTeam));
            SaveData.SetList<Team>("changePlayerLog", changePlayerLog);
        }
        teamDataPnl.SetActive(true);
    }

    public void closeEnemyOrderPnl()
    {
        teamDataPnl.SetActive(true);
    }

    /// <summary>
    /// Shows the opponent's roster read-only, with its Year value.
    /// </summary>
    public void tap_EnemyBtn()
    {
        teamDataPnl.SetActive(false);
        order.enemyOrder(closeEnemyOrderPnl, false, topBotFlg ? botTeam.Players : topTeam.Players, "Enemy", topBotFlg ? botTeam.Year : topTeam.Year);
    }

    /// <summary>
    /// The toggles change the live flags at once; closeGameSetting saves them.
    /// </summary>
    public void changeBatterTgl()
    {
        stopGameBatterFlg = batterTgl.isOn;
    }

    public void changeChangeTgl()
    {
        stopGameChanceFlg = chanceTgl.isOn;
    }

	public void changePinchTgl()
	{
		stopGamePinchFlg = pinchTgl.isOn;
	}

	/// <summary>
	/// Opens settings from the saved values, so changes closed without saving are discarded.
	/// Retiring is hidden in versus.
	/// </summary>
	public void tap_gameSetting()
    {
        gameSettingPnl.SetActive(true);
        stopPlayerID.text = TeamData.getStopPlayerName(topBotFlg ? topTeam : botTeam, currentStopPlayerID) + "の打席が回ってきたら止める";
        batterTgl.isOn = PlayerPrefs.GetInt("batterTgl", 0) == 1 ? true : false;
        chanceTgl.isOn = PlayerPrefs.GetInt("chanceTgl", 1) == 1 ? true : false;
        pinchTgl.isOn = PlayerPrefs.GetInt("pinchTgl", 1) == 1 ? true : false;
        autoType = PlayerPrefs.GetInt("autoType", 1);
        setAutoTyep();
		retireBtn.SetActive(!Versus.versusFlg);
    }

    /// <summary>
    /// Highlights auto or manual by the sign of autoType; only the automatic speeds set a label,
    /// and in manual mode the label keeps its last text.
    /// </summary>
    private void setAutoTyep()
    {
        autoBtn.color = autoType > 0 ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
        manualBtn.color = autoType < 0 ? new Color(0.98f, 0.74f, 0.12f) : Color.white;
        if (autoType == 1)
        {
            autoTypeTxt.text = "自動(ふつう)";

        } else if (autoType == 2)
        {
            autoTypeTxt.text = "自動(はやい)";

        }
        else if (autoType == 3)
        {
            autoTypeTxt.text = "自動(スキップ)";

        }
    }

    /// <summary>
    /// From manual, restores the same speed (-2 → 2); otherwise cycles 1 → 2 → 3 → 1.
    /// </summary>
    public void tap_autoBtn()
    {
        if (autoType < 0)
        {
            autoType *=-1;
        }
        else
        {
            autoType++;
            if (autoType > 3)
            {
                autoType = 1;
            }
        }
        setAutoTyep();
    }

    /// <summary>
    /// Switches to manual by negating the value, which keeps the speed for switching back.
    /// </summary>
    public void tap_manualBtn()
    {
        if (autoType > 0)
        {
            autoType *= -1;
            setAutoTyep();
        }
    }

    /// <summary>
    /// Saves the toggles, stop player and mode; the mode takes effect at the next initGame.
    /// </summary>
    public void closeGameSetting()
    {
        PlayerPrefs.SetInt("batterTgl", batterTgl.isOn ? 1 : 0);
        PlayerPrefs.SetInt("chanceTgl", chanceTgl.isOn ? 1 : 0);
        PlayerPrefs.SetInt("pinchTgl", pinchTgl.isOn ? 1 : 0);
        PlayerPrefs.SetString("stopPlayerID", currentStopPlayerID);
        PlayerPrefs.SetInt("autoType", autoType);
        PlayerPrefs.Save();
        gameSettingPnl.SetActive(false);
    }

    /// <summary>
    /// Moves the stop batter to the next batting slot, wrapping 9 to 1.
    /// </summary>
    public void changeStopPlayer()
    {
        int stopPlayerSeq = TeamData.getPlayerSeq(topBotFlg ? topTeam : botTeam, currentStopPlayerID);
        stopPlayerSeq++;
        stopPlayerSeq = stopPlayerSeq > 9 ? 1 : stopPlayerSeq;
		Player p = TeamData.getStopPlayer(topBotFlg ? topTeam : botTeam, stopPlayerSeq);
		currentStopPlayerID = p.Id;
        stopPlayerID.text = p.Name + "の打席が回ってきたら止める";
    }

	public void setTestText()
    {
		test.text = GameSimulater.testLog;
	}

	/// <summary>
	/// Captures a screenshot to imageName and, once written, shares it from the app's persistent
	/// data folder with a hashtag.
	/// </summary>
	public void tap_ShareBtn()
	{
        StartCoroutine(ScreenshotCaptor.Capture(imageName, () =>
        {
            SocialConnector.SocialConnector.Share("#私を甲子園につれてって", "http://apps.example/apps/", Application.persistentDataPath + "/" + imageName);
        }));
	}

	private string imageName = "image.png";
	/// <summary>
	/// Runs action after waitTime seconds; used to hide the manager cut-in after 1.5 s.
	/// </summary>
	IEnumerator DelayMethod(float waitTime, UnityAction action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
