/*
 * After setCallback, a tap moves the item to Main.groundStatePos in 0.3 seconds, then passes
 * groundState to the callback and destroys the item; setCallback must come before any tap.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

//グラウンドに落ちているアイテム。タップでグラウンド状態を回復
public class ItemManager : MonoBehaviour {
	[SerializeField]
	private int groundState = 1;
	private UnityAction<int> _callBack;

	public void setCallback (UnityAction<int> callback) {
		_callBack = callback;
	}

	public void tap_Item () {
		transform.DOMove(Main.groundStatePos, 0.3f).OnComplete(() => {
			_callBack(groundState);
			Destroy(gameObject);
		});
	}
}
