/*
 * Fills a member's detail panel from a Player and wires its practice button. The parameterless
 * overload hides every text and image. The other overload writes stats into text slots 0 to 10 and
 * rank sprites into image slots 0 to 7, then points the button at the callback. changePractice
 * rewrites only the practice slot, and showPitcherStatus toggles three pitcher-only groups.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Carries the chosen player and its member index to the practice button's callback.
/// </summary>
public class SelectedPractice
{
	public Player player{ get; set; }

	public  int memberIndex{ get; set; }
}

public class MemberStatusPnl : MonoBehaviour
{
	public Button practiceBtn;
	public GameObject pitcherStatus1;
	public GameObject pitcherStatus2;
	public GameObject pitcherStatus3;
	public Text[] detailStatusTxt;
	public Image[] detailStatusImg;

	/// <summary>
	/// ステータスパネルの初期化.
	/// </summary>
	public void setMemberStatusInformation()
	{
		foreach (Text txt in detailStatusTxt)
		{
			txt.gameObject.SetActive(false);
		}
		foreach (Image img in detailStatusImg)
		{
			img.gameObject.SetActive(false);
		}
	}

	public void setMemberStatusInformation(Player p, int index, UnityAction<SelectedPractice> callback)
	{
		// The (int) casts drop any fractional part before display; detailStatusTxt needs at least
		// 11 entries.
		detailStatusTxt[0].text = ((int)p.Speed).ToString();
		detailStatusTxt[1].text = ((int)p.Control).ToString();
		detailStatusTxt[2].text = ((int)p.Breaking).ToString();
		detailStatusTxt[3].text = ((int)p.Contact).ToString();
		detailStatusTxt[4].text = ((int)p.Power).ToString();
		detailStatusTxt[5].text = ((int)p.Run).ToString();
		detailStatusTxt[6].text = ((int)p.Throwing).ToString();
		detailStatusTxt[7].text = ((int)p.Defense).ToString();
		detailStatusTxt[8].text = ((int)p.Coop).ToString();
		detailStatusTxt[9].text = GetString.getString("Utility", p.Utility);

		// At State 2 and above, a fixed label replaces the practice name, and the button below
		// gets no listener.
		if (p.State >= 2)
		{
			detailStatusTxt[10].text = "リハビリ";
		}
		else
		{
			detailStatusTxt[10].text = GetString.getString("自主練", p.Practice);
		}

		// Image slots sit one behind the text slots: Speed has no rank image, so image 0 pairs
		// with text 1 (Control).
		detailStatusImg[0].sprite = TeamData.getStatusRank((int)p.Control);
		detailStatusImg[1].sprite = TeamData.getStatusRank((int)p.Breaking);
		detailStatusImg[2].sprite = TeamData.getStatusRank((int)p.Contact);
		detailStatusImg[3].sprite = TeamData.getStatusRank((int)p.Power);
		detailStatusImg[4].sprite = TeamData.getStatusRank((int)p.Run);
		detailStatusImg[5].sprite = TeamData.getStatusRank((int)p.Throwing);
		detailStatusImg[6].sprite = TeamData.getStatusRank((int)p.Defense);
		detailStatusImg[7].sprite = TeamData.getStatusRank((int)p.Coop);
		SelectedPractice SelectedPractice = new SelectedPractice();
		SelectedPractice.memberIndex = index;
		SelectedPractice.player = p;
		// Clearing first leaves at most one listener, so a click reports only the player shown
		// last.
		practiceBtn.onClick.RemoveAllListeners();
		if (p.State < 2)
		{
			practiceBtn.onClick.AddListener(() => callback(SelectedPractice));
		}
	}

	public void changePractice(int practiceNo)
	{
		this.detailStatusTxt[10].text = GetString.getString("自主練", practiceNo);
	}

	public void showPitcherStatus(bool pitcher)
	{
		this.pitcherStatus1.SetActive(pitcher);
		this.pitcherStatus2.SetActive(pitcher);
		this.pitcherStatus3.SetActive(pitcher);
	}
}
