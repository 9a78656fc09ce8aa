/*
 * Runs a one-time screen where each candidate in the team's RetirePlayers is either kept for the
 * pro roster or dropped. While the screen is open, a candidate's Sequence acts as a flag: 1 means
 * kept and 0 means dropped. A candidate with Draft 0 can only be kept by spending 150 dia or one
 * item from slot 13, and that sets Draft to 7. Every change recounts the kept total against a
 * 17-player cap and redraws before/after team rank images. exeEntry appends kept players to
 * ProPlayers, grants slot-10 items for dropped drafted players, clears the candidates, saves, and
 * ends through main.endDraft.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EntryProTeam : MonoBehaviour
{
    public Main main;
    public Order order;
    public GameObject comfirmPnl;
    public ComfirmWindow comfirmWindow;
    public Text diaTxt;
    public Text insTicketTxt;
    public GameObject memberContents;
    public DraftMember[] member;
    public Image[] playerBtn;
    public Text[] draftRankTxt;
    public GameObject[] noneTxt;
    public DraftMember draftMember;
    public GameObject selectedCursor;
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
    public Image[] teamBeforeScoreImg;
    public Image[] teamAfterScoreImg;
    public Image[] detailStatusImg;
    public Text numText;
    public Text selectNameTxt;
    public Image yesBtn;
    public Image noBtn;
    public Image useDiaBtn;
    public Image useItemBtn;
    public Text getScoutTicketNumTxt;
    int getScoutTicketNum;
    public GameObject shopPnl;
    public Shop shop;
    /// <summary>
    /// Index into draftPlayer and into the parallel arrays member, playerBtn, draftRankTxt and
    /// noneTxt for the candidate now shown in the detail panel.
    /// </summary>
    int _selectIndex;
    /// <summary>
    /// Id of the shown candidate; exeNo matches on this rather than on _selectIndex.
    /// </summary>
    string _selectPlayerID;
    /// <summary>
    /// After setEntryPnl this refers to the same list object as Main._team.RetirePlayers, so
    /// Sequence and Draft edits made here land directly in the team data.
    /// </summary>
    List<Player> draftPlayer = new List<Player>();
    /// <summary>
    /// Endpoint that updTeamData posts its form to.
    /// </summary>
    string updateURL = "https://game-server.example/koshien/updateTeam.php";

    void Start()  
    {
    }

    public void setDiaText()
    {
        diaTxt.text = Main._itemData.Dia.ToString();
    }

	public void setEntryPnl()
	{
        gameObject.SetActive(true);
        setDiaText();

        // Assigns the reference, not a copy, so the later Clear in exeEntry also empties
        // draftPlayer.
        draftPlayer = Main._team.RetirePlayers;
        // Hides every row first so rows from an earlier, longer list do not stay visible; the row
        // arrays must hold at least draftPlayer.Count entries.
        foreach (var item in member)
        {
            item.gameObject.SetActive(false);
        }

        // With no candidates this returns early, and the cursor, counters, details and score
        // images keep whatever they showed before.
        if (draftPlayer.Count == 0)
        {
            return;
        }

        for (int i = 0; i < draftPlayer.Count; i++)
        {
            member[i].gameObject.SetActive(true);

            Player p = draftPlayer[i];
            
            // Each opening resets choices from Draft alone: drafted candidates start kept and
            // undrafted ones start dropped. Earlier unconfirmed drops are therefore undone when
            // the screen is rebuilt.
            if (p.Draft > 0)
            {
                p.Sequence = 1;
            }
            else
            {
                p.Sequence = 0;
            }

            // Gives the row its index and selectedPlayerName as a method group.
            member[i].setDraftMember(i, p, selectedPlayerName);

            if (p.Draft == 0)
            {
                draftRankTxt[i].gameObject.SetActive(false);
                noneTxt[i].SetActive(true);
            }
            else
            {
                draftRankTxt[i].gameObject.SetActive(true);
                noneTxt[i].SetActive(false);
                draftRankTxt[i].text = p.Draft.ToString();
            }

            // Grey marks a row that is not kept; tap_YesBtn and exeNo repaint the same button when
            // the choice changes.
            playerBtn[i].color = p.Draft == 0 ? new Color(0.72f, 0.72f, 0.72f, 1f) : Color.white;
        }

        selectedCursor.SetActive(true);
        // The cursor starts under member[0], while selectedPlayerName later parents it under
        // playerBtn[i]; a zero local position centres it on that parent.
        selectedCursor.transform.SetParent(member[0].gameObject.transform);
        selectedCursor.transform.localPosition = Vector3.zero;

        _selectIndex = 0;
        setSelectedPlayerStatus(draftPlayer[0]);
        // Kept candidates plus existing pros, for example 3 + 15 shows "18 / 17", which the check
        // below paints red.
        numText.text = (draftPlayer.Count(p => (p.Sequence == 1)) + Main._proTeam.ProPlayers.Count).ToString() + " / 17";
        // Counts dropped candidates that have a draft rank, which is exactly the number of slot-10
        // items exeEntry will grant; dropped undrafted candidates give nothing.
        getScoutTicketNumTxt.text = draftPlayer.Count(p => (p.Sequence == 0 && p.Draft != 0)) + "枚";

        if(draftPlayer.Count(d => d.Sequence == 1) + Main._proTeam.ProPlayers.Count > 17)
        {
            numText.color = Color.red;
        }
        else
        {
            numText.color = new Color(0.02f, 0.26f, 0.43f, 1f);
        }

        setBeforeTeamData();
        // The batter panel is the default tab each time the screen opens.
        tap_BatterBtn();
	}

    public void selectedPlayerName(int index)
    {
        _selectIndex = index;

        setSelectedPlayerStatus(draftPlayer[_selectIndex]);

        selectedCursor.SetActive(true);
        selectedCursor.transform.SetParent(playerBtn[_selectIndex].gameObject.transform);
        selectedCursor.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Fills the detail panel from one player and chooses which action buttons appear for the kind
    /// of registration that player needs.
    /// </summary>
    public void setSelectedPlayerStatus(Player p)
    {
        _selectPlayerID = p.Id;
        // Years since p.Year; for example, a _year of 5 and a Year of 3 gives 2.
        detailYear.text = ((int)Main._year.Value - p.Year).ToString() + "<size=50>年</size>";
        detailName.text = p.Name;
        detailHand.text = GetString.getString("投", p.Hand) + "<size=40>投</size>" + GetString.getString("打", p.Bat) + "<size=40>打</size>";
        detailPos.text = GetString.getString("Utility", p.Utility);
        detailLife.text = ((int)p.Life).ToString() + "/" + ((int)p.MaxLife).ToString();
        detailLifeImg.fillAmount = p.Life / p.MaxLife;
        // A player with zero at-bats shows .000. For example, 7 hits in 20 at-bats gives 0.35,
        // which becomes 350 and shows ".350"; any value of 1 or more shows "1.00".
        float avg = p.BatsCount == 0 ? 0f : (float)p.HitsCount / (float)p.BatsCount;
        detailAvg.text = avg >= 1f ? "1.00" : "." + ((int)(avg * 1000)).ToString("D3");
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
        detailStatusImg[0].sprite = TeamData.getStatusRank((int)p.Control);
        detailStatusImg[1].sprite = TeamData.getStatusRank((int)p.Breaking);
        detailStatusImg[2].sprite = TeamData.getStatusRank((int)p.Contact);
        detailStatusImg[3].sprite = TeamData.getStatusRank((int)p.Power);
        detailStatusImg[4].sprite = TeamData.getStatusRank((int)p.Run);
        detailStatusImg[5].sprite = TeamData.getStatusRank((int)p.Throwing);
        detailStatusImg[6].sprite = TeamData.getStatusRank((int)p.Defense);
        detailStatusImg[7].sprite = TeamData.getStatusRank((int)p.Coop);

        selectNameTxt.text = p.Name + "をチームに登録";

        // An undrafted candidate needs paid registration: the dia button appears when slot 13
        // holds none, otherwise the item button appears. Yes/No stay hidden until a payment
        // completes.
        if (p.Draft == 0)
        {
            if (Main._itemData.Item[13].Num == 0)
            {
                useDiaBtn.gameObject.SetActive(true);
                yesBtn.gameObject.SetActive(false);
                noBtn.gameObject.SetActive(false);
            }
            else
            {
                useItemBtn.gameObject.SetActive(true);
                yesBtn.gameObject.SetActive(false);
                noBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            useDiaBtn.gameObject.SetActive(false);
            useItemBtn.gameObject.SetActive(false);
            yesBtn.gameObject.SetActive(true);
            noBtn.gameObject.SetActive(true);

            // The highlighted colour shows the current kept or dropped choice.
            yesBtn.color = p.Sequence == 1 ? new Color(0.98f, 0.74f, 0.12f, 1f) : Color.white;
            noBtn.color = p.Sequence == 0 ? new Color(0.98f, 0.74f, 0.12f, 1f) : Color.white;
        }

    }

    /// <summary>
    /// Draws six rank images for the current roster, then six for the roster with kept candidates
    /// passed as additions. calcProTeamScore must return at least six values.
    /// </summary>
    void setBeforeTeamData()
    {
        int[] score = TeamData.calcProTeamScore(Main._proTeam.ProPlayers, null);

        for (int i = 0; i < 6; i++)
        {
            teamBeforeScoreImg[i].sprite = TeamData.getStatusRank(score[i]);
        }

        score = TeamData.calcProTeamScore(Main._proTeam.ProPlayers, draftPlayer.Where(p => p.Sequence == 1).ToList());

        for (int i = 0; i < 6; i++)
        {
            teamAfterScoreImg[i].sprite = TeamData.getStatusRank(score[i]);
        }
    }

    public void tap_PitcherBtn()
    {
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

    public void tap_BuyDiaBtn()
    {
        shopPnl.SetActive(true);
        shop.openDia();
    }

    public void tap_UseDiaBtn()
    {
        // Checks Main._dia rather than _itemData.Dia. When the total is short it only shows a
        // notice; otherwise useDia runs when the player confirms.
        if (Main._dia.Value < 150)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ダイヤが足りません。\n選手を登録するにはダイヤが150個必要です。", string.Empty, "OK");
            return;
        }
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ダイヤを150個消費して" + draftPlayer[_selectIndex].Name + "を登録しますか？", "しない", "登録", null, useDia);
    }

    /// <summary>
    /// Confirm callback for paid registration. It deducts 150, adds the same amount to the UseDia
    /// running total, and mirrors the new balance into _itemData.Dia before marking the player
    /// kept.
    /// </summary>
    public void useDia()
    {
        Main._dia.Value -= 150;
        Main._itemData.UseDia += 150;
        Main._itemData.Dia = (int)Main._dia.Value;
        diaTxt.text = Main._itemData.Dia.ToString();
        tap_YesBtn(true);
        useDiaBtn.gameObject.SetActive(false);
        yesBtn.gameObject.SetActive(true);
        noBtn.gameObject.SetActive(true);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");

        // The server update is sent only when the team has an id, but the item data is saved
        // locally in both cases.
        if (Main._team.TeamID != string.Empty)
        {
            startUpdateTeam();
        }
        saveItemData();
    }

    public void tap_UseItemBtn()
    {
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "登録チケットを1枚消費して" + draftPlayer[_selectIndex].Name + "を登録しますか？", "しない", "登録", null, useItem);
    }

    /// <summary>
    /// Confirm callback for item registration: it uses one slot-13 item and saves locally, with no
    /// server update.
    /// </summary>
    public void useItem()
    {
        Main._itemData.Item[13].Num--;
        insTicketTxt.text = "登録チケットx " + Main._itemData.Item[13].Num.ToString() + "枚";
        tap_YesBtn(true);
        useItemBtn.gameObject.SetActive(false);
        yesBtn.gameObject.SetActive(true);
        noBtn.gameObject.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");

        saveItemData();
    }

	public void tap_YesBtn()
	{
        tap_YesBtn(false);
	}

    /// <summary>
    /// A true argument sets Draft to 7, so a paid player shows rank 7. If that player is dropped
    /// later, they also count toward the slot-10 reward.
    /// </summary>
    public void tap_YesBtn(bool useDiaFlg)
    {
        draftPlayer[_selectIndex].Sequence = 1;

        if(useDiaFlg)
        {
            draftPlayer[_selectIndex].Draft = 7;
            draftRankTxt[_selectIndex].gameObject.SetActive(true);
            noneTxt[_selectIndex].SetActive(false);
            draftRankTxt[_selectIndex].text = "7";
		}


        yesBtn.color = new Color(0.98f, 0.74f, 0.12f, 1f);
        noBtn.color = Color.white;
        playerBtn[_selectIndex].color = Color.white;
        numText.text = (draftPlayer.Count(p => (p.Sequence == 1)) + Main._proTeam.ProPlayers.Count).ToString() + " / 17";
        getScoutTicketNumTxt.text = draftPlayer.Count(p => (p.Sequence == 0 && p.Draft != 0)) + "枚";

        // The same cap check as setEntryPnl, repeated so the colour follows every change.
        if (draftPlayer.Count(d => d.Sequence == 1) + Main._proTeam.ProPlayers.Count > 17)
        {
            numText.color = Color.red;
        }
        else
        {
            numText.color = new Color(0.02f, 0.26f, 0.43f, 1f);
        }

        setBeforeTeamData();
    }

	public void tap_NoBtn()
	{
        comfirmPnl.SetActive(true);
        // exeNo runs only after the player confirms the warning.
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", draftPlayer[_selectIndex].Name + "を登録選手から外します。\nこの状態のまま確定させるとチームに登録されず二度と戻すことはできません。\nよろしいですか？", "登録する", "登録しない", null, exeNo);
	}

	public void exeNo()
	{
        // Every candidate whose Id equals the shown one is set to dropped.
        foreach (var p in draftPlayer)
        {
            if(p.Id == _selectPlayerID)
            {
                p.Sequence = 0;
            }
        }

        yesBtn.color = Color.white;
        noBtn.color = new Color(0.98f, 0.74f, 0.12f, 1f);
        playerBtn[_selectIndex].color = new Color(0.72f, 0.72f, 0.72f, 1f);
        numText.text = (draftPlayer.Count(p => (p.Sequence == 1)) + Main._proTeam.ProPlayers.Count).ToString() + " / 17";
        getScoutTicketNumTxt.text = draftPlayer.Count(p => (p.Sequence == 0 && p.Draft != 0)) + "枚";

        if (draftPlayer.Count(d => d.Sequence == 1) + Main._proTeam.ProPlayers.Count > 17)
        {
            numText.color = Color.red;
        }
        else
        {
            numText.color = new Color(0.02f, 0.26f, 0.43f, 1f);
        }

        setBeforeTeamData();
	}

    public void decideEntry()
    {
        // Confirmation is refused while kept plus existing players exceed 17; exeEntry runs only
        // from the final confirmation.
        if (draftPlayer.Count(p => (p.Sequence == 1)) + Main._proTeam.ProPlayers.Count > 17)
        {
            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "登録できる選手は17人までです。\n新たに登録する場合は、「登録済み選手」画面から選手を引退させてから改めて登録してください。", string.Empty, "OK");
            return;
        }
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "登録できる機会は一度きりです。\n本当にこれでよろしいですか？", "考え直す", "確定", null, exeEntry);
    }

    public void exeEntry()
    {
        // 選手は追加
        var insFlg = false;
        foreach (var p in draftPlayer)
        {
            if (p.Sequence == 1)
            {
                // Sequence becomes a 1-based roster slot that follows the growing ProPlayers
                // count. For example, with 8 existing players the first kept player gets slot 9
                // and a position from getLostPos, while the next gets slot 10 and position 0 on
                // the bench.
                p.Sequence = Main._proTeam.ProPlayers.Count + 1;
                p.State = 0;
                p.Life = p.MaxLife;
                p.HitsCount = 0;
                p.BatsCount = 0;
                p.HomerunCount = 0;

                // 枠超えした時はベンチ扱い
                if (p.Sequence > 9)
                {
                    p.Posistion = 0;
                }
                else
                {
                    p.Posistion = TeamData.getLostPos(Main._proTeam.ProPlayers, p.Utility);
                }

                Main._proTeam.ProPlayers.Add(p);
                insFlg = true;
            }
        }

        // 未登録選手をスカウトチケットに換算
        getScoutTicketNum = draftPlayer.Count(p => (p.Sequence == 0 && p.Draft != 0));
        Main._itemData.Item[10].Num += getScoutTicketNum;
        // Also empties draftPlayer, because both names refer to the same list.
        Main._team.RetirePlayers.Clear();

        // データ保存
        SaveData.SetClass<Team>("team", Main._team);
        SaveData.SetClass<Point>("point", Main._itemData);
        SaveData.SetClass<ProTeam>("proTeam", Main._proTeam);
        SaveData.Save();

        // The result dialog appears only if someone was added or items were granted; otherwise the
        // screen closes at once.
        if (insFlg || getScoutTicketNum > 0)
        {
            StartCoroutine(compInsert(insFlg));
        }
        else
        {
            closeEntry();
        }
    }

    IEnumerator compInsert(bool insFlg)
    {
        // Waits one frame so the dialog opens after the frame in which the confirmation callback
        // ran.
        yield return null;
        comfirmPnl.SetActive(true);

        if (insFlg)
        {
            if (getScoutTicketNum > 0)
            {
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "選手を登録しました。\nスカウトチケットを" + getScoutTicketNum + "枚獲得しました。", string.Empty, "とじる", null, closeEntry);
            }
            else
            {
                comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "選手を登録しました。\n対人戦画面で確認してみてね。", string.Empty, "とじる", null, closeEntry);

            }
        }
        else
        {
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "スカウトチケットを" + getScoutTicketNum + "枚獲得しました。", string.Empty, "とじる", null, closeEntry);
        }
    }

    public void tap_OrderBtn()
    {
        // The flag is true with 9 or more players and false with 1 to 8; an empty roster gets a
        // notice instead.
        if (Main._proTeam.ProPlayers.Count >= 9)
        {
            order.orderChange(closeOrder, true, Main._proTeam.ProPlayers, "Versus");
        }
        else if (Main._proTeam.ProPlayers.Count > 0)
        {
            order.orderChange(closeOrder, false, Main._proTeam.ProPlayers, "Versus");
        }
        else
        {

            comfirmPnl.SetActive(true);
            comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "まだ誰も登録されていません。", string.Empty, "OK");
        }
    }

    public void closeOrder()
    {
        // Rebuilds from RetirePlayers, which resets every choice from Draft, as setEntryPnl does.
        setEntryPnl();
    }

    public void closeEntry()
    {
        gameObject.SetActive(false);
        main.endDraft();
    }

    public void startUpdateTeam()
    {

        StartCoroutine(updTeamData());
    }

    // ユーザーのチームデータをサーバーに送信するだけ
    private IEnumerator updTeamData()
    {
        // In test mode nothing is sent.
        if (Main.testMode)
        {
            yield break;
        }

        // update前の状態をセット
        string teamData = TeamData.data2Json<Team>(Main._team);
        string itemData = TeamData.data2Json<Point>(Main._itemData);
        string proTeamData = string.Empty;
        // The pro team is serialised only when it has more than one player; otherwise the field is
        // sent empty.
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

        WWW www = new WWW(updateURL, form);

        yield return www;

        // The outcome is only logged, and no local state depends on it.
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
    /// Writes the item data under the "point" key and saves it to storage; the team and pro team
    /// are saved only in exeEntry.
    /// </summary>
    public void saveItemData()
    {
        SaveData.SetClass<Point>("point", Main._itemData);
        SaveData.Save();
    }
}
