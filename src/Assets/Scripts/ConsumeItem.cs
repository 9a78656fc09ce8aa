/*
 * Fills one item row and wires its button to pass the item back to the caller's callback. A row is
 * either a shop entry with a diamond or coin price, or an inventory entry with the owned count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConsumeItem : MonoBehaviour {
	public Text itemNameTxt;
	public Text itemValueTxt;
	public Text itemNumTxt;
	public Button btn;
	public GameObject diaImg, coinImg;
	private UnityAction<Item> _callBack;

	public ConsumeItem() {
	}

	public void setConsumeItem (Item item, UnityAction<Item> callback, bool shopFlg = false) {
		_callBack = callback;
		itemNameTxt.text = item.Name;

		if(shopFlg){
			// The row is priced in diamonds only when the coin price is zero and a diamond price
			// exists. Otherwise the coin price is shown, even when it is zero.
			if(item.Point == 0 && item.Dia > 0){
				diaImg.SetActive(true);
				coinImg.SetActive(false);
				itemValueTxt.text = item.Dia.ToString();

				itemNumTxt.gameObject.SetActive(true);
				if(item.Id == "110"){
					itemNumTxt.text = "10";
				} else {
					itemNumTxt.text = "1";
				}
			} else {
				diaImg.SetActive(false);
				coinImg.SetActive(true);
				itemValueTxt.text = item.Point.ToString();
			}
		} else {
			diaImg.SetActive(false);
			coinImg.SetActive(false);
			itemValueTxt.text = "×" + item.Num.ToString();
			itemNumTxt.gameObject.SetActive(false);
		}

		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener (() => {
			tap_Item (item);
		});
	}

	private void tap_Item (Item i) {
		_callBack.Invoke(i);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
