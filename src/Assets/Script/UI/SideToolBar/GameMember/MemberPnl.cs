/*
 * Fills one row of a member list panel. The parameterless setMemberInformation blanks the fields,
 * and the full overload writes a player's stats, life gauge or injury state, eligible positions
 * and one group button per available section. Each group button gets a listener that passes its
 * own SelectedGroup to the caller's callback, and the button for the current group is highlighted.
 * setCoursol later moves that highlight without rebuilding the listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class MemberPnl : MonoBehaviour
{
	public Text battingOrderTxt;
	public Text nameTxt;
	public GameObject[] canPos;
	public Text positionTxt;
	public Text groupTxt;
	public Text yearTxt;
	public Text handTxt;
	public Text lifeTxt;
	public Image lifeImg;
	public Text avgTxt;
	public Text hrTxt;
	public Button[] groupBtn;
	public Image[] groupBtnImg;

	/// <summary>
	/// UI情報を初期化.
	/// </summary>
	public void setMemberInformation()
	{
		battingOrderTxt.text = string.Empty;
		nameTxt.text = string.Empty;
		positionTxt.text = string.Empty;
		groupTxt.text = string.Empty;
		yearTxt.text = string.Empty;
		handTxt.text = string.Empty;
		lifeTxt.text = "/";
		lifeImg.fillAmount = 0f;
		avgTxt.text = "率.000";
		hrTxt.text = "本  0";
	}

	/// <summary>
	/// 選手のUI情報を更新
	/// </summary>
	public void setMemberInformation(string battingOrder, string name, string pos, int personality, string year, string hand, float life, float maxLife
		, int state, float avg, int hr, int index, int groupNo, Player player, UnityAction<SelectedGroup> callback)
	{
		battingOrderTxt.text = battingOrder;
		nameTxt.text = name;
		positionTxt.text = pos;
		groupTxt.text = GetString.getString("性格", personality);
		yearTxt.text = year;
		handTxt.text = hand;
		// Shows three decimals with no leading zero: 0.3125 becomes 312 and then ".312", and 0.05
		// becomes ".050". Any average of 1 or more shows "1.00".
		avgTxt.text = "<size=28>率</size>" + (avg >= 1f ? "1.00" : "." + ((int)(avg * 1000F)).ToString("D3"));
		hrTxt.text = hr.ToString();

		// A state of 2 or higher is treated as injured: the gauge is hidden and the position
		// markers are left unchanged.
		if (state >= 2)
		{
			//怪我中
			lifeTxt.text = "故障中";
			lifeTxt.color = Color.red;
			lifeImg.gameObject.SetActive(false);
		}
		else
		{
			lifeImg.gameObject.SetActive(true);
			lifeTxt.color = new Color(0.06F, 0.35F, 0.53F, 1F);
			lifeTxt.text = ((int)life).ToString() + "/" + ((int)maxLife).ToString();
			lifeImg.fillAmount = life / maxLife;
			// canPos needs at least four entries; marker i is shown when
			// TeamData.isCheckPositionType accepts type i for the player's Utility.
			for (int i = 0; i < 4; ++i)
			{
				canPos[i].SetActive(TeamData.isCheckPositionType(i, player.Utility));
			}
		}

		for (int i = 0; i < groupBtn.Length; ++i)
		{
			// Only the first Main._sectionMax.Value buttons are shown; the first button past that
			// limit is hidden and the loop stops there.
			if (i < Main._sectionMax.Value)
			{
				groupBtn[i].gameObject.SetActive(true);
			}
			else
			{
				groupBtn[i].gameObject.SetActive(false);
				break;
			}
			// Each button gets a new SelectedGroup so that its lambda keeps its own 1-based
			// groupNo. RemoveAllListeners stops listeners from piling up when the row is
			// refreshed.
			SelectedGroup SelectedGroup = new SelectedGroup();
			SelectedGroup.memberIndex = index;
			SelectedGroup.player = player;
			SelectedGroup.groupNo = i + 1;
			groupBtn[i].onClick.RemoveAllListeners();
			groupBtn[i].onClick.AddListener(() => callback(SelectedGroup));

			//選択の枠済み
			if (groupNo == i + 1)
			{
				groupBtnImg[i].color = new Color(250F / 255F, 189F / 255F, 30F / 255F, 1F);
			}
			else
			{
				groupBtnImg[i].color = Color.white;
			}
		}
	}

	//選択の枠
	public void setCoursol(int groupNo)
	{
		// Applies the same highlight rule across every groupBtnImg entry, including hidden
		// buttons.
		for (int i = 0; i < groupBtnImg.Length; ++i)
		{
			if (groupNo == i + 1)
			{
				groupBtnImg[i].color = new Color(250F / 255F, 189F / 255F, 30F / 255F, 1F);
			}
			else
			{
				groupBtnImg[i].color = Color.white;
			}
		}
	}
}
