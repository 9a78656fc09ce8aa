/*
 * Lets a UI element be dragged over others and settle back into place. The static dragObject marks
 * the element in motion so DropTarget can move it. While nothing is dragged, every instance eases
 * back to its parent's origin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof(CanvasGroup))]
public class DragObject : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
	// ドラッグしているオブジェクトを格納する
	public static DragObject dragObject;

	// 親に戻すためのTransform
	[HideInInspector]
	public Transform parentTransform;

	// タップ時の相対位置
	private Vector3 tapRefPosition;

	// ドラッグオン・オフ管理
	public CanvasGroup canvasGroup;
	// Canvasを取得するためのTransform
	private Transform canvasTransform;

	void Awake () {
		// Canvasの取得
		canvasTransform = transform.root.transform;
		parentTransform = transform.parent;
	}

	public void OnBeginDrag (PointerEventData eventData) {
		if(name.Contains ("none") || !Order._subBtnFlg || Order.retireMode) {
			return;
		}

		// Stores the offset from the pointer to the object so the element keeps its grab point
		// instead of snapping its centre to the cursor.
		tapRefPosition = (Vector3)((Vector2)this.transform.position - eventData.position);
		dragObject = this;
		parentTransform = transform.parent;
		// ドラッグ中は親をCanvasにして、ドラッグ中の表示を最前面にする
		transform.SetParent (canvasTransform);
		// Raycastを無視するようにする
		canvasGroup.blocksRaycasts = false;
	}

	public void OnDrag (PointerEventData eventData) {
		if(name.Contains ("none") || !Order._subBtnFlg || Order.retireMode) {
			return;
		}
		transform.position = Input.mousePosition + tapRefPosition;
	}

	public void OnEndDrag (PointerEventData eventData) {
		if(name == "none" || !Order._subBtnFlg || Order.retireMode) {
			return;
		}
		// transformが変わってなかったら親のtransformに戻す
		// もし別のTransformに変わっていたら他の処理でドロップ先を設定する
		if (transform.parent == canvasTransform) {
			transform.SetParent (parentTransform);
		}

		dragObject = null;
		canvasGroup.blocksRaycasts = true;
	}

	public void FixedUpdate(){
		if (dragObject == null && transform.localPosition != Vector3.zero) {
			// Halves the local offset each fixed step, for example 100, then 50, then 25, which
			// gives an ease-out slide back after a release or drop.
			transform.localPosition -= transform.localPosition / 2f;
		}
	}
}
