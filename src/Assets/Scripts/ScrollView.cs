/*
 * Drives a team roster screen that sorts Main._team.Players by a chosen key and direction, then
 * fills up to 27 paired name and status panels whose scroll views are kept in step. The sort
 * choice lives in fields while its panel is open and is written to PlayerPrefs only on confirm;
 * closing reloads the saved values. Other panels set players' Group one at a time or in bulk by a
 * filter, set a player's Practice through a callback from a status panel, and set the team Policy,
 * which alone is saved at once with SaveData. Row indexes follow the current sorted order of the
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class ScrollView : MonoBehaviour {

	public GameObject policyPnl;
	public Image[] policyBtn;
	public MemberPnl memberPrefab;
	public MemberStatusPnl memberStatusPrefab;

	//上メニュー
	public GameObject speedTxt;
	public GameObject controlTxt;
	public GameObject breakingTxt;
	public GameObject statusContents;
	public GameObject statusBar;
	public Text groupBtnText;
	public Text pticherBtnText;
	public GameObject pitcherViewBtn;
	public GameObject bulkChangeGroupBtn;

	//一括変更用
	public GameObject bulkChangeGroupPnl;
	public Text bulkChangeTxt;
	public Image[] bulkTypeBtn;
	public Image[] bulkNoBtn;

	//強化変更用
	public GameObject changePracticePnl;
	public Image[] practiceBtn;

	//ソート用
	public Text sortText;
	public GameObject sortPnl;
	public Image[] sortFlgBtn;
	public Image[] sortTypeBtn;
	/// <summary>
	/// Both setTeam and closeSort overwrite these from PlayerPrefs (default 0), so the initial 1
	/// only holds before either runs.
	/// </summary>
	int sortType = 1;
	int sortFlg = 0;

	public MemberPnl[] memberPnl;
	public MemberStatusPnl[] memberStatusPnl;

	public ScrollRect nameSR;
	public ScrollRect statusSR;
	public ScrollRect statusBarSR;

	private bool pitcherFlg;
	private int groupNo=1;
	private bool groupViewMood;


	//一括変更用
	private int bulkType;
	//強化振り分け用
	private SelectedPractice _selectedPractice;
	public Text changeTitle;


	/// <summary>
	/// Only changes the pending choice and its highlight; nothing is sorted or saved until
	/// changeSort. 0 is labelled ascending and 1 descending.
	/// </summary>
	public void tap_sortFlg(int asc){
		sortFlg = asc;

		sortTypeColor ();
	}

	public void tap_SortType(int type){
		sortType = type;

		sortTypeColor ();
	}

	/// <summary>
	/// Saving must come before closeSort, because closeSort reloads the sort fields from
	/// PlayerPrefs and would otherwise revert to the previous choice.
	/// </summary>
	public void changeSort(){

		sortText.text = GetString.getString ("ソート", sortType) + "<size=40>" + (sortFlg == 0 ? "(昇順)" : "(降順)") + "</size>";

		PlayerPrefs.SetInt ("sortType", sortType);
		PlayerPrefs.SetInt ("sortFlg", sortFlg);
		PlayerPrefs.Save ();

		sortMember ();

		setMember ();
		closeSort ();
	}

	public void tap_SortBtn(){
		sortPnl.SetActive (true);
		sortTypeColor ();
	}

	/// <summary>
	/// Drops an unconfirmed choice by restoring the saved one.
	/// </summary>
	public void closeSort(){
		sortType = PlayerPrefs.GetInt ("sortType", 0);
		sortFlg = PlayerPrefs.GetInt ("sortFlg", 0);
		sortPnl.SetActive (false);
	}

	/// <summary>
	/// Expects at least two entries in sortFlgBtn; a sortTypeBtn index matches a sortType value.
	/// </summary>
	void sortTypeColor(){
		sortFlgBtn [0].color = sortFlg == 0 ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		sortFlgBtn [1].color = sortFlg == 1 ? new Color (0.98f, 0.74f, 0.12f) : Color.white;


		for (int a = 0; a < sortTypeBtn.Length; a++) {
			sortTypeBtn [a].color = (a == sortType) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		}
	}



	/// <summary>
	/// Loads the saved sort, updates the label, then sorts and fills the panels.
	/// </summary>
	public void setTeam(){

		sortFlg = PlayerPrefs.GetInt ("sortFlg", 0);
		sortType = PlayerPrefs.GetInt ("sortType", 0);
		sortText.text = GetString.getString ("ソート", sortType) + "<size=40>" + (sortFlg == 0 ? "(昇順)" : "(降順)") + "</size>";

		sortMember ();
		setMember ();
	}

	/// <summary>
	/// Each comparer subtracts keys, so a positive result puts a after b. For Year and Utility,
	/// flag 0 puts larger values first: Years 2020 and 2022 give b.Year - a.Year = 2, so the 2022
	/// player leads. A sortType outside 0–8 leaves the list order unchanged.
	/// </summary>
	void sortMember(){
		if (sortType == 0) {

			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? a.Sequence - b.Sequence: b.Sequence - a.Sequence;
			});


		} else if (sortType == 1) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? b.Year - a.Year: a.Year - b.Year;
			});


		} else if (sortType == 2) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? b.Utility - a.Utility: a.Utility - b.Utility;
			});

	} else if (sortType == 3) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? a.Group - b.Group: b.Group - a.Group;
			});

		} else if (sortType == 4) {
			
			// Casting before subtracting means values differing by less than 1, such as 50.2 and
			// 50.9, compare as equal.
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? (int)a.MaxLife - (int)b.MaxLife: (int)b.MaxLife - (int)a.MaxLife;
			});

		} else if (sortType == 5) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? a.Personality - b.Personality: b.Personality - a.Personality;
			});

		} else if (sortType == 6) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? (int)a.Speed - (int)b.Speed: (int)b.Speed - (int)a.Speed;
			});

		} else if (sortType == 7) {
			
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? (int)a.Contact - (int)b.Contact: (int)b.Contact - (int)a.Contact;
			});

		} else if (sortType == 8) {
			
			// The score is computed again on every comparison, twice each time.
			Main._team.Players.Sort ((Player a, Player b) => {
				return  sortFlg == 0 ? TeamData.calcDraftPlayerScore(a) - TeamData.calcDraftPlayerScore(b): TeamData.calcDraftPlayerScore(b) - TeamData.calcDraftPlayerScore(a);
			});

		}
	}

	/// <summary>
	/// Fills exactly 27 slots, so both panel arrays need at least 27 entries; players past 27 are
	/// not shown and unused slots are hidden.
	/// </summary>
	void setMember(){

		for (int a = 0; a < 27; a++) {
			if (a < Main._team.Players.Count) {
				memberPnl [a].gameObject.SetActive (true);
				memberStatusPnl [a].gameObject.SetActive (true);
				Player player = Main._team.Players [a];
				// Writes name and Practice for Sequence 1 and 24 to the console.
				if (player.Sequence == 1) {
					print (player.Name + ":" + player.Practice);
				}
				if (player.Sequence == 24) {
					print (player.Name + ":" + player.Practice);
				}
				// Sequence 1–9 shows the number, 10–18 and 19 and above show two vertical text
				// labels. The average is 0 with no at-bats; 7 hits in 20 gives 0.35. seletedGroup
				// and changePractice are handed over as callbacks.
				memberPnl [a].setMemberInformation (player.Sequence <= 9 ? player.Sequence.ToString () : (player.Sequence <= 18 ? "ベ\nン\nチ" : "控\nえ"),
					player.Name.ToString (),
					GetString.getString ("守備略", player.Posistion),
					player.Personality,
					(Main._year.Value - player.Year).ToString () + "年",
					GetString.getString ("投", player.Hand) + "<size=28>投</size>" + GetString.getString ("打", player.Bat) + "<size=28>打</size>",
					player.Life,
					player.MaxLife,
					player.State,
					player.BatsCount == 0 ? 0 : (float)player.HitsCount / (float)player.BatsCount,
					player.HomerunCount, a, player.Group, player, seletedGroup);
				
				memberStatusPnl [a].setMemberStatusInformation (player, a, changePractice);
			} else {
				memberPnl [a].gameObject.SetActive (false);
				memberStatusPnl [a].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Follows the name list's vertical scroll and the status view's horizontal scroll;
	/// onScrollStatusView does the reverse for the status view.
	/// </summary>
	public void slideScroll(){
		statusSR.verticalNormalizedPosition = nameSR.verticalNormalizedPosition;
		statusBarSR.horizontalNormalizedPosition = statusSR.horizontalNormalizedPosition;
	}

	public void onScrollStatusView(){
		
		nameSR.verticalNormalizedPosition = statusSR.verticalNormalizedPosition;
		statusBarSR.horizontalNormalizedPosition = statusSR.horizontalNormalizedPosition;
	}

	/// <summary>
	/// The label is set from the old flag before it flips, so it names the mode the next tap
	/// switches to. When the pitcher columns are hidden, content scrolled left of -420 is pulled
	/// back to -420.5.
	/// </summary>
	public void changePitcherStatus(){
		pticherBtnText.text = pitcherFlg ? "投手能力" : "野手能力" ;

		pitcherFlg = !pitcherFlg;
		speedTxt.SetActive (pitcherFlg);
		controlTxt.SetActive (pitcherFlg);
		breakingTxt.SetActive (pitcherFlg);

		foreach (MemberStatusPnl memberStatus in memberStatusPnl) {
			memberStatus.showPitcherStatus (pitcherFlg);
		}
		if (!pitcherFlg) {
			if (statusContents.transform.localPosition.x < -420) {
				statusContents.transform.localPosition = new Vector3 (-420.5f, statusContents.transform.localPosition.y, statusContents.transform.localPosition.z);
			}
		}
	}

	/// <summary>
	/// Group mode hides the status bar and the status scroll view and shows the bulk button in
	/// place of the pitcher toggle.
	/// </summary>
	public void changeView(){
		groupViewMood = !groupViewMood;

		pitcherViewBtn.SetActive (!groupViewMood);
		bulkChangeGroupBtn.SetActive (groupViewMood);
		groupBtnText.text = groupViewMood ? "ステータス" : "グループ変更";
		
		statusBar.SetActive (!groupViewMood);
		statusContents.transform.parent.gameObject.SetActive (!groupViewMood);

	}

	/// <summary>
	/// A player must match on both Id and Name; only the first match is changed. The change is held
	/// in memory only.
	/// </summary>
	public void seletedGroup(SelectedGroup selectedGroup){
		memberPnl [selectedGroup.memberIndex].setCoursol (selectedGroup.groupNo);
		foreach (Player player in Main._team.Players) {
			if (player.Id == selectedGroup.player.Id && player.Name == selectedGroup.player.Name) {
				player.Group = selectedGroup.groupNo;
				break;
			}
		}
	}

	/// <summary>
	/// Opens with filter 4 and group 1; the third group button shows only when _sectionMax is at
	/// least 3.
	/// </summary>
	public void bulkChangeGroup(){

		bulkChangeGroupPnl.SetActive (true);
		changeGroupType (4);
		changeGroupNo (1);

		if (Main._sectionMax.Value >= 3) {
			bulkNoBtn [2].gameObject.SetActive (true);
		} else {
			bulkNoBtn [2].gameObject.SetActive (false);
		}

	}

	public void changeGroupType(int type){
		bulkType = type;

		for (int a = 0; a < bulkTypeBtn.Length; a++) {
			bulkTypeBtn [a].color = (a == type) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		}
		changeBulkText ();
	}

	/// <summary>
	/// no is 1-based, so group 1 highlights bulkNoBtn[0].
	/// </summary>
	public void changeGroupNo(int no){
		groupNo = no;

		for (int a = 0; a < bulkNoBtn.Length; a++) {
			bulkNoBtn [a].color = (a == no - 1) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		}
		changeBulkText ();
	}

	public void changeBulkText(){
		bulkChangeTxt.text = "『<color=red>" + GetString.getString ("一括変更", bulkType) + "</color>』を『<color=red>グループ" + groupNo.ToString () + "</color>』に一括変更する";
	}


	/// <summary>
	/// Type 0 takes everyone, 1–3 match years since Year, 4–6 test digits 4, 2 and 1 of Utility,
	/// and 7–9 match Sequence 1–9, 10–18 and 19 or more. Any other type matches no one.
	/// </summary>
	bool checkBulkMenber(Player p){

		if (bulkType == 0) {
			return true;
		} else if (bulkType == 1) {
			return (Main._year.Value - p.Year) == 1 ? true : false;
		} else if (bulkType == 2) {
			return (Main._year.Value - p.Year) == 2 ? true : false;
		} else if (bulkType == 3) {
			return (Main._year.Value - p.Year) == 3 ? true : false;
		} else if (bulkType == 4) {
			return TeamData.getIntDigit (p.Utility, 4)== 1? true : false;
		} else if (bulkType == 5) {
			return TeamData.getIntDigit (p.Utility, 2) > 0 ? true : false;
		} else if (bulkType == 6) {
			return TeamData.getIntDigit (p.Utility, 1) > 0 ? true : false;
		} else if (bulkType == 7) {
			return (1 <= p.Sequence && p.Sequence <= 9) ? true : false;
		} else if (bulkType == 8) {
			return (10 <= p.Sequence && p.Sequence <= 18) ? true : false;
		} else if (bulkType == 9) {
			return (19 <= p.Sequence) ? true : false;
		}



		return false;
	}


	/// <summary>
	/// Uses the same first 27 players as setMember, so index a points to the same panel row.
	/// </summary>
	public void exeBulkChange(){

		for(int a=0;a<Main._team.Players.Count&&a<27;a++){

			if (checkBulkMenber (Main._team.Players [a])) {
				memberPnl [a].setCoursol (groupNo);
				Main._team.Players [a].Group = groupNo;
			}
		}
		closeBulkChangeGroup ();
	}

	public void closeBulkChangeGroup(){
		bulkChangeGroupPnl.SetActive (false);
	}



	/// <summary>
	/// Must run before selectedPractice, which reads the stored selection; the current Practice is
	/// highlighted.
	/// </summary>
	public void changePractice(SelectedPractice selectedPractice){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_maoudamashii_se_switch01", 0f);
		_selectedPractice = selectedPractice;

		changePracticePnl.SetActive (true);

		changeTitle.text = selectedPractice.player.Name + "の強化ステータスの変更";
		changeBtnColor (_selectedPractice.player.Practice);

	}

	/// <summary>
	/// The player is found by Id, while the panel is updated through the stored row index.
	/// </summary>
	public void selectedPractice(int index){
		TeamData.selectPlayerWithID (Main._team.Players, _selectedPractice.player.Id).Practice = index;
		changeBtnColor (index);
		memberStatusPnl [_selectedPractice.memberIndex].changePractice (index);
		print (Main._team.Players [_selectedPractice.memberIndex].Name + ";" + Main._team.Players [_selectedPractice.memberIndex].Practice.ToString());
		changePracticePnl.SetActive (false);
	}

	void changeBtnColor(int index){
		for (int a = 0; a < practiceBtn.Length; a++) {
			practiceBtn [a].color = (index == a) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		}
	}

	/// <summary>
	/// Expects five policy buttons, one per Policy value 0–4.
	/// </summary>
	public void tap_PolicyBtn(){
		policyPnl.SetActive (true);

		for (int a = 0; a < 5; a++) {
			policyBtn [a].color = (Main._team.Policy == a) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		}
	}

	/// <summary>
	/// Unlike group and practice edits, the whole team is saved right away.
	/// </summary>
	public void setPolicy(int policyType){
		Main._team.Policy = policyType;

		policyBtn [0].color = (policyType == 0) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		policyBtn [1].color = (policyType == 1) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		policyBtn [2].color = (policyType == 2) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		policyBtn [3].color = (policyType == 3) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;
		policyBtn [4].color = (policyType == 4) ? new Color (0.98f, 0.74f, 0.12f) : Color.white;

		SaveData.SetClass<Team> ("team", Main._team);
		SaveData.Save ();

	}

	public void closePolicyBtn(){
		policyPnl.SetActive (false);
	}
}
