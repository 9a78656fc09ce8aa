/*
 * Fills one scout-player row with the player's name, memo, throwing and batting hands, and a rank
 * image. Its goodbye button passes the player back through the given callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScoutPlayerPnl : MonoBehaviour {
	public Text nameTxt;
	public Text positionTxt;
	public Text handTxt;
	public Image estimationImg;
	public Button goodbyeBtn;
	public Image pnl;
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void setScoutPlayerPnl(Player p, bool numFlg, string name, string memo, int utility, int hand, int bat, int estimation, UnityAction<Player> callback) {
		nameTxt.text = name;
		if (memo == "ポテンシャル") {
			memo = "潜在力重視";
		}
		positionTxt.text = memo;
		handTxt.text = GetString.getString ("投", hand) + "<size=40>投</size>" + GetString.getString ("打", bat) + "<size=40>打</size>";
		// The estimation is read in reverse: estimation 3 picks Main._rank index 0, and estimation
		// 0 picks index 3.
		estimationImg.sprite = Main._rank [3 - estimation];
		pnl.color = numFlg ? Color.white : new Color (0.98f, 0.74f, 0.12f);
		// Clearing the old listeners first keeps a reused panel from also firing the callbacks of
		// earlier players.
		goodbyeBtn.onClick.RemoveAllListeners();
		goodbyeBtn.onClick.AddListener (() => {
			callback(p);
		});

	}

}
