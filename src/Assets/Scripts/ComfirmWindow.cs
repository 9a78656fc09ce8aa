/*
 * Shows a modal confirmation dialog. setConfirmInformation, called on a template instance, clones
 * it under a root and stores the texts and callbacks in static fields. The clone's Start reads
 * those fields to fill in or hide the title and buttons. A click runs that button's callback, or
 * plays a sound effect when none was given, then deactivates the root and destroys the clone.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class ComfirmWindow : MonoBehaviour {
	public Text titleTxt;
	public HyphenationJpn messageTxt;
	public Button leftBtn;
	public Text leftBtnTxt;
	public Button rightBtn;
	public Text rightBtnTxt;
	private static UnityAction _leftCallback;
	private static UnityAction _rightCallback;
	private static string _title, _message, _leftBtnName, _rightBtnName;

	public ComfirmWindow () {
	}

	public void setConfirmInformation (Transform root, string title, string message, string leftBtnName, string rightBtnName, UnityAction leftCallback = null, UnityAction rightCallback = null) {
		// The static fields are assigned after Instantiate returns, which still works because
		// Unity runs the clone's Start later, before its first frame.
		Instantiate (gameObject, root);
		_title = title;
		_message = message;
		_leftBtnName = leftBtnName;
		_rightBtnName = rightBtnName;
		_leftCallback = leftCallback;
		_rightCallback = rightCallback;
	}

	void Start () {
		if(_title == string.Empty){
			titleTxt.gameObject.SetActive(false);
		} else {
			titleTxt.text = _title;
		}

		messageTxt.GetText (_message);

		if(_leftBtnName == string.Empty){
			leftBtn.gameObject.SetActive(false);
		} else {
			leftBtnTxt.text = _leftBtnName;
		}

		if(_rightBtnName == string.Empty){
			rightBtn.gameObject.SetActive(false);
		} else {
			rightBtnTxt.text = _rightBtnName;
		}

		leftBtn.onClick.RemoveAllListeners();
		leftBtn.onClick.AddListener (() => {
			onClick (_leftCallback);
		});

		rightBtn.onClick.RemoveAllListeners();
		rightBtn.onClick.AddListener (() => {
			onClick (_rightCallback);
		});
	}

	void onClick(UnityAction callback){
		if(callback != null){
			callback.Invoke();
		} else {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system05");
		}
		closeConfirm();
	}

	private void closeConfirm () {
		gameObject.transform.parent.gameObject.SetActive (false);
		Destroy (gameObject);
	}
}
