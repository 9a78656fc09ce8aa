/*
 * One row shows the name, the life as whole numbers such as 45/80, and a button that reports the
 * player and the row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//施設：アイテムを使う選手の行
public class ItemPlayer : MonoBehaviour {
	public Text nameTxt;
	public Text lifeTxt;
	public Button btn;

	public void setItemPlayer (int index, Player p, UnityAction<Player, int> callback) {
		nameTxt.text = p.Name;
		lifeTxt.text = (int)p.Life + "/" + (int)p.MaxLife;
		// The old listeners are removed first, so a reused row reports only its latest player.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener (() => {
			callback(p, index);
		});
	}
}
