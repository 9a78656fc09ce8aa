/*
 * Runs a facility screen where the player spends facility and consumable items. It shows ground
 * level and condition, the counts of three ground items and the state of three indoor facilities,
 * all read from the static state on Main. Taps open a shared confirmation window whose confirm
 * callback goes to useGroundSand, useConsumeItem or selectPlayer. The tapped button or item is
 * carried from the tap to its callback in _type and _selectedItem, so the tap handler must run
 * before the callback. Items aimed at one player go through the player list, comfirmConsumeItem
 * and changeStatus, which edits the Player and returns a message. Each successful use lowers the
 * item count, saves through SaveData and refreshes the affected UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Facility : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned under contents by setItemList, one row per owned consumable.
    /// </summary>
    public ConsumeItem itemPref;
    public Transform contents;
    public GameObject comfirmPnl;
    public ComfirmWindow comfirmWindow;
    public Section section;

    public Text groundLevelTxt;
    public Image groundStateImg;
    public Text sand1NumTxt;
    public Text sand2NumTxt;
    public Text sand3NumTxt;
    public Text indoor1NumTxt;
    public Text indoor2NumTxt;
    public Text indoor3NumTxt;
    /// <summary>
    /// Fill images indexed 0 to 2, one per indoor facility level, written by setIndoorItemState.
    /// </summary>
    public Image[] indoorRate;

    /// <summary>
    /// Recomputed by setGroundState from the ground level, e.g. level 5 gives 90 + 50 = 140.
    /// </summary>
    private float maxGroundState;

    /// <summary>
    /// Index (0 to 2) of the ground or indoor button tapped last; useGroundSand reads it when the
    /// confirm callback fires.
    /// </summary>
    private int _type = 0;

    private Item _selectedItem;

    public GameObject selectPlayerPnl;
    public Text selectItemNameTxt;
    public Text selectItemNumTxt;
    public Transform playerContents;
    public ItemPlayer itemPlayerpref;
    /// <summary>
    /// Rows added by setPlayerList; the index handed to each ItemPlayer is its position here, which
    /// useConsumeItemTarget uses to find the row again.
    /// </summary>
    private List<ItemPlayer> playerObj = new List<ItemPlayer>();

    /// <summary>
    /// Set by comfirmConsumeItem and read later by useConsumeItem when the confirmation is
    /// accepted.
    /// </summary>
    private Player _selectedPlayer;
    private int _selectedItemIndex;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Refreshes every display each time the panel becomes active, since Main's state may have
    /// changed while it was hidden; the player list is rebuilt only if its panel was left open.
    /// </summary>
    private void OnEnable()
    {
        setGroundState();
        for (int i = 0; i < 3; i++)
        {
            setGroundItemNum(i);
            setIndoorItemState(i);
        }
        setItemList();
        if (selectPlayerPnl.activeSelf)
        {
            setPlayerList();
        }
    }

    private void setGroundState()
    {
        setGroundState(false);
    }

    /// <summary>
    /// The label shows "MAX" from level 50 up, else "n/50". Capacity is 90 + 10 × level; with full
    /// set, GroundState is first raised to that capacity, so the fill becomes 1. Example: level 10
    /// and GroundState 95 give capacity 190 and fill 0.5.
    /// </summary>
    private void setGroundState(bool full)
    {
        groundLevelTxt.text = "Lv: " + (Main._groundLevel.Value >= 50 ? "MAX" : Main._groundLevel.Value + "/50");
        maxGroundState = 90 + Main._groundLevel.Value * 10;
        if (full)
        {
            Main._team.GroundState = (int)maxGroundState;
        }
        // GroundState is an int, but dividing by the float capacity yields a fraction between 0
        // and 1.
        groundStateImg.fillAmount = Main._team.GroundState / maxGroundState;
    }

    /// <summary>
    /// Maps button type to Facility slot: 0 → 6, 1 → 0, 2 → 7. tap_GroundLevel and useGroundSand
    /// use the same mapping, so the three must change together.
    /// </summary>
    private void setGroundItemNum(int type)
    {
        switch (type)
        {
            case 0:
                {
                    int num = Main._itemData.Facility[6].Num;
                    sand1NumTxt.text = "x" + num;
                }
                break;
            case 1:
                {
                    int num = Main._itemData.Facility[0].Num;
                    sand2NumTxt.text = "x" + num;
                }
                break;
            case 2:
                {
                    int num = Main._itemData.Facility[7].Num;
                    sand3NumTxt.text = "x" + num;
                }
                break;
        }
    }

    /// <summary>
    /// Types 0, 1, 2 read Facility slots 1, 2, 3. A positive Num is shown as a share of 20, 40 or
    /// 80; zero shows a repair text; a negative Num shows a third text. Types 1 and 2 show a dash
    /// unless the previous slot's Num is positive. Example: Facility[2].Num = 10 gives 10 / 40 =
    /// 25% and fill 0.25.
    /// </summary>
    private void setIndoorItemState(int type)
    {
        switch (type)
        {
            case 0:
                {
                    Item i = Main._itemData.Facility[1];
                    if (i.Num > 0)
                    {
                        // The percentage is truncated by the int cast, e.g. Num 7 gives 7 / 20 ×
                        // 100 = 35.
                        indoor1NumTxt.text = "使用可能" + (int)((i.Num / 20f) * 100) + "%";
                        indoorRate[0].fillAmount = i.Num / 20f;
                    }
                    else if (i.Num == 0)
                    {
                        indoor1NumTxt.text = "修復必要";
                        indoorRate[0].fillAmount = 0f;
                    }
                    else
                    {
                        indoor1NumTxt.text = "なし";
                        indoorRate[0].fillAmount = 0f;
                    }
                }
                break;
            case 1:
                {
                    // The level-2 state is shown only when the level-1 slot is positive.
                    if (Main._itemData.Facility[1].Num > 0)
                    {
                        Item i = Main._itemData.Facility[2];
                        if (i.Num > 0)
                        {
                            if (Main._itemData.Facility[1].Num == 0)
                            {
                                indoor2NumTxt.text = "Lv:1修復必要";
                            }
                            else
                            {
                                indoor2NumTxt.text = "使用可能" + (int)((i.Num / 40f) * 100) + "%";
                            }
                            indoorRate[1].fillAmount = i.Num / 40f;
                        }
                        else if (i.Num == 0)
                        {
                            indoor2NumTxt.text = "修復必要";
                            indoorRate[1].fillAmount = 0f;
                        }
                        else
                        {
                            indoor2NumTxt.text = "なし";
                            indoorRate[1].fillAmount = 0f;
                        }
                    }
                    else
                    {
                        indoor2NumTxt.text = "ー";
                        indoorRate[1].fillAmount = 0f;
                    }
                }
                break;
            case 2:
                {
                    // The level-3 state is shown only when the level-2 slot is positive.
                    if (Main._itemData.Facility[2].Num > 0)
                    {
                        Item i = Main._itemData.Facility[3];
                        if (i.Num > 0)
                        {
                            if (Main._itemData.Facility[1].Num == 0)
                            {
                                indoor3NumTxt.text = "Lv:1修復必要";
                            }
                            else if (Main._itemData.Facility[2].Num == 0)
                            {
                                indoor3NumTxt.text = "Lv:2修復必要";
                            }
                            else
                            {
                                indoor3NumTxt.text = "使用可能" + (int)((i.Num / 80f) * 100) + "%";
                            }
                            indoorRate[2].fillAmount = i.Num / 80f;
                        }
                        else if (i.Num == 0)
                        {
                            indoor3NumTxt.text = "修復必要";
                            indoorRate[2].fillAmount = 0f;
                        }
                        else
                        {
                            indoor3NumTxt.text = "なし";
                            indoorRate[2].fillAmount = 0f;
                        }
                    }
                    else
                    {
                        indoor3NumTxt.text = "ー";
                        indoorRate[2].fillAmount = 0f;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Destroys the existing rows and creates one ConsumeItem per Main._itemData.Item entry with
    /// Num above zero, wired to tap_ConsumeItem. An item used up to zero therefore drops out of the
    /// list on the next rebuild.
    /// </summary>
    private void setItemList()
    {
        foreach (Transform child in contents.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Item item in Main._itemData.Item)
        {
            if (item.Num > 0)
            {
                ConsumeItem itm = Instantiate<ConsumeItem>(itemPref, contents);
                itm.setConsumeItem(item, tap_ConsumeItem, false);
            }
        }
    }

    /// <summary>
    /// Stores the type for useGroundSand and opens the confirmation. The use button and callback
    /// are offered only while the item count is positive; otherwise the window only closes.
    /// </summary>
    public void tap_GroundLevel(int type)
    {
        _type = type;
        comfirmPnl.SetActive(true);
        Item itm = null;
        switch (type)
        {
            case 0:
                itm = Main._itemData.Facility[6];
                break;
            case 1:
                itm = Main._itemData.Facility[0];
                break;
            case 2:
                itm = Main._itemData.Facility[7];
                break;
        }

        if (itm.Num > 0)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, itm.Name, itm.Description, "やめる", "つかう", null, useGroundSand);
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, itm.Name, itm.Name + "がありません。手に入れたら使ってみよう。", string.Empty, "とじる", null, null);
        }
    }

    /// <summary>
    /// Information only: no callback is passed, and the message follows the same positive, zero or
    /// negative split on Num as setIndoorItemState.
    /// </summary>
    public void tap_IndoorLevel(int type)
    {
        _type = type;
        Item itm = null;
        switch (type)
        {
            case 0:
                itm = Main._itemData.Facility[1];
                break;
            case 1:
                itm = Main._itemData.Facility[2];
                break;
            case 2:
                itm = Main._itemData.Facility[3];
                break;
        }
        comfirmPnl.SetActive(true);
        if (itm.Num > 0)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, itm.Name, "雨の日でもLv:" + (type + 1) + "の練習が選択できます。", string.Empty, "とじる", null, null);
        }
        else if (itm.Num == 0)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, itm.Name, "修復が必要です。ショップで修復してみよう。", string.Empty, "とじる", null, null);
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, itm.Name, "ショップで購入すると、雨の日でもLv:" + (type + 1) + "の練習が選択できるようになります。", string.Empty, "とじる", null, null);
        }
    }

    /// <summary>
    /// Branch order matters. IDs "050", "100", "110", "111", "120" and "130" are handled before the
    /// check for a non-empty saved "changePlayerLog" list, so they stay usable or viewable while it
    /// has entries. "150", "160" and all player-targeted items are blocked while it does. All other
    /// IDs go through selectPlayer.
    /// </summary>
    public void tap_ConsumeItem(Item item)
    {
        print("item tap callback");
        comfirmPnl.SetActive(true);
        _selectedItem = item;
        if (_selectedItem.Id == "050" || _selectedItem.Id == "100")
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description, "やめる", "つかう", null, useConsumeItem);
        }
        else if (_selectedItem.Id == "110" || _selectedItem.Id == "111" || _selectedItem.Id == "120" || _selectedItem.Id == "130")
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description, string.Empty, "OK", null, null);
        }
        else if (SaveData.GetList<Team>("changePlayerLog", new List<Team>()).Count > 0)
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "現在、試合を中断しています。\nアイテムは試合終了後に使用してください。", string.Empty, "OK", null, null);
        }
        else if (_selectedItem.Id == "150" || _selectedItem.Id == "160")
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description, "やめる", "つかう", null, useConsumeItem);
        }
        else
        {
            //選手を選択させる
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description, "やめる", "つかう", null, selectPlayer);
        }
    }

    /// <summary>
    /// Each save helper stores one object under its key and then calls SaveData.Save; item data is
    /// stored as a Point under "point".
    /// </summary>
    private void saveItemData()
    {
        SaveData.SetClass<Point>("point", Main._itemData);
        SaveData.Save();
    }

    private void saveTeamData()
    {
        SaveData.SetClass<Team>("team", Main._team);
        SaveData.Save();
    }

    private void saveProTeamData()
    {
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Save();
    }

    /// <summary>
    /// Type 0 refills the ground condition unless the fill is already 1. Type 1 raises the level by
    /// 1 and type 2 by 3, and both then refill. At level 50 or above a no-effect message appears
    /// and no item is spent. The sound plays before these checks, so it also plays on no effect.
    /// Example: level 48 with type 2 becomes 51, and the label then shows MAX.
    /// </summary>
    public void useGroundSand()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
        switch (_type)
        {
            case 0:
                // Tests the image fill instead of GroundState, so it relies on setGroundState
                // having run since the last change.
                if (groundStateImg.fillAmount >= 1f)
                {
                    comfirmPnl.SetActive(true);
                    comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "効果がありません。", string.Empty, "とじる", null, null);
                }
                else
                {
                    setGroundState(true);
                    Main._itemData.Facility[6].Num -= 1;
                }
                break;
            case 1:
                if (Main._groundLevel.Value >= 50)
                {
                    comfirmPnl.SetActive(true);
                    comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "効果がありません。", string.Empty, "とじる", null, null);
                }
                else
                {
                    // The level is raised before setGroundState(true), so the refill uses the new,
                    // larger capacity.
                    Main._groundLevel.Value += 1;
                    setGroundState(true);
                    Main._itemData.Facility[0].Num -= 1;
                }
                break;
            case 2:
                if (Main._groundLevel.Value >= 50)
                {
                    comfirmPnl.SetActive(true);
                    comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "効果がありません。", string.Empty, "とじる", null, null);
                }
                else
                {
                    Main._groundLevel.Value += 3;
                    setGroundState(true);
                    Main._itemData.Facility[7].Num -= 1;
                }
                break;
        }
        // Runs in every branch, copying the level into item data before both saves.
        Main._itemData.GroundLevel = (int)Main._groundLevel.Value;
        saveItemData();
        saveTeamData();
        setGroundItemNum(_type);
    }

    private void setItemNum()
    {
        // Shows the remaining count of the selected item in the player-selection panel.
        selectItemNumTxt.text = "残り" + "x" + _selectedItem.Num;
    }

    /// <summary>
    /// Confirm callback for player-targeted items: opens the selection panel, fills its labels and
    /// builds one row per player.
    /// </summary>
    public void selectPlayer()
    {
        selectPlayerPnl.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
        selectItemNameTxt.text = _selectedItem.Name + "を使う選手をタップ";
        setItemNum();
        setPlayerList();
    }

    /// <summary>
    /// Destroys the old row objects, then adds one ItemPlayer per team player. Each row gets the
    /// index it has in playerObj at creation and comfirmConsumeItem as its tap callback.
    /// </summary>
    private void setPlayerList()
    {
        foreach (Transform child in playerContents.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Player p in Main._team.Players)
        {
            playerObj.Add(Instantiate<ItemPlayer>(itemPlayerpref, playerContents));
            playerObj[playerObj.Count - 1].setItemPlayer(playerObj.Count - 1, p, comfirmConsumeItem);
        }
    }

    /// <summary>
    /// Rebuilds the item list on close so counts used up while the panel was open are shown.
    /// </summary>
    public void closeSelectPlayer()
    {
        selectPlayerPnl.SetActive(false);
        setItemList();
    }

    /// <summary>
    /// Stores the player and row index only when the item still has stock, then asks for
    /// confirmation with useConsumeItem as the callback. With no stock it only shows a message.
    /// </summary>
    public void comfirmConsumeItem(Player player, int index)
    {
        comfirmPnl.SetActive(true);
        if (_selectedItem.Num > 0)
        {
            _selectedPlayer = player;
            _selectedItemIndex = index;
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", 
                _selectedItem.Name + "を" + player.Name + "に使用しますか？", "やめる", "使う", null, useConsumeItem);
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "もうアイテムがありません。", string.Empty, "とじる", null, null);
        }
    }

    /// <summary>
    /// Dispatches on the selected item's ID. Four IDs act on the team or pro team directly; any
    /// other ID goes to useConsumeItemTarget with the player and index stored by
    /// comfirmConsumeItem.
    /// </summary>
    public void useConsumeItem()
    {
        if (_selectedItem.Id == "050")
        {
            // PracticeTime holds a DateTime.ToBinary value as a string. If it has passed, the new
            // end is now + 30 minutes; otherwise the remaining minutes are added to the 30.
            // Example: 12 minutes left gives an end 42 minutes from now.
            if (DateTime.FromBinary(Convert.ToInt64(Main._team.PracticeTime)) <= DateTime.UtcNow)
            {
                Main._team.PracticeTime = DateTime.UtcNow.AddMinutes(30).ToBinary().ToString();
            }
            else
            {
                TimeSpan timeSpan = DateTime.FromBinary(Convert.ToInt64(Main._team.PracticeTime)) - DateTime.UtcNow;
                Main._team.PracticeTime = DateTime.UtcNow.AddMinutes(30 + (timeSpan.TotalSeconds / 60)).ToBinary().ToString();
            }
            // Also adds 15 to PracticeCount, sets the bonus time value to 2 and tells the section
            // to show it.
            Main._team.PracticeCount += 15;
            Main._bonusTime.Value = 2;
            _selectedItem.Num--;
            setItemList();
            saveItemData();
            saveTeamData();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
            section.setBonusTime(true);
        }
        else if (_selectedItem.Id == "100")
        {
            // With no practice menu it shows no effect, and the return skips the spend and both
            // saves.
            if (Main._team.PracticeMenu == null || Main._team.PracticeMenu.Count == 0)
            {
                StartCoroutine(resultMessage("効果がありません。"));
                return;
            }
            Main._team.PracticeMenu.Clear();
            _selectedItem.Num -= 1;
            setItemList();
            saveItemData();
            saveTeamData();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
        }
        else if (_selectedItem.Id == "150")
        {
            // Gives every player 15 Life, clamped to each MaxLife. The item is spent even if every
            // player was already full.
            for (int i = 0; i < Main._team.Players.Count; i++)
            {
                Main._team.Players[i].Life = Mathf.Clamp(Main._team.Players[i].Life + 15, 0, Main._team.Players[i].MaxLife);
            }
            _selectedItem.Num -= 1;
            setItemList();
            saveItemData();
            saveTeamData();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
        }
        else if (_selectedItem.Id == "160")
        {
            // Zeroes three daily counters and saves the pro team instead of the team.
            Main._proTeam.DailyWin = 0;
            Main._proTeam.DailyCount = 0;
            Main._proTeam.DailyClear = 0;
            _selectedItem.Num -= 1;
            setItemList();
            saveItemData();
            saveProTeamData();
        }
        else
        {
            useConsumeItemTarget(_selectedPlayer, _selectedItemIndex);
        }
    }

    /// <summary>
    /// changeStatus edits the player and returns a message. Any result other than none counts as
    /// success: the row is redrawn, the player is written back into the team list by Id, one item
    /// is spent, the remaining label updates and both saves run. Either way the message is shown
    /// through the coroutine.
    /// </summary>
    public void useConsumeItemTarget(Player player, int index)
    {
        string info = string.Empty;
        info = changeStatus(player, _selectedItem.Id);

        // String comparison in C# checks contents, so any returned message equal to the no-effect
        // text counts as failure.
        if (info != none)
        {
            ItemPlayer itmPlayer = playerObj[index];
            itmPlayer.setItemPlayer(index, _selectedPlayer, comfirmConsumeItem);
            
            for (int i = 0; i < Main._team.Players.Count; i++)
            {
                if (Main._team.Players[i].Id == player.Id)
                {
                    Main._team.Players[i] = player;
                    break;
                }
            }
            _selectedItem.Num--;
            setItemNum();
            saveItemData();
            saveTeamData();
            StartCoroutine(resultMessage(info));
        }
        else
        {
            StartCoroutine(resultMessage("効果がありません。"));
        }
    }

    /// <summary>
    /// Yields one frame, then opens the confirmation window with the result text and a single OK
    /// button.
    /// </summary>
    private IEnumerator resultMessage(string infoMessage)
    {
        yield return null;
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", infoMessage, string.Empty, "OK", null, closeMessage);
    }

    public void closeMessage()
    {

    }

    /// <summary>
    /// The no-effect message. changeStatus returns it when nothing changed, and
    /// useConsumeItemTarget compares against it.
    /// </summary>
    static string none = "効果がありません。";
    /// <summary>
    /// Built on the first changeStatus call and kept for all instances, mapping item IDs to the
    /// switch cases below.
    /// </summary>
    static Dictionary<string, int> kv;
    /// <summary>
    /// oldUtil is taken before any change, so the messages can show the old and new Utility side by
    /// side.
    /// </summary>
    private string changeStatus(Player p, string id)
    {
        string info = none;
        int oldUtil = p.Utility;
        if (id != null)
        {
            if (kv == null)
                kv = new Dictionary<string, int>(9)
                {
                    { "010", 0 },
                    { "020", 1 },
                    { "030", 2 },
                    { "040", 3 },

                    { "060", 4 },
                    { "070", 5 },
                    { "080", 6 },
                    { "090", 7 },

                    { "140", 8 }
                };
            // An ID not in the table skips the switch, so info stays none and the item is not
            // spent.
            if(kv.TryGetValue(id, out int n))
            switch (n)
            {
                case 9:
                    break;
                case 0:
                    // The recovery cases refuse at full Life, so no item is spent. Otherwise they
                    // add and clamp, e.g. Life 90 of 100 plus 15 becomes 100.
                    if (p.Life >= p.MaxLife)
                        return none;
                    p.Life += 15;
                    p.Life = Mathf.Clamp(p.Life, 0f, p.MaxLife);
                    info = p.Name + "の体力が回復しました。";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    break;
                case 1:
                    if (p.Life >= p.MaxLife)
                        return none;
                    p.Life += 35;
                    p.Life = Mathf.Clamp(p.Life, 0f, p.MaxLife);
                    info = p.Name + "の体力が回復しました。";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    break;
                case 2:
                    if (p.Life >= p.MaxLife)
                        return none;
                    // Sets Life straight to MaxLife instead of adding a fixed amount.
                    p.Life = p.MaxLife;
                    info = p.Name + "の体力が全回復しました。";
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    break;
                case 3:
                    // Draws new values from TeamData.getType until one differs from the old value,
                    // so the result always changes. The argument comes from digit 4 of Utility.
                    int currentPersonality = p.Personality;
                    while (currentPersonality == p.Personality)
                    {
                        p.Personality = TeamData.getType(TeamData.getIntDigit(p.Utility, 4) == 1 ? true : false);
                    }
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    info = p.Name + "の性格が「" + GetString.getString("性格", currentPersonality) + "」から「" + GetString.getString("性格", p.Personality) + "」に変わりました。";
                    break;
                case 4:
                    // Cases 4 to 7 each test one digit of Utility and refuse when it is already 1;
                    // otherwise they apply convertUtility with the case's constant.
                    if (TeamData.getIntDigit(p.Utility, 1) == 1)
                        return none;
                    p.Utility = TeamData.convertUtility(p.Utility, 10001);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    info = p.Name + "が外野も守れるようになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    break;
                case 5:
                    if (TeamData.getIntDigit(p.Utility, 2) == 1)
                        return none;
                    p.Utility = TeamData.convertUtility(p.Utility, 10010);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    info = p.Name + "が内野も守れるようになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    break;
                case 6:
                    if (TeamData.getIntDigit(p.Utility, 3) == 1)
                        return none;
                    p.Utility = TeamData.convertUtility(p.Utility, 10100);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    info = p.Name + "が捕手もできるようになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    break;
                case 7:
                    if (TeamData.getIntDigit(p.Utility, 4) == 1)
                        return none;
                    p.Utility = TeamData.convertUtility(p.Utility, 11000);
                    // The bonus from pitcherBonus is added to Speed; the message names the new
                    // speed only when the bonus is at least 1.
                    float speedBonus = TeamData.pitcherBonus(p.Speed, p.Throwing);
                    p.Speed += speedBonus;
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    if (speedBonus >= 1f)
                        info = p.Name + "が投手もできるようになり、球速が" + (int)p.Speed + "km/hになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    else
                        info = p.Name + "が投手もできるようになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    break;
                case 8:
                    // The reverse of case 7: it needs digit 4 set, refuses when it is 0, and
                    // applies convertBatter.
                    if (TeamData.getIntDigit(p.Utility, 4) == 0)
                        return none;
                    p.Utility = TeamData.convertBatter(p.Utility);
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
                    info = p.Name + "が投手を諦め、野手として専念することになりました。\n" + GetString.getString("Utility", oldUtil) + "→" + GetString.getString("Utility", p.Utility);
                    break;
            }
        }

        // Still none when the ID was null or had no entry in the table.
        return info;
    }
}
