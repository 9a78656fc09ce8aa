/*
 * Gives a UI object a press effect. Start attaches an EventTrigger whose pointer-down and
 * pointer-up entries call down_Btn and up_Btn, which tween the scale with DOTween.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DragButtonAnimation : MonoBehaviour
{
	public DragButtonAnimation ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		EventTrigger tr = gameObject.AddComponent <EventTrigger> ();
		tr.triggers = new System.Collections.Generic.List<EventTrigger.Entry> ();

		//PointerDown
		EventTrigger.Entry pointerDown = new EventTrigger.Entry ();
		pointerDown.eventID = EventTriggerType.PointerDown;
		pointerDown.callback.AddListener (x => down_Btn ());
		tr.triggers.Add (pointerDown);

		//PointerUp
		EventTrigger.Entry pointerUp = new EventTrigger.Entry ();
		pointerUp.eventID = EventTriggerType.PointerUp;
		pointerUp.callback.AddListener (x => up_Btn ());
		tr.triggers.Add (pointerUp);
	}

	public void down_Btn ()
	{
		// Grows the object to 110% in 0.15 seconds. up_Btn tweens it back to unit scale, so the
		// object should rest at scale one.
		gameObject.transform.DOScale(Vector3.one * 1.1f, 0.15f);
	}

	public void up_Btn ()
	{
		gameObject.transform.DOScale(Vector3.one, 0.15f);
	}
}
