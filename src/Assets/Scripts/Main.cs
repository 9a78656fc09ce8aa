using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SocialConnector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using DG.Tweening;
using DG.Tweening.Core;

public class Main : MonoBehaviour
{
    public MessageWindow messageWindow;
    public EventWindow eventWindow;
    public ComfirmWindow comfirmWindow;
    public Manager manager;
    public Shop shop;
    public static string langStr;
    public static int totalRank;
    public static ISecureValue<uint> _month = SecureValues.UInt(0);
    public static ISecureValue<uint> _week = SecureValues.UInt(0);
    public static ISecureValue<uint> _year = SecureValues.UInt(0);
    public static ISecureValue<uint> _eventNo = SecureValues.UInt(0);
    public static ISecureValue<uint> _teamRank = SecureValues.UInt(0);
    public static ISecureValue<uint> _coin = SecureValues.UInt(0);
    public static ISecureValue<uint> _dia = SecureValues.UInt(0);
    public static ISecureValue<uint> _compensation = SecureValues.UInt(0);
    public static ISecureValue<uint> _migration = SecureValues.UInt(0);
    public static ISecureValue<uint> _sectionMax = SecureValues.UInt(0);
    public static ISecureValue<uint> _groundLevel = SecureValues.UInt(0);
    public static ISecureValue<uint> _NG = SecureValues.UInt(0);
    public static ISecureValue<uint> _bonusTime = SecureValues.UInt(0);
    public static int scheduleCount = 0;
    public static PracticeDataTable _practicesData;
    public static SystemTable _sysData;
    public static List<Event> _eventData;
    public static Data _data;
    public static Point _itemData;
    public static Team _team;
    public static ProTeam _proTeam;
    public static List<Practice> _sectionMenu;
    public static int currentItem = 0;
    public static bool testMode = false;
    public static bool initFlg = false;
    public Sprite rankS;
    public Sprite rankA;
    public Sprite rankB;
    public Sprite rankC;
    public Sprite rankD;
    public Sprite rankE;
    public Sprite rankF;
    public Sprite rankG;
    public static Sprite[] _rank;
    private const string KEY_MOVIE_TIME = "MOVIETIME";
    private bool movieEventFlg = false;
    private DateTime lastMovieDateTime;
    private int currentDataVersion = 10;
    //load
    public Text loadTxt;
    //header
    public Text schoolNameTxt;
    public Text weekTxt;
    public Text teamRankTxt;
    public Text yearTxt;
    public GameObject[] weatherImg;
    public Text coinTxt;
    public Text diaTxt;
    public GameObject scoutBtn;
    public Image[] teamScoreImg;
    //cutin
    public GameObject cutinPnl;
    public GameObject cutinBG;
    public Text mainInfoTxt;
    public Text subInfoTxt;
    //event
    public GameObject eventPnl;
    //manager
    public GameObject managerTipsPnl;
    public GameObject tipsFukidashi;
    public GameObject movieFukidashi;
    public HyphenationJpn fukidashiTxt;
    //main
    public GameObject menuPnl;
    public GameObject homePnl;
    public GameObject practicePnl;
    public GameObject teamPnl;
    public ScrollView teamView;
    public GameObject orderPnl;
    public Versus versus;
    public GameObject versusPnl;
    public GameObject facilityPnl;
    public GameObject shopPnl;
    public GameObject descriptionPnl;
    public GameObject missionPnl;
    public GameObject groundPnl;
    public GameObject bonusTime;
    public Order order;
    public GameObject messagePnl;
    public GameObject comfirmPnl;
    public GameObject buyPointPnl;
    public Image[] menuBtn;
    public EntryProTeam entryProTeam;
    //p
    public Section section;
    public Button practiceBtn;
    public Text practiceBtnTxt;
    public GameObject rain;
    public GameObject cloud;
    public Light lightSetting;
    //DataTable
    [SerializeField]
    private PlayerDataTable initTeam = null;
    [SerializeField]
    private SystemTable sysytemData = null;
    [SerializeField]
    private EventDataTable eventData = null;
    [SerializeField]
    private PointDataTable itemData = null;
    [SerializeField]
    private PracticeDataTable practiceData = null;
    [SerializeField]
    private Data data = null;
    public GameObject growUpReportPnl;
    public GameObject practicePlayers;
    public GameObject pattern1;
    public GameObject pattern2;
    public Material black = null;
    public Material blue = null;
    public Material red = null;
    public Material pink = null;
    public PlayerColor[] playerColor;
    private const int MAX_ITM = 20;
    private const int RESPAWN_TIME = 5;
    private const string KEY_ITM = "ITM";
    private const string KEY_TIME = "TIME";
    private DateTime lastDateTime;
    public ItemManager itmPrefab;
    public GameObject itemPnl;
    public GameObject targetPos;
    public static Vector3 groundStatePos;
    //itemManager
    public GameObject handImg;
    //error
    public GameObject errorPnl;
    public GameObject error_netTxt;
    public GameObject error_TimeTxt;
    private const string szkey = "SyokaiZikansa";
    //infoPnl
    public GameObject infoPnl;
    public Transform infoContens;
    public SetInformation infoPrefab;
    public GameObject newInfoImg;
    public Text infoDetailTitleTxt;
    public Text infoDetailDateTxt;
    public Text infoMessageTxt;
    public GameObject recieveBtn;
    //infodetail
    public GameObject infoBGPnl;
    public GameObject infoDetailPnl;
    private InfoData _selectedInfo;
    private int _infoIndex;
    private bool gameMode;
    private int eventIndex;
    private bool endDraftFlg = false;
    private int coin;
    private int dia;
    //qa
    public Setting setting;
    /// server
    private string getInfoURL = "https://game-server.example/koshien/getInformation.php";
    private string itemRecievedURL = "https://game-server.example/koshien/updInfo.php";
    private string insertURL = "https://game-server.example/koshien/insertTeam.php";
    private string getURL = "https://game-server.example/koshien/getTeam.php";
    private string getTotalLogin = "https://game-server.example/koshien/getTotalLogin.php";
    private string updateURL = "https://game-server.example/koshien/updateTeam.php";
    ISecureValue<uint> _totalServerLogin = SecureValues.UInt(0);
    ISecureValue<uint> _isTimeCheck = SecureValues.UInt(0);
    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            coinTxt.text = coin.ToString();
        }
    }
    public int Dia
    {
        get { return dia; }
        set
        {
            dia = value;
            diaTxt.text = dia.ToString();
        }
    }
    List<SetInformation> info = new List<SetInformation>();
    string getItemName = string.Empty;
    string newPracticeName = string.Empty;
    string fixIndoorLv = string.Empty;
    string rankUpDownMessage = string.Empty;
    public void testRetire()
    {
        List<Player> retireplayer = _team.Players.Where(p => (_year.Value - p.Year) >= 3).ToList();
        _team.RetirePlayers.AddRange(retireplayer);
        _team.Players.RemoveAll(p => (_year.Value - p.Year) >= 3);//3年時は引退

        foreach (Player p in _team.Players) {//9人以上のモノを振る
            if (p.Sequence > 9) {
                foreach (Player r in retireplayer) {
                    if (r.Sequence >= 1 && r.Sequence <= 9) {//ポジション持ちの引退選手
                        p.Sequence = r.Sequence;
                        p.Posistion = r.Posistion;
                        r.Sequence = 99;
                        break;
                    }
                }
            }
        }

        if (_team.Players.Count > 9) {//それでも振り分けられない時
            int seq = 10;
            foreach (Player p in _team.Players) {
                if (p.Sequence > 9) {
                    p.Sequence = seq;
                    seq++;
                }
            }
        }
    }

    public void testInsPro()
    {
        Player p = new Player();
        p.Id = "9" + (_proTeam.ProPlayers.Count + 1).ToString();
        p.Name = _data.param[UnityEngine.Random.Range(0, 662)].Name;
        p.Year = _team.Year - 1;
        p.State = 0;
        p.Hand = 0;
        p.Bat = 0;
        p.Posistion = 0;
        p.Sequence = _proTeam.ProPlayers.Count + 1;
        p.Utility = 11111;
        p.Personality = 1;
        p.PitcherType = 0;
        p.Speed = 150;
        p.Control = 80;
        p.Breaking = 80;
        p.Life = 90;
        p.DecrementLife = 0;
        p.MaxLife = 90;
        p.Contact = 80;
        p.Power = 80;
        p.Run = 40;
        p.Throwing = 60;
        p.Defense = 60;
        p.Coop = 50;
        p.Ability1 = 0;
        p.Ability2 = 0;
        p.Ability3 = 0;
        p.Efficacy = 0;
        p.Practice = 1;
        p.Group = 0;
        p.Book = 0;
        p.Draft = 0;
        
        _proTeam.ProPlayers.Add(p);
    }
    void OnEnable()
    {
        print("Main OnEnable");
        langStr = Application.systemLanguage.ToString();
        loadTxt.gameObject.SetActive(true);
        if (!initFlg || currentDataVersion != PlayerPrefs.GetInt("dataVersion", 0)) {
            initStart();
        }
        _isTimeCheck.Value = 0;
        StartCoroutine(GetTime());
    }
    void initStart()
    {
        print("Main Start");
        QualitySettings.vSyncCount = 0;
        TeamData.changeFPS(30);
        int firstRun = PlayerPrefs.GetInt("firstRun", 0);
        if (firstRun == 0) {
            if (testMode) {
                SaveData.Clear();
                PlayerPrefs.DeleteAll();
            }
            PlayerPrefs.SetInt("dataVersion", currentDataVersion);
        } else {
            int checkVersion = PlayerPrefs.GetInt("dataVersion", 0);
            while (checkVersion < currentDataVersion) {
                checkVersion++;
                if (checkVersion == 2) {
                    //ポイント系、新規アイテム追加
                    _itemData = SaveData.GetClass<Point>("point", new Point(itemData.Points));
                    _itemData.Item[13].Name = "登録チケット";
                    _itemData.Item[13].Dia = 100;
                    _itemData.Item[13].Description = "ドラフト会議で指名されなかった選手も登録できるようになります。";
                    _itemData.Item[4].Description = "30分間もしくは15週間、練習効率が上がります。";
                    SaveData.SetClass<Point>("point", _itemData);
                    SaveData.Save();
                }
                if (checkVersion == 3) {
                    //チーム評判の初期値
                    _team = SaveData.GetClass<Team>("team", new Team());
                    if (_team.TeamRank >= 4) {
                        _team.RankPoint = 95;
                    } else if (_team.TeamRank >= 3) {
                        _team.RankPoint = 70;
                    } else if (_team.TeamRank >= 2) {
                        _team.RankPoint = 55;
                    } else if (_team.TeamRank >= 1) {
                        _team.RankPoint = 30;
                    } else {
                        _team.RankPoint = 19;
                    }
                    if (_team.GameWin > 1) {
                        _team.StartTeamRank = _team.TeamRank;
                    }
                    SaveData.SetClass<Team>("team", _team);
                    SaveData.Save();
                }
                if (checkVersion == 4) {
                    _team = SaveData.GetClass<Team>("team", new Team());
                    TeamData.fixTeam();
                    SaveData.SetClass<Team>("team", _team);
                    SaveData.Save();
                }
                if (checkVersion == 5) {
                    _team = SaveData.GetClass<Team>("team", new Team());
                    try {//練習時間バグのケア
                        long tmp = System.Convert.ToInt64(_team.PracticeTime);
                    } catch (Exception e) when (e is OverflowException || e is FormatException) {
                        _team.PracticeTime = DateTime.UtcNow.ToBinary().ToString();
                    }
                    SaveData.SetClass<Team>("team", _team);
                    SaveData.Save();
                }
                if (checkVersion == 6) {
                    _itemData = SaveData.GetClass<Point>("point", new Point(itemData.Points));
                    //野手アイテム追加
                    Item tmpItem = new Item();
                    tmpItem.Id = "140";
                    tmpItem.Name = "野手専念のススメ";
                    tmpItem.Dia = 1997997997;
                    tmpItem.Point = 1997997997;
                    tmpItem.Description = "投手を諦め、野手に専念します。";
                    _itemData.Item.Add(tmpItem);
                    //みなみの湯入浴券
                    tmpItem = new Item();
                    tmpItem.Id = "150";
                    tmpItem.Name = "みなみの湯入浴券";
                    tmpItem.Dia = 0;
                    tmpItem.Point = 1800;
                    tmpItem.Description = "全員の体力が15回復します。";
                    _itemData.Item.Add(tmpItem);
                    _itemData.Item[0].Description = "飲みもの。体力が15回復します。";
                    _itemData.Item[1].Description = "飲みもの。体力が35回復します。";
                    SaveData.SetClass<Point>("point", _itemData);
                    SaveData.Save();
                }
                if (checkVersion == 7) {
                    //通算ログイン関連うち
                    _eventData = SaveData.GetList<Event>("event", new List<Event>());
                    _eventData[38].EventName = "練習試合";
                    _eventData[38].ScheduleIndex = 0;
                    Event newEvent = new Event();//通算ログイン
                    newEvent.EventNo = 46;
                    newEvent.EventName = "ドラフト会議2";
                    _eventData.Add(newEvent);
                    newEvent = new Event();//引退選手登録
                    newEvent.EventNo = 47;
                    newEvent.EventName = "選手登録";
                    _eventData.Add(newEvent);
                    newEvent = new Event();//レビュー
                    newEvent.EventNo = 48;
                    newEvent.EventName = "レビューしてね";
                    _eventData.Add(newEvent);
                    newEvent = new Event();
                    newEvent.EventNo = 49;
                    newEvent.EventName = "チームポイント増";
                    _eventData.Add(newEvent);
                    newEvent = new Event();
                    newEvent.EventNo = 50;
                    newEvent.EventName = "チームポイント減";
                    _eventData.Add(newEvent);
                    SaveData.SetList<Event>("event", _eventData);
                    SaveData.Save();
                }
                if (checkVersion == 8) {
                    _eventData = SaveData.GetList<Event>("event", new List<Event>());
                    _eventData[42].Month = 0;
                    _eventData[42].Week = 0;
                    SaveData.SetList<Event>("event", _eventData);
                    SaveData.Save();
                }
                if (checkVersion == 9) {
                    //室内修復イベント追加
                    _eventData = SaveData.GetList<Event>("event", new List<Event>());
                    Event newEvent = new Event();//室内Lv1スペック
                    newEvent.EventNo = 51;
                    newEvent.EventName = "室内練習場Lv1修復";
                    _eventData.Add(newEvent);
                    newEvent = new Event();//室内Lv2スペック
                    newEvent.EventNo = 52;
                    newEvent.EventName = "室内練習場Lv2修復";
                    _eventData.Add(newEvent);
                    newEvent = new Event();//室内Lv3スペック
                    newEvent.EventNo = 53;
                    newEvent.EventName = "室内練習場Lv3修復";
                    _eventData.Add(newEvent);
                    SaveData.SetList<Event>("event", _eventData);
                    SaveData.Save();
                }
                if (checkVersion == 10) {
                    _team = SaveData.GetClass2<Team>("team", initTeam.Team);
                    if (_team.TeamID != string.Empty) {
                        StartCoroutine(getTotalLoginData(_team.TeamID));
                    }
                    _itemData = SaveData.GetClass2<Point>("point", itemData.Points);
                    Item newItem = new Item();
                    newItem.Id = "160";
                    newItem.Name = "デイリーチケット";
                    newItem.Dia = 0;
                    newItem.Point = 0;
                    newItem.Description = "デイリーチャレンジの回数をリセットできます。";
                    _itemData.Item.Add(newItem);
                    SaveData.SetClass<Point>("point", _itemData);
                    SaveData.SetClass<Team>("team", _team);
                    //以下復帰防止策
                    if (SaveData.ContainsKey("proTeam")) {
                        _proTeam = SaveData.GetClass2<ProTeam>("proTeam", new ProTeam());
                        if (_proTeam == null) {
                            TeamData.initProTeam();
                        }
                    } else {
                        TeamData.initProTeam();
                    }
                    SaveData.SetClass<ProTeam>("proTeam", _proTeam);
                    SaveData.Save();
                }
                PlayerPrefs.SetInt("dataVersion", checkVersion);
            }
        }
        //各メニュー初期化
        practicePnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        shopPnl.SetActive(false);
        facilityPnl.SetActive(false);
        _rank = new Sprite[] { rankS, rankA, rankB, rankC, rankD, rankE, rankF, rankG };
        //データ初期化
        print("マスターデータロード");
        loadMasterData();
        groundStatePos = targetPos.transform.position;
        if (firstRun == 0) {
            PlayerPrefs.SetInt("firstRun", 1);
            PlayerPrefs.Save();
        }
        initFlg = true;
    }

    private void loadMasterData()
    {
        print("ScriptableObjectからマスタデータ取得");
        //システム
        if (_sysData == null) {
            _sysData = sysytemData;
        }
        loadTxt.text = "システムデータ読み込み";
        print("システムデータ読み込み");
        //データ
        if (_data == null) {
            _data = data;
        }
        loadTxt.text = "標準データ読み込み";
        //練習メニュー
        if (_practicesData == null) {
            _practicesData = practiceData;
        }
        loadTxt.text = "練習データ読み込み";
        //イベント
        if (_eventData == null) {
            if (SaveData.ContainsKey("event")) {
                _eventData = SaveData.GetList<Event>("event", new List<Event>());
            } else {
                _eventData = eventData.EventData;
                if (testMode) {
                    _eventData[21].Once = 0;//チュートリ
                    _eventData[22].Once = 0;//チュートリ
                    _eventData[23].Once = 0;//チュートリ
                    _eventData[24].Once = 0;//チュートリ
                    _eventData[25].Once = 0;//チュートリ
                    _eventData[28].Once = 0;//最初の練習
                    _eventData[42].Once = 0;
                } else {
                    _eventData[21].Once = 1;//チュートリ
                    _eventData[22].Once = 1;//チュートリ
                    _eventData[23].Once = 1;//チュートリ
                    _eventData[24].Once = 1;//チュートリ
                    _eventData[25].Once = 1;//チュートリ
                    _eventData[28].Once = 1;//最初の練習
                    _eventData[42].Once = 1;
                }
            }
        }
        loadTxt.text = "イベントデータ読み込み";
        //ポイント関連
        if (_itemData == null) {
            if (SaveData.ContainsKey("point")) {
                _itemData = SaveData.GetClass<Point>("point", new Point(itemData.Points));
            } else {
                _itemData = itemData.Points;
                print("ポイント関連データ生成");
                _itemData.GameReset = 0;
                _itemData.Firstbonus = 0;
                _itemData.BeginnerSet = 0;
                _itemData.DevelopSet = 0;
                _itemData.ManagerSet = 0;
                _itemData.Iap1Num = 0;
                _itemData.Iap2Num = 0;
                _itemData.Iap3Num = 0;
                _itemData.Iap4Num = 0;
                _itemData.Iap5Num = 0;
                _itemData.Iap5Num = 0;
                _itemData.GroundLevel = 1;
                _itemData.IndoorLevel = 1;
                foreach (Item item in _itemData.Item) {
                    item.Num = 0;
                }
                for (int i = 0; i < _itemData.Facility.Count; i++) {
                    if (_itemData.Facility[i].Id == "920" || _itemData.Facility[i].Id == "930" || _itemData.Facility[i].Id == "940") {
                        _itemData.Facility[i].Num = -1;
                    } else {
                        _itemData.Facility[i].Num = 0;
                    }
                }
            }
        }
        loadTxt.text = "アイテムデータ読み込み";
        //チーム
        if (_team == null) {
            if (SaveData.ContainsKey("team")) {
                _team = SaveData.GetClass<Team>("team", new Team(initTeam.Team));
            } else {
                _team = initTeam.Team;
                print("初期チーム生成");
                _sectionMax.Value = 1;
                _team.TeamID = string.Empty;
                _team.Year = 1;
                _team.No1Num = 0;
                _team.JpnNum = 0;
                _team.AriaNo = 0;
                _team.Events.Clear();
                _team.EventEnd = 0;
                _team.TeamRank = 2;
                _team.StartTeamRank = _team.TeamRank;
                _team.RankPoint = 55;
                _team.ScoutRank = 2;
                if (testMode) {
                    _team.ScheduleIndex = 2;
                }else {
                    _team.ScheduleIndex = 1;
                }
                _team.TodayWeather = 0;
                _team.GroundState = 60;
                _team.GameWin = 0;
                _team.LastGameWin = 0;
                _team.Policy = 0;
                _team.Mission.Clear();
                _team.PracticeMenu.Clear();
                _team.CategoryLevel = new int[] { 1, 1, 1, 1, 1, 1 };
                _team.ColorType = 0;
                _team.PracticeTime = DateTime.UtcNow.ToBinary().ToString();
                _team.LoginTime = DateTime.UtcNow.ToLocalTime().ToBinary().ToString();
                _team.Players.Clear();
                _team.ScoutPlayers.Clear();
                _team.RetirePlayers.Clear();
                _team.ProPlayers.Clear();
                _team.ScoutNum = 0;
                _team.TopBot = TopBot.Undecided;

                for (int i = 0; i < 24; i++) {
                    int year;
                    if (i < 7) {//4年生
                        year = 4;
                        _team.Year = -1;
                    } else if (i < 14) {
                        year = 3;//3年生
                        _team.Year = 0;
                    } else {
                        year = 2;//2年
                        _team.Year = 1;
                    }
                    TeamData.insertRookie(year, string.Format("{0:D3}", _year.Value) + string.Format("{0:D2}", i), _team.Players.Count + 1, i < 9 ? i + 1 : 0);
                }
            }
        }
        loadTxt.text = "チームデータ読み込み";
        //対人戦データ
        if (_proTeam == null) {
            if (SaveData.ContainsKey("proTeam")) {
                _proTeam = SaveData.GetClass<ProTeam>("proTeam", null);
                if (_proTeam == null) {
                    TeamData.initProTeam();
                } else if ((uint)_proTeam.DailyLose > 150) {
                    _NG.Value = 1;
                } else {
                    _totalServerLogin.Value = (uint)_proTeam.DailyLose;
                }
            } else {
                TeamData.initProTeam();
            }
        }
        loadTxt.text = "登録チーム読み込み";
    }

    void Start()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("mainBGM", 1.5f);
    }

    IEnumerator getInformation(string teamID, int osNo)
    {
        WWWForm form = new WWWForm();
        form.AddField("teamID", teamID);
        form.AddField("osNo", osNo);
        WWW www = new WWW(getInfoURL, form);
        yield return www;
        if (www.error != null) {
            Debug.Log("select Error!");
        } else {
            List<InfoData> infos = TeamData.json2List<InfoData>(www.text);
            int nowCount = PlayerPrefs.GetInt("infoCount", 0);
            if (infos.Count > nowCount) {
                newInfoImg.SetActive(true);
            }
            if (infos.Count != nowCount) {
                PlayerPrefs.SetInt("infoCount", infos.Count);
            }
            //バージョンチェック
            string lastVersion = infos[infos.Count - 1].Message;
            if (Application.version != lastVersion) {
                int versionInt = int.Parse(Application.version.Replace(".", string.Empty));
                int nextVersionInt = int.Parse(lastVersion.Replace(".", string.Empty));
                if (versionInt < 1000) {
                    versionInt *= 10;
                }
                if (nextVersionInt < 1000) {
                    nextVersionInt *= 10;
                }
                if (versionInt < nextVersionInt) {
                    comfirmPnl.SetActive(true);
                    comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "最新バージョン(" + lastVersion + ")が更新されました。アップデートをしてお願いします。", string.Empty, "とじる", null, null);
                }
            }
            StartCoroutine(setInformation(infos));
        }
    }
    IEnumerator itemRecieved(InfoData infoData)
    {
        WWWForm form = new WWWForm();
        form.AddField("infoNo", infoData.InfoNo);
        WWW www = new WWW(itemRecievedURL, form);
        yield return www;
        if (www.error != null) {
            recieveBtn.SetActive(true);
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "受け取りに失敗しました。サポートにご連絡ください。", string.Empty, "とじる", null, null);
        } else {
            exeReceive(infoData);
        }
    }

    IEnumerator insTeamData(string teamID)
    {
        if (testMode){
            yield break;
        }
        string teamData = TeamData.data2Json<Team>(_team);
        string itemData = TeamData.data2Json<Point>(_itemData);
        string proTeamData = string.Empty;
        if (_proTeam != null && _proTeam.ProPlayers.Count > 1) {
            proTeamData = TeamData.data2Json<ProTeam>(_proTeam);
        }
        WWWForm form = new WWWForm();
        form.AddField("id", teamID);
        form.AddField("name",_team.TeamName);
        form.AddField("dia", _itemData.Dia);
        form.AddField("totalRank", totalRank);
        form.AddField("team", teamData);
        form.AddField("item", itemData);
        form.AddField("proTeam", proTeamData);
        WWW www = new WWW(insertURL, form);
        yield return www;
        if (www.error != null) {
            Debug.Log("ins Error!");
            errorPnl.SetActive(true);
            error_TimeTxt.SetActive(false);
            error_netTxt.SetActive(true);
        } else {
            Debug.Log("ins Success");
            _team.TeamID = teamID;
            saveData();
        }
    }
    IEnumerator getTeamData(string teamID)
    {
        WWWForm form = new WWWForm();
        form.AddField("teamID", teamID);
        WWW www = new WWW(getURL, form);
        yield return www;
        if (www.error != null) {
            Debug.Log("select Error!");
        } else {
            ServerData serverData = JsonUtility.FromJson<ServerData>(www.text);
            if (serverData.OldFlg != 0) {
                _dia.Value = (uint)serverData.Dia;
                _itemData.Dia = serverData.Dia;
                _NG.Value = 1;
            } else {
                _NG.Value = 0;
            }
            _compensation.Value = (uint)serverData.Compensation;
            _migration.Value = (uint)serverData.Migration;
        }
    }
    IEnumerator getTotalLoginData(string teamID)
    {
        WWWForm form = new WWWForm();
        form.AddField("teamID", teamID);
        WWW www = new WWW(getTotalLogin, form);
        yield return www;
        if (www.error != null) {
            Debug.Log("select Error!");
        } else {
            _totalServerLogin.Value = uint.Parse(www.text);
            _proTeam.DailyLose = (int)_totalServerLogin.Value;
            saveProTeam();
            print("過去の通算ログイン日数取得");
        }
    }
    public void startUpdateTeam(bool messageFlg=false)
    {
        StartCoroutine(updTeamData(messageFlg));
    }
    IEnumerator updTeamData(bool messageFlg)
    {
        if (testMode){
            yield break;
        }
        string teamData = TeamData.data2Json<Team>(_team);
        string itemData = TeamData.data2Json<Point>(_itemData);
        string proTeamData = string.Empty;
        if (_proTeam != null && _proTeam.ProPlayers.Count > 1) {
            proTeamData = TeamData.data2Json<ProTeam>(_proTeam);
        }
        WWWForm form = new WWWForm();
        form.AddField("id", _team.TeamID);
        form.AddField("dia", _itemData.Dia);
        form.AddField("totalRank", totalRank);
        form.AddField("team", teamData);
        form.AddField("item", itemData);
        form.AddField("proTeam", proTeamData);
        form.AddField("compensation", (int)_compensation.Value);
        form.AddField("useDiaNum", _itemData.UseDia);
        WWW www = new WWW(updateURL, form);
        yield return www;
        if (www.error != null) {
            Debug.Log("upd Error!");
            if (messageFlg) {
                comfirmPnl.SetActive(true);
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "送信に失敗しました。サポートにご連絡ください。", string.Empty, "とじる", null, null);
            }
        } else {
            Debug.Log("upd Success");
            if (messageFlg) {
                comfirmPnl.SetActive(true);
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "データを送信しました。", string.Empty, "とじる", null, null);
            }
        }
    }

    public static DateTime UnixTimeToDateTime(double unixTime)
    {
        DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime dt = UNIX_EPOCH;
        dt = dt.AddSeconds(unixTime);
        // ここで日本時間へ変換
        dt = dt.AddHours(9);
        return dt;
    }
    private IEnumerator GetTime()
    {
        string url = "https://ntp-a1.nict.go.jp/cgi-bin/json";//NICN公式サイトの時刻を表示するAPI
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null) {
            //Unixtimeで表示
            var jsonTimeData = JsonUtility.FromJson<NictTime>(www.text);
            //unixTimeを日本時間に変換
            var nictTime = UnixTimeToDateTime(jsonTimeData.st);
            //NICT標準時刻（0mの時点）とPCの時刻の差を取得
            var nowDiff = DateTime.Now - nictTime;
            Debug.Log("通信成功。今回のPC時刻とサーバの時間差＝" + nowDiff.TotalSeconds);
            if (PlayerPrefs.HasKey(szkey)) {
                //アプリの起動時間と現地時間との時間差
                var saDiff = (int)nowDiff.TotalSeconds - PlayerPrefs.GetInt(szkey);
                //時間差を比較して、+-200秒以上開いてたらエラーを返してストップ
                if (saDiff > 200 || saDiff < -200) {
                    Debug.LogWarning("差が開きすぎです。端末の時刻設定がおかしいです");
                    errorPnl.SetActive(true);
                    error_TimeTxt.SetActive(true);
                    error_netTxt.SetActive(false);
                    homePnl.SetActive(false);
                    groundPnl.SetActive(false);
                } else {
                    Debug.Log("正常。初回時間差と、今回の時間差の差は、" + saDiff + "秒");
                    _isTimeCheck.Value = 1;
                    loadTxt.text = "データロード完了";
                    print("マスタデータロード完了、初期処理開始");
                    initItem();
                }
            } else {//初回起動
                PlayerPrefs.SetInt(szkey, (int)nowDiff.TotalSeconds);
                _isTimeCheck.Value = 1;
                print("マスタデータロード完了、初期処理開始");
                loadTxt.text = "初期マスタデータロード完了";
                initItem();
            }
        } else {
            Debug.LogWarning("NICTサーバに通信できません。エラーメッセージ＝" + www.error);
            errorPnl.SetActive(true);
            error_TimeTxt.SetActive(false);
            error_netTxt.SetActive(true);
            homePnl.SetActive(false);
            groundPnl.SetActive(false);
        }
    }
    IEnumerator setInformation(List<InfoData> infoData)
    {
        //infoの表示
        foreach (Transform n in infoContens) {
            Destroy(n.gameObject);
        }
        //infoの表示
        for (int i = 0; i < infoData.Count; i++) {
            info.Add(Instantiate(infoPrefab, infoContens));
            //ボタンにインフォメーションの内容を追加
            info[i].setInfoTitle(i, infoData[i], infoDetail);
        }
        yield break;
    }
    public void infoDetail(int index, InfoData infoData)
    {
        _infoIndex = index;
        _selectedInfo = infoData;
        infoDetailPnl.SetActive(true);
        infoBGPnl.SetActive(false);
        infoDetailTitleTxt.text = infoData.InfoTitle;
        infoDetailDateTxt.text = infoData.InfoDate;
        infoMessageTxt.text = infoData.Message;
        if (infoData.Item > 0) {
            if (infoData.Num == 0 || TeamData.isAlreadyRecieve(infoData.InfoNo)) {
                infoMessageTxt.text += "\n" + "受け取り済み";
                recieveBtn.SetActive(false);
            } else {
                recieveBtn.SetActive(true);
            }
        } else {
            recieveBtn.SetActive(false);
        }
    }

    public void closeInfoDetail()
    {
        infoDetailPnl.SetActive(false);
        infoBGPnl.SetActive(true);
    }
    /*
     Item 1：ダイヤ、2：ポイント、10～90：アイテム、900～940：施設
     100～209：スカウト
     300～399：練習
     */
    public void tap_RecieveBtn()
    {
        recieveBtn.SetActive(false);
        if (_selectedInfo.TeamID == _team.TeamID) {
            StartCoroutine(itemRecieved(_selectedInfo));
        } else {
            _itemData.ReceiveInfoNo.Add(_selectedInfo.InfoNo);
            exeReceive(_selectedInfo);
        }
    }

    private void exeReceive(InfoData infoData)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku", 0f);
        if (infoData.Item == 1) {
            _dia.Value += (uint)infoData.Num;
            _itemData.Dia = (int)_dia.Value;
            diaTxt.text = _itemData.Dia.ToString();
            getDia();
            if (_team.TeamID != string.Empty) {
                startUpdateTeam();
            }
        } else if (infoData.Item == 2) {
            _coin.Value += (uint)infoData.Num;
            _itemData.Coin = (int)_coin.Value;
            getCoin();
        } else if (infoData.Item >= 10 && infoData.Item < 900) {
            string name = string.Empty;
            for (int i = 0; i < _itemData.Item.Count; i++) {
                if (int.Parse(_itemData.Item[i].Id) == infoData.Item) {
                    name = _itemData.Item[i].Name;
                    _itemData.Item[i].Num += infoData.Num;
                    break;
                }
            }
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", name + "x" + infoData.Num.ToString() + "を受け取りました。", string.Empty, "OK", null, null);
        } else if (infoData.Item >= 900) {
            string name = string.Empty;
            for (int i = 0; i < _itemData.Facility.Count; i++) {
                if (int.Parse(_itemData.Facility[i].Id) == infoData.Item) {
                    name = _itemData.Facility[i].Name;
                    _itemData.Facility[i].Num += infoData.Num;
                    break;
                }
            }
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", name + "x" + infoData.Num.ToString() + "を受け取りました。", string.Empty, "OK", null, null);
        }
        infoData.Num = 0;
        info[_infoIndex].setInfoTitle(_infoIndex, infoData, infoDetail);
        savePointData();
    }

    public void tap_totalLogin()
    {
        if (_totalServerLogin.Value > 0) {
            ISecureValue<uint> receiveDia = SecureValues.UInt(0);
            receiveDia.Value = 0;
            if ((_proTeam.LoginTotalCount + _totalServerLogin.Value) >= 7) {
                receiveDia.Value += (uint)(_proTeam.LoginTotalCount >= 7 ? 0 : 1);
                if ((_proTeam.LoginTotalCount + _totalServerLogin.Value) >= 30) {
                    receiveDia.Value += (uint)(_proTeam.LoginTotalCount >= 30 ? 0 : 1);
                    if ((_proTeam.LoginTotalCount + _totalServerLogin.Value) >= 60) {
                        receiveDia.Value += (uint)(_proTeam.LoginTotalCount >= 60 ? 0 : 1);
                        if ((_proTeam.LoginTotalCount + _totalServerLogin.Value) >= 100) {
                            receiveDia.Value += (uint)(_proTeam.LoginTotalCount >= 100 ? 0 : 1);
                            if ((_proTeam.LoginTotalCount + _totalServerLogin.Value) >= 150) {
                                receiveDia.Value += (uint)(_proTeam.LoginTotalCount >= 150 ? 0 : 1);
                            }
                        }
                    }
                }
                _dia.Value += receiveDia.Value * 50;
                _itemData.Dia = (int)_dia.Value;
                savePointData();
            }
            _proTeam.LoginTotalCount += (int)_totalServerLogin.Value;
            _totalServerLogin.Value = 0;
            _proTeam.DailyLose = 0;
            saveProTeam();
            comfirmPnl.SetActive(true);
            if (receiveDia.Value > 0) {
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information",
               "通算ログインボーナス実装前のプレゼント（ダイヤ" + (receiveDia.Value * 50).ToString() + "個）を受け取りました。\n" +
               "合算して通算" + _proTeam.LoginTotalCount.ToString() + "日目です。", string.Empty, "OK", null, getPastTotalLoginBonus);
            } else {
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information",
               "通算ログインボーナス実装前のログイン日数を加えました。\n" +
               "現在は通算" + _proTeam.LoginTotalCount.ToString() + "日目です。", string.Empty, "OK", null, getPastTotalLoginBonus);
            }
            receiveDia.Value = 0;
        } else {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "通算" + _proTeam.LoginTotalCount.ToString() + "日目です。\n節目にはプレゼントが貰えるよ！", string.Empty, "OK", null, null);
        }
    }

    public void getPastTotalLoginBonus()
    {
        getDia();
    }

    private void home()
    {
        homePnl.SetActive(true);
    }

    private void initItem()
    {
        newWeek();
        section.setGroundState();
        loadTxt.text = "練習効率セット";
        setUniformColor(_team.ColorType);
        loadTxt.text = "チームカラーセット";
        currentItem = PlayerPrefs.GetInt(KEY_ITM, 0);
        for (int i = 0; i < currentItem; i++) {
            CreateItem();
        }
        loadTxt.text = "効率アイテム生成";
        string dt = PlayerPrefs.GetString(KEY_TIME, string.Empty);
        if (dt == string.Empty) {
            lastDateTime = DateTime.UtcNow;
        } else {
            long tmp = System.Convert.ToInt64(dt);
            lastDateTime = DateTime.FromBinary(tmp);
        }
        string mdt = PlayerPrefs.GetString(KEY_MOVIE_TIME, string.Empty);
        if (mdt == string.Empty) {
            lastMovieDateTime = DateTime.UtcNow;
        } else {
            long tmp = System.Convert.ToInt64(mdt);
            lastMovieDateTime = DateTime.FromBinary(tmp);
        }
        if (_team.TeamID == string.Empty && (_year.Value != 1 || _team.ScheduleIndex>8)) {//チュートリアル完了後
            string id = TeamData.createTeamID(DateTime.Now.ToString("yyyyMMddhhmmss"));
            StartCoroutine(insTeamData(id));
        } else if (_team.TeamID != string.Empty) {
            StartCoroutine(getTeamData(_team.TeamID));
        }
        int osNo = 0;
#if UNITY_IPHONE
        osNo = 2;
#elif UNITY_ANDROID
        osNo = 1;
#else
                    osNo = 0;
#endif
        StartCoroutine(getInformation(_team.TeamID == string.Empty ? "0" : _team.TeamID, osNo));
        loadTxt.text = string.Empty;
    }

    void FixedUpdate()
    {
        //アイテム生成
        if (_isTimeCheck.Value == 1 && (currentItem < MAX_ITM)) {
            TimeSpan diff = DateTime.UtcNow - lastDateTime;
            if (diff >= TimeSpan.FromSeconds(RESPAWN_TIME)) {
                while (diff >= TimeSpan.FromSeconds(RESPAWN_TIME)) {
                    CreateNewItem();
                    diff -= TimeSpan.FromSeconds(RESPAWN_TIME);
                }
            }
        }
        //bonusTime
        if (_isTimeCheck.Value == 1) {
            if (isBonusTime()) {
                section.setBonusTime(DateTime.UtcNow, DateTime.FromBinary(System.Convert.ToInt64(_team.PracticeTime)));
            } else {
                if (bonusTime.activeSelf) {
                    section.setBonusTime(false);
                    _team.PracticeCount = 0;
                    _team.PracticeTime = DateTime.UtcNow.ToBinary().ToString();
                }
            }
        }
    }

    private bool isBonusTime()
    {
        if (_team != null && _team.PracticeCount > 0 && DateTime.UtcNow < DateTime.FromBinary(System.Convert.ToInt64(_team.PracticeTime))) {
            return true;
        }
        return false;
    }

    public void CreateNewItem()
    {
        lastDateTime = DateTime.UtcNow;
        if (currentItem >= MAX_ITM) {
            return;
        }
        CreateItem();
        currentItem++;
        SaveGameData();
    }

    public void CreateItem()
    {
        ItemManager itm = Instantiate(itmPrefab, itemPnl.transform);
        itm.transform.localPosition = new Vector3(UnityEngine.Random.Range(-250f, 250f), UnityEngine.Random.Range(-80f, 80f), 0);
        itm.transform.DOScale(0.3f, 0.3f).From();//生成アニメ
        itm.setCallback(GetItem);
    }

    public void GetItem(int i)
    {
        int maxRap = 90 + ((int)_groundLevel.Value * 10);
        _team.GroundState = (_team.GroundState + i) > maxRap ? maxRap : _team.GroundState + i;
        section.animGroundState();
        currentItem--;
        SaveGameData();
    }

    private void SaveGameData()
    {
        PlayerPrefs.SetInt(KEY_ITM, currentItem);
        PlayerPrefs.SetString(KEY_TIME, lastDateTime.ToBinary().ToString());
        saveData();
        PlayerPrefs.Save();
    }

    private void saveMovieTime()
    {
        PlayerPrefs.SetString(KEY_MOVIE_TIME, lastMovieDateTime.ToBinary().ToString());
        saveData();
        PlayerPrefs.Save();
    }

    public void setUniformColor(int type)
    {
        Material mt = black;
        switch (type) {
            case 0:
                mt = black;
                break;

            case 1:
                mt = blue;
                break;

            case 2:
                mt = red;
                break;

            case 3:
                mt = pink;
                break;

            default:
                break;
        }
        foreach (PlayerColor pc in playerColor) {
            pc.setUniformColor(mt);
        }
    }

    private void newWeek()
    {
        loadTxt.text = "週次処理開始";
        if (movieEventFlg) {//動画が表示されなかった場合
            print("動画見なかった場合はリセット");
            resetMovieTime();
            movieEventFlg = false;
        }
        practicePnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        shopPnl.SetActive(false);
        facilityPnl.SetActive(false);
        practicePlayers.SetActive(false);
        //private set
        _month.Value = (uint)sysytemData.Schedule[_team.ScheduleIndex].Month;
        loadTxt.text = "月データ読み込み";
        _week.Value = (uint)sysytemData.Schedule[_team.ScheduleIndex].Week;
        loadTxt.text = "週データ読み込み";
        _year.Value = (uint)_team.Year;
        loadTxt.text = "年データ読み込み";
        _teamRank.Value = (uint)_team.TeamRank;
        loadTxt.text = "評判データ読み込み";
        _coin.Value = (uint)_itemData.Coin;
        loadTxt.text = "ポイントデータ読み込み";
        _dia.Value = (uint)_itemData.Dia;
        loadTxt.text = "ダイヤデータ読み込み";
        _groundLevel.Value = (uint)_itemData.GroundLevel;
        loadTxt.text = "練習効率データ読み込み";
        //get
        _sectionMax.Value = (uint)(_teamRank.Value <= 2 ? 2 : 3);//評判2は2つ目開放
        _bonusTime.Value = (uint)(isBonusTime() ? 2 : 1);//時間ボーナス
        section.setBonusTime(isBonusTime());
        loadTxt.text = "メモリ読み込み";

        if (_month.Value>=3 && _month.Value <= 4) {
            scoutBtn.SetActive(false);
        } else {
            scoutBtn.SetActive(true);
        }

        if (!Versus.versusFlg) {
            if (System.DateTime.FromBinary(System.Convert.ToInt64(_team.LoginTime)).Day != System.DateTime.UtcNow.ToLocalTime().Day && TeamData.insertEvents(33)) {
                //ログインボーナスイベント挿入、ボーナスは互換性を保つためここで、結果でも現在ログイン日数につけてるから
                if (_proTeam.LoginCount >= 7) {
                    _coin.Value += 400;
                    _itemData.Coin = (int)_coin.Value;
                } else {
                    _coin.Value += (uint)(50 + (_proTeam.LoginCount * 50));
                    _itemData.Coin = (int)_coin.Value;
                }
                if (System.DateTime.FromBinary(System.Convert.ToInt64(_team.LoginTime)).ToLocalTime().AddDays(1).Day == System.DateTime.UtcNow.ToLocalTime().Day) {
                    //連続ログイン判定
                    _proTeam.LoginCount += 1;
                } else {
                    _proTeam.LoginCount = 1;
                }
                _proTeam.LoginTotalCount += 1;
                if (TeamData.isToalLoginCount()) {
                    _dia.Value += 50;
                    _itemData.Dia = (int)_dia.Value;
                }
                _team.LoginTime = DateTime.UtcNow.ToLocalTime().ToBinary().ToString();
                //本日系クリア
                _itemData.DevelopSet = 0;
                _itemData.ManagerSet = 0;
                _proTeam.DailyCount = 0;
                _proTeam.DailyClear = 0;
                _proTeam.DailyWin = 0;
                _proTeam.DailyLevel = 0;
                //体力リセットは必須処理
                for (int i = 0; i < _proTeam.ProPlayers.Count; i++) {
                    _proTeam.ProPlayers[i].Life = _proTeam.ProPlayers[i].MaxLife;
                }
                Versus.versusFlg = false;
                SaveData.Remove("versusPlayerLog");
                saveData();
                savePointData();
                saveProTeam();
            }
        }
        if (_year.Value == 1 && _month.Value == 4 && _week.Value == 2 && _eventData[21].Once == 1) {
            print("チュートリアル");
            TeamData.insertEvents(21);
            TeamData.insertEvents(22);
        } else if (_year.Value == 1 && _month.Value == 4 && _week.Value == 3 && _eventData[24].Once == 1) {
            TeamData.insertEvents(25);
        } else if (_year.Value == 1 && _month.Value == 5 && _week.Value == 1 && _eventData[42].Once == 1) {
            TeamData.insertEvents(42);
        } else if (_team.EventEnd == 0 && !Versus.versusFlg) {
            TeamData.insertEvents(29);
        }
        //イベントを取得
        loadTxt.text = "イベント取得";
        if (_team.EventEnd == 0 && !Versus.versusFlg) {
            insertTermsEvent();
            loadTxt.text = "イベント取得2";
            inserrtScheduleEvent();
            loadTxt.text = "イベント取得3";
            dlMessages = recoveryPlayer();
            loadTxt.text = "故障者情報取得";
        } else {
            loadTxt.text = "イベント取得済み";
        }

        _team.Events = _team.Events.Distinct().ToList();//重複削除
        loadTxt.text = "重複イベントの削除";
        //モード判定
        gameMode = _team.Events.Count > 0 && isGameMode(_team.Events) ? true : false;
        //ゲームモード
        if (gameMode) {
            setGameMode();
        } else {//練習メニュー初期化
            practiceBtnTxt.text = langStr == "Japanese" ? "練習" : "PRACTICE";
            if (_team.TodayWeather < 0) {
                _team.TodayWeather = TeamData.calcWeather();
            }
            practiceBtn.onClick.RemoveAllListeners();
            practiceBtn.onClick.AddListener(() => tap_Practice());
            List<Practice> secList = new List<Practice>();
            secList.Add(_practicesData.Practices[0]);
            secList.Add(_practicesData.Practices[0]);
            secList.Add(_practicesData.Practices[0]);
            _sectionMenu = SaveData.GetList<Practice>("section", secList);
        }
        loadTxt.text = "モード判定";
        if (_team.TodayWeather == 2) {
            rain.SetActive(true);
            cloud.SetActive(true);
            lightSetting.color = new Color(0.84f, 0.80f, 0.70f);
            for (int i = 0; i < _sectionMenu.Count; i++) {//室内練習場1以上　室内で練習しとけー
                if (_sectionMenu[i].CanRain == 1) {
                    _sectionMenu[i] = _practicesData.Practices[0];//はじめてのれんしゅう
                }
            }
        } else {
            if (_team.TodayWeather == 1) {
                cloud.SetActive(true);
                lightSetting.color = new Color(0.84f, 0.80f, 0.70f);
            } else {
                cloud.SetActive(false);
                lightSetting.color = new Color(1f, 0.96f, 0.83f);
            }
            rain.SetActive(false);
        }
        loadTxt.text = "天候情報";
        setData();

        tap_menuBtn(-2);
        if (Versus.versusFlg || (_proTeam.DailyClear > 0) && (_proTeam.DailyLevel > 0)) {
            Versus.versusFlg = true;
            tap_Versus(true);
        } else if (_proTeam.DailyLevel > 0) {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "挑戦中のデイリーチャレンジがあります。", string.Empty, "OK", null, goVersus);
        } else if (_team.Events.Count > 0) {
            StartCoroutine(exeEvent());
        } else {
            endNewWeek();
            setManagerTips();
        }
        loadTxt.text = string.Empty;
        loadTxt.gameObject.SetActive(false);
    }
    public void goVersus()
    {
        tap_Versus(true);
    }

    private void resetMovieTime()
    {
        scheduleCount = 0;
        lastMovieDateTime = DateTime.UtcNow;
        saveMovieTime();
    }

    private void inserrtScheduleEvent()
    {
        //試合挿入
        if (_team.ScheduleIndex == 44) {//卒業試合
            if (_team.Events.Count > 0) {
                if (TeamData.existEventWithNo(_team.Events, 19)) {
                    int i = 0;
                    for (int j = 0; j < _team.Events.Count; j++) {
                        if (_team.Events[j].EventNo == 19) {
                            i = j;
                        }
                    }
                    TeamData.insertEventsIndex(i, _team.ScheduleIndex);
                } else {
                    TeamData.insertEventsIndex(_team.ScheduleIndex);
                }
            }
        } else if (_team.ScheduleIndex == 2) {
            bool existPV = false;
            for (int i = 0; i < _team.Players.Count; i++) {
                if ((int)_year.Value - _team.Players[i].Year == 1) {
                    existPV = true;
                    break;
                }
            }
            if (!existPV && _year.Value != 1){
                //イベント名保存で期末処理に戦国挿入
                TeamData.insertEventsIndex(1);
            }

        } else if (_team.ScheduleIndex != 0) {
            if (_year.Value != 1 || _team.ScheduleIndex != 1){//戦国と練習試合は除外
                TeamData.insertEventsIndex(_team.ScheduleIndex);
            }
        }
    }

    private void insertTermsEvent()
    {
        if (_team.GameWin > 1) {//試合スケジュールが進んでたら通常イベント特定条件不要
            for (int i = 0; i < _eventData.Count; i++) {
                if (_eventData[i].Month == _month.Value && _eventData[i].Week == _week.Value) {
                    TeamData.insertEvents(_eventData[i].EventNo);
                    return;
                }
            }
        } else {
            //動画登録イベント
            if (scheduleCount >= 5 && !TeamData.existEventWithNo(_team.Events, 15) && (DateTime.UtcNow - lastMovieDateTime) >= TimeSpan.FromMinutes(7) && UnityEngine.Random.Range(0, 100) > 60 && !testMode && AdMobManager.rewardBasedVideo != null && AdMobManager.rewardBasedVideo.IsLoaded()) {
                loadTxt.text = "動画読み込み";
                resetMovieTime();
                //広告報酬はチーム評判良いと2つハネるようにしてる
                if (_team.TeamRank >= 3) {
                    int itm = UnityEngine.Random.Range(0, 3);
                    getItemName = _itemData.Item[itm].Name;
                    _itemData.Item[itm].Num += 1;
                } else {
                    int itm = UnityEngine.Random.Range(0, 2);
                    getItemName = _itemData.Item[itm].Name;
                    _itemData.Item[itm].Num += 1;
                }
                TeamData.insertEvents(41);
            }
        }
    }

    private bool isGameMode(List<Event> checkEvents)
    {
        foreach (Event e in checkEvents) {
            if (e == null) { continue; }
            if (e.EventNo == 1 || e.EventNo == 7 || _month.Value == 7 && _week.Value == 1 || _month.Value == 10 && _week.Value == 1) {
                _team.GameWin = 1;
                _team.StartTeamRank = _team.TeamRank;
            }
            if (e.EventNo >= 1 && e.EventNo <= 12) {
                return true;
            }
        }
        return false;
    }

    private void endNewWeek()
    {
        print("メイン処理終わり");
        TeamData.loadingFlg = false;
        _team.EventEnd = 1;
        saveData();
        savePointData();
        home();
        setManagerTips();
    }

    IEnumerator exeEvent()
    {
        StartCoroutine(exeEvent(0));
        yield break;
    }

    IEnumerator exeEvent(int exeNo)
    {
        if (exeNo != 0 && exeNo != _team.Events[eventIndex].EventNo) {
            endEvent(exeNo);
            yield break;
        }
        if (_team.Events[eventIndex] == null || _team.Events[eventIndex].EventNo == 0) {
            endEvent();
            yield break;
        }
        print("イベント：" + _team.Events[eventIndex].EventName + "実行");
        managerTipsPnl.SetActive(false);
        groundPnl.SetActive(false);
        if (_team.Events[eventIndex].EventNo == 29) {//週初め表示
            mainInfoTxt.text = _month.Value.ToString() + "月" + _week.Value.ToString() + "週";
            subInfoTxt.text = GetString.getString("天候", _team.TodayWeather);

            cutinPnl.SetActive(true);
            cutinBG.transform.DOScale(new Vector3(0, 1, 0), 0.6f).SetEase(Ease.InOutQuart).From();
            homePnl.SetActive(false);
            groundPnl.SetActive(false);
            print("日付表示");
            StartCoroutine(DelayMethod(1.5f, () => {
                print("日付終了");
                cutinPnl.SetActive(false);
                endEvent();
            }));
            yield break;
        }
        eventPnl.SetActive(true);
        yield return new WaitForSeconds(0.50f);

        if (_team.Events[eventIndex].EventNo == 21) {//チュートリアル開始＋フラグ
            print("チュートリアル実行");
            homePnl.SetActive(false);
            groundPnl.SetActive(false);
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("あの…", 0));
            mMsg.Add(new ManagerMessage("野球部のマネージャーになりたいんですけど…", 0));
            mMsg.Add(new ManagerMessage("はい、なんでもします！お願いします！", 1));
            mMsg.Add(new ManagerMessage("え！やった！いいんですか！？", 1));
            mMsg.Add(new ManagerMessage("よかったー。", 1, 2));
            mMsg.Add(new ManagerMessage("憧れだったんです。", 1, 2));
            mMsg.Add(new ManagerMessage(string.Empty, 1, 2));
            mMsg.Add(new ManagerMessage("え？監督もやってほしい？" + "\n", 2));
            mMsg.Add(new ManagerMessage("え？監督もやってほしい？" + "\n私がやるんですか？", 2));
            mMsg.Add(new ManagerMessage("部員には伝えておくって？", 2));
            mMsg.Add(new ManagerMessage("……" + "\n", 2, 0, 1));
            mMsg.Add(new ManagerMessage("……" + "\n……", 2, 0, 1));

            mMsg.Add(new ManagerMessage("あれ？" + "\n", 0));
            mMsg.Add(new ManagerMessage("あれ？" + "\nなんか思ってたのと違う。", 0, 1));
            mMsg.Add(new ManagerMessage("……", 0, 1, 1));
            mMsg.Add(new ManagerMessage("うーん。", 0, 2, 1));
            mMsg.Add(new ManagerMessage("ま、いっか。" + "\n", 0));
            mMsg.Add(new ManagerMessage("ま、いっか。" + "\nポジティブ、ポジティブ！", 1));
            mMsg.Add(new ManagerMessage("こうなったらやるしかないよね！", 0));
            mMsg.Add(new ManagerMessage("よーし！" + "\n", 3));
            mMsg.Add(new ManagerMessage("よーし！" + "\nがんばるぞー！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 22) {//本格的に開始 ＋フラグ
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("で…", 0));
            mMsg.Add(new ManagerMessage("で…" + "\n引き受けたはいいんだけど", 0));
            mMsg.Add(new ManagerMessage("監督って何したらいいんだろう？", 0, 1));
            mMsg.Add(new ManagerMessage("とりあえず練習してもらえばいいのかな。", 0));
            mMsg.Add(new ManagerMessage("左下のメニューの「練習」をタップしてみよう。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endTutorial);
        } else if (_team.Events[eventIndex].EventNo == 23) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("ここで練習内容を決められるみたい。", 0));
            mMsg.Add(new ManagerMessage("選手の能力や体力に気をつけながら指示してあげないとね！", 0));
            mMsg.Add(new ManagerMessage("「練習開始」をタップすると選手が練習を始めるみたい。", 0));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endTutorial);
        } else if (_team.Events[eventIndex].EventNo == 24) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("チームみんなの状況はここで確認できそうね。", 0));
            mMsg.Add(new ManagerMessage("あと、強化したい能力や練習するときのグループも変更できるみたい。", 0));
            mMsg.Add(new ManagerMessage("慣れてきたらやってみようかな。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endTutorial);
        } else if (_team.Events[eventIndex].EventNo == 25) {//フラグ
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この調子でみんな上手くなったら甲子園も夢じゃないね。", 1));
            mMsg.Add(new ManagerMessage("選手たちの能力は「チーム」をみればいいのかな。", 0));
            mMsg.Add(new ManagerMessage("下のメニューの「チーム」をタップしてみよう。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endTutorial);
        } else if (_team.Events[eventIndex].EventNo == 42) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("甲子園目指すなら有望な選手をスカウトしないとね！", 0));
            mMsg.Add(new ManagerMessage("スカウトチケットを使えば候補をみつけることができるよ。", 0));
            mMsg.Add(new ManagerMessage("ちなみにスカウトできるのは5月から2月までの間みたい。", 0));
            mMsg.Add(new ManagerMessage("それと実際に入部してくるのは来年の4月だから注意してね！", 1));
            mMsg.Add(new ManagerMessage("1年度に1回は無料でさがせるからあとでやってみよう。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endTutorial);
        } else if (_team.Events[eventIndex].EventNo == 13) {//スカウトイベント
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("新入生が入学してきたわ。", 1));
            mMsg.Add(new ManagerMessage("入部希望者は、えっと……", 0));
            int scoutNum = TeamData.getScoutNum();
            bool unTouchableEvent = _itemData.Item[11].Num > 0 ? true : false;//スカウトしない場合のフラグ
            bool smartEvent = _team.ScoutRank != 0 ? false : true;
            bool firstYearPitcher = false;
            for (int i = 0; i < scoutNum; i++) {
                string id = string.Format("{0:D3}", _year.Value) + string.Format("{0:D2}", i);
                if (TeamData.existPlayerWithID(_team.Players, id)) {
                    mMsg.Add(new ManagerMessage(TeamData.selectPlayerWithID(_team.Players, id).Name + "くん", 0));
                } else {
                    int index = 0;
                    if (_team.Players.Count < 9) {
                        index = TeamData.getLostPos(_team.Players)[0];
                    } else if (firstYearPitcher == false) {
                        for (int j = 0; j < _team.Players.Count; j++) {
                            if (TeamData.getIntDigit(_team.Players[j].Utility, 4) == 1 && (_year.Value - _team.Players[j].Year)<3) {
                                firstYearPitcher = true;
                                break;
                            }
                        }
                    }
                    if (i < _team.ScoutPlayers.Count) {//指定してきた生徒
                        mMsg.Add(new ManagerMessage(TeamData.insertScout(_team.ScoutPlayers[i], id, _team.Players.Count + 1, index) + "くん", 0));
                    } else {
                        //入ったらチャンス無し or 指定1したら指定1以降は事実上干渉不可 or 偵察 or 特殊な人は絶対取れない
                        mMsg.Add(new ManagerMessage(TeamData.insertRookie(unTouchableEvent || smartEvent ? -1 : TeamData.getScoutNum() - 5, id, _team.Players.Count + 1, index,false,firstYearPitcher) + "くん", 0));
                        if (smartEvent) {//偵察スタートのときは2巡目に実力のEXを挿入　
                            smartEvent = false;
                        } else if (unTouchableEvent) {//確定チケット消費時
                            _itemData.Item[11].Num -= 1;
                            unTouchableEvent = false;
                        }
                    }
                }
            }
            _team.ScoutPlayers.Clear();
            mMsg.Add(new ManagerMessage("以上の" + scoutNum.ToString() + "人みたいね。", 1));
            mMsg.Add(new ManagerMessage("能力も確認しておかないとね。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
            _team.ScoutRank = _team.TeamRank;

            startUpdateTeam();
        } else if (_team.Events[eventIndex].EventNo == 14) {//卒業
            List<Player> retireplayer = _team.Players.Where(p => (_year.Value - p.Year) >= 3).ToList();
            _team.RetirePlayers.AddRange(retireplayer);//引退選手の追加
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            int totalScore = 0;
            foreach (Player p in retireplayer) {
                int score = TeamData.calcPlayerScore(p);
                totalScore += score >= 30 ? score : 0;
                mMsg.Add(new ManagerMessage(p.Name + "くん", 0));
            }
            int retireNum = mMsg.Count;
            if (retireNum == 0) {
                mMsg.Add(new ManagerMessage("もう3年生も引退かぁ", 0));
                mMsg.Add(new ManagerMessage("と思ったら今年は3年生がいなかったね。", 0));
            } else {
                mMsg.Insert(0, new ManagerMessage("3年生にとって最後の大会が終わっちゃった。", 2));
                mMsg.Insert(1, new ManagerMessage("引退するのは……", 2));
                mMsg.Add(new ManagerMessage("の" + retireNum.ToString() + "人だね、お疲れ様でした。", 0));
                if (totalScore > 0) {
                    mMsg.Add(new ManagerMessage("3年生の実績に対して" + (totalScore * 2).ToString() + "P獲得したよ。", 0));
                }

                _team.Players.RemoveAll(p => (_year.Value - p.Year) >= 3);//3年時は引退
                foreach (Player p in _team.Players) {
                    if (p.Sequence > 9) {
                        foreach (Player r in retireplayer) {
                            if (r.Sequence >= 1 && r.Sequence <= 9) {//ポジション持ちの引退選手
                                p.Sequence = r.Sequence;
                                p.Posistion = r.Posistion;
                                r.Sequence = 99;
                                break;
                            }
                        }
                    }
                }
                if (_team.Players.Count > 9) {//それでも振り分けられない時
                    int seq = 10;
                    foreach (Player p in _team.Players) {
                        if (p.Sequence > 9) {
                            p.Sequence = seq;
                            seq++;
                        }
                    }
                }
            }
            _coin.Value += (uint)totalScore * 2;
            _itemData.Coin = (int)_coin.Value;

            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 30) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("それと、3年生が抜けたからオーダーも確認しとかないとね！", 0));
            mMsg.Add(new ManagerMessage("新チームのスタートだー", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
            getCoin();
        } else if (_team.Events[eventIndex].EventNo == 31) {//先生卒業
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("新年度だね。気持ちを新たに頑張っていこう！", 1));
            if (_year.Value == 4){
                mMsg.Add(new ManagerMessage("ん？", 1));
                mMsg.Add(new ManagerMessage("わたし？", 1));
                mMsg.Add(new ManagerMessage("卒業？？", 1));
                mMsg.Add(new ManagerMessage("何を言ってるのかな？", 1));
                mMsg.Add(new ManagerMessage("わたしは永遠の17歳だよ？", 1));
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 15) {//選手成長(試合は負け)
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("負けちゃった。", 2));
            mMsg.Add(new ManagerMessage("悔しいけど、次に活かさないとね！", 2));
            if (TeamData.growUpPlayer.Count > 0) {
                mMsg.Add(new ManagerMessage("試合で選手の能力がアップしたよ。", 0));
                mMsg.Add(new ManagerMessage("成長レポートをみておこう。", 0));
            }
            mMsg.Add(new ManagerMessage("それと、この試合でポイントを100P獲得したよ。", 0));
            _coin.Value += 100;
            _itemData.Coin = (int)_coin.Value;
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endGame);
        } else if (_team.Events[eventIndex].EventNo == 32) {//味方:選手全体上昇10分
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("選手たちがやる気になってるみたい", 1));
            mMsg.Add(new ManagerMessage("しばらくの間、練習効率が上がるよ！", 1));
            mMsg.Add(new ManagerMessage("よーし、私も頑張るぞー！", 3));
            if (DateTime.FromBinary(System.Convert.ToInt64(_team.PracticeTime)) <= DateTime.UtcNow) {
                _team.PracticeTime = DateTime.UtcNow.AddMinutes(10).ToBinary().ToString();
            } else {
                TimeSpan diff = DateTime.FromBinary(System.Convert.ToInt64(_team.PracticeTime)) - DateTime.UtcNow;
                _team.PracticeTime = DateTime.UtcNow.AddMinutes(10 + diff.TotalSeconds / 60).ToBinary().ToString();
            }
            _team.PracticeCount += 6;
            _bonusTime.Value = 2;
            section.setBonusTime(true);
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 26) {//試合表示
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            //勝利時の台詞
            if (_team.GameWin == 2) {
                mMsg.Add(new ManagerMessage("まずは初戦突破だね！", 1, 2));
                mMsg.Add(new ManagerMessage("この調子で頑張りましょ！", 1, 2));
            } else if (_team.GameWin == 3) {
                mMsg.Add(new ManagerMessage("ナイス勝利！", 1, 2));
                mMsg.Add(new ManagerMessage("次勝てば甲子園だよ！力を出し切ろう！", 1, 2));
            } else if (_team.GameWin == 4) {
                if (_month.Value == 7) {
                    if (_team.JpnNum == 1) {
                        mMsg.Add(new ManagerMessage("勝ったー！甲子園だ！", 0));
                        mMsg.Add(new ManagerMessage("大変だったけど頑張ってきて良かった。", 0));
                        mMsg.Add(new ManagerMessage("あ、でもこれからが本番だね！", 1));
                        mMsg.Add(new ManagerMessage("代表として甲子園でも頑張るぞ！", 3));
                    } else {
                        mMsg.Add(new ManagerMessage("おめでとー！", 1, 2));
                        mMsg.Add(new ManagerMessage(_team.JpnNum.ToString() + "度目の甲子園出場が決まったよ！", 1, 2));
                        mMsg.Add(new ManagerMessage("悔いが残らないように頑張ろうね！", 1, 2));
                    }
                } else {
                    if (_team.JpnNum == 1) {
                        mMsg.Add(new ManagerMessage("勝ったー！甲子園だ！", 0));
                        mMsg.Add(new ManagerMessage("大変だったけど頑張ってきて良かった。", 0));
                        mMsg.Add(new ManagerMessage("あ、でもこれからが本番だね！", 1));
                        mMsg.Add(new ManagerMessage("大会は3月だし、また時間があるから少しでも強くなれるように頑張ろう！", 3));
                    } else {
                        mMsg.Add(new ManagerMessage("やったー！", 1, 2));
                        mMsg.Add(new ManagerMessage("春の選抜出場が決まったよ！", 1, 2));
                        mMsg.Add(new ManagerMessage("これで" + _team.JpnNum.ToString() + "度目の甲子園だね！", 1, 2));
                        mMsg.Add(new ManagerMessage("大会は3月だからそれまでにチームを鍛えておかないとね！", 1, 2));
                    }
                }
            } else if (_team.GameWin == 5) {
                mMsg.Add(new ManagerMessage("初戦突破！良かったー", 1, 2));
                mMsg.Add(new ManagerMessage("このまま突き進もう！", 1, 2));
            } else if (_team.GameWin == 6) {
                mMsg.Add(new ManagerMessage("ナイス勝利！", 1, 2));
                mMsg.Add(new ManagerMessage("次はついに決勝だよ！全力でぶつかっていこう！", 1, 2));
            }
            if (TeamData.growUpPlayer.Count > 0) {
                mMsg.Add(new ManagerMessage("それと試合で選手の能力がアップしたよ。", 1, 2));
                mMsg.Add(new ManagerMessage("成長レポートをみておこう。", 1, 2));
            }
            uint bef = _coin.Value;
            if (_team.GameWin == 2) {
                print("1回戦勝利");
                _coin.Value += 100;
            } else if (_team.GameWin == 3) {
                print("2回戦勝利");
                _coin.Value += 200;
            } else if (_team.GameWin == 4) {
                print("予選優勝");
                _coin.Value += 300;
            } else if (_team.GameWin == 5) {
                print("甲子園1回戦勝利");
                _coin.Value += 500;
            } else if (_team.GameWin == 6) {
                print("甲子園2回戦勝利");
                _coin.Value += 700;
            }
            _itemData.Coin = (int)_coin.Value;
            mMsg.Add(new ManagerMessage("ポイントを" + (_coin.Value - bef).ToString() + "P獲得したよ", 0));

            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endGame);
        } else if (_team.Events[eventIndex].EventNo == 48) {//レビューイベント
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("あ、それともう1つ…", 0));
            mMsg.Add(new ManagerMessage("お願いがあるんだけど…", 2));
            mMsg.Add(new ManagerMessage("もしよかったら…", 2));
            mMsg.Add(new ManagerMessage("レビューしてくれないかな？", 0));
            mMsg.Add(new ManagerMessage("高評価貰えると嬉しいです！", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, showReview);
        } else if (_team.Events[eventIndex].EventNo == 16) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("今週は卒業式だね。", 0));
            mMsg.Add(new ManagerMessage("やっぱり寂しいけど……", 2));
            mMsg.Add(new ManagerMessage("3年生の門出をお祝いしないとね！", 1));
            if (_team.RetirePlayers.Count > 0) {
                TeamData.insertEvents(47);
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 47) {//登録イベント
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("それと卒業すると対人戦で使えるチームに登録できるよ。", 0));
            mMsg.Add(new ManagerMessage("登録できるのはドラフト指名された選手だけだけど…", 0));
            mMsg.Add(new ManagerMessage("「" + _itemData.Item[13].Name + "」もしくはダイヤを使えば誰でも登録できるよ。", 1));
            mMsg.Add(new ManagerMessage("それじゃ登録してみよう！", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, dispEntry);
        } else if (_team.Events[eventIndex].EventNo == 17) {//勝利(HAPPYEND)
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_team.No1Num == 1) {
                mMsg.Add(new ManagerMessage("ついに念願の日本一！", 1, 2));
                mMsg.Add(new ManagerMessage("そしてここまで連れてきてくれてありがとう！", 1, 2));
                mMsg.Add(new ManagerMessage("私は幸せ者だね！", 1, 2));
            } else {
                mMsg.Add(new ManagerMessage("これで" + _team.No1Num.ToString() + "度目の日本一！", 1, 2));
                mMsg.Add(new ManagerMessage("やっぱこのチームで勝てたことが一番嬉しいよ。", 1, 2));
            }
            mMsg.Add(new ManagerMessage("本当にお疲れさま！", 1, 2));
            mMsg.Add(new ManagerMessage("でも、これで終わりじゃないからね！", 3));
            mMsg.Add(new ManagerMessage("優勝校として勝ち続けないと！", 3));
            mMsg.Add(new ManagerMessage("連覇目指して頑張ろう！", 3));
            if (TeamData.growUpPlayer.Count > 0) {
                mMsg.Add(new ManagerMessage("試合で選手の能力がアップしたよ。", 0));
                mMsg.Add(new ManagerMessage("成長レポートをみておこう。", 0));
            }
            mMsg.Add(new ManagerMessage("ポイントを1000P獲得したよ", 1));

            eventWindow.startEvent(eventPnl.transform, mMsg, 1, endGame);
            _coin.Value += 1000;
            _itemData.Coin = (int)_coin.Value;
        } else if (_team.Events[eventIndex].EventNo == 18) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_month.Value == 7) {
                mMsg.Add(new ManagerMessage("ついに来週は甲子園ね！", 1));
                mMsg.Add(new ManagerMessage("しっかり選手のコンディションを整えておきましょ！", 1));
            } else {
                mMsg.Add(new ManagerMessage("来週は夏の予選が始まるわ。", 3));
                mMsg.Add(new ManagerMessage("選手のコンディションを整えておかないとね！", 1));
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 2, endEvent);
         } else if (_team.Events[eventIndex].EventNo == 19) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_month.Value == 3) {
                mMsg.Add(new ManagerMessage("そしてついに来週は春の選抜が始まるね！", 1));
                mMsg.Add(new ManagerMessage("しっかり選手のコンディションを整えておきましょ！", 1));
            } else {
                mMsg.Add(new ManagerMessage("来週は秋季大会が始まるわ。", 3));
                mMsg.Add(new ManagerMessage("選手のコンディションを整えておかないとね！", 1));
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 2, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 27) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("ミッションクリア！", 1));
            mMsg.Add(new ManagerMessage("やったね！", 1));
            mMsg.Add(new ManagerMessage("強化中のステータスがアップしたよ。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, dispGrowUpReport);
        } else if (_team.Events[eventIndex].EventNo == 33) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("連続ログイン" + _proTeam.LoginCount + "日目のボーナスだよ！", 1));
            if (_proTeam.LoginCount >= 7) {
                mMsg.Add(new ManagerMessage("400P獲得したよ。", 1));
            } else {
                mMsg.Add(new ManagerMessage((50 + (_proTeam.LoginCount * 50)).ToString() + "P獲得したよ。", 1));
            }
            if (TeamData.isToalLoginCount()) {
                mMsg.Add(new ManagerMessage("それと今日で通算" + _proTeam.LoginTotalCount.ToString() + "日目だね。", 1));
                mMsg.Add(new ManagerMessage("いつもありがとう！", 1));
                mMsg.Add(new ManagerMessage("ダイヤ50個プレゼントを受け取ったよ！", 1));
            }
            mMsg.Add(new ManagerMessage("今日も頑張ろう！", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endLoginBonusEvent);
        } else if (_team.Events[eventIndex].EventNo == 34) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_team.CategoryLevel[1] == 2) {
                mMsg.Add(new ManagerMessage("そういえば「トスバッティング」を練習に取り入れてみようかな。", 0));
                newPracticeName = "トスバッティング";
            } else {
                mMsg.Add(new ManagerMessage("そういえば「フリー打撃」を練習に取り入れてみようかな。", 0));
                newPracticeName = "フリー打撃";
            }
            mMsg.Add(new ManagerMessage("あ、思いつきじゃないからね？ちゃんと考えてるんだから！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, levelUpInfo);
        } else if (_team.Events[eventIndex].EventNo == 35) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_team.CategoryLevel[2] == 2) {
                mMsg.Add(new ManagerMessage("そういえば「ベースランニング」を練習に取り入れてみようかな。", 0));
                newPracticeName = "ベースランニング";
            } else {
                mMsg.Add(new ManagerMessage("そういえば「盗塁練習」を練習に取り入れてみようかな。", 0));
                newPracticeName = "盗塁練習";
            }
            mMsg.Add(new ManagerMessage("あ、思いつきじゃないからね？ちゃんと考えてるんだから！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, levelUpInfo);
        } else if (_team.Events[eventIndex].EventNo == 36) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_team.CategoryLevel[3] == 2) {
                mMsg.Add(new ManagerMessage("そういえば「ノック」を練習に取り入れてみようかな。", 0));
                newPracticeName = "ノック";
            } else {
                mMsg.Add(new ManagerMessage("そういえば「シートノック」を練習に取り入れてみようかな。", 0));
                newPracticeName = "シートノック";
            }
            mMsg.Add(new ManagerMessage("あ、思いつきじゃないからね？ちゃんと考えてるんだから！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, levelUpInfo);
        } else if (_team.Events[eventIndex].EventNo == 37) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            if (_team.CategoryLevel[4] == 2) {
                mMsg.Add(new ManagerMessage("そういえば「コース投げ込み」を練習に取り入れてみようかな。", 0));
                newPracticeName = "コース投げ込み";
            } else {
                mMsg.Add(new ManagerMessage("そういえば「変化球練習」を練習に取り入れてみようかな。", 0));
                newPracticeName = "変化球練習";
            }
            mMsg.Add(new ManagerMessage("あ、思いつきじゃないからね？ちゃんと考えてるんだから！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, levelUpInfo);
        } else if (_team.Events[eventIndex].EventNo == 38) {
            yield break;
        } else if (_team.Events[eventIndex].EventNo == 39) {//ドラフト会議
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            bool drafted = false;
            TeamData.checkDraftPlayer(_team.RetirePlayers);
            foreach (Player p in _team.RetirePlayers) {
                if (p.Draft >= 1) {
                    drafted = true;
                    break;
                }
            }
            if (drafted) {
                mMsg.Add(new ManagerMessage("今週はドラフト会議だね。", 0));
                mMsg.Add(new ManagerMessage("誰か指名されるといいな。", 1));
                mMsg.Add(new ManagerMessage("テレビでチェックしよう。", 1));
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, draftMeeting);
            } else {
                mMsg.Add(new ManagerMessage("ドラフト会議があったみたい。", 0));
                mMsg.Add(new ManagerMessage("指名はされなかったけど、いつかうちからもプロ野球選手を輩出できたらいいな。", 1));
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
            }
        } else if (_team.Events[eventIndex].EventNo == 46) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("やったね！", 1));
            mMsg.Add(new ManagerMessage("ドラフト指名されたよ！", 1));
            mMsg.Add(new ManagerMessage("指名された選手は卒業後に登録できるよ。", 1));
            mMsg.Add(new ManagerMessage("登録すれば対人戦で使えるようになるから卒業後の活躍も楽しみだね。", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 40) {//うたた寝
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("あれ？夢？？", 0));
            mMsg.Add(new ManagerMessage("うとうとしちゃってたみたい。", 0));
            mMsg.Add(new ManagerMessage("ちょっと疲れてたのかな？", 2));
            mMsg.Add(new ManagerMessage("ダメダメ！しっかりしないと！", 3));
            mMsg.Add(new ManagerMessage("試合頑張るぞー！", 3));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, deleteEvent);
        } else if (_team.Events[eventIndex].EventNo == 41) {//動画再生要求
            movieEventFlg = true;
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("さっきメーカーの方がきて", 1));
            mMsg.Add(new ManagerMessage("「" + getItemName + "」を貰っちゃった！", 1));
            mMsg.Add(new ManagerMessage("それと広告も貰ったんだけど、最後までみるとポイントも貰えるみたい。", 1));
            mMsg.Add(new ManagerMessage("これでアイテムが買えるね！", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
        } else if (_team.Events[eventIndex].EventNo == 44) {//挿入試合はこちら
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この試合で評判が上がったみたいだよ！", 1));
            if (_team.TeamRank >= 4) {
                mMsg.Add(new ManagerMessage("部員も集まりやすくなるし、この評価をキープしていきたいね！", 1));
                rankUpDownMessage = string.Empty;
            } else if (_team.TeamRank >= 3) {
                mMsg.Add(new ManagerMessage("全国でもっと勝つために練習グループをもっとわけてみよう。", 1));
                mMsg.Add(new ManagerMessage("これで効率よく練習ができるようになるといいなぁ。", 1));
                rankUpDownMessage = "練習のグループが3まで選択できるようになりました。";
            } else {
                mMsg.Add(new ManagerMessage("少しは認められてきたのかな？", 1));
                mMsg.Add(new ManagerMessage("頑張りが認められると嬉しいね！", 1));
                rankUpDownMessage = string.Empty;
            }
            if (rankUpDownMessage != string.Empty) {
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, levelUpDownInfo);
            } else {
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
            }
        } else if (_team.Events[eventIndex].EventNo == 45) {//挿入試合はこちら
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この試合で評判が落ちちゃったみたい。", 2));
            mMsg.Add(new ManagerMessage("なんかくやしい……", 2));
            //ダウングレード時の台詞とダウングレード
            if (_team.TeamRank == 3) {
                foreach (int l in _team.CategoryLevel) {
                    if (l >= 3) {
                        mMsg.Add(new ManagerMessage("もう少し基礎からやり直した方がいいのかな。", 2));
                        mMsg.Add(new ManagerMessage("練習内容を見直してみよう。", 0));
                        rankUpDownMessage = "選べる練習メニューのレベルが2までになりました。";
                        break;
                    }
                }
            } else if (_team.TeamRank == 2) {
                bool practiceLevelDown = false;
                foreach (int l in _team.CategoryLevel) {
                    if (l >= 2) {
                        mMsg.Add(new ManagerMessage("もう少し基礎からやり直した方がいいのかな。", 2));
                        mMsg.Add(new ManagerMessage("練習内容を見直してみよう。", 0));
                        practiceLevelDown = true;
                        break;
                    }
                }
                foreach (Player p in _team.Players) {
                    p.Group = p.Group == 3 ? 1 : p.Group;
                }
                if (practiceLevelDown) {
                    mMsg.Add(new ManagerMessage("それと、もう少しまとまって練習した方がいいかも。", 0));
                    mMsg.Add(new ManagerMessage("練習のグループ数も減らしてみよう。", 3));
                    rankUpDownMessage = "選べる練習メニューのレベルが1になり、選択できる練習のグループ数が2になりました。\nグループ3の選手は一旦グループ1に変更されました。";
                } else {
                    mMsg.Add(new ManagerMessage("もう少しまとまって練習した方がいいのかな。", 3));
                    mMsg.Add(new ManagerMessage("練習のグループ数を減らしてみよう。", 3));
                    rankUpDownMessage = "選択できる練習のグループ数が2になりました。\nグループ3の選手は一旦グループ1に変更されました。";
                }
            } else {
                mMsg.Add(new ManagerMessage("でも、このチームはホントはすごいんだから！", 3));
                mMsg.Add(new ManagerMessage("次こそは見返してやらないと！", 3));
                rankUpDownMessage = string.Empty;
            }
            if (rankUpDownMessage != string.Empty) {
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, levelUpDownInfo);
            } else {
                eventWindow.startEvent(eventPnl.transform, mMsg, 0, endEvent);
            }
        } else if (_team.Events[eventIndex].EventNo == 49) {
            rankUpDownMessage = "この試合で評判が少しだけアップしました。";
            levelUpDownInfo();
        } else if (_team.Events[eventIndex].EventNo == 50) {
            rankUpDownMessage = "この試合で評判が少しだけ下がりました。";
            levelUpDownInfo();
        } else if (_team.Events[eventIndex].EventNo == 51) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この室内練習場もそろそろ修復しないとヤバそう。", 2));
            mMsg.Add(new ManagerMessage("念のため修復するまで使うのやめとこうかな。", 2));
            fixIndoorLv = "1";
            if (_itemData.Facility[2].Num > 0) {
                fixIndoorLv += "、2";
            }
            if (_itemData.Facility[3].Num > 0) {
                fixIndoorLv += "、3";
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, fixIndoor);
        } else if (_team.Events[eventIndex].EventNo == 52) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この室内練習場もそろそろ修復しないとヤバそう。", 2));
            mMsg.Add(new ManagerMessage("念のため修復するまで使うのやめとこうかな。", 2));
            fixIndoorLv = "2";
            if (_itemData.Facility[3].Num > 0) {
                fixIndoorLv += "、3";
            }
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, fixIndoor);
        } else if (_team.Events[eventIndex].EventNo == 53) {
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("この室内練習場もそろそろ修復しないとヤバそう。", 2));
            mMsg.Add(new ManagerMessage("念のため修復するまで使うのやめとこうかな。", 2));
            fixIndoorLv = "3";
            eventWindow.startEvent(eventPnl.transform, mMsg, 1, fixIndoor);
        } else {
            print("汎用イベント開始");
            List<ManagerMessage> mMsg = new List<ManagerMessage>();
            mMsg.Add(new ManagerMessage("今週は" + _team.Events[eventIndex].EventName.Replace(" ", string.Empty) + "よ。", 0));
            mMsg.Add(new ManagerMessage("がんばろう！", 1));
            eventWindow.startEvent(eventPnl.transform, mMsg, 2, endEvent);
        }
    }

    public void endTutorial()
    {
        eventPnl.SetActive(false);
        _team.Events.RemoveAll(e => (e.EventNo < 1 || e.EventNo > 12));//チュートリアルなどイベント挿入から来たイベントは全員終わったらエラーが出るので個別削除 
        if (_eventData[21].Once == 1 && _week.Value == 2) {
            _eventData[21].Once = 0;
            _eventData[22].Once = 0;
            handImg.SetActive(true);
            handImg.transform.localPosition = new Vector3(menuBtn[0].transform.localPosition.x, 140, 0);
            handImg.transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        if (_eventData[25].Once == 1 && _week.Value == 3) {
            _eventData[25].Once = 0;
            handImg.SetActive(true);
            handImg.transform.localPosition = new Vector3(menuBtn[1].transform.localPosition.x, 140, 0);
            groundPnl.SetActive(false);
            TeamData.loadingFlg = false;//この週のイベントはここで終わり（endNewWeekを通らない）
        }
        if (_year.Value == 1 && _eventData[42].Once == 1 && _month.Value == 5 && _week.Value == 1) {
            _eventData[42].Once = 0;
            home();
            setManagerTips();
            lastEvent();
        }
        eventIndex = 0;
        saveData();
        saveEventData();
    }

    public void deleteEvent()
    {
        eventPnl.SetActive(false);
        _team.Events.RemoveAll(e => (e.EventNo < 1 || e.EventNo > 12));//チュートリアルなどイベント挿入から来たイベントは全員終わったらエラーが出るので個別削除 
        eventIndex = 0;
        endNewWeek();
    }


    public void endLoginBonusEvent()
    {
        getCoin();
        getDia();
        savePointData();
        eventPnl.SetActive(false);
        lastEvent();
    }

    public void endEvent()
    {
        endEvent(0);
    }
    public void endEvent(int exeNo)
    {
        eventPnl.SetActive(false);
        lastEvent(exeNo);
    }

    public void getCoin()
    {
        DOTween.To(() => Coin, coin => Coin = coin, (int)_coin.Value, 1f);
    }

    public void getDia()
    {
        DOTween.To(() => Dia, dia => Dia = dia, (int)_dia.Value, 1f);
    }

    public void startMovie()
    {
        if (AdMobManager.rewardBasedVideo.IsLoaded()) {
            movieEventFlg = false;
            setManagerTips();
            print("動画スタート");
            AdMobManager.loadMain();//2つ目の映像を読んでおく
            AdMobManager.rewardBasedVideo.Show();
        } else {
            print("準備　未完了");
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "動画の読み込みに失敗しました。お詫びに100P付与させて頂きます。\nしばらく改善されない場合はサポートに連絡してください。", "いらない", "ゆるす", null, getReward2);
        }
    }

    public void endMovie()
    {
        print("動画ボーナス受け取り");
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "動画視聴ボーナスの300Pを受け取りました。", string.Empty, "OK", null, getReward);
    }

    public void getReward()
    {
        _coin.Value += 300;
        _itemData.Coin = (int)_coin.Value;
        getCoin();
        savePointData();
    }

    public void getReward2()
    {
        _coin.Value += 100;
        _itemData.Coin = (int)_coin.Value;
        getCoin();
        savePointData();
    }

    public void showReview()
    {
        eventPnl.SetActive(false);
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "お願い", "レビューしてくれませんか？\n高評価を頂けると機能追加など今後のアップデートの励みになります！", "しない", "レビューする", notReview, eventReview);
    }

    public void eventReview()
    {
        lastEvent();
        setting.review();
    }

    public void notReview()
    {
        lastEvent();
        PlayerPrefs.SetInt("review", 2);
        PlayerPrefs.Save();
    }

    public void endGame()
    {
        saveMovieTime();
        getCoin();
        dispGrowUpReport();
        savePointData();
    }

    public void dispGrowUpReport()
    {
        eventPnl.SetActive(false);
        if (TeamData.growUpPlayer != null && TeamData.growUpPlayer.Count > 0) {
            growUpReportPnl.SetActive(true);
            print("レポート表示");
        } else {
            print("レポート表示なし");
            closeGrowUpReport();
        }
        saveData();
    }

    public void closeGrowUpReport()
    {
        TeamData.growUpPlayer.Clear();
        growUpReportPnl.SetActive(false);
        lastEvent();
    }

    public void draftMeeting()
    {
        eventPnl.SetActive(false);
        List<Player> checkedPlayer = (from p in _team.RetirePlayers where p.Draft != 0 select p).OrderBy(p => p.Draft).ToList();
        List<Message> messages = new List<Message>();
        messages.Add(new Message("これより指名選手を読み上げて参ります。"));
        for (int i = 1; i <= 7; i++) {
            bool drafted = false;
            messages.Add(new Message("第" + i.ToString() + "巡選択希望選手…", 1));
            foreach (Player p in checkedPlayer) {
                if (p.Draft == i) {
                    drafted = true;
                    messages.Add(new Message(p.Name + " \n" + _team.TeamName + "高", 1));
                }
            }
            if (!drafted) {
                messages.Add(new Message("……", 0));
                messages.Add(new Message("……これで" + i.ToString() + "巡目の選択を終了します。", 0));
            }
        }
        TeamData.insertEvents(46);
        messageWindow.showMessaga(messagePnl.transform.root, messages, endEvent);
    }

    public void dispEntry()
    {
        eventPnl.SetActive(false);
        endDraftFlg = false;
        entryProTeam.setEntryPnl();
    }

    public void endDraft()
    {
        if (!endDraftFlg) {
            endDraftFlg = true;
            lastEvent();
        } else {
            print("登録イベント重複呼び出し");
        }
    }

    public void levelUpInfo()
    {
        eventPnl.SetActive(false);
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "来週から練習メニューに「" + newPracticeName + "」が選択できるようになりました。\n評判が落ちると選択出来なくなるので注意しよう。", string.Empty, "OK", null, endEvent);
    }

    public void fixIndoor()
    {
        eventPnl.SetActive(false);
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "雨の日に練習レベル" + fixIndoorLv + "の練習ができなくなりました。\n再度選択するには室内練習場Lv:" + fixIndoorLv.Substring(0, 1) + "を修復する必要があります。", string.Empty, "OK", null, endEvent);
    }

    public void levelUpDownInfo()
    {
        eventPnl.SetActive(false);
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", rankUpDownMessage, string.Empty, "OK", null, endEvent);
    }

    private void lastEvent()
    {
        lastEvent(0);
    }
    private void lastEvent(int exeNo)
    {
        eventIndex++;
        if (eventIndex < _team.Events.Count) {
            if (exeNo == 0) {
                StartCoroutine(exeEvent());
            } else {
                StartCoroutine(exeEvent(exeNo));
            }
        } else {
            _team.Events.RemoveAll(e => (e.EventNo < 1 || e.EventNo > 12));//チュートリアルなどイベント挿入から来たイベントは全員終わったらエラーが出るので個別削除 
            eventIndex = 0;
            if (dlMessages.Count > 0) {
                dispRecovery();
            } else {
                endNewWeek();
            }
        }
    }

    List<Message> dlMessages = new List<Message>();
    private List<Message> recoveryPlayer()
    {
        dlMessages = new List<Message>();
        foreach (Player p in _team.Players) {
            if (p.State > 2) {
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    dlMessages.Add(new Message(p.Name + "の怪我が少し回復した。", 1));
                    p.State -= 1;
                    print("回復");
                }
            } else if (p.State == 2) {
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    dlMessages.Add(new Message(p.Name + "が怪我から復帰した。", 1));
                    p.State = 0;
                    p.Life = p.MaxLife;
                    print("復帰");
                }
            }
        }
        return dlMessages;
    }
    private void dispRecovery()
    {
        messagePnl.SetActive(true);
        messageWindow.showMessaga(messagePnl.transform, dlMessages, endRecovery);
    }

    public void endRecovery()
    {
        messagePnl.SetActive(false);
        dlMessages.Clear();
        endNewWeek();
    }

    private void setGameMode()
    {
        practiceBtnTxt.text = langStr == "Japanese" ? "試合" : "GAME";
        _team.TodayWeather = UnityEngine.Random.Range(0, 10) > 4 ? 0 : 1;
        practiceBtn.onClick.RemoveAllListeners();
        practiceBtn.onClick.AddListener(() => tap_Game());

    }
    private void setData()
    {
        if (langStr == "Japanese") {
            schoolNameTxt.text = _team.TeamName + "高校";
            weekTxt.text = _month.Value.ToString() + "月" + _week.Value.ToString() + "週";
            yearTxt.text = "就任" + _year.Value.ToString() + "年目";
        } else {
            schoolNameTxt.text = _team.TeamName;
            weekTxt.text = GetString.getString("month", (int)_month.Value) + " " + GetString.getString("week", (int)_week.Value);
            yearTxt.text = "Year:" + GetString.getString("number", (int)_year.Value);
        }
        teamRankTxt.text = GetString.getString("評判", (int)_teamRank.Value);
        weatherImg[0].SetActive(_team.TodayWeather == 0 ? true : false);
        weatherImg[1].SetActive(_team.TodayWeather == 1 ? true : false);
        weatherImg[2].SetActive(_team.TodayWeather == 2 ? true : false);
        coinTxt.text = _coin.Value.ToString();
        diaTxt.text = _dia.Value.ToString();
        DOTween.To(() => Coin, coin => Coin = coin, (int)_coin.Value, 0f);
        DOTween.To(() => Dia, dia => Dia = dia, (int)_dia.Value, 0f);
        int[] _scr = TeamData.calcTeamScore(_team.Players);
        totalRank = _scr[5];
        for (int i = 0; i < 6; i++) {
            teamScoreImg[i].sprite = TeamData.getStatusRank(_scr[i]);
        }
    }

    public void endPractice()
    {
        _team.TodayWeather = -1;
        newWeek();
    }

    public void openEntryProTeam()
    {
        entryProTeam.setEntryPnl();
    }

    private void saveData()
    {
        if (_year.Value != 1 || _month.Value != 4 || _week.Value != 1 || _coin.Value != 0) {
            SaveData.SetClass<Team>("team", _team);
            SaveData.Save();
        }
    }

    private void saveProTeam()
    {
        SaveData.SetClass<ProTeam>("proTeam", _proTeam);
        SaveData.Save();
    }

    private void savePointData()
    {
        if (_year.Value != 1 || _month.Value != 4 || _week.Value != 1 || _coin.Value != 0) {
            SaveData.SetClass<Point>("point", _itemData);
            SaveData.Save();
        }
    }

    private void saveEventData()
    {
        SaveData.SetList<Event>("event", _eventData);
        SaveData.Save();
    }

    private void setManagerTips()
    {
        managerTipsPnl.SetActive(true);
        groundPnl.SetActive(true);
        if (movieEventFlg) {
            movieFukidashi.SetActive(movieEventFlg);
            tipsFukidashi.SetActive(!movieEventFlg);
        } else {
            movieFukidashi.SetActive(movieEventFlg);
            tipsFukidashi.SetActive(!movieEventFlg);
            List<ManagerMessage> managerInfo = GetString.getManagerInfo(gameMode, _team.TodayWeather);
            int index = UnityEngine.Random.Range(0, managerInfo.Count);
            fukidashiTxt.GetText(managerInfo[index].message);
            manager.setManager(managerInfo[index]);
        }
    }

    private void tap_menuBtn(int index)
    {
        if (index != 0) {
            practicePlayers.SetActive(false);
        }
        if (index < 0) {//条件付き
            foreach (Image i in menuBtn) {
                i.color = Color.white;
            }
            if (index == -1) {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system05", 0f);
            }
        } else {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system45", 0f);
            menuBtn[0].color = index == 0 ? new Color(0.98f, 0.74f, 0.12f, 1) : Color.white;
            menuBtn[1].color = index == 1 ? new Color(0.98f, 0.74f, 0.12f, 1) : Color.white;
            menuBtn[2].color = index == 2 ? new Color(0.98f, 0.74f, 0.12f, 1) : Color.white;
            menuBtn[3].color = index == 3 ? new Color(0.98f, 0.74f, 0.12f, 1) : Color.white;
            menuBtn[4].color = index == 4 ? new Color(0.98f, 0.74f, 0.12f, 1) : Color.white;
        }
    }

    public void tap_Home()
    {
        tap_menuBtn(-1);
        home();
        section.setGroundState();
        setManagerTips();
        practicePnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(false);
        _bonusTime.Value = (uint)(isBonusTime() ? 2 : 1);//時間ボーナス
        section.setBonusTime(isBonusTime());
    }

    public void tap_Practice()
    {
        if (practicePnl.activeSelf) { return; }
        practicePlayers.SetActive(_team.TodayWeather == 2 ? false : true);
        if (UnityEngine.Random.Range(0, 2) > 0) {
            pattern1.SetActive(true);
            pattern2.SetActive(false);
        } else {
            pattern1.SetActive(false);
            pattern2.SetActive(true);
        }
        tap_menuBtn(0);
        homePnl.SetActive(false);
        practicePnl.SetActive(true);
        groundPnl.SetActive(true);
        section.setGroundState();
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(false);
        if (_year.Value == 1 && _month.Value == 4 && _week.Value == 2 && _eventData[23].Once == 1) {
            handImg.SetActive(false);
            TeamData.insertEvents(23);
            _eventData[23].Once = 0;
            StartCoroutine(exeEvent(23));
        }
        section.setSection();
    }

    public void tap_Game()
    {
        tap_menuBtn(0);
        comfirmPnl.SetActive(true);
        homePnl.SetActive(false);
        groundPnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(false);
        if (_proTeam.DailyLevel > 0) {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "デイリーチャレンジ中です。\n終わってから試合を進めよう。", string.Empty, "OK", null, backGame);
        } else {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "球場へ移動するとアイテムの使用やベンチ入りメンバーの変更ができなくなります。\n試合の準備は万全ですか？", "もどる", "試合へ", backGame, goGame);
        }
    }

    public void backGame()
    {
        tap_menuBtn(-1);
        setManagerTips();
        home();
    }

    public void goGame()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system45", 0f);
        if (PlayerPrefs.GetInt("sortFlg", 0) != 0 || PlayerPrefs.GetInt("sortType", 0) != 0) {
            _team.Players.Sort((a, b) => a.Sequence - b.Sequence);
        }
        saveData();
        savePointData();
        initFlg = false;
        Loading.nexet_secne = "Game";
        SceneManager.LoadScene("loading");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void tap_Team()
    {
        if (teamPnl.activeSelf) { return; }
        tap_menuBtn(1);
        if (_year.Value == 1 && _eventData[24].Once == 1) {
            handImg.SetActive(false);
            TeamData.insertEvents(24);
            _eventData[24].Once = 0;
            StartCoroutine(exeEvent(24));
        }
        homePnl.SetActive(false);
        practicePnl.SetActive(false);
        groundPnl.SetActive(false);
        teamPnl.SetActive(true);
        teamView.setTeam();
        versusPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(false);
    }

    public void tap_Order()
    {
        teamPnl.SetActive(false);
        if (PlayerPrefs.GetInt("sortFlg", 0) != 0 || PlayerPrefs.GetInt("sortType", 0) != 0) {
            _team.Players.Sort((a, b) => a.Sequence - b.Sequence);
        }
        order.orderChange(closeOrder, true, _team.Players, "Main", false);
    }

    public void closeOrder()
    {
        teamPnl.SetActive(true);
        teamView.setTeam();
    }

    public void tap_Versus()
    {
        tap_Versus(false);
    }

    public void tap_Versus(bool strokeFlg)
    {
        if (versusPnl.activeSelf) { return; }
        if (strokeFlg) {
            if (_proTeam.DailyLevel > 0) {
                versus.createTournament();
            }
        } else {
            versus.tap_versusPnl();
        }
        tap_menuBtn(4);
        homePnl.SetActive(false);
        practicePnl.SetActive(false);
        groundPnl.SetActive(false);
        teamPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(false);
    }

    public void tap_Facility()
    {
        if (facilityPnl.activeSelf) { return; }
        homePnl.SetActive(false);
        practicePnl.SetActive(false);
        groundPnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        facilityPnl.SetActive(true);
        shopPnl.SetActive(false);
        tap_menuBtn(2);
    }

    public void tap_PointBtn()
    {
        buyPointPnl.SetActive(true);
    }

    public void buy_Point()
    {
        if (_dia.Value < 100) {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("bad", 0f);
            closeBuyPointPnl();
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ダイヤが足りませんでした。\nショップ画面に移動しますか？", "とじる", "移動する", closeBuyPointPnl, tap_DiaBtn);
        } else {
            shop.buyPoint();
            if (_team.TeamID != string.Empty) {
                startUpdateTeam();
            }
        }
    }

    public void closeBuyPointPnl()
    {
        buyPointPnl.SetActive(false);
    }

    public void tap_DiaBtn()
    {
        tap_Shop(2);
    }

    public void tap_Shop()
    {
        tap_Shop(0);
    }
    public void tap_Shop(int shopType)
    {
        if (shopPnl.activeSelf) { return; }
        if (_team.TeamID == string.Empty) {
            string id = TeamData.createTeamID(DateTime.Now.ToString("yyyyMMddhhmmss"));
            StartCoroutine(insTeamData(id));
        }
        tap_menuBtn(3);
        homePnl.SetActive(false);
        practicePnl.SetActive(false);
        groundPnl.SetActive(false);
        teamPnl.SetActive(false);
        versusPnl.SetActive(false);
        facilityPnl.SetActive(false);
        shopPnl.SetActive(true);
        shop.openShop(shopType);
    }

    public void tap_Info()
    {
        infoPnl.SetActive(true);
        newInfoImg.SetActive(false);
    }

    public void closeInfo()
    {
        infoPnl.SetActive(false);
    }

    public void tap_DetaSendBtn()
    {
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "運営の指示がない場合は実行しないでください。\nサーバーのデータを現時点のデータで更新します。", "とじる", "送信", null, exeSend);
    }

    public void exeSend()
    {
        startUpdateTeam(true);
    }

    public void tap_review()
    {
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "高評価を頂けると嬉しいです。また、機能追加や続編への開発に繋がります。\n尚、バグや要望については「不具合報告」からご連絡ください。", "不具合報告", "評価する", goMail, goReview);
    }

    public void goReview()
    {
        setting.review();
    }

    public void goMail()
    {
        setting.sentMail();
    }

    private string imageName = "image.png";
    public void tap_ShareBtn()
    {
        StartCoroutine(ScreenshotCaptor.Capture(imageName, () => {
            SocialConnector.SocialConnector.Share("#私を甲子園につれてって", "http://apps-site.example/apps/", Application.persistentDataPath + "/" + imageName);
        }));
    }

    IEnumerator DelayMethod(float waitTime, UnityAction action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
