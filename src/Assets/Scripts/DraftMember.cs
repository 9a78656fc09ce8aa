/*
 * Fills one draft candidate row with the name, the years since the player's Year, and rank images
 * from TeamData's score, then reports the row's index to the callback on tap.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class DraftMember : MonoBehaviour {
	public Button btn;
	private UnityAction<int> _callBack;
	public Text nameTxt, yearTxt;
	public Image rankImg, rankImg2, rankImg3;
	private int _index;

	public DraftMember() {
	}

	public void setDraftMember (int index, Player p, UnityAction<int> callback) {
		_callBack = callback;
		_index = index;

		nameTxt.text = p.Name;
		yearTxt.text = (Main._year.Value - p.Year).ToString() + "年";
		int score = TeamData.calcDraftPlayerScore(p);
		rankImg.sprite = TeamData.setDraftPlayerRank(score);
		// For example, a score of 800 shows rankImg2 only, and a score of 865 or more also shows
		// rankImg3.
		if(score >= 720){
			rankImg2.gameObject.SetActive(true);
		if(score >= 865){
			rankImg3.gameObject.SetActive(true);
		}
		}
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener (() => {
			tap_Player ();
		});
	}

	private void tap_Player () {
		_callBack.Invoke (_index);
	}
}
