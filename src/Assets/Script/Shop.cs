/*
 * Runs the in-game shop screen: tab switching, coin and diamond balances, bundle sets, facility
 * purchases and repairs, and consumable items, all read from and written to the shared Main state.
 * Tap handlers check the price and open a confirmation dialog that holds a buy callback. The
 * handler stores which facility slot (_type) or item (_selectedItem) was chosen, so the later
 * callback can act on it. Each buy callback changes Main's balances and item counts, then saves
 * them locally through saveItemData. Some also upload them with startUpdateTeam, and most then
 * tween the coin label or refresh the facility labels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class Shop : MonoBehaviour {

	/// <summary>
	/// Shown by Start when the compensation value is above zero; tapping it uploads the team
	/// through tap_compensation.
	/// </summary>
	public GameObject	compensationBtn;

	/// <summary>
	/// Index n is shown by Start while the purchase count IapNNum for product n+1 is zero, so
	/// Iap1Num maps to element 0 and Iap5Num to element 4.
	/// </summary>
	public GameObject[]		firstBonus;
	public GameObject		firstBonusPnl;
	public GameObject		bonusGetTxt;
	public Text			coinTxt,diaTxt;
	public Text			campaignTxt;
	public GameObject		campaignBtn;
	public GameObject		begginerPnl;
	public Image			begginerSetBtn;
	public Image			developSetBtn;
	public Image			managerSetBtn;
	public GameObject		DiaPnl;
	public GameObject		DiaDummyBtn;
	public EntryProTeam		entryProTeam;
	public GameObject		homeBtn,closeBtn;
	public Image[]			shopTypeBtn;
	public GameObject[]		shopTypePnl;
	public GameObject		diaBackgroundImg;
	public GameObject		packBackgroundImg;
	public ConsumeItem		itemPref;
	public Transform		contents;
	public GameObject		comfirmPnl;
	public ComfirmWindow	comfirmWindow;
	public Text				sand1CoinTxt,sand2CoinTxt,sand3CoinTxt;
	public Text				indoor1CoinTxt,indoor2CoinTxt,indoor3CoinTxt;
	public static class ConsumableType {
		public const int NonConsumable	= 0;
		public const int Consumable		= 1;
	}
	/// <summary>
	/// Backing value for Coin: it follows the coin label through a tween, so it can lag behind
	/// Main._coin.Value while the tween runs.
	/// </summary>
	private int				coin;
	public Text[]			indoorNameTxt;
	public GameObject[]		indoorCoinImg;
	/// <summary>
	/// Facility slot (0 to 2) stored by tap_GroundLevel or tap_IndoorrLevel and read later by
	/// buyGroundSand, buyIndoor or fixIndoor once the dialog is confirmed.
	/// </summary>
	private int				_type;

	/// <summary>
	/// Item tapped in the consumable list, kept so that buyConsumeItem and buyConsumeDiaItem know
	/// which Id to charge for.
	/// </summary>
	private Item			_selectedItem;
	private string updateURL = "https://game-server.example/koshien/updateTeam.php";

	void Start() {
		// The compensation check runs first and hides the campaign button, but the Firstbonus
		// check below runs after it and can show that button again whenever Firstbonus is 0 or 1.
		if( Main._compensation.Value > 0 ) {
			compensationBtn.SetActive (true);
			campaignBtn.SetActive (false);
		}
		if( Main._itemData.Firstbonus < 2 ) {
			campaignBtn.SetActive (true);
		}
		if( Main._itemData.Iap1Num == 0 ) {
			firstBonus[0].SetActive (true);
		}
		if( Main._itemData.Iap2Num == 0 ) {
			firstBonus[1].SetActive (true);
		}
		if( Main._itemData.Iap3Num == 0 ) {
			firstBonus[2].SetActive (true);
		}
		if( Main._itemData.Iap4Num == 0 ) {
			firstBonus[3].SetActive (true);
		}
		if( Main._itemData.Iap5Num == 0 ) {
			firstBonus[4].SetActive (true);
		}
		setBtnChange ();
		// The pulsing scale tween (0.5 s, endless yoyo) runs only when the campaign button ended
		// up active. At Firstbonus 1 the label changes to its claim text.
		if( campaignBtn.activeSelf ) {
			campaignTxt.gameObject.transform.DOScale (0.53f, 0.5f).SetLoops (-1, LoopType.Yoyo);
			if( Main._itemData.Firstbonus == 1 ) {
				campaignTxt.text = "ボーナスを\n受け取る";
			}
		}
		// A zero-length tween moves Coin to the saved balance, which also sets the coin label
		// through the Coin setter.
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 0.0f);
	}
	/// <summary>
	/// Greys out (0.88 RGB) each set button whose daily flag is at least 1, and turns it white
	/// otherwise. Call it again after any flag changes.
	/// </summary>
	private void setBtnChange() {
		if (Main._itemData.BeginnerSet >= 1) {
			begginerSetBtn.color = new Color(0.88f, 0.88f, 0.88f);
		}else{
			begginerSetBtn.color = Color.white;
		}
		if (Main._itemData.DevelopSet >= 1) {
			developSetBtn.color = new Color(0.88f, 0.88f, 0.88f);
		}else{
			developSetBtn.color = Color.white;
		}
		if (Main._itemData.ManagerSet >= 1) {
			managerSetBtn.color = new Color(0.88f, 0.88f, 0.88f);
		} else {
			managerSetBtn.color = Color.white;
		}

	}

	public void changeBonusGet() {
		campaignTxt.text = "ボーナスを\n受け取る";
	}
	/// <summary>
	/// Uploads the current team, items and compensation value through updTeamData. The call is
	/// skipped when TeamID fails the check.
	/// </summary>
	public void tap_compensation() {
		if( Main._team.TeamID != "" ) {
			startUpdateTeam ();
		}
	}

	/// <summary>
	/// Firstbonus works as a three-step state. At 0 the bonus panel opens without the received
	/// text. At 1 it grants Item[11] +1, Item[10] +3 and Item[12] +1, then moves to 2 and hides the
	/// campaign button. At 2 or above nothing happens, so the grant can't repeat.
	/// </summary>
	public void get_firstBonus(){
		if( Main._itemData.Firstbonus == 0 ) {
			bonusGetTxt.SetActive (false);
			firstBonusPnl.SetActive (true);

		} else if( Main._itemData.Firstbonus == 1 ) {
			bonusGetTxt.SetActive (true);
			firstBonusPnl.SetActive (true);
			Main._itemData.Item [11].Num++;
			Main._itemData.Item [10].Num += 3;
			Main._itemData.Item [12].Num++;
			Main._itemData.Firstbonus = 2;
			campaignBtn.SetActive (false);
		}
	}

	public void closeFirstBonus(){
		firstBonusPnl.SetActive(false);

	}

	/// <summary>
	/// Overload without arguments, used as a dialog callback, for example by tap_ConsumeItem when
	/// diamonds run short. It opens tab 2, the same panel that openDia shows.
	/// </summary>
	public void openShop(){
		openShop (2);
	}

	/// <summary>
	/// Highlights the chosen tab in orange and shows only its panel, so shopType must be 0, 1 or 2
	/// to select anything. Tab 0 also refreshes the three ground prices and the three indoor
	/// facility states, then rebuilds the consumable list.
	/// </summary>
	public void openShop(int shopType){

		homeBtn.SetActive (true);
		closeBtn.SetActive (false);

		shopTypeBtn [0].color = (shopType == 0) ? new Color(0.98f, 0.74f, 0.12f, 1.0f) : Color.white;
		shopTypeBtn [1].color = (shopType == 1) ? new Color(0.98f, 0.74f, 0.12f, 1.0f) : Color.white;
		shopTypeBtn [2].color = (shopType == 2) ? new Color(0.98f, 0.74f, 0.12f, 1.0f) : Color.white;

		shopTypePnl [0].SetActive ((shopType == 0) ? true : false);
		shopTypePnl [1].SetActive ((shopType == 1) ? true : false);
		shopTypePnl [2].SetActive ((shopType == 2) ? true : false);
		if( shopType == 0 ) {
			for (int i = 0; i < 3; i++) {
				setGroundItemNum (i);
				setIndoorItemState (i);
			}
		setItemList ();
		}
		// The beginner panel is shown once the beginner set has been bought, and hidden otherwise.
		if (Main._itemData.BeginnerSet > 0 ) {
			begginerPnl.SetActive (true);
		} else {
			begginerPnl.SetActive (false);
		}
	}

	/// <summary>
	/// Diamond-only view: hides every tab button, shows only panel 2 and the diamond panels, and
	/// swaps the home button for the close button. tap_closeBtn undoes this.
	/// </summary>
	public void openDia(){
		shopTypeBtn [0].gameObject.SetActive (false);
		shopTypeBtn [1].gameObject.SetActive (false);
		shopTypeBtn [2].gameObject.SetActive (false);

		shopTypePnl [0].gameObject.SetActive (false);
		shopTypePnl [1].gameObject.SetActive (false);
		shopTypePnl [2].gameObject.SetActive (true);
		homeBtn.SetActive (false);
		closeBtn.SetActive (true);
		DiaPnl.SetActive (true);
		DiaDummyBtn.SetActive (true);
	}
	/// <summary>
	/// Restores the tab buttons and deactivates the whole shop object, then has entryProTeam
	/// refresh its diamond text so that it reflects purchases made here. homeBtn and closeBtn are
	/// reset on the next openShop.
	/// </summary>
	public void tap_closeBtn(){
		shopTypeBtn [0].gameObject.SetActive (true);
		shopTypeBtn [1].gameObject.SetActive (true);
		shopTypeBtn [2].gameObject.SetActive (true);
		gameObject.SetActive (false);
		DiaPnl.SetActive (false);
		DiaDummyBtn.SetActive (false);
		entryProTeam.setDiaText ();
	}
	/// <summary>
	/// Copies the live coin balance into _itemData before writing it, so the saved record can't
	/// hold an older coin count than Main._coin.
	/// </summary>
	public void saveItemData(){
		Main._itemData.Coin = (int)Main._coin.Value;
		//ローカルに保存
		SaveData.SetClass("point",Main._itemData);
		SaveData.Save();
	}
	public void startUpdateTeam(){

        StartCoroutine (updTeamData ());
    }

	/// <summary>
	/// Does nothing in test mode. Otherwise it serializes the team, item data and, only when there
	/// is more than one pro player, the pro team; when there isn't, proTeam is sent as an empty
	/// string. It posts all of this with the diamond, rank, compensation and used-diamond counts,
	/// and the response is only logged.
	/// </summary>
	IEnumerator updTeamData(){
		if (Main.testMode) {
			yield break;
		}
		var teamData = TeamData.data2Json<Team> (Main._team);
		var itemData = TeamData.data2Json<Point> (Main._itemData);
		//------pro-----
		var proTeamData = "";
		if (Main._proTeam != null && Main._proTeam.ProPlayers.Count > 1) {
			proTeamData = TeamData.data2Json<ProTeam> (Main._proTeam);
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

		if ( www.error != null ) {
			Debug.Log ("upd Error!");
		} else {
			Debug.Log ("upd Success");
		}
	}

	/// <summary>
	/// Every write updates coinTxt, which lets DOTween.To animate the label by setting this
	/// property frame by frame.
	/// </summary>
	public int Coin{
		get{
			return coin;
		}
		set{
			coin = value;
			coinTxt.text = coin.ToString ();
		}
	}

	/// <summary>
	/// Trades 100 diamonds for 1500 coins, and adds the 100 to UseDia, the running total of
	/// diamonds spent, which updTeamData uploads. The label counts up over 1 s.
	/// </summary>
	public void buyPoint(){
		
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");

		Main._dia.Value -= 100;
		Main._itemData.UseDia += 100;
		Main._coin.Value += 1500;
		Main._itemData.Dia = (int)Main._dia.Value;
		Main._itemData.Coin = (int)Main._coin.Value;
		diaTxt.text = Main._itemData.Dia.ToString ();
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);

		saveItemData ();
	}

	/// <summary>
	/// Adds num diamonds, cast to uint, and mirrors the total into _itemData and the label before
	/// uploading.
	/// </summary>
	public void buyDia(int num){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
		Main._dia.Value += (uint)num;
		Main._itemData.Dia = (int)Main._dia.Value;
		diaTxt.text = Main._itemData.Dia.ToString ();
		//サーバーのもアップ
		if( Main._team.TeamID != "" ) {
			startUpdateTeam ();
		}
	}

	public void faildIAP(){
		comfirmPnl.SetActive (true);
		comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "何らかの原因で課金が完了しませんでした。", "", "とじる");
	}

	/// <summary>
	/// The beginner set gives 100 diamonds, 500 coins and 20 uses of Facility[1]. A negative Num is
	/// replaced by 20 rather than added to, so -1 becomes 20 and not 19, while 5 becomes 25.
	/// </summary>
	public void buySet1(){
		
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
		Main._dia.Value += 100;
		Main._itemData.Dia = (int)Main._dia.Value;
		diaTxt.text = Main._itemData.Dia.ToString ();

		Main._coin.Value += 500;
		Main._itemData.Coin = (int)Main._coin.Value;
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);
		if( Main._itemData.Facility[1].Num < 0) {
			Main._itemData.Facility [1].Num = 20;
		} else {
			Main._itemData.Facility [1].Num += 20;
		}
		Main._itemData.BeginnerSet = 1;
		begginerPnl.SetActive (true);
		// Refreshes indoor slot 0 so that its label reflects the new Facility[1] count right away.
		setIndoorItemState (0);
		Main._itemData.BeginnerSet = 1;

		setBtnChange ();
		//サーバーのもアップ
		if (Main._team.TeamID != "") {
			startUpdateTeam ();
		}
		saveItemData();
	}
	/// <summary>
	/// Shows the already-bought message first, then the not-enough-diamonds message below 300, and
	/// only then a confirmation that calls buySet2.
	/// </summary>
	public void tap_Set2(){
		
		comfirmPnl.SetActive (true);
		if (Main._itemData.DevelopSet >= 1) {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "本日はすでに購入済みです。", "", "とじる");

		} else if( Main._dia.Value < 300 ) {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ダイヤが不足しています。", "", "とじる");

		} else {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "育成セットを購入しますか？", "やめる", "購入する", null, buySet2);
		}
	}
	/// <summary>
	/// Grants the develop set contents and charges 300 diamonds, counting them in UseDia, then sets
	/// the daily flag that tap_Set2 checks.
	/// </summary>
	public void buySet2(){

		Main._itemData.Facility [7].Num++;
		Main._itemData.Item [4].Num+=2;
		Main._itemData.Item [3].Num+=5;
		Main._itemData.Item [10].Num+=10;
		Main._itemData.Item [2].Num+=5;

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
		Main._dia.Value -= 300;
		Main._itemData.UseDia += 300;
		Main._itemData.Dia = (int)Main._dia.Value;
		diaTxt.text = Main._itemData.Dia.ToString ();
		Main._itemData.DevelopSet = 1;
		setBtnChange ();
		//サーバーのもアップ
		if( Main._team.TeamID != "" ) {
			startUpdateTeam ();
		}
		saveItemData();
	}
	/// <summary>
	/// Same check order as tap_Set2, with a 600-diamond price, confirming into buySet3.
	/// </summary>
	public void tap_Set3(){
		
		comfirmPnl.SetActive (true);
		if (Main._itemData.ManagerSet >= 1) {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "本日はすでに購入済みです。", "", "とじる");

		} else if( Main._dia.Value < 600 ) {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "ダイヤが不足しています。", "", "とじる");

		} else {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "名監督セットを購入しますか？", "やめる", "購入する", null, buySet3);
		}
	}
	/// <summary>
	/// Grants the manager set contents and charges 600 diamonds, then sets the flag that tap_Set3
	/// checks.
	/// </summary>
	public void buySet3(){

		Main._itemData.Item [11].Num+=2;
		Main._itemData.Item [10].Num+=10;
		Main._itemData.Item [12].Num+=2;
		Main._itemData.Item [4].Num+=4;

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("kaifuku");
		Main._dia.Value -= 600;
		Main._itemData.UseDia += 600;
		Main._itemData.Dia = (int)Main._dia.Value;
		diaTxt.text = Main._itemData.Dia.ToString ();
		Main._itemData.ManagerSet = 1;
		setBtnChange ();
		//サーバーのもアップ
		if( Main._team.TeamID != "" ) {
			startUpdateTeam ();
		}
		saveItemData();
	}

	/// <summary>
	/// Maps slot 0 to Facility[6], slot 1 to Facility[0] and slot 2 to Facility[7], and shows each
	/// one's Point as its price. tap_GroundLevel and buyGroundSand use the same mapping.
	/// </summary>
	private void setGroundItemNum(int type){
		switch( type ) {
		case 0:
			int num = Main._itemData.Facility [6].Point;
			sand1CoinTxt.text = num.ToString ();
			break;
		case 1:
			num = Main._itemData.Facility [0].Point;
			sand2CoinTxt.text = num.ToString ();
			break;
		case 2:
			num = Main._itemData.Facility [7].Point;
			sand3CoinTxt.text = num.ToString ();
			break;
		default:
			break;
		}
	
	}
	/// <summary>
	/// Slot n shows Facility[n+1] in one of three states. Num &gt; 0 is shown as bought. Num == 0
	/// offers a repair at Point/10, for example Point 3000 shows 300 and Point 25 shows 2 because
	/// of integer division. Negative Num shows the full Point price. Slots 1 and 2 hide the coin
	/// icon and show the locked text unless the facility before them has Num &gt; 0.
	/// </summary>
	private void setIndoorItemState(int type){
		switch( type ) {
		case 0:
			Item item = Main._itemData.Facility [1];
			if (item.Num > 0) {
				indoorCoinImg [0].SetActive (false);
				indoorNameTxt [0].text = "Lv:1";
				indoor1CoinTxt.text = "購入済み";
			} else if (item.Num == 0) {
				indoorCoinImg [0].SetActive (true);
				indoorNameTxt [0].text = "Lv:1 修復";
				indoor1CoinTxt.text = (item.Point / 10).ToString ();
			} else {
				indoorCoinImg [0].SetActive (true);
				indoorNameTxt [0].text = "Lv:1";
				indoor1CoinTxt.text = (item.Point).ToString ();
			}
			break;
		case 1:
			if (Main._itemData.Facility [1].Num > 0) {
				item = Main._itemData.Facility [2];
				if (item.Num > 0) {
					indoorCoinImg [1].SetActive (false);
					indoorNameTxt [1].text = "Lv:2";
					indoor2CoinTxt.text = "購入済み";
				} else if (item.Num == 0) {
					indoorCoinImg [1].SetActive (true);
					indoorNameTxt [1].text = "Lv:2 修復";
					indoor2CoinTxt.text = (item.Point / 10).ToString ();
				} else {
					indoorCoinImg [1].SetActive (true);
					indoorNameTxt [1].text = "Lv:2";
					indoor2CoinTxt.text = item.Point.ToString ();
				}
			} else {
				indoorCoinImg [1].SetActive (false);
				indoorNameTxt [1].text = "Lv:2";
				indoor2CoinTxt.text = "未開放";
			}
			break;
		case 2:
			if (Main._itemData.Facility [2].Num > 0) {
				item = Main._itemData.Facility [3];
				if (item.Num > 0) {
					indoorCoinImg [2].SetActive (false);
					indoorNameTxt [2].text = "Lv:3";
					indoor3CoinTxt.text = "購入済み";
				} else if (item.Num == 0) {
					indoorCoinImg [2].SetActive (true);
					indoorNameTxt [2].text = "Lv:3 修復";
					indoor3CoinTxt.text = (item.Point / 10).ToString ();
				} else {
					indoorCoinImg [2].SetActive (true);
					indoorNameTxt [2].text = "Lv:3";
					indoor3CoinTxt.text = item.Point.ToString ();
				}
			} else {
				indoorCoinImg [2].SetActive (false);
				indoorNameTxt [2].text = "Lv:3";
				indoor3CoinTxt.text = "未開放";
			}
			break;
		default:
			break;
		}
	
	}

	/// <summary>
	/// Clears the old rows, then adds one row per item that has a coin or diamond price. Items
	/// where both Point and Dia are 0 are left out of the list.
	/// </summary>
	private void setItemList() {
		// Destroy takes effect at the end of the frame, so the old rows still exist while the new
		// ones are added this frame.
		foreach (Transform n in contents.transform) { //子オブジェクトの削除
			GameObject.Destroy (n.gameObject);
		}
		foreach( var item in Main._itemData.Item ) {
			
			if (item.Point == 0 && item.Dia == 0) {
				continue;
			}
			ConsumeItem 			_newObj = Instantiate(itemPref, contents);

			_newObj.setConsumeItem (item, tap_ConsumeItem, true);
		}

	}
	/// <summary>
	/// Stores the slot in _type so that buyGroundSand charges the same facility. A confirmation is
	/// offered only when coins cover the full Point; otherwise a message-only dialog opens.
	/// </summary>
	public void tap_GroundLevel(int type){
		_type = type;
		Item item = null;
		switch( type ) {
		case 0:
			item = Main._itemData.Facility [6];
			break;
		case 1:
			item = Main._itemData.Facility [0];
			break;
		case 2:
			item = Main._itemData.Facility [7];
			break;
		default:
			break;
		}
		comfirmPnl.SetActive (true);
		if( Main._coin.Value >= item.Point ) {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description + "\n必要P:" + item.Point.ToString () + "P", "やめる", "購入する", null, buyGroundSand);

		} else {
			comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");
		}

	}
	/// <summary>
	/// Each branch follows the Num states used by setIndoorItemState: Num above 0 is already owned,
	/// 0 can be repaired for Point/10, and a negative Num can be bought for the full Point.
	/// </summary>
	public void tap_IndoorrLevel(int type){
		_type = type;
		comfirmPnl.SetActive (true);
		switch( type ) {
		case 0:
			Item item = Main._itemData.Facility [1];
			if( item.Num > 0 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", item.Name + "はすでに購入済みです。", "", "とじる");


			} else if( item.Num == 0 ) {
				if( Main._coin.Value >= item.Point / 10 ) {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "室内練習場Lv:1を修復します。\n必要P:" + (item.Point / 10).ToString () + "P", "やめる", "修復する", null, fixIndoor);
				} else {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");
				}

			} else if( Main._coin.Value >= item.Point ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description + "\n必要P:" + item.Point.ToString () + "P", "やめる", "購入する", null, buyIndoor);

			} else {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");

			}
			break;
		case 1:
			// Slot 1 requires Facility[1].Num > 0 and TeamRank >= 3. When the gate fails, rank is
			// reported first, then a repair need at Num == 0, and otherwise a purchase need. For
			// example, rank 3 with Facility[1].Num = -1 gets the purchase message.
			if( Main._itemData.Facility [1].Num > 0 && Main._team.TeamRank >= 3 ) {
				item = Main._itemData.Facility [2];
				if( item.Num > 0 ) {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", item.Name + "はすでに購入済みです。", "", "とじる");

				} else if( item.Num == 0 ) {
					if( Main._coin.Value >= item.Point / 10 ) {
						comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "室内練習場Lv:2を修復します。\n必要P:" + (item.Point / 10).ToString () + "P", "やめる", "修復する", null, fixIndoor);
					} else {
						comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");
					}
				} else if( Main._coin.Value >= item.Point ) {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description + "\n必要P:" + item.Point.ToString () + "P", "やめる", "購入する", null, buyIndoor);

				} else {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");

				}
			} else if( Main._team.TeamRank <= 2 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "評判が強豪以上である必要があります。", "", "とじる");

			} else if( Main._itemData.Facility [1].Num == 0 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "先に" + Main._itemData.Facility [1].Name + "を修復する必要があります。", "", "とじる");

			} else {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "先に" + Main._itemData.Facility [1].Name + "を購入する必要があります。", "", "とじる");

			}
			break;
		case 2:
			// Slot 2 requires both earlier facilities to be held and TeamRank >= 4. Failures are
			// reported in this order: rank, Facility[1] repair, Facility[2] repair, then
			// Facility[2] purchase.
			if( Main._itemData.Facility [1].Num > 0 && Main._itemData.Facility [2].Num > 0 && Main._team.TeamRank >= 4 ) {
				item = Main._itemData.Facility [3];
				if( item.Num > 0 ) {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", item.Name + "はすでに購入済みです。", "", "とじる");

				} else if( item.Num == 0 ) {
					if( Main._coin.Value >= item.Point / 10 ) {
						comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "室内練習場Lv:3を修復します。\n必要P:" + (item.Point / 10).ToString () + "P", "やめる", "修復する", null, fixIndoor);
					} else {
						comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");
					}
				} else if( Main._coin.Value >= item.Point ) {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, item.Description + "\n必要P:" + item.Point.ToString () + "P", "やめる", "購入する", null, buyIndoor);

				} else {
					comfirmWindow.setConfirmInformation(comfirmPnl.transform, item.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");
				
				}
			} else if( Main._team.TeamRank <= 3 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "評判が名門以上である必要があります。", "", "とじる");

			} else if( Main._itemData.Facility [1].Num == 0 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "先に" + Main._itemData.Facility [1].Name + "を修復する必要があります。", "", "とじる");

			} else if( Main._itemData.Facility [2].Num == 0 ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "先に" + Main._itemData.Facility [2].Name + "を修復する必要があります。", "", "とじる");

			} else {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "先に" + Main._itemData.Facility [2].Name + "を購入する必要があります。", "", "とじる");

			}
			break;
		default:
			break;

		}

	}

	/// <summary>
	/// An item counts as coin-priced only when Point &gt; 0 and Dia == 0; everything else,
	/// including items with both prices, is treated as diamond-priced. When diamonds are short, the
	/// dialog offers openShop instead of buying.
	/// </summary>
	public void tap_ConsumeItem(Item item){
		
		comfirmPnl.SetActive (true);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
		_selectedItem = item;
		if( item.Point > 0 && item.Dia == 0 ) {
			if( (uint)Main._coin.Value >= _selectedItem.Point ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, _selectedItem.Name, item.Description + "\n必要P:" + item.Point.ToString () + "P", "やめる", "購入する", null, buyConsumeItem);

			} else {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, _selectedItem.Name, "Pが足りません。Pは動画広告をみたり試合で手に入るよ。", "", "とじる");

			}
		} else {
			
			if( (uint)Main._dia.Value >= _selectedItem.Dia ) {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, _selectedItem.Name, item.Description + "\n必要ダイヤ:" + item.Dia.ToString (), "やめる", "購入する", null, buyConsumeDiaItem);

			} else {
				comfirmWindow.setConfirmInformation(comfirmPnl.transform, _selectedItem.Name, "ダイヤが足りません。ダイヤを購入画面に移動しますか？", "やめる", "移動する", null, openShop);

			}

		}

	}

	/// <summary>
	/// Charges the coin price of the facility selected by _type and adds one to its count, using
	/// the same slot-to-facility mapping as setGroundItemNum.
	/// </summary>
	public void buyGroundSand(){

		switch( _type ) {
		case 0:
			Main._coin.Value -= (uint)Main._itemData.Facility [6].Point;
			Main._itemData.Facility [6].Num++;
			break;
		case 1:
			Main._coin.Value -= (uint)Main._itemData.Facility [0].Point;
			Main._itemData.Facility [0].Num++;
			break;
		case 2:
			Main._coin.Value -= (uint)Main._itemData.Facility [7].Point;
			Main._itemData.Facility [7].Num++;
			break;
		default:
			break;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("shop");
		Main._itemData.Coin = (int)Main._coin.Value;
		saveItemData();
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);
	}
	/// <summary>
	/// Buying sets the count outright, to 20, 40 or 80 for slots 0, 1 and 2, then refreshes all
	/// three indoor labels because slot locks depend on the earlier slots.
	/// </summary>
	public void buyIndoor(){
		switch( _type ) {
		case 0:
			Main._coin.Value -= (uint)Main._itemData.Facility [1].Point;
			Main._itemData.Facility [1].Num = 20;
			break;
		case 1:
			Main._coin.Value -= (uint)Main._itemData.Facility [2].Point;
			Main._itemData.Facility [2].Num = 40;
			break;
		case 2:
			Main._coin.Value -= (uint)Main._itemData.Facility [3].Point;
			Main._itemData.Facility [3].Num = 80;
			break;
		default:
			break;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("shop");
		Main._itemData.Coin = (int)Main._coin.Value;
		saveItemData();
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);

		for (int i = 0; i < 3; i++) {
			setIndoorItemState (i);
		}

	}
	/// <summary>
	/// A repair costs a tenth of Point and adds the slot's full count to the zero it had, so
	/// Facility[2] ends at 40. All three labels are refreshed because a repaired slot unlocks the
	/// next one.
	/// </summary>
	public void fixIndoor(){
		switch( _type ) {
		case 0:
			Main._coin.Value -= (uint)Main._itemData.Facility [1].Point / 10;
			Main._itemData.Facility [1].Num += 20;
			break;
		case 1:
			Main._coin.Value -= (uint)Main._itemData.Facility [2].Point / 10;
			Main._itemData.Facility [2].Num += 40;
			break;
		case 2:
			Main._coin.Value -= (uint)Main._itemData.Facility [3].Point / 10;
			Main._itemData.Facility [3].Num += 80;
			break;
		default:
			break;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("shop");
		Main._itemData.Coin = (int)Main._coin.Value;
		saveItemData();
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);
		for (int i = 0; i < 3; i++) {
			setIndoorItemState (i);
		}
	}
	/// <summary>
	/// Matches entries by Id rather than by reference, so every entry sharing _selectedItem's Id is
	/// charged once and gains one unit.
	/// </summary>
	public void buyConsumeItem(){
		

		foreach( Item item in Main._itemData.Item ) {
			if( item.Id == _selectedItem.Id ) {
				Main._coin.Value -= (uint)item.Point;
				item.Num++;
			}
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("shop");
		Main._itemData.Coin = (int)Main._coin.Value;
		saveItemData();
		DOTween.To (() => Coin, (c) => Coin = c, (int)Main._coin.Value, 1.0f);
	}
	/// <summary>
	/// Charges Dia for each entry matching the selected Id and adds it to UseDia. An entry whose Id
	/// is "110" gains 10 units per purchase; every other entry gains 1.
	/// </summary>
	public void buyConsumeDiaItem(){
		
		foreach( Item item in Main._itemData.Item ) {
			if( item.Id == _selectedItem.Id ) {
				Main._dia.Value -= (uint)item.Dia;
				Main._itemData.UseDia += item.Dia;
				if( item.Id == "110" ) {
					item.Num +=10;
				} else {
					item.Num++;	
				}
			}
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("shop");
		Main._itemData.Dia = (int)Main._dia.Value;
		saveItemData();
		diaTxt.text = Main._itemData.Dia.ToString ();
	}
}
