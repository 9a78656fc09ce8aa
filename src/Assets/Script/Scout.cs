/*
 * Runs the scout screen, where the team searches for new players and can drop candidates. OnEnable
 * refreshes the ticket count, search cost, candidate list and capacity every time the screen
 * opens. A search first asks for confirmation in tap_Search, then opens the type panel through
 * selectPosition, where choiceType records the chosen type. searchPlayer then spends a ticket
 * unless ScoutNum is still 0, adds a player through TeamData.findRookie, saves, and redraws.
 * Dropping a candidate runs goodbyeComfirm and then goodbye.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Scout : MonoBehaviour {

    public Text costTxt;
    public Text tiketNumTxt;
    public Text scoutNumTxt;
    public GameObject comfirmPnl;
    public ComfirmWindow comfirmWindow;
    public GameObject selectPositionPnl;
    public Image[] typeBtn;
    public GameObject scroll;
    public GameObject nothing;
    public ScoutPlayerPnl scoutPlayerprf;
    public Transform contents;

    List<ScoutPlayerPnl> scoutList;
    /// <summary>
    /// _goodbyeNo carries the Sequence picked in goodbyeComfirm until goodbye runs. _selectedType
    /// carries the type chosen in choiceType into searchPlayer.
    /// </summary>
    int _goodbyeNo;
    int _selectedType;

    public void tap_scoutBtn () {
        gameObject.SetActive(true);
    }

    void OnEnable () {
        setTicketNum ();
        setSearchCost ();
        if (Main._team.ScoutPlayers.Count > 0) {
            scroll.SetActive (true);
            nothing.SetActive (false);
            setScoutPlayer ();
        } else {
            scroll.SetActive (false);
            nothing.SetActive (true);
        }
        setNum ();
    }

    void setTicketNum () {
        // Item slot 10 serves as the scout ticket count here, in tap_Search and in searchPlayer.
        tiketNumTxt.text = Main._itemData.Item [10].Num.ToString () + "枚"; 
    }

    void setSearchCost () {
        if (Main._team.ScoutNum == 0) {//一度も探していなければ無料
            costTxt.text = "年1回は無料！";
        } else {
            costTxt.text = "チケット1枚必要";
        }
    }

    void setNum () {
        scoutNumTxt.text = Main._team.ScoutPlayers.Count.ToString () + "/" + TeamData.getScoutNum ().ToString () + "人";
        // Turns red only when the list exceeds the limit, such as 6/5; a full list of 5/5 keeps
        // the normal color.
        if (Main._team.ScoutPlayers.Count > TeamData.getScoutNum ()) {
            scoutNumTxt.color = Color.red;
        } else {
            scoutNumTxt.color = new Color (0.07f, 0.34f, 0.53f, 1);
        }
    }

    void setScoutPlayer () {
        // Rebuilds every row from Main._team.ScoutPlayers. With a limit of 5, the sixth player and
        // later are still shown but passed isActive false.
        foreach (Transform c in contents) {
            Destroy (c.gameObject);
        }

        scoutList = new List<ScoutPlayerPnl> ();
        for (int i = 0; i < Main._team.ScoutPlayers.Count; i++) {
            scoutList.Add (Instantiate (scoutPlayerprf,contents));
            Player p = Main._team.ScoutPlayers [i];
            bool isActive = i < TeamData.getScoutNum () ? true : false;
            scoutList [i].setScoutPlayerPnl (p, isActive,p.Name,p.Memo,p.Utility
                ,p.Hand
                ,p.Bat
                ,p.Draft, goodbyeComfirm);
        }
    }

    public void goodbyeComfirm (Player p) {
        _goodbyeNo = p.Sequence;
        comfirmPnl.SetActive (true);
        comfirmWindow.setConfirmInformation (comfirmPnl.transform
            ,"Information"
            ,p.Name + "のスカウトをあきらめますか？\nあきらめた選手は候補から削除され、二度と戻りません。"
            ,"やめる"
            ,"あきらめる"
            ,null
            ,goodbye);
    }

    public void goodbye () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("kaifuku");
        // Removes every player whose Sequence matches, then redraws the list and the count.
        Main._team.ScoutPlayers.RemoveAll (e => e.Sequence == _goodbyeNo);
        setScoutPlayer ();
        setNum ();
    }

    public void tap_Search () {
        // Checked first: a search is possible but the list is already at or above the limit, so
        // the player is warned that only the top entries will join. With no ticket and ScoutNum
        // above 0, the last branch applies whatever the list size.
        if ((Main._itemData.Item [10].Num > 0 || Main._team.ScoutNum == 0) && Main._team.ScoutPlayers.Count >= TeamData.getScoutNum ()) {
            comfirmPnl.SetActive (true);
            comfirmWindow.setConfirmInformation (comfirmPnl.transform
                ,"Information"
                ,"スカウト可能人数をこえます。\n選手をさがすことはできますが、実際に入部するのはリストの上から" + TeamData.getScoutNum().ToString() + "人までです。\nそれでも選手をさがしますか？"
                ,"やめる"
                ,"さがす"
                ,null
                ,selectPosition);
        } else if (Main._team.ScoutNum == 0) {
            comfirmPnl.SetActive (true);
            comfirmWindow.setConfirmInformation (comfirmPnl.transform
                ,"Information"
                ,"選手をさがしますか？\n毎年1回目はスカウトチケットを消費しないでさがすことができます。"
                ,"やめる"
                ,"さがす"
                ,null
                ,selectPosition);
        } else if (Main._itemData.Item [10].Num > 0) {
            comfirmPnl.SetActive (true);
            comfirmWindow.setConfirmInformation (comfirmPnl.transform
                ,"Information"
                ,"スカウトチケットを1枚使用して選手をさがしますか？"
                ,"やめる"
                ,"さがす"
                ,null
                ,selectPosition);
        } else {
            comfirmPnl.SetActive (true);
            comfirmWindow.setConfirmInformation (comfirmPnl.transform
                ,"Information"
                ,"スカウトチケットが足りません。"
                ,string.Empty
                ,"OK"
                ,null
                ,null);
        }
    }

    public void selectPosition () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_maoudamashii_se_switch01");
        selectPositionPnl.SetActive (true);
        choiceType (0);
    }

    public void closeSelectPosition () {
        selectPositionPnl.SetActive(false);
    }

    public void choiceType (int type) {
        _selectedType = type;
        for (int i = 0; i < typeBtn.Length; i++) {
            typeBtn [i].color = i == type ? new Color (0.98f, 0.74f, 0.12f, 1) : Color.white;
        }
    }

    public void searchPlayer () {
        closeSelectPosition ();
        // A ticket is spent only when ScoutNum was already above 0, which makes the first search
        // free. The point data is saved right away to record the spent ticket.
        if (Main._team.ScoutNum > 0) {
            Main._itemData.Item [10].Num--;
            savePointData ();
        }
        Main._team.ScoutNum++;

        // Type 0 raises the special chance from 6 to 8 percent. Random.Range(0, 100) returns 0–99,
        // so a roll below 8 is a hit.
        int sptRate = 6 + (_selectedType == 0 ? 2 : 0);
        bool isSupecial = UnityEngine.Random.Range (0, 100) < sptRate ? true : false;
        int rank = UnityEngine.Random.Range (0, 5);
        // Lifts the random rank of 0–4 to at least ScoutRank. With ScoutRank 2, a roll of 1
        // becomes 2 and a roll of 3 stays 3. A special hit passes -1 instead of the rank.
        rank = rank < Main._team.ScoutRank ? Main._team.ScoutRank : rank;
        int posType = _selectedType;
        TeamData.findRookie (isSupecial ? -1 : rank, "000", Main._team.ScoutNum, posType);
        // Assumes findRookie appended the new player at the end of ScoutPlayers, and tags that
        // player with the search condition.
        Main._team.ScoutPlayers [Main._team.ScoutPlayers.Count - 1].Memo = GetString.getString ("スカウト条件", _selectedType);

        saveData ();
        scroll.SetActive (true);
        nothing.SetActive (false);
        setScoutPlayer ();
        setNum ();
        setSearchCost ();
        setTicketNum ();
    }

    public void closeScout () {
        gameObject.SetActive (false);
    }

    void saveData() {
        print("データを保存");
        SaveData.SetClass<Team>("team",Main._team);
        SaveData.Save();
    }

    void savePointData () {
        print ("データを保存");
        SaveData.SetClass<Point>("point",Main._itemData);
        SaveData.Save ();
    }
}
