/*
 * Drives a roster screen where the user edits a batting order and defensive positions, swaps
 * starters with bench players, and retires players. An opener (enemyOrder or orderChange) stores
 * the caller's settings and callback, sets buttons from the type string, and calls initOrder.
 * initOrder clones the input players into editPlayers once, and setCurrentOrder draws them into
 * slot indices 0–8 (starters), 9–17 (bench) and 18–26 (training). Taps and drags change the cloned
 * Players and write player ids into slot object names, which the handlers read back.
 * tap_OrderDecide hands editPlayers to the team picked by type and runs the callback, while
 * exeRetire removes players from Main._proTeam and saves.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class Order : MonoBehaviour
{
    public ComfirmWindow comfirmWindow;
    public GameObject comfirmPnl;
    public GameObject retireBtn;
    public GameObject exeRetireBtn;
    public Text modeTxt;
    /// <summary>
    /// Two background panels, tinted orange while retire mode is on and light grey otherwise.
    /// </summary>
    public Image[] backPnl;
    /// <summary>
    /// Static, so the flag is shared by every Order instance and readable without a reference; it
    /// decides whether taps on a name toggle the retire mark.
    /// </summary>
    public static bool retireMode = false;
    public static bool _subBtnFlg;
    public static bool _inPlayFlg;
    /// <summary>
    /// True when the last selected player has Sequence 1–9, meaning a starter.
    /// </summary>
    public static bool _selectStartingFlg;
    /// <summary>
    /// Compared against "Versus", "Top", "Bot" and "Enemy"; any other value makes tap_OrderDecide
    /// write to Main._team.
    /// </summary>
    private string _type;
    /// <summary>
    /// When true, moving a starter to the bench marks them Substitution = 1 and greys their plate.
    /// </summary>
    private bool _change;
    /// <summary>
    /// Source list that initOrder clones; after a retirement it is replaced by the surviving
    /// players sorted by Sequence, so a later cancel rebuilds from them.
    /// </summary>
    private List<Player> _inputPlayers;
    /// <summary>
    /// Invoked by tap_OrderDecide after the screen is hidden.
    /// </summary>
    private UnityAction _callback;
    /// <summary>
    /// Runners whose Status is rebound on decide to the edited player with the same Sequence; null
    /// skips that step.
    /// </summary>
    private List<Runner> _pinchRunner;
    public GameObject pitcherPnl;
    public GameObject batterPnl;
    public Image pitcherBtn;
    public Image batterBtn;
    public Text detailYear;
    public Text detailName;
    public Text detailHand;
    public Text detailPos;
    public Image detailLifeImg;
    public Text detailLife;
    public Text detailAvg;
    public Text detailHr;
    public Text detailSpeed;
    public Text detailControl;
    public Text detailBreaking;
    public Text detailContact;
    public Text detailPower;
    public Text detailRun;
    public Text detailThrowing;
    public Text detailDefense;
    public Text detailCoop;
    public Image[] detailStatusImg;
    /// <summary>
    /// Slot arrays share one index: 0–8 starters, 9–17 bench, 18–26 training.
    /// </summary>
    public Transform[] nameParent;
    public Image[] namePlate;
    public Text[] memberName;
    public Text[] memberYear;
    public GameObject[] dlTxt;
    public Text[] memberPos;
    public GameObject[] pitcherPos;
    public GameObject[] catcherPos;
    public GameObject[] infieldPos;
    public GameObject[] outfieldPos;
    public GameObject selectedCursor;
    public GameObject cancelBtn;
    public GameObject subBtn;
    public Text subBtnTxt;
    public GameObject memberContents;
    public RectTransform contentsRect;
    /// <summary>
    /// Toggled by tap_BenchBtn; false means the starter side of the content is shown.
    /// </summary>
    private bool subFlg;
    /// <summary>
    /// File name of the screenshot written under Application.persistentDataPath for sharing.
    /// </summary>
    private string imageName = "image.png";
    /// <summary>
    /// Set only by enemyOrder; used for career years when type is "Enemy" in versus mode with
    /// DailyLevel above 0.
    /// </summary>
    private int enemyYear;

    /// <summary>
    /// Working copy being edited; null means initOrder must clone again, and decide and cancel both
    /// reset it to null.
    /// </summary>
    private List<Player> editPlayers;

    private Player _selectedPlayer;

    public void enemyOrder(UnityAction callback, bool subBtnFlg, List<Player> inputPlayers, string type, int year)
    {
        // Records the opponent's year before the shared setup, so year texts can subtract from it;
        // change stays false.
        enemyYear = year;
        orderChange(callback, subBtnFlg, inputPlayers, type);
    }

    //打順を変えるのとは別に、監督の交代を行う時のmethod。関数が増えすぎて行く末が不安。。。
    public void orderChange(UnityAction callback, bool subBtnFlg, List<Player> inputPlayers, string type, bool change = false)
    {
        // Passes no runner list, so tap_OrderDecide skips runner rebinding.
        orderChange(callback, subBtnFlg, inputPlayers, type, change, null);
    }

    //代打、代走を行う為に引数を追加したオーバーロード版
    public void orderChange(UnityAction callback, bool subBtnFlg, List<Player> inputPlayers, string type, bool change, List<Runner> runner)
    {
        gameObject.SetActive(true);
        _callback = callback;
        _subBtnFlg = subBtnFlg;
        _inputPlayers = inputPlayers;
        _type = type;
        _change = change;
        _pinchRunner = runner;

        // Each open turns retire mode off and hides the retire button; only the Versus branch
        // shows it again.
        retireBtn.SetActive(false);
        modeTxt.text = "引退";
        retireMode = false;
        exeRetireBtn.SetActive(retireMode);

        if (_type == "Versus")
        {
            subBtn.SetActive(false);
            retireBtn.SetActive(true);
            // Places the content at width/6 on x, the same spot tap_BenchBtn uses for the starter
            // side; with a width of 1200 that is 200.
            memberContents.transform.localPosition = new Vector3((contentsRect.sizeDelta.x / 3) / 2, memberContents.transform.localPosition.y, memberContents.transform.localPosition.z);
            if (_subBtnFlg)
            {
                cancelBtn.SetActive(true);
            }
            else
            {
                cancelBtn.SetActive(false);
            }
        }
        else if (_subBtnFlg)
        {
            // Top and Bot edits happen in a game, so the bench toggle is hidden there while cancel
            // stays available.
            if (_type == "Top" || _type == "Bot")
            {
                subBtn.SetActive(false);
            }
            else
            {
                subBtn.SetActive(true);
            }
            cancelBtn.SetActive(true);
        }
        else
        {
            cancelBtn.SetActive(false);
            subBtn.SetActive(false);
        }

        // The screen always opens on the batter panel.
        tap_BatterBtn();

        initOrder();
    }

    public void tap_BenchBtn()
    {
        // Each tap flips the side and tweens over 0.8 seconds between +width/6 and −width/6, a
        // slide of one third of the content width; with a width of 1200 that is 200 to −200.
        subFlg = !subFlg;
        if (!subFlg)
        {
            subBtnTxt.text = "控え";
            memberContents.transform.DOLocalMoveX((contentsRect.sizeDelta.x / 3) / 2, 0.8f);
        }
        else
        {
            subBtnTxt.text = "スタメン";
            memberContents.transform.DOLocalMoveX(-(contentsRect.sizeDelta.x / 3) / 2, 0.8f);
        }
    }

    private void normalMode()
    {
        // Whitens plates 0–17 and clears the retire mark (State 1) back to 0 on list entries 0–17
        // that exist; other states such as 2 are left alone.
        for (int i = 0; i < 18; i++)
        {
            namePlate[i].color = Color.white;
            if (i < editPlayers.Count && editPlayers[i].State == 1)
            {
                editPlayers[i].State = 0;
            }
        }
        retireMode = false;
        exeRetireBtn.SetActive(retireMode);
        modeTxt.text = "引退";
        for(int i = 0;i< 2;i++)
        {
            backPnl[i].color = new Color(0.90f, 0.90f, 0.90f, 1);
        }
    }

    public void tap_retireBtn()
    {
        // Works as a toggle: the first tap asks to enter retire mode, and a tap while in it
        // returns to normal mode.
        if (!retireMode)
        {
            // More than 9 registered players are needed; the mode only switches on through the OK
            // callback changeRetireMode, after the user has read the instructions. With exactly 9
            // players the refusal message is shown.
            if (editPlayers.Count > 9)
            {                
                comfirmPnl.SetActive(true);
                comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                                    "Information",
                                                    "引退させる選手をタップしてください。\n" +
                                                    "選択した状態で引退ボタンをタップすると選手が引退します。",
                                                    string.Empty,
                                                    "OK",
                                                    null,
                                                    changeRetireMode);
            }
            else
            {
                comfirmPnl.SetActive(true);
                comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                                    "Information",
                                                    "登録人数が９人を超えるまで引退はできません。",
                                                    string.Empty,
                                                    "OK",
                                                    null,
                                                    null);
            }
        }
        else
        {
            normalMode();
        }
    }
    
    public void changeRetireMode()
    {
        // From now on selectedPlayerName toggles State between 0 and 1 on tapped players, and the
        // orange tint and label change signal the mode.
        retireMode = true;
        exeRetireBtn.SetActive(retireMode);
        modeTxt.text = "もどす";
        for (int i = 0; i < 2; i++)
        {
            backPnl[i].color = new Color(0.98f, 0.48f, 0.12f, 1);
        }
    }

    public void tap_ExeRetire()
    {
        comfirmPnl.SetActive(true);
        // Counts players marked for retirement (State 1).
        int targetCount = editPlayers.Where(p => p.State == 1).Count();
        if (targetCount == 0)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                              "Information",
                                              "引退させる選手を選択してください。\n" +
                                              "画面を戻すにはもう1度引退ボタンをタップしてください。", 
                                              string.Empty, 
                                              "OK", 
                                              null, 
                                              null);
        }
        else if(editPlayers.Count - targetCount >= 9)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                          "Information",
                                          "選択した選手を引退させてよろしいですか？\n" +
                                          "1度引退すると2度と戻すことはできません。",
                                          "とじる",
                                          "引退",
                                          null,
                                          exeRetire);
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                          "Information",
                                          "登録選手が9人未満になるため引退できません。\n"+
                                          "引退後の人数が9人以上になるようにしてください。",
                                          string.Empty,
                                          "OK",
                                          null,
                                          null);
        }

        
    }

    public void exeRetire()
    {
        // pCnt scans list index 9 onward for replacements of retired starters, and bCnt renumbers
        // the bench from Sequence 10.
        int pCnt = 9;
        int bCnt = 10;
        // Sorting makes list index follow batting order, so indices 0–8 are the starters when
        // Sequences 1–9 are all present.
        editPlayers.Sort((a, b) => a.Sequence - b.Sequence);
        for (int i = 0; i < editPlayers.Count ; i++)
        {
            //先発
            if (i < 9)
            {
                // A marked starter hands its batting slot and position to the next unmarked entry
                // from index 9. Example: if index 2 (Sequence 3) is marked and index 9 is not,
                // index 9 gets Sequence 3 and the position of index 2.
                if (editPlayers[i].State == 1)
                {
                    // Skips bench entries that are themselves marked, so a retiring player never
                    // gets the slot.
                    while (editPlayers.Count > pCnt && editPlayers[pCnt].State == 1)
                    {
                        pCnt++;
                    }
                    editPlayers[pCnt].Sequence = editPlayers[i].Sequence;
                    editPlayers[pCnt].Posistion = editPlayers[i].Posistion;
                    pCnt++;
                }
            }
            //控え
            else
            {
                // A promoted player now has Sequence 9 or less and is skipped here; the other
                // unmarked bench entries get consecutive Sequences 10, 11 and so on, which closes
                // the gaps.
                if (editPlayers[i].State == 0 && editPlayers[i].Sequence > 9)
                {
                    editPlayers[i].Sequence = bCnt;
                    bCnt++;
                }
            }
        }
        // Counted before RemoveAll deletes the marked players.
        int retireCount = editPlayers.Count(p => p.State == 1);
        // editPlayers holds clones, so the persistent team is matched by Id rather than by
        // reference.
        Main._proTeam.ProPlayers.RemoveAll(p => editPlayers.Any(e => e.State == 1 && e.Id == p.Id));
        editPlayers.RemoveAll(p => p.State == 1);
        // initOrder below keeps the non-null editPlayers and only redraws it, while _inputPlayers
        // now reflects the removal for a later cancel.
        _inputPlayers = editPlayers.OrderBy(p => p.Sequence).ToList();
        // Adds one to this item count for each retired player, the same count the message reports.
        Main._itemData.Item[10].Num += retireCount;

        // The item data and the team are both saved before the result is shown.
        SaveData.SetClass<Point>("point", Main._itemData);
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Save();

        // The coroutine shows the result a frame later, after the current confirm callback has
        // returned.
        StartCoroutine(showMessage(retireCount));

        // Resets retire mode, the plate colours and the background before the list is redrawn.
        normalMode();
        initOrder();
    }

    IEnumerator showMessage(int retireCount)
    {
        yield return null;
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform,
                                      "Information",
                                      "選手が引退しました。\n" + "スカウトチケットを" + retireCount.ToString() + "枚獲得しました。",
                                          string.Empty,
                                          "OK",
                                          null,
                                          null);
    }

    /// <summary>
    /// The clone is made only when editPlayers is null, so edits stay off the input players until
    /// tap_OrderDecide commits them.
    /// </summary>
    private void initOrder()
    {
        //とりあえず、この打順・守備orderに対して変更といったそのシーケンスで行う変更は
        //こちらのプロパティで行うようにする。（そうじゃないとコミッショナーの解任要員にすら入れなくなる）
        if (editPlayers == null)
        {
            editPlayers = new List<Player>();
            editPlayers.AddRange(_inputPlayers.Select(i => (Player)i.Clone()));
        }
        setCurrentOrder(editPlayers);
    }

    private void setCurrentOrder(List<Player> editPlayers)
    {
        // Puts each plate back under its own slot parent before the texts are refilled.
        for (int i = 0; i < nameParent.Length; i++)
        {
            namePlate[i].gameObject.transform.SetParent(nameParent[i]);
        }

        foreach (Player p in editPlayers)
        {
            // Starters are drawn by Sequence, so Sequence n lands in slot n−1.
            if (p.Sequence <= 9)
            {
                memberName[p.Sequence - 1].text = p.Name;
                // Year text: an enemy with a daily level counts from enemyYear, and versus with
                // fewer than 9 pro players counts from the current year. Otherwise Versus shows
                // Year+1 as a cohort, and other types show current year minus Year; with a current
                // year of 5 and Year 2 that is 3年, or 3期生 in Versus.
                if (Versus.versusFlg && Main._proTeam.DailyLevel > 0 && _type == "Enemy")
                {
                    memberYear[p.Sequence - 1].text = (enemyYear - p.Year).ToString() + "<size=25>年</size>";
                }
                else if (Versus.versusFlg && Main._proTeam.ProPlayers.Count < 9)
                {
                    memberYear[p.Sequence - 1].text = ((int)Main._year.Value - p.Year).ToString() + "<size=25>年</size>";
                }
                else
                {
                    memberYear[p.Sequence - 1].text = _type != "Versus" ? ((int)Main._year.Value - p.Year).ToString() + "<size=25>年</size>" : (p.Year + 1).ToString() + "<size=25>期生</size>";
                }
                // The slot parent takes the player id, which selectedPlayerName and changeOrder
                // later use for lookup.
                changeParentName(memberName[p.Sequence - 1].gameObject, p.Id);
                memberPos[p.Sequence - 1].text = GetString.getString("守備略", p.Posistion);
                //名簿画面での表示色
                memberPos[p.Sequence - 1].color = TeamData.isCheckPosition(p.Posistion, p.Utility)
                                                    ? new Color(0.07f, 0.35f, 0.53f)
                                                    : Color.red;

                //domain model 現在の守備位置を保存しておく
                changeParentName(memberPos[p.Sequence - 1].gameObject, p.Id);
                // Clears any retire-mode highlight left on the starter plate.
                namePlate[p.Sequence - 1].color = Color.white;

                // State 2 or higher shows the dlTxt marker and hides all four position icons.
                dlTxt[p.Sequence - 1].SetActive(p.State >= 2 ? true : false);

                if (p.State >= 2)
                {
                    pitcherPos[p.Sequence - 1].SetActive(false);
                    catcherPos[p.Sequence - 1].SetActive(false);
                    infieldPos[p.Sequence - 1].SetActive(false);
                    outfieldPos[p.Sequence - 1].SetActive(false);
                }
                else
                {
                    // Position-type icons 0–3 are shown according to what the player's Utility
                    // allows.
                    pitcherPos[p.Sequence - 1].SetActive(TeamData.isCheckPositionType(0, p.Utility));
                    catcherPos[p.Sequence - 1].SetActive(TeamData.isCheckPositionType(1, p.Utility));
                    infieldPos[p.Sequence - 1].SetActive(TeamData.isCheckPositionType(2, p.Utility));
                    outfieldPos[p.Sequence - 1].SetActive(TeamData.isCheckPositionType(3, p.Utility));
                }

            }
        }

        // Trailing starter slots are blanked and named "none" so taps on them are ignored. With 7
        // starters, slots 7 and 8 are cleared.
        var count = editPlayers.Count(p => p.Sequence <= 9);
        if(count < 9)
        {
            for (int i = count; i < 9; i++)
            {
                memberName[i].text = string.Empty;
                memberYear[i].text = string.Empty;
                dlTxt[i].SetActive(false);
                changeParentName(memberName[i].gameObject, "none");
                pitcherPos[i].SetActive(false);
                catcherPos[i].SetActive(false);
                infieldPos[i].SetActive(false);
                outfieldPos[i].SetActive(false);
            }
        }

        // Bench players fill slots 9–17 in list order, not by Sequence; with 4 bench players,
        // slots 9–12 are filled and 13–17 are blanked.
        var benchPlayers = editPlayers.FindAll(p => p.Sequence > 9 && p.Sequence <= 18);
        for (int i = 9; i < 18; i++)
        {
            if (i < benchPlayers.Count + 9)
            {
                memberName[i].text = benchPlayers[i - 9].Name;
                if (Versus.versusFlg && Main._proTeam.DailyLevel > 0 && _type == "Enemy")
                {
                    memberYear[i].text = (enemyYear - benchPlayers[i - 9].Year).ToString() + "<size=25>年</size>";
                }
                else if (Versus.versusFlg && Main._proTeam.ProPlayers.Count < 9)
                {
                    memberYear[i].text = ((int)Main._year.Value - benchPlayers[i - 9].Year).ToString() + "<size=25>年</size>";
                }
                else
                {
                    memberYear[i].text = _type != "Versus" ? ((int)Main._year.Value - benchPlayers[i - 9].Year).ToString() + "<size=25>年</size>" : (benchPlayers[i - 9].Year + 1).ToString() + "<size=25>期生</size>";
                }
                changeParentName(memberName[i].gameObject, benchPlayers[i - 9].Id);

                // In change mode a player already substituted is greyed, and "none" is appended to
                // the plate name; selectedPlayerName strips that suffix again when resolving the
                // player.
                if (_change && benchPlayers[i - 9].Substitution == 1)
                {
                    namePlate[i].color = new Color(0.72f, 0.72f, 0.72f, 1);
                    namePlate[i].name += "none";
                }
                else
                {
                    namePlate[i].color = Color.white;
                }

                dlTxt[i].SetActive(benchPlayers[i - 9].State >= 2 ? true : false);

                if(benchPlayers[i - 9].State >= 2)
                {
                    pitcherPos[i].SetActive(false);
                    catcherPos[i].SetActive(false);
                    infieldPos[i].SetActive(false);
                    outfieldPos[i].SetActive(false);
                }
                else
                {
                    pitcherPos[i].SetActive(TeamData.isCheckPositionType(0, benchPlayers[i - 9].Utility));
                    catcherPos[i].SetActive(TeamData.isCheckPositionType(1, benchPlayers[i - 9].Utility));
                    infieldPos[i].SetActive(TeamData.isCheckPositionType(2, benchPlayers[i - 9].Utility));
                    outfieldPos[i].SetActive(TeamData.isCheckPositionType(3, benchPlayers[i - 9].Utility));
                }
            }
            else
            {
                memberName[i].text = string.Empty;
                memberYear[i].text = string.Empty;
                dlTxt[i].SetActive(false);
                changeParentName(memberName[i].gameObject, "none");
                pitcherPos[i].SetActive(false);
                catcherPos[i].SetActive(false);
                infieldPos[i].SetActive(false);
                outfieldPos[i].SetActive(false);
            }
        }

        // Training players (Sequence above 18) fill slots 18–26 with a plain year count and no
        // versus variants.
        var training = editPlayers.FindAll(p => p.Sequence > 18);
        if (training.Count > 0)
        {
            for (int i = 18; i < 27; i++)
            {
                if (i < training.Count + 18)
                {
                    memberName[i].text = training[i - 18].Name;
                    memberYear[i].text = ((int)Main._year.Value - training[i - 18].Year) + "年";
                    changeParentName(memberName[i].gameObject, training[i - 18].Id);

                    namePlate[i].color = Color.white;

                    dlTxt[i].SetActive(training[i - 18].State >= 2 ? true : false);

                    if (training[i - 18].State >= 2)
                    {
                        pitcherPos[i].SetActive(false);
                        catcherPos[i].SetActive(false);
                        infieldPos[i].SetActive(false);
                        outfieldPos[i].SetActive(false);
                    }
                    else
                    {
                        pitcherPos[i].SetActive(TeamData.isCheckPositionType(0, training[i - 18].Utility));
                        catcherPos[i].SetActive(TeamData.isCheckPositionType(1, training[i - 18].Utility));
                        infieldPos[i].SetActive(TeamData.isCheckPositionType(2, training[i - 18].Utility));
                        outfieldPos[i].SetActive(TeamData.isCheckPositionType(3, training[i - 18].Utility));
                    }
                }
                else
                {
                    memberName[i].text = string.Empty;
                    memberYear[i].text = string.Empty;
                    dlTxt[i].SetActive(false);
                    changeParentName(memberName[i].gameObject, "none");
                    pitcherPos[i].SetActive(false);
                    catcherPos[i].SetActive(false);
                    infieldPos[i].SetActive(false);
                    outfieldPos[i].SetActive(false);
                }
            }
        }
        else
        {
            // With no training players the sub button is hidden.
            subBtn.SetActive(false);
        }

        // The cursor goes back to the first plate, and the details show the first list entry,
        // flagged as a starter.
        selectedCursor.SetActive(true);
        selectedCursor.transform.SetParent(namePlate[0].gameObject.transform);
        selectedCursor.transform.localPosition = Vector3.zero;

        if (editPlayers.Count > 0)
        {
            _selectedPlayer = editPlayers[0];
            _selectStartingFlg = true;
            setSelectedPlayerStatus(_selectedPlayer);
        }
        else
        {
            // An empty list shows placeholder details.
            setNullPlayerStatus();
        }
    }

    private void changeParentName(GameObject obj, string name)
    {
        // The parent object's name carries the player id (or "none"), and the parent is snapped
        // back to its slot origin.
        obj.gameObject.transform.parent.name = name;
        obj.gameObject.transform.parent.localPosition = Vector3.zero;
    }

    public void selectedPlayerName(Image btn)
    {
        // Empty slots are named exactly "none" and do nothing on tap.
        if (btn.gameObject.name == "none")
        {
            return;
        }
        _selectedPlayer = TeamData.selectPlayerWithID(editPlayers, btn.gameObject.name.Replace("none", string.Empty));
        _selectStartingFlg = (_selectedPlayer.Sequence >= 1 && _selectedPlayer.Sequence <= 9) ? true : false;

        // For Top and Bot, the details come from the stored team list: the pro team in versus with
        // at least 9 pro players, otherwise Main._team. Life is still read from editPlayers.
        if (_type == "Top" || _type == "Bot")
        {
            _selectedPlayer = TeamData.selectPlayerWithID((Versus.versusFlg && Main._proTeam.ProPlayers.Count >= 9) ? Main._proTeam.ProPlayers : Main._team.Players, _selectedPlayer.Id);
            setSelectedPlayerStatus(_selectedPlayer);
        }
        else
        {
            setSelectedPlayerStatus(_selectedPlayer);
        }

        // In retire mode the tap toggles the mark: State 0 becomes 1 with an orange plate, and any
        // other state becomes 0 with a white plate.
        if (retireMode)
        {
            foreach (Player s in editPlayers)
            {
                if (_selectedPlayer.Id == s.Id)
                {
                    if (s.State == 0)
                    {
                        s.State = 1;
                        btn.color = new Color(0.98f, 0.74f, 0.12f, 1f);

                    }
                    else
                    {
                        s.State = 0;
                        btn.color = Color.white;
                    }
                    break;
                }
            }
        }

        // The cursor moves onto the tapped plate in every mode.
        selectedCursor.SetActive(true);
        selectedCursor.transform.SetParent(btn.gameObject.transform);
        selectedCursor.transform.localPosition = Vector3.zero;
    }

    private void setSelectedPlayerStatus(Player p)
    {
        // Uses the same year rules as setCurrentOrder, with larger markup sizes.
        if (Versus.versusFlg && Main._proTeam.DailyLevel > 0 && _type == "Enemy")
        {
            detailYear.text = (enemyYear - p.Year).ToString() + "<size=50>年</size>";
        }
        else if (Versus.versusFlg && Main._proTeam.ProPlayers.Count < 9)
        {
            detailYear.text = ((int)Main._year.Value - p.Year).ToString() + "<size=50>年</size>";
        }
        else
        {
            detailYear.text = _type != "Versus" ? ((int)Main._year.Value - p.Year).ToString() + "<size=50>年</size>" : (p.Year + 1).ToString() + "<size=40>期生</size>";
        }
        detailName.text = p.Name;
        detailHand.text = GetString.getString("投", p.Hand) + "<size=40>投</size>" + GetString.getString("打", p.Bat) + "<size=40>打</size>";
        detailPos.text = GetString.getString("Utility", p.Utility);
        // Life is taken from the matching editPlayers entry by id, even when p came from a team
        // list in Top or Bot mode.
        float life = TeamData.selectPlayerWithID(editPlayers, p.Id).Life;
        detailLife.text = ((int)life).ToString() + "/" + ((int)p.MaxLife).ToString();
        detailLifeImg.fillAmount = life / p.MaxLife;
        // No at-bats gives 0. 25 hits in 100 at-bats gives 0.25, shown as ".250"; 1 or more is
        // shown as "1.00".
        float averageCalc = p.BatsCount == 0 ? 0 : (float)p.HitsCount / (float)p.BatsCount;
        detailAvg.text = averageCalc >= 1 ? "1.00" : "." + ((int)(averageCalc * 1000)).ToString("D3");
        detailHr.text = p.HomerunCount.ToString();
        detailSpeed.text = ((int)p.Speed).ToString() + "km/h";
        detailControl.text = ((int)p.Control).ToString();
        detailBreaking.text = ((int)p.Breaking).ToString();
        detailContact.text = ((int)p.Contact).ToString();
        detailPower.text = ((int)p.Power).ToString();
        detailRun.text = ((int)p.Run).ToString();
        detailThrowing.text = ((int)p.Throwing).ToString();
        detailDefense.text = ((int)p.Defense).ToString();
        detailCoop.text = ((int)p.Coop).ToString();
        // Rank sprites are picked from the integer part of each stat, in the same order as the
        // texts above.
        detailStatusImg[0].sprite = TeamData.getStatusRank((int)p.Control);
        detailStatusImg[1].sprite = TeamData.getStatusRank((int)p.Breaking);
        detailStatusImg[2].sprite = TeamData.getStatusRank((int)p.Contact);
        detailStatusImg[3].sprite = TeamData.getStatusRank((int)p.Power);
        detailStatusImg[4].sprite = TeamData.getStatusRank((int)p.Run);
        detailStatusImg[5].sprite = TeamData.getStatusRank((int)p.Throwing);
        detailStatusImg[6].sprite = TeamData.getStatusRank((int)p.Defense);
        detailStatusImg[7].sprite = TeamData.getStatusRank((int)p.Coop);
    }

    private void setNullPlayerStatus()
    {
        // Placeholder values when no player exists; every rank sprite uses value 10.
        detailYear.text = string.Empty;
        detailName.text = string.Empty;
        detailHand.text = string.Empty;
        detailPos.text = string.Empty;
        detailLifeImg.fillAmount = 1f;
        detailAvg.text = "0.00";
        detailHr.text = "0";
        detailSpeed.text = "100km/h";
        detailControl.text = "0";
        detailBreaking.text = "0";
        detailContact.text = "0";
        detailPower.text = "0";
        detailRun.text = "0";
        detailThrowing.text = "0";
        detailDefense.text = "0";
        detailCoop.text = "0";
        detailStatusImg[0].sprite = TeamData.getStatusRank(10);
        detailStatusImg[1].sprite = TeamData.getStatusRank(10);
        detailStatusImg[2].sprite = TeamData.getStatusRank(10);
        detailStatusImg[3].sprite = TeamData.getStatusRank(10);
        detailStatusImg[4].sprite = TeamData.getStatusRank(10);
        detailStatusImg[5].sprite = TeamData.getStatusRank(10);
        detailStatusImg[6].sprite = TeamData.getStatusRank(10);
        detailStatusImg[7].sprite = TeamData.getStatusRank(10);
    }

    public void tap_PitcherBtn()
    {
        // The active tab gets the same orange highlight that retire mode uses for marked plates.
        pitcherPnl.SetActive(true);
        batterPnl.SetActive(false);
        pitcherBtn.color = new Color(0.98f, 0.74f, 0.12f, 1f);
        batterBtn.color = Color.white;
    }

    public void tap_BatterBtn()
    {
        pitcherPnl.SetActive(false);
        batterPnl.SetActive(true);
        pitcherBtn.color = Color.white;
        batterBtn.color = new Color(0.98f, 0.74f, 0.12f, 1f);
    }

    public void changeOrder(GameObject dragObj, GameObject dropObj)
    {
        // The dragged and dropped objects' names are matched to player Ids; if no id matches, a
        // default Player stays in that role.
        Player dragOrder = new Player();
        Player dropOrder = new Player();

        foreach (Player o in editPlayers)
        {
            if (o.Id == dragObj.name)
            {
                dragOrder = o;
            }
            else if (o.Id == dropObj.name)
            {
                dropOrder = o;
            }
        }

        //交代の場合。（打順9番までしか交代はできない様にしようかと思ったけど、出場機会がない選手のマチマチにも応えられるように）
        if (dragOrder.Sequence > 9 || dropOrder.Sequence > 9)
        {
            // In change mode the starter who goes to the bench gets Substitution = 1, "none" on
            // the object name and a grey colour, whether they were dragged or were the drop
            // target.
            if (_change && dragOrder.Sequence <= 9 && dropOrder.Sequence > 9)
            {
                dragOrder.Substitution = 1;
                dragObj.name += "none";
                dragObj.GetComponent<Image>().color = new Color(0.72f, 0.72f, 0.72f, 1f);
            }
            else if (_change && dragOrder.Sequence > 9 && dropOrder.Sequence <= 9)
            {
                dropOrder.Substitution = 1;
                dropObj.name += "none";
                dropObj.GetComponent<Image>().color = new Color(0.72f, 0.72f, 0.72f, 1f);
            }
            // Between a starter and a bench player the positions swap as well, before the
            // Sequences are swapped below.
            changePosition(dragOrder.Id, dropOrder.Id, dragOrder, dropOrder, true);
        }
        else
        {
            // Between two starters only the batting slots swap, and each keeps their position.
            // Each slot is coloured for the player about to move into it.
            if (dropOrder.Sequence <= 9)
            {
                memberPos[dropOrder.Sequence - 1].color = TeamData.isCheckPosition(dragOrder.Posistion, dragOrder.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }

            if (dragOrder.Sequence <= 9)
            {
                memberPos[dragOrder.Sequence - 1].color = TeamData.isCheckPosition(dropOrder.Posistion, dropOrder.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }
        }

        // Swapping Sequence is the change itself; for example, drag 2 and drop 5 become 5 and 2.
        var tmpSeq = dragOrder.Sequence;
        dragOrder.Sequence = dropOrder.Sequence;
        dropOrder.Sequence = tmpSeq;

        Debug.Log(dragOrder.Name + "打順" + dragOrder.Sequence);
        Debug.Log(dropOrder.Name + "打順" + dropOrder.Sequence);

        // Rewrites each starter's position text and id under their new slot, so the position
        // follows the player.
        if (dragOrder.Sequence <= 9 && dropOrder.Sequence <= 9)
        {
            memberPos[dragOrder.Sequence - 1].text = GetString.getString("守備略", dragOrder.Posistion);
            changeParentName(memberPos[dragOrder.Sequence - 1].gameObject, dragOrder.Id);
            memberPos[dropOrder.Sequence - 1].text = GetString.getString("守備略", dropOrder.Posistion);
            changeParentName(memberPos[dropOrder.Sequence - 1].gameObject, dropOrder.Id);
        }
    }

    //守備位置の変更をドメインにも反映
    public void changePosition(string dragId, string dropId, Player dragPlayer = null, Player dropPlayer = null, bool benchFlg = false)
    {
        // Swaps the two players' positions and updates the position texts. When no Player objects
        // are passed, both are looked up by id in editPlayers.
        if (dragPlayer == null)
        {
            dragPlayer = new Player();
            dropPlayer = new Player();
            foreach (Player player in editPlayers)
            {
                if (player.Id == dragId)
                {
                    dragPlayer = player;
                }
                else if (player.Id == dropId)
                {
                    dropPlayer = player;
                }
            }
        }

        // The id on each starter's position parent is swapped to follow the position being moved.
        if (dragPlayer.Sequence <= 9)
        {
            changeParentName(memberPos[dragPlayer.Sequence - 1].gameObject, dropPlayer.Id);
        }
        if (dropPlayer.Sequence <= 9)
        {
            changeParentName(memberPos[dropPlayer.Sequence - 1].gameObject, dragPlayer.Id);
        }
        // When both are starters, the two Text references in memberPos trade places, so each index
        // now points to the other slot's Text object.
        if (dragPlayer.Sequence <= 9 && dropPlayer.Sequence <= 9)
        {
            Text tmpPosTxt = memberPos[dragPlayer.Sequence - 1];
            memberPos[dragPlayer.Sequence - 1] = memberPos[dropPlayer.Sequence - 1];
            memberPos[dropPlayer.Sequence - 1] = tmpPosTxt;
        }


        // The Posistion values swap on the Player objects themselves.
        int tmpPos = dragPlayer.Posistion;
        dragPlayer.Posistion = dropPlayer.Posistion;
        dropPlayer.Posistion = tmpPos;

        // Called from changeOrder before the Sequence swap, so each slot is coloured for the
        // player about to occupy it.
        if (benchFlg)
        {
            if (dropPlayer.Sequence <= 9)
            {
                memberPos[dropPlayer.Sequence - 1].color = TeamData.isCheckPosition(dragPlayer.Posistion, dragPlayer.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }

            if (dragPlayer.Sequence <= 9)
            {
                memberPos[dragPlayer.Sequence - 1].color = TeamData.isCheckPosition(dropPlayer.Posistion, dropPlayer.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }
        }
        else
        {
            // In the other case the Sequences stay as they are, and each player is checked in
            // their own slot against their new position.
            if (dragPlayer.Sequence <= 9)
            {
                memberPos[dragPlayer.Sequence - 1].color = TeamData.isCheckPosition(dragPlayer.Posistion, dragPlayer.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }

            if (dropPlayer.Sequence <= 9)
            {
                memberPos[dropPlayer.Sequence - 1].color = TeamData.isCheckPosition(dropPlayer.Posistion, dropPlayer.Utility)
                                                            ? new Color(0.07f, 0.35f, 0.53f)
                                                            : Color.red;
            }
        }

        Debug.Log(dragPlayer.Name + "新守備" + dragPlayer.Posistion);
        Debug.Log(dropPlayer.Name + "新守備" + dropPlayer.Posistion);
    }

    public void tap_OrderDecide()
    {
        // Changes are committed only when _subBtnFlg is set; otherwise the screen just closes.
        if (_subBtnFlg)
        {
            // The team receives the editPlayers list itself; the field is nulled below, but the
            // list stays with the team.
            if (_type == "Top")
            {
                Game.topTeam.Players = editPlayers;
            }
            else if (_type == "Bot")
            {
                Game.botTeam.Players = editPlayers;
            }
            else if (_type == "Versus")
            {
                Main._proTeam.ProPlayers = editPlayers;
            }
            else
            {
                Main._team.Players = editPlayers;
            }

            // A runner whose Status has the same Sequence as an edited player is pointed at that
            // player, so a player swapped into that batting slot becomes the runner.
            if(_pinchRunner != null)
            {
                foreach (Runner r in _pinchRunner)
                {
                    foreach (Player p in editPlayers)
                    {
                        if (p.Sequence == r.Status.Sequence)
                        {
                            r.Status = p;
                        }
                    }
                }
            }
        }
        
        // Nulling makes the next open clone fresh, and the callback runs last, after the screen is
        // hidden.
        editPlayers = null;
        gameObject.SetActive(false);
        _callback();
    }

    public void tap_cancelOrder()
    {
        // Throws away all edits and clones again from _inputPlayers while the screen stays open.
        editPlayers = null;
        initOrder();
    }

    public void tap_ShareBtn()
    {
        // Captures the screen to imageName and shares that file with fixed text once the capture
        // coroutine finishes.
        StartCoroutine(ScreenshotCaptor.Capture(imageName, () =>
        {
            SocialConnector.SocialConnector.Share("#私を甲子園につれてって", "http://selterix.net/apps/", Application.persistentDataPath + "/" + imageName);
        }));
    }
}
