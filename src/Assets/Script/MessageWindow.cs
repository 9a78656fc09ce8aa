/*
 * Shows a list of messages in a popup, one per tap. showMessaga clones the window and leaves the
 * list and callback in static fields, where the clone's Start reads them to type out the first
 * message. tap_Message steps through the rest; after the last entry, or on skipMessage, the
 * callback runs and the window is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageWindow : MonoBehaviour
{
	public GameObject contens;

	public Text message;

	UnityEngine.UI.Text messageTxt;

	/// <summary>
	/// Static so the clone made in showMessaga can read the list set on the template; a later
	/// showMessaga call replaces it for every open window.
	/// </summary>
	static List<Message> _messages;

	int currentMessageIndex;

	static UnityEngine.Events.UnityAction _callBack;

	public void showMessaga(Transform root, List<Message> messages, UnityEngine.Events.UnityAction callback)
	{
		// The clone's Start runs later, after these assignments, so it sees the new list and
		// callback.
		Instantiate(this.gameObject, root);
		_messages = messages;
		_callBack = callback;
	}

	// Use this for initialization
	void Start()
	{
		this.messageTxt = Instantiate(this.message, this.contens.transform);
		this.messageTxt.text = string.Empty;
		// Types the text in over 0.2 seconds with rich text on; color 1 adds a blue tint and color
		// 2 red, each with its own sound.
		this.messageTxt.DOText(_messages[this.currentMessageIndex].message, 0.2F, true, ScrambleMode.None);
		if (_messages[this.currentMessageIndex].messageColor == 1)
		{
			this.messageTxt.color = new Color(10F / 255F, 158F / 255F, 1F, 1F);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("levelUP");
		}
		else if (_messages[this.currentMessageIndex].messageColor == 2)
		{
			this.messageTxt.color = Color.red;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("bad");
		}

		// From() makes the window grow from a tenth of its size back to its set scale.
		this.transform.DOScale(Vector3.one * 0.1F, 0.2f).From();
	}

	/// <summary>
	/// メッセージ欄押した時のイベント
	/// </summary>
	public void tap_Message()
	{
		print("tap_Message");
		++this.currentMessageIndex;
		if (this.currentMessageIndex >= _messages.Count)
		{
			if (_callBack != null)
			{
				_callBack();
			}
			foreach (Transform t in this.contens.transform)
			{
				Destroy(t.gameObject);
			}
			Destroy(gameObject);
		}
		else
		{
			this.messageTxt = Instantiate(this.message, this.contens.transform);
			// A null entry is skipped by recursing to the next index.
			if (_messages[this.currentMessageIndex] == null)
			{
				tap_Message();
				return;
			}
			this.messageTxt.text = string.Empty;
			this.messageTxt.DOText(_messages[this.currentMessageIndex].message, 0.2F, true, ScrambleMode.None);
			if (_messages[this.currentMessageIndex].messageColor == 1)
			{
				this.messageTxt.color = new Color(10F / 255F, 158F / 255F, 1F, 1F);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("levelUP");
			}
			else if (_messages[this.currentMessageIndex].messageColor == 2)
			{
				this.messageTxt.color = Color.red;
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("bad");
			}
			else
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
			}
		}
	}

	public void skipMessage()
	{
		if (_callBack != null)
		{
			_callBack();
		}
		foreach (Transform t in this.contens.transform)
		{
			Destroy(t.gameObject);
		}
		Destroy(gameObject);
	}
}
