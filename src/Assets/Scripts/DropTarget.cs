/*
 * Accepts DragObject drops into slots that share the dragged element's tag and dims a slot while a
 * valid drag hovers over it. On drop, the dragged element either moves into an empty slot or swaps
 * places with the occupant, and Order.changeOrder or Order.changePosition is then called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropTarget : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {
	public Order order;
	public CanvasGroup canvasGroup;

	public GameObject Item {
		get {
			if (transform.childCount > 0) {
				return transform.GetChild (0).gameObject;
			}
			return null;
		}
	}

	private GameObject _Item;

	public void OnPointerEnter (PointerEventData pointerEventData) {
		// && binds tighter than ||, so the last clause rejects the drag only when the tag is not
		// "Position", both Order flags are set, and the parent is named SeqN with N of 9 or less,
		// e.g. "Seq3" but not "Seq10".
		if(pointerEventData.pointerDrag == null || pointerEventData.pointerDrag.tag != tag || name.Contains("none") || DragObject.dragObject == null || !Order._subBtnFlg || Order.retireMode || tag != "Position" && Order._inPlayFlg && Order._selectStartingFlg && int.Parse(transform.parent.name.Replace("Seq", string.Empty)) <= 9) {
			return;
		}
		canvasGroup.alpha = 0.5f;
		print("OnPointerEnter");
	}

	public void OnPointerExit (PointerEventData pointerEventData) {
		if(pointerEventData.pointerDrag == null || pointerEventData.pointerDrag.tag != tag || name.Contains("none") || !Order._subBtnFlg || Order.retireMode) {
			return;
		}
		canvasGroup.alpha = 1.0f;
		print("OnPointerExit");
	}

	public void OnDrop (PointerEventData pointerEventData) {
		if(pointerEventData.pointerDrag.tag != tag || name.Contains("none") || !Order._subBtnFlg || Order.retireMode || tag != "Position" && Order._inPlayFlg && Order._selectStartingFlg && int.Parse(transform.parent.name.Replace("Seq", string.Empty)) <= 9) {
			return;
		}

		_Item = Item;

		if(_Item == null) {
			DragObject.dragObject.transform.SetParent(transform.parent.transform);
		} else {
			if(DragObject.dragObject == null) {
				return;
			}

			canvasGroup.alpha = 1.0f;
			DragObject.dragObject.transform.SetParent(transform.parent.transform);
			// _Item's parent is this target itself, so the target moves to the dragged element's
			// former parent to complete the swap. DragObject.OnEndDrag then sees a parent that is
			// not the canvas and leaves it there.
			_Item.transform.parent.SetParent(DragObject.dragObject.parentTransform);

			if(tag == "Name") {
				order.changeOrder(DragObject.dragObject.gameObject, _Item.transform.parent.gameObject);
			} else {
				order.changePosition(DragObject.dragObject.name, _Item.transform.parent.name);
			}
		}
	}
}
