/*
 * Runs the weekly practice screen. Each visible section is a player group, and each gets one
 * practice chosen from a menu that is drawn at random. The screen lets players be marked as
 * resting, then runs the practice. Running it applies stat growth, stamina loss, injuries,
 * facility use, category unlocks and mission progress, and plays a progress bar for each section.
 * State is shared through the static Main fields (_team, _sectionMenu, _sectionMax, _groundLevel,
 * _bonusTime, _itemData, _practicesData) and persisted through SaveData. setSection must run
 * before setSectionMenu, because it sets lastSectionNum and ensures a menu exists. exePractice
 * computes all results at once and then starts practicingSection, which ends by showing the
 * message window; closing that window triggers endPractice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = System.Random;

/// <summary>
/// Section index i in the section arrays corresponds to player group number i + 1; practice button
/// arrays are indexed by position in Main._team.PracticeMenu.
/// </summary>
public class Section : MonoBehaviour
{
    public Main main;
    public MessageWindow messageWindow;
    public GameObject messagePnl;
    public GameObject menuPnl;
    public GameObject exeBtn;
    /// <summary>
    /// The practice button arrays (practiceBtn, categoryName, practiceName, practiceLevel,
    /// practiceBonus) need at least eight entries, because setSectionMenu always walks indices 0 to
    /// 7.
    /// </summary>
    public Image[] practiceBtn;
    public Text[] categoryName;
    public Text[] practiceName;
    public Text[] practiceLevel;
    public Image[] practiceBonus;
    public Text groundLevelTxt;
    public Text groundStateMaxTxt;
    public Text groundStateTxt;
    public Text bonusTimeTxt;
    public Text bonusCountTxt;
    public Image bonusTimeImg;
    public Image groundStateImg;
    public Text missionTxt;
    public Image[] missionImg;
    public Sprite[] missionSprite;
    public GameObject changePracticePnl;
    public GameObject groundPnl;
    public Text groupPlayerNumTxt;
    public GameObject groupPlayerContents;
    public GroupPlayer groupPlayerPrefab;
    /// <summary>
    /// The section arrays are indexed by section and must be at least as long as sectionBtn;
    /// exePractice and practicingSection walk them up to lastSectionNum.
    /// </summary>
    public Image[] sectionBtn;
    public Image[] sectionProgress;
    public Text[] sectionText;
    public Image[] sectionBonus;
    public GameObject[] nothingText;
    public GameObject practicePlayers;
    GameObject selectLevelBtn;
    /// <summary>
    /// Ground capacity computed by setGroundState; practicingSection uses it for recovery,
    /// level-drop reset and clamping, so setGroundState must have run before a practice.
    /// </summary>
    float maxGroundState;
    /// <summary>
    /// Messages gathered while exePractice and practicingSection run; they are shown in one window
    /// and cleared by endPractice.
    /// </summary>
    List<Message> practiceResults = new List<Message>();
    public Animator groundStateAnim;
    /// <summary>
    /// Index of the highest visible section button found by setSection; loops use lastSectionNum +
    /// 1 as their bound, so hidden sections below it are still visited.
    /// </summary>
    int lastSectionNum; 

    private int _selectedSection; //選択している練習箇所(グループ)
    /// <summary>
    /// The practice last picked with a non-negative index; choosing index -1 leaves it unchanged,
    /// and it can still be null before any pick.
    /// </summary>
    private Practice _selectedPractice;
    /// <summary>
    /// One row per player of the selected section, rebuilt only when setGroupPlayer runs with
    /// updateFlg true.
    /// </summary>
    private List<GroupPlayer> groupPlayerScrpt;
    /// <summary>
    /// Count of participating players in the selected section; set by setGroupPlayer and adjusted
    /// by changeRest as rows toggle rest.
    /// </summary>
    private int groupNum;

    /// <summary>
    /// Returns from the practice-change panel to the ground panel without touching any selection.
    /// </summary>
    public void tap_closeChangeMenuBtn()
    {
        changePracticePnl.SetActive(false);
        groundPnl.SetActive(true);
    }

    /// <summary>
    /// Capacity grows by 10 per ground level from a base of 90, e.g. level 5 gives 140, and a
    /// GroundState of 70 then fills the gauge to 0.5; from level 50 the label reads MAX.
    /// </summary>
    public void setGroundState()
    {
        groundLevelTxt.text = "Lv: " + (Main._groundLevel.Value >= 50 ? "MAX" : Main._groundLevel.Value.ToString());
        maxGroundState = 90 + Main._groundLevel.Value * 10;
        // This fill amount is also what getGroundRate reads, so the growth multiplier reflects the
        // gauge as last refreshed here.
        groundStateImg.fillAmount = (Main._team.GroundState / maxGroundState);
        groundStateTxt.text = Main._team.GroundState.ToString();
        groundStateMaxTxt.text = "/" + ((int)maxGroundState).ToString();
    }

    /// <summary>
    /// Shows the weeks left, then only the largest non-zero unit among the Hours, Minutes and
    /// Seconds components, two digits wide; e.g. 1 h 5 min shows "01時間", and when all three are
    /// zero the time text is left empty.
    /// </summary>
    public void setBonusTime(DateTime currentTime, DateTime bonusTime)
    {
        var remainingTime = bonusTime - currentTime;
        bonusCountTxt.text = "あと" + Main._team.PracticeCount + "週 or ";
        bonusTimeTxt.text = string.Empty;
        if (remainingTime.Hours > 0) { bonusTimeTxt.text += remainingTime.Hours.ToString("D2") + "時間"; }
        else if (remainingTime.Minutes > 0) { bonusTimeTxt.text += remainingTime.Minutes.ToString("D2") + "分"; }
        else if (remainingTime.Seconds > 0) { bonusTimeTxt.text += remainingTime.Seconds.ToString("D2") + "秒"; }
        else { bonusTimeTxt.text = string.Empty; }
    }

    /// <summary>
    /// Shows or hides the bonus-time icon only; the text is handled by the other overload.
    /// </summary>
    public void setBonusTime(bool flg)
    {
        bonusTimeImg.gameObject.SetActive(flg);
    }

    /// <summary>
    /// If the gauge is already playing the getGroundItem state it is restarted from time 0, so each
    /// pickup replays the animation; otherwise the isGetItem trigger starts it.
    /// </summary>
    public void animGroundState()
    {
        var stateInfo = groundStateAnim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.getGroundItem"))
        {
            groundStateAnim.Play(stateInfo.fullPathHash, 0, 0f);
        }
        else
        {
            groundStateAnim.SetTrigger("isGetItem");
        }
    }

    /// <summary>
    /// Bonus and mission types share one numbering: types 1 to 4 map to missionSprite[0] to [3],
    /// and 0 or any other value gives no sprite.
    /// </summary>
    Sprite getBonusImage(int bonusType)
    {
        switch (bonusType)
        {
            case 0:
                return null;
            case 1:
                return missionSprite[0];
            case 2:
                return missionSprite[1];
            case 3:
                return missionSprite[2];
            case 4:
                return missionSprite[3];
            default:
                return null;
        }
    }

    /// <summary>
    /// Draws a fresh set of missions only when none exist, and otherwise redraws the icons from the
    /// saved list, fully opaque when complete and half-transparent when not.
    /// </summary>
    void setMission()
    {
        if (Main._team.Mission == null || Main._team.Mission.Count == 0)
        {
            print("ミッション　抽選");
            Main._team.Mission = new List<Mission>();
            // The candidate types are 1 to 4, plus the team Policy when it is non-zero. A Policy
            // of 2, for example, gives [1,2,3,4,2], making type 2 twice as likely (2 in 5). Each
            // of the five missions is drawn independently, so duplicates are allowed.
            var missionTypes = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                missionTypes.Add(i + 1);
            }
            if (Main._team.Policy != 0)
            {
                missionTypes.Add(Main._team.Policy);
            }
            Main._team.Mission.Add(new Mission(missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)]));
            Main._team.Mission.Add(new Mission(missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)]));
            Main._team.Mission.Add(new Mission(missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)]));
            Main._team.Mission.Add(new Mission(missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)]));
            Main._team.Mission.Add(new Mission(missionTypes[UnityEngine.Random.Range(0, missionTypes.Count)]));
            // New missions all start half-transparent because none is complete yet.
            missionImg[0].color = new Color(1, 1, 1, 0.5f);
            missionImg[1].color = new Color(1, 1, 1, 0.5f);
            missionImg[2].color = new Color(1, 1, 1, 0.5f);
            missionImg[3].color = new Color(1, 1, 1, 0.5f);
            missionImg[4].color = new Color(1, 1, 1, 0.5f);
            missionImg[0].sprite = getBonusImage(Main._team.Mission[0].MissionType);
            missionImg[1].sprite = getBonusImage(Main._team.Mission[1].MissionType);
            missionImg[2].sprite = getBonusImage(Main._team.Mission[2].MissionType);
            missionImg[3].sprite = getBonusImage(Main._team.Mission[3].MissionType);
            missionImg[4].sprite = getBonusImage(Main._team.Mission[4].MissionType);
            // The drawn missions are saved straight away so the same set is shown after a restart.
            SaveData.SetClass("team", Main._team);
            SaveData.Save();
        }
        else
        {
            // missionImg must have at least as many entries as there are missions; setMission
            // always creates five.
            for (int i = 0; i < Main._team.Mission.Count; i++)
            {
                missionImg[i].sprite = getBonusImage(Main._team.Mission[i].MissionType);
                if (Main._team.Mission[i].Complete == 1)
                {
                    missionImg[i].color = Color.white;
                }
                else
                {
                    missionImg[i].color = new Color(1, 1, 1, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the section view: mission icons, which section buttons are visible, this week's
    /// practice menu, and whether each section's assigned practice is on that menu.
    /// </summary>
    public void setSection()
    {
        exeBtn.SetActive(true);
        missionTxt.text = "ミッション";
        setMission();
        for (var i = 0; i < sectionBtn.Length; i++)
        {
            // A section is shown only when it lies within _sectionMax and at least one player
            // belongs to its group number (i + 1).
            if (i < Main._sectionMax.Value && Main._team.Players.Any(p => p.Group == i + 1))
            {
                sectionBtn[i].gameObject.SetActive(true);
                lastSectionNum = i;
            }
            else
            {
                sectionBtn[i].gameObject.SetActive(false);
            }
        }
        // PracticeMenu is cleared at the end of every practice, so a new menu is drawn and saved
        // the first time this runs each week.
        if (Main._team.PracticeMenu == null || Main._team.PracticeMenu.Count == 0)
        {
            Main._team.PracticeMenu = selectPracticeMenu();
            SaveData.SetClass("team", Main._team);
            SaveData.Save();
            changePracticePnl.SetActive(false);
            groundPnl.SetActive(true);
        }

        // Each section's saved practice is matched against the menu by Id. A match gives a blue
        // name and hides the warning text. If nothing matches, the last non-matching entry leaves
        // the name red and the warning visible.
        for (int i = 0; i < Main._sectionMenu.Count; i++)
        {
            foreach (var m in Main._team.PracticeMenu)
            {
                if (Main._sectionMenu[i].Id == m.Id)
                {
                    sectionText[i].text = Main._sectionMenu[i].Name;
                    sectionText[i].color = new Color(0.07f, 0.34f, 0.53f, 1.0f);
                    nothingText[i].SetActive(false);
                    // The bonus icon appears only when at least one group member has State 0,
                    // meaning a participant who is not resting or injured.
                    if (Main._sectionMenu[i].BonusType != 0 && Main._team.Players.Any(p => p.Group == i + 1 && p.State == 0))
                    {
                        sectionBonus[i].sprite = getBonusImage(Main._sectionMenu[i].BonusType);
                        sectionBonus[i].gameObject.SetActive(true);
                        // checkMission moves this icon toward a mission image, so its position is
                        // reset before it is shown again.
                        sectionBonus[i].transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        sectionBonus[i].gameObject.SetActive(false);
                    }
                    break;
                }
                else
                {
                    //メニューに入っていない練習の場所は赤文字、メッセージを表示
                    sectionText[i].color = Color.red;
                    nothingText[i].SetActive(true);
                }
            }
        }

        // 編集時は再表示
        if (changePracticePnl.activeSelf)
        {
            // When the change panel is open, the selected section's list is refreshed so it
            // reflects the new menu.
            groundPnl.SetActive(false);
            setSectionMenu(_selectedSection);
        }
    }

    /// <summary>
    /// Opens the change panel for one section and highlights its button. It fills up to eight
    /// practice buttons from the menu and preselects the section's current practice if it is on the
    /// menu. Otherwise it selects nothing (-1). Both cases rebuild the player rows.
    /// </summary>
    public void setSectionMenu(int selectedSection)
    {
        for (var i = 0; i < lastSectionNum + 1; i++)
        {
            sectionBtn[i].color = i == selectedSection ? new Color(0.98f, 0.74f, 0.12f, 1.0f) : Color.white;
        }

        _selectedSection = selectedSection;
        changePracticePnl.SetActive(true);
        groundPnl.SetActive(false);
        bool flg = false;
        for (var i = 0; i < 8; i++)
        {
            if (i >= Main._team.PracticeMenu.Count)
            {
                practiceBtn[i].gameObject.SetActive(false);
            }
            else
            {
                // The bonus icon is hidden first so a button reused from an earlier menu does not
                // keep a stale icon.
                practiceBonus[i].gameObject.SetActive(false);
                practiceBtn[i].gameObject.SetActive(true);
                categoryName[i].text = GetString.getString("練習カテゴリ", Main._team.PracticeMenu[i].Category);
                practiceName[i].text = Main._team.PracticeMenu[i].Name;
                practiceLevel[i].text = "Lv:" + Main._team.PracticeMenu[i].Level;
                if (Main._team.PracticeMenu[i].BonusType > 0)
                {
                    practiceBonus[i].sprite = getBonusImage(Main._team.PracticeMenu[i].BonusType);
                    practiceBonus[i].gameObject.SetActive(true);
                }

                // Matching by Id marks the button and, through setPractice, also writes the
                // practice back into _sectionMenu.
                if (Main._team.PracticeMenu[i].Id == Main._sectionMenu[_selectedSection].Id)
                {
                    setPractice(i, true);
                    flg = true;
                }
            }
        }

        // No menu entry matched, so highlights are cleared while the section's stored practice
        // stays as it is.
        if (!flg)
        {
            setPractice(-1, true);
        }
    }

    /// <summary>
    /// Builds the weekly menu from practice data. It filters by weather, facilities, team rank and
    /// per-category level, then adds practice "010" first, a random selection of the eligible
    /// practices, and every category 5 practice that the weather allows.
    /// </summary>
    private List<Practice> selectPracticeMenu()
    {
        // Weather 2 starts indoorLevel at 0 and any other weather at 3, the maximum. maxLevel is
        // TeamRank − 1 from rank 3 upward and 1 below that, e.g. rank 4 gives 3 and rank 2 gives
        // 1.
        var indoorLevel = Main._team.TodayWeather == 2 ? 0 : 3;
        var maxLevel = Main._team.TeamRank >= 3 ? Main._team.TeamRank - 1 : 1;

        // Under weather 2, owned facilities raise indoorLevel. Level 3 needs facilities 1, 2 and 3
        // and maxLevel 3; level 2 needs facilities 1 and 2 and maxLevel 2; level 1 needs facility
        // 1.
        if (indoorLevel == 0 && maxLevel >= 3 && Main._itemData.Facility[3].Num > 0 && Main._itemData.Facility[2].Num > 0 && Main._itemData.Facility[1].Num > 0)
        {
            indoorLevel = 3;
        }
        else if (indoorLevel == 0 && maxLevel >= 2 && Main._itemData.Facility[2].Num > 0 && Main._itemData.Facility[1].Num > 0)
        {
            indoorLevel = 2;
        }
        else if ((indoorLevel == 0 && Main._itemData.Facility[1].Num > 0))
        {
            indoorLevel = 1;
        }

        //当日の天気で決定
        var rtnList = Main._practicesData.Practices.Where(p => p.Category == 0 && p.Id != "010" && p.Level <= Main._team.CategoryLevel[0] && p.CanRain <= indoorLevel).ToList();
        // Only category 0 skips the maxLevel cap, and it excludes "010", which is added
        // separately. Every category also needs p.Level within the team's CategoryLevel and
        // CanRain within indoorLevel.
        rtnList.AddRange(Main._practicesData.Practices.Where(p => p.Category == 1 && p.Level <= maxLevel && p.Level <= Main._team.CategoryLevel[1] && p.CanRain <= indoorLevel));
        rtnList.AddRange(Main._practicesData.Practices.Where(p => p.Category == 2 && p.Level <= maxLevel && p.Level <= Main._team.CategoryLevel[2] && p.CanRain <= indoorLevel));
        rtnList.AddRange(Main._practicesData.Practices.Where(p => p.Category == 3 && p.Level <= maxLevel && p.Level <= Main._team.CategoryLevel[3] && p.CanRain <= indoorLevel));
        rtnList.AddRange(Main._practicesData.Practices.Where(p => p.Category == 4 && p.Level <= maxLevel && p.Level <= Main._team.CategoryLevel[4] && p.CanRain <= indoorLevel));

        // The number of random picks is 4 up to rank 2 and 2 + rank above that, e.g. rank 3 gives
        // 5; the loop stops early once rtnList is empty.
        var practiceChoices = 2 + (Main._teamRank.Value <= 2 ? 2 : (int)Main._teamRank.Value);
        var select = new List<Practice>();
        select.AddRange((Main._practicesData.Practices.Where(p => p.Id == "010").ToList()));
        for (int i = 0; i < practiceChoices; i++)
        {
            if (rtnList.Count == 0) break;
            select.Add(rtnList.GetAndRemoveAtRandom());//抽選
        }
        //ボール拾い
        select.AddRange(Main._practicesData.Practices.Where(p => p.Category == 5 && p.CanRain <= indoorLevel).ToList());
        return select;
    }

    /// <summary>
    /// Click handler for a practice button; it updates existing rows instead of recreating them.
    /// </summary>
    public void selectedPractice(int index)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
        setPractice(index, false);
    }

    /// <summary>
    /// 練習内容設定.indexが-1はやらない
    /// </summary>
    private void setPractice(int index, bool updateFlg)
    {
        // With index -1 only the highlights are cleared; _selectedPractice and _sectionMenu keep
        // their previous values before the rows are refreshed.
        if (index < 0)
        {
            for (int i = 0; i < Main._team.PracticeMenu.Count; i++)
            {
                practiceBtn[i].color = Color.white;
            }
            StartCoroutine(setGroupPlayer(updateFlg));
            return;
        }

        _selectedPractice = Main._team.PracticeMenu[index];
        // Writing into Main._sectionMenu makes this choice the one exePractice runs and
        // practicingSection saves.
        Main._sectionMenu[_selectedSection] = _selectedPractice;
        sectionText[_selectedSection].text = _selectedPractice.Name;
        sectionText[_selectedSection].color = new Color(0.07f, 0.34f, 0.53f, 1.0f);
        nothingText[_selectedSection].SetActive(false);
        if (_selectedPractice.BonusType != 0)
        {
            sectionBonus[_selectedSection].sprite = getBonusImage(_selectedPractice.BonusType);
            sectionBonus[_selectedSection].gameObject.SetActive(true);
            // Reset for the same reason as in setSection: the icon may still sit where a mission
            // animation left it.
            sectionBonus[_selectedSection].transform.localPosition = Vector3.zero;
        }
        else
        {
            sectionBonus[_selectedSection].gameObject.SetActive(false);
        }

        for (int i = 0; i < Main._team.PracticeMenu.Count; i++)
        {
            practiceBtn[i].color = i == index ? new Color(0.98f, 0.74f, 0.12f, 1.0f) : Color.white;
        }

        StartCoroutine(setGroupPlayer(updateFlg));
    }

    /// <summary>
    /// Coroutine that refreshes the player list and participant count for the selected section.
    /// With updateFlg it destroys the old rows and instantiates one per player, one each frame;
    /// otherwise it rewrites the existing rows in place.
    /// </summary>
    private IEnumerator setGroupPlayer(bool updateFlg)
    {

        var groupPlayers = Main._team.Players.Where(p => p.Group == _selectedSection + 1).ToList();
        // For practice "010" every group member counts; for any other practice only members with
        // State 0 count. For example, 5 members with 1 resting give 4.
        groupNum = _selectedPractice != null && _selectedPractice.Id == "010" ? groupPlayers.Count() : groupPlayers.Count(p => p.State == 0);
        if (_selectedPractice != null && _selectedPractice.BonusType != 0)
        {
            sectionBonus[_selectedSection].gameObject.SetActive(groupNum == 0 ? false : true);
        }

        setGroupNum(groupNum);

        if (updateFlg)
        {
            foreach (Transform child in groupPlayerContents.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            groupPlayerScrpt = new List<GroupPlayer>();
            for (int i = 0; i < groupPlayers.Count; i++)
            {
                if (groupPlayers.Count <= i || groupPlayerScrpt.Count < i) yield break;
                var p = Instantiate(groupPlayerPrefab, groupPlayerContents.transform);
                groupPlayerScrpt.Add(p);
                setPlayerDetail(i, groupPlayers[i]);
                // Yielding after each row spreads instantiation over frames; an open practice list
                // can therefore be partly built for a few frames.
                yield return null;
            }
        }
        else
        {
            for (int i = 0; i < groupPlayers.Count; i++)
            {
                // Stops when there are fewer existing rows than players, e.g. if the group grew
                // since the rows were built.
                if (groupPlayers.Count <= i || groupPlayerScrpt.Count <= i) yield break;
                setPlayerDetail(i, groupPlayers[i]);
            }
        }

    }

    /// <summary>
    /// Fills one row. For "010" no callback is passed, so changes made in that row never reach
    /// changeRest or the participant count.
    /// </summary>
    private void setPlayerDetail(int i, Player p)
    {
        if (Main._sectionMenu[_selectedSection].Id == "010"){
            groupPlayerScrpt[i].setGroupPlayerInformation(p, Main._sectionMenu[_selectedSection],null);
        }
        else
        {
            groupPlayerScrpt[i].setGroupPlayerInformation(p, Main._sectionMenu[_selectedSection],changeRest);
        }
    }

    /// <summary>
    /// Shows the participant count and keeps the section bonus icon visible only while groupNum is
    /// non-zero.
    /// </summary>
    private void setGroupNum(int num)
    {
        groupPlayerNumTxt.text = "参加選手（" + num + "人）";
        if (_selectedPractice != null && _selectedPractice.BonusType != 0)
        {
            sectionBonus[_selectedSection].gameObject.SetActive(groupNum == 0 ? false : true);
        }
    }

    /// <summary>
    /// Row callback. It copies the row's State onto the team player with the same Id, then adjusts
    /// the count: State 0 adds one participant and State 1 removes one. For example, 3 participants
    /// and one set to rest gives 2. Other states leave the count unchanged.
    /// </summary>
    public void changeRest(Player selectedPlayer)
    {
        print("コールバック");
        foreach (Player p in Main._team.Players)
        {
            if (p.Id == selectedPlayer.Id)
            {
                p.State = selectedPlayer.State;
            }
        }

        if (selectedPlayer.State == 0)
        {
            groupNum++;
            setGroupNum(groupNum);
        }
        else if (selectedPlayer.State == 1)
        {
            groupNum--;
            setGroupNum(groupNum);
        }
    }

    /// <summary>
    /// Runs one week of practice. Every stat change, facility use and message is computed
    /// synchronously here, then practicingSection plays the progress animation and applies ground
    /// changes.
    /// </summary>
    public void exePractice()//練習する
    {

        changePracticePnl.SetActive(false);
        groundPnl.SetActive(true);
        exeBtn.SetActive(false);
        // A _bonusTime above 1 also multiplies growth in changeStatus, and this message reports
        // it.
        if (Main._bonusTime.Value > 1)
        {
            practiceResults.Add(new Message("練習効率が上がった。", 1));
        }
        for (var i = 0; i < lastSectionNum + 1; i++)
        {
            sectionBtn[i].color = Color.white;
        }

        var groundDamage = 0f;
        int groundLifeCount = 0;
        int oddCount = 0;

        // A first pass counts participants in "グラウンド整備" and "ボール拾い" sections, by practice name.
        // changeStatus needs the full oddCount for every section, so these totals must exist
        // before the second loop.
        for (int i = 0; i < lastSectionNum + 1; i++)
        {
            var prc = Main._sectionMenu[i];
            if (prc.Name == "グラウンド整備")
            {
                //ボーナス
                groundLifeCount += Main._team.Players.Count(p => p.Group == i + 1 && p.State == 0);
            }
            else if (prc.Name == "ボール拾い")
            {
                //ボーナス
                oddCount += Main._team.Players.Count(p => p.Group == i + 1 && p.State == 0);
            }
        }

        //グラウンド初期状態
        for (int j = 0; j < lastSectionNum + 1; j++)
        {
            var prc = Main._sectionMenu[j];
            // Local count of participants (State 0) in this section; it shadows the groupNum
            // field, which is left unchanged here.
            var groupNum = Main._team.Players.Count(p => p.Group == j + 1 && p.State == 0);

            // Under weather 2 a ground-damaging practice uses one facility of its own level, if
            // one is owned. When the last one is used, a level-specific event is queued through
            // TeamData.insertEvents.
            if (Main._team.TodayWeather == 2 && prc.GroundDamage > 0)
            {
                if (prc.Level == 1 && Main._itemData.Facility[1].Num > 0)
                {
                    Main._itemData.Facility[1].Num--;
                    if (Main._itemData.Facility[1].Num == 0)
                    {
                        TeamData.insertEvents(51);
                    }
                }
                else if (prc.Level == 2 && Main._itemData.Facility[2].Num > 0)
                {
                    Main._itemData.Facility[2].Num--;
                    if (Main._itemData.Facility[2].Num == 0)
                    {
                        TeamData.insertEvents(52);
                    }
                }
                else if (prc.Level == 3 && Main._itemData.Facility[3].Num > 0)
                {
                    Main._itemData.Facility[3].Num--;
                    if (Main._itemData.Facility[3].Num == 0)
                    {
                        TeamData.insertEvents(53);
                    }
                }
            }
            
            if (prc.GroundDamage > 0)
            {
                // Damage scales with participants, e.g. GroundDamage 2 with 4 participants adds 8;
                // the total is subtracted from GroundState only later, in practicingSection.
                groundDamage += prc.GroundDamage * groupNum;
            }

            // A practice whose first Growup entry is "体力" becomes a rest for the whole group.
            // Non-negative damage goes through changeStatus. Negative damage (ground maintenance)
            // only adds messages here; its recovery comes from groundLifeCount.
            if (prc == null || (prc.Growup.Count > 0 && prc.Growup[0] == "体力"))
            {
                restStatus(prc, j + 1);
            }
            else if (prc.GroundDamage >= 0)
            {
                changeStatus(prc, groupNum, j + 1, oddCount);
            }
            else if (prc.GroundDamage < 0)
            {
                practiceResults.Add(new Message("グラウンド整備を行った。"));
                practiceResults.Add(new Message("グラウンド状態が回復した。", 1));
            }
            //出現イベント

            if (prc.Category == 1)
            {
                if (UnityEngine.Random.Range(0, 100) < 7)
                {
                    if (Main._team.CategoryLevel[1] == 1 && Main._team.TeamRank >= 3 || (Main._team.CategoryLevel[1] == 2 && Main._team.TeamRank >= 4))
                    {
                        Main._team.CategoryLevel[1]++;
                        TeamData.insertEvents(34);
                        SaveData.SetClass("team", Main._team);
                        SaveData.Save();
                        continue;
                    }
                }
            }
            if (prc.Category == 2)
            {
                if (UnityEngine.Random.Range(0, 10) < 1)
                {
                    if (Main._team.CategoryLevel[2] == 1 && Main._team.TeamRank >= 3 || (Main._team.CategoryLevel[2] == 2 && Main._team.TeamRank >= 4))
                    {
                        Main._team.CategoryLevel[2]++;
                        TeamData.insertEvents(35);
                        SaveData.SetClass("team", Main._team);
                        SaveData.Save();
                        continue;
                    }
                }
            }
            if (prc.Category == 3)
            {
                if (UnityEngine.Random.Range(0, 10) < 1)
                {
                    if (Main._team.CategoryLevel[3] == 1 && Main._team.TeamRank >= 3 || (Main._team.CategoryLevel[3] == 2 && Main._team.TeamRank >= 4))
                    {
                        Main._team.CategoryLevel[3]++;
                        TeamData.insertEvents(36);
                        SaveData.SetClass("team", Main._team);
                        SaveData.Save();
                        continue;
                    }
                }
            }
            if (prc.Category == 4)
            {
                if (UnityEngine.Random.Range(0, 10) < 1)
                {
                    if (Main._team.CategoryLevel[4] == 1 && Main._team.TeamRank >= 3 || (Main._team.CategoryLevel[4] == 2 && Main._team.TeamRank >= 4))
                    {
                        Main._team.CategoryLevel[4]++;
                        TeamData.insertEvents(37);
                        SaveData.SetClass("team", Main._team);
                        SaveData.Save();
                        continue;
                    }
                }
            }
        }
        // The ground totals are passed on, so the ground gauge changes only after the animation
        // and mission checks have finished.
        StartCoroutine(practicingSection(groundDamage, groundLifeCount, sectionProgress));
    }

    /// <summary>
    /// Every member of the group regains 70% of MaxLife, whatever their State, including injured or
    /// resting players.
    /// </summary>
    public void restStatus(Practice practice, int groupNo)
    {
        practiceResults.Add(new Message("休憩して身体を休めた。"));
        foreach (Player p in Main._team.Players)
        {
            if (groupNo == p.Group)
            {
                TeamData.growupStatus(p, "体力", p.MaxLife * 0.7f);
            }
        }
        practiceResults.Add(new Message("グループ" + groupNo + "全員の体力が回復した。", 1));
    }

    /// <summary>
    /// Applies one section's practice to each group member with State 0. It handles the injury
    /// roll, growth roll and stat decreases; players with State 1 are collected for a rest recovery
    /// instead. Messages about limits and injuries are held back and added after the group's other
    /// results.
    /// </summary>
    public void changeStatus(Practice practice, int groupNum, int groupNo, int oddCount)
    {
        if (practice == null) return;

        var restPlayers = new List<Player>();

        // This message depends on oddCount, which counts participants of every "ボール拾い" section,
        // including this group's own.
        if (practice.Name == "ボール拾い" && oddCount > 0)
        {
            practiceResults.Add(new Message(practice.Name + "で" + groupNo + "グループ以外の練習効率が上がった。", 1));
        }
        else
        {
            practiceResults.Add(new Message(practice.Name + "を行った。"));
        }
        var messageList = new List<Message>();
        var injuryPlayer = new List<Player>();
        bool flg = false;

        foreach (var p in Main._team.Players)
        {
            if (groupNo != p.Group)
            {
                continue;
            }

            if (p.State > 0)
            {
                if (p.State == 1)
                {
                    restPlayers.Add(p);
                }
                continue;
            }

            //怪我
            if (p.Life <= 5 && practice.Category != 5 && practice.Id != "170" && UnityEngine.Random.Range(0, 100) < (15 - p.Life * 3))
            {
                injuryPlayer.Add(p);
                p.State = UnityEngine.Random.Range(3, 7);
            }

            string statusName = string.Empty;
            //成長
            if (practice.Id == "030")
            {
                // 遠投は投手系は球速のみ
                if (TeamData.getIntDigit(p.Utility, 4) != 1)
                {
                    // 野手
                    statusName = "長打力";
                }
                else
                {
                    // 投手系
                    statusName = UnityEngine.Random.Range(0, 3) > 0 ? "球速" : "長打力";
                }
            }
            else if (practice.Id == "170")
            {
                statusName = practice.Growup[0];
            }
            else if (practice.Id == "160")
            {
                //ビデオ視聴は
                statusName = string.Empty;

            }
            else
            {
                // Other practices pick one Growup entry uniformly at random, so Growup must not be
                // empty.
                statusName = practice.Growup[UnityEngine.Random.Range(0, practice.Growup.Count)];
            }
            // Growth succeeds when a 0–99 roll is below growupStatusRate. The amount is Efficacy ×
            // ground rate × (1 + 0.05 × oddCount) × _bonusTime × 0.3 or 1. The 0.3 applies when
            // the section's practice is missing from this week's menu. For example, Efficacy 2,
            // ground 1.0 and oddCount 2 give 2 × 1.1 = 2.2.
            if (statusName != string.Empty && UnityEngine.Random.Range(0, 100) < TeamData.growupStatusRate(p, statusName))
            {
                var ground = getGroundRate();
                var nothing = nothingText[groupNo - 1].activeSelf ? 0.3f : 1;
                int growCount = 0;
                if (practice.Category == 4 && TeamData.getIntDigit(p.Utility, 4) != 1)
                {
                    //野手の置きにいく送球は送球能力を伸ばす
                    growCount = TeamData.growupStatus(p, "送球", practice.Efficacy * ground * (1 + (oddCount * 0.05f)) * Main._bonusTime.Value * nothing);
                }
                else
                {
                    growCount = TeamData.growupStatus(p, statusName, practice.Efficacy * ground * (1 + (oddCount * 0.05f)) * Main._bonusTime.Value * nothing);
                }
                if (growCount > 0)
                {
                    practiceResults.Add(new Message(p.Name + "の" + statusName + "が" + growCount + "上がった。", 1));
                }
            }
            //減るステータス
            foreach (var name in practice.Decrease)
            {
                //体力
                int life = TeamData.growupStatus(p, name, practice.Efficacy, true);
                if (name != "体力")
                {
                    practiceResults.Add(new Message(p.Name + "の" + name + "が下がった。", 2));
                }
                else if (groupNum == 1)
                {
                    practiceResults.Add(new Message(p.Name + "の体力が減った。" , 2 ));
                }
                else if (flg == false)
                {
                    flg = !flg;
                }
                //体力ゼロ
                if (p.Life <= 0 && life != 0)
                {
                    messageList.Add(new Message(p.Name + "が限界のようだ…",2));
                }
            }
        }
        if (flg)
        {
            practiceResults.Add(new Message("数人の体力が減った。", 2));
        }

        //体力回復系
        if (practice.Id == "170")
        {
            //全員の体力を30%回復
            foreach (Player player in Main._team.Players)
            {
                if (groupNo == player.Group)
                {
                    TeamData.growupStatus(player, "体力", player.MaxLife * 0.3f);
                }
            }
            practiceResults.Add(new Message("グループ" + groupNo + "全員の体力が少しだけ回復した。", 1));
        }

        // Resting players recover only after all participants have been processed, so their
        // messages follow the practice results.
        restPerPlayer(restPlayers);

        //限界イベント追加
        foreach (var m in messageList)
        {
            practiceResults.Add(m);
        }

        //怪我イベント追加
        foreach (var m in injuryPlayer)
        {
            practiceResults.Add(new Message(m.Name + "が怪我をしてしまった。",2));
        }
    }

    /// <summary>
    /// Each resting player regains 60% of MaxLife and gets a message of their own.
    /// </summary>
    void restPerPlayer(List<Player> restPlayer)
    {
        foreach (var p in restPlayer)
        {
            TeamData.growupStatus(p, "体力", p.MaxLife * 0.6f);
            practiceResults.Add(new Message(p.Name + "は休憩して体力が回復した。", 1));
        }
    }

    /// <summary>
    /// Growth multiplier from the ground gauge. Above 0.6 it is fill + 0.4 (0.8 gives 1.2); below
    /// 0.4 it is fill + 0.6 (0.2 gives 0.8); otherwise 1. One percent per ground level is then
    /// added, e.g. fill 0.8 at level 5 gives 1.25.
    /// </summary>
    float getGroundRate()
    {
        float rate;
        if (groundStateImg.fillAmount > 0.6f)
        {
            rate = groundStateImg.fillAmount + 0.4f;
        }
        else if (groundStateImg.fillAmount < 0.4f)
        {
            rate = groundStateImg.fillAmount + 0.6f;
        }
        else
        {
            rate = 1;
        }
        rate += Main._groundLevel.Value * 0.01f;
        return rate;
    }

    /// <summary>
    /// Fills each section's bar in 0.1 steps every 0.1 s, about one second per section, then runs
    /// the mission check for that section. Only the last section's wait time survives, because
    /// waitTime is overwritten each time.
    /// </summary>
    IEnumerator practicingSection(float groundDamage, int groundLifeCount, Image[] progress)
    {
        messagePnl.SetActive(true);
        float waitTime = 0;
        for (int i = 0; i < lastSectionNum + 1; i++)
        {
            var progressNum = 0f;
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                progressNum += 0.1f;
                progress[i].fillAmount = progressNum;

                if (progressNum >= 1)
                {
                    waitTime = checkMission(i);
                    break;
                }
            }
        }

        // 練習終了後、選手の状態を元に戻す
        for (var i = 0; i < Main._team.Players.Count; i++)
        {
            if (Main._team.Players[i].State > 0)
            {
                // 休憩を普通に
                if (Main._team.Players[i].State == 1)
                {
                    Main._team.Players[i].State = 0;
                }
            }
        }

        // The extra wait covers the 1.8 s mission animation when the last section completed a
        // mission.
        yield return new WaitForSeconds(0.2f + waitTime);
        // Clearing the menu makes setSection draw a new one next week, and the sections chosen
        // this week are saved.
        Main._team.PracticeMenu.Clear();
        SaveData.SetList("section", Main._sectionMenu);
        SaveData.Save();

        if (groundDamage > 0)
        {
            Main._team.GroundState = Main._team.GroundState - (int)groundDamage;
        }

        if (groundLifeCount > 0)
        {
            // Ground recovery is maxGroundState × 0.7 × participants ÷ 9, truncated. For example,
            // a capacity of 140 with 3 participants adds about 32.
            Main._team.GroundState = (int)(Main._team.GroundState + maxGroundState * 0.7f * (groundLifeCount / 9f));
        }

        // Above ground level 1, a ground at 0 or below has a 10% chance to lose a level, floored
        // at 1. The level is mirrored into _itemData and the state is reset to half the current
        // capacity, e.g. 70 when it is 140.
        if (Main._groundLevel.Value > 1)
        {
            if (Main._team.GroundState <= 0)
            {
                if (UnityEngine.Random.Range(0, 100) < 10)
                {
                    
                    Main._groundLevel.Value--;
                    Main._groundLevel.Value = (uint)(Main._groundLevel.Value < 1 ? 1 : (int)Main._groundLevel.Value);
                    Main._itemData.GroundLevel = (int)Main._groundLevel.Value;
                    Main._team.GroundState = (int)maxGroundState / 2;
                    practiceResults.Add(new Message("練習効率レベルが下がってしまった。",2));
                }
            }
        }
        practicePlayers.SetActive(false);
        showMessageWindow(practiceResults);
        // The clamp uses the capacity from before any level drop; setGroundState then recomputes
        // the capacity for the new level.
        Main._team.GroundState = (int)Mathf.Clamp(Main._team.GroundState, 0, maxGroundState);
        setGroundState();
    }

    //戻り値　-> messageの時間
    float checkMission(int sectionNum)
    {
        float waitTime = 0;
        bool flg = false;
        for (var i = 0; i < Main._team.Players.Count; i++)
        {
            if (Main._team.Players[i].Group == sectionNum + 1 && Main._team.Players[i].State == 0)
            {
                flg = true;
                break;
            }
        }
        if (!flg)
        {
            return waitTime;
        }
        int bonus = sectionBonus[sectionNum].gameObject.activeSelf ? Main._sectionMenu[sectionNum].BonusType : 0;
        for (int i = 0; i < Main._team.Mission.Count; i++)
        {
            // Setting bonus to 0 after a match means each section completes at most one mission:
            // the first incomplete one of its type.
            if (Main._team.Mission[i].Complete == 0 && Main._team.Mission[i].MissionType == bonus)
            {
                bool completeFlg = false;
                Main._team.Mission[i].Complete = 1;
                // When this was the last incomplete mission, the team bonus is granted and the
                // list is replaced with an empty one. That empty list makes setMission draw a new
                // set next time and ends this loop.
                if (!Main._team.Mission.Any(m => m.Complete == 0))
                {
                    completeFlg = true;
                    missionBonus();
                    Main._team.Mission = new List<Mission>();
                }
                // The bonus icon squashes and stretches, flies to the mission image over 0.8 s
                // after a 0.3 s delay, and shrinks. compMove then restores and hides it.
                sectionBonus[sectionNum].transform.DOScale(new Vector3(1f, 0.7f, 0f), 0.2f);
                sectionBonus[sectionNum].transform.DOScale(new Vector3(1f, 1.1f, 0f), 0.2f).SetDelay(0.2f);
                sectionBonus[sectionNum].transform.DOScaleX(0.7f, 0.2f).SetDelay(0.3f);
                // The index is copied so the completion callback keeps this mission's slot.
                var missionIndex = i;
                sectionBonus[sectionNum].transform.DOMove(missionImg[i].transform.position, 0.8f)
                    .SetEase(Ease.InOutQuad).SetDelay(0.3f).OnComplete(() => compMove(missionIndex, sectionNum, completeFlg));

                sectionBonus[sectionNum].transform.DOScale(new Vector3(0.5f, 0.5f, 0f), 0.1f).SetDelay(0.9f);
                bonus = 0;

                if (sectionNum == lastSectionNum)
                {
                    waitTime = 1.8f;
                }
            }
        }
        return waitTime;
    }
    /// <summary>
    /// ミッション達成アイコンの移動完了処理
    /// </summary>
    /// <param name="missionNum">ミッション番号</param>
    /// <param name="sectionNum">練習場所番号</param>
    /// <param name="allClearFlg">ミッション全達成フラグ</param>
    void compMove(int missionNum, int sectionNum, bool allClearFlg)
    {
        missionImg[missionNum].color = Color.white;
        if (allClearFlg) //完了した場合
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
            foreach (var img in missionImg)
            {
                img.transform.DOScale(Vector3.one * 1.5f, 0.3f).SetLoops(2, LoopType.Yoyo);
            }
            missionTxt.text = "クリア！";

        }
        else //まだ完了してないとき
        {
            missionImg[missionNum].transform.DOScale(Vector3.one * 1.5f, 0.3f).SetLoops(2, LoopType.Yoyo);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system46");
        }
        sectionBonus[sectionNum].transform.localScale = Vector3.one;
        sectionBonus[sectionNum].transform.localPosition = Vector3.zero;
        sectionBonus[sectionNum].gameObject.SetActive(false);
    }

    //ミッションボーナス
    void missionBonus()
    {
        TeamData.growUpPlayer.Clear();
        foreach (var p in Main._team.Players)
        {
            //怪我している選手は除外
            if (p.State >= 2) continue;

            var p_id = p.Practice == 0 ? UnityEngine.Random.Range(1, 10) : p.Practice;
            float[] newGrowUp = null;
            int newGrowUpUtility = 0;
            if (10 <= p_id && p_id <= 13)
            {
                // Each of the Utility branches for targets 10 to 13 is taken only when the given
                // Utility digit allows it and a random roll passes. Range(0,2) < 1 passes half the
                // time and Range(0,5) >= 2 passes three times in five. If no branch passes, the
                // player gets nothing.
                if (p_id == 12 && TeamData.getIntDigit(p.Utility, 4) == 0 && UnityEngine.Random.Range(0, 2) < 1)
                {
                    newGrowUpUtility = 11000;
                    // ピッチャー特別能力は伸びづらいので補正
                    var pitcherBonus = TeamData.pitcherBonus(p.Speed, p.Throwing);
                    // The pitcher bonus is divided by getGroundRate() × _bonusTime, the same
                    // product that is later passed to TeamData.refGrowUpStatus.
                    newGrowUp = new float[] { pitcherBonus / (getGroundRate() * Main._bonusTime.Value), 0, 0, 0, 0, 0, 0, 0, 0, 0 };
                }
                else if (p_id == 13 && TeamData.getIntDigit(p.Utility, 3) == 0 && UnityEngine.Random.Range(0, 2) < 1)
                {
                    newGrowUpUtility = 10100;
                }
                else if (p_id == 10 && TeamData.getIntDigit(p.Utility, 2) == 0 && UnityEngine.Random.Range(0, 5) >= 2) //ミートアップは少し低め60％
                {
                    newGrowUpUtility = 10000 + UnityEngine.Random.Range(3, 7) * 10;
                }
                else if (p_id == 10 && TeamData.getIntDigit(p.Utility, 2) != 1 && UnityEngine.Random.Range(0, 5) >= 2)
                {
                    // ミートアップはフェチ選手対策
                    newGrowUpUtility = 10010;
                }
                else if (p_id == 11 && TeamData.getIntDigit(p.Utility, 1) == 0 && UnityEngine.Random.Range(0, 5) >= 2) //ハイパワーは少し低め60％
                {
                    newGrowUpUtility = 10000 + UnityEngine.Random.Range(7, 10);
                }
                else if (p_id == 11 && TeamData.getIntDigit(p.Utility, 1) != 1 && UnityEngine.Random.Range(0, 5) >= 2)
                {
                    // ハイパワーはフェチ選手対策
                    newGrowUpUtility = 10001;
                }
            }
            else
            {
                // Each vector has ten slots with only the chosen stat's slot non-zero. Most slots
                // use 0.7 × getGrouwupRate; 球速 uses 0.35 with the speed value rescaled to Speed ×
                // 1.8 − 188.
                switch (p_id)
                {
                    case 1: //走塁
                        newGrowUp = new float[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 };
                        break;
                    case 2: //ミート
                        newGrowUp = new float[] { 0, 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Contact), 0, 0, 0, 0, 0, 0 };
                        break;
                    case 3: //パワー
                        newGrowUp = new float[] { 0, 0, 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Power), 0, 0, 0, 0, 0 };
                        break;
                    case 4: //走力
                        newGrowUp = new float[] { 0, 0, 0, 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Run), 0, 0, 0, 0 };
                        break;
                    case 5: //送球
                        newGrowUp = new float[] { 0, 0, 0, 0, 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Throwing), 0, 0, 0 };
                        break;
                    case 6: //守備
                        newGrowUp = new float[] { 0, 0, 0, 0, 0, 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Defense), 0, 0 };
                        break;
                    case 7: //球速
                        newGrowUp = new float[] { 0.35f * TeamData.getGrouwupRate(p, (p.Speed * 1.8f) - 188), 0, 0, 0, 0, 0, 0, 0, 0, 0 };
                        break;
                    case 8: //コントロール
                        newGrowUp = new float[] { 0, 0.7f * TeamData.getGrouwupRate(p, p.Control), 0, 0, 0, 0, 0, 0, 0, 0 };
                        break;
                    case 9: //変化球
                        newGrowUp = new float[] { 0, 0, 0.7f * TeamData.getGrouwupRate(p, p.Breaking), 0, 0, 0, 0, 0, 0, 0 };
                        break;
                    default:
                        newGrowUp = new float[10];
                        break;
                }
            }
            // Players whose target produced neither a vector nor a Utility change are left out of
            // TeamData's growth list.
            if (newGrowUp != null || newGrowUpUtility != 0)
            {
                TeamData.changeGrowUp(p, newGrowUp, newGrowUpUtility);
            }
        }

        TeamData.refGrowUpStatus(getGroundRate() * Main._bonusTime.Value);

        TeamData.insertEvents(27);

    }

    /// <summary>
    /// endPractice is passed as the close callback, so the week advances only after the message
    /// window is dismissed.
    /// </summary>
    private void showMessageWindow(List<Message> messages)
    {
        messageWindow.showMessaga(messagePnl.transform.root, messages, new UnityAction(endPractice));
    }

    /// <summary>
    /// Clears the results and empties the progress bars for the next week, then advances the week
    /// in TeamData before handing control back to Main.
    /// </summary>
    private void endPractice()
    {
        practiceResults.Clear();
        messagePnl.SetActive(false);

        foreach (var progress in sectionProgress)
        {
            progress.fillAmount = 0;
        }
        TeamData.nextWeek();
        main.endPractice();
    }

}
