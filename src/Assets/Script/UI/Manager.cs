/*
 * Drives a character portrait built from layered hand, brow, eye, mouth and accent images.
 * setManager picks sprites from numeric face, hand and accent types, and it stores the face type
 * and the quote. The coroutines read the stored face type to choose eye and mouth frame arrays.
 * While enabled, one looping coroutine blinks the eyes every five to seven seconds, and another
 * moves the mouth for the length of the quote. Face types 0–3 select normal, happy, sad and angry
 * sprites, and unknown values fall back to normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
	public Image handImg;
	public Image browsImg;
	public Image eyeImg;
	public Image mouthImg;
	public Image subImg;

	public Sprite handNothing;
	public Sprite handBoard;
	public Sprite handMegaphone;

	public Sprite sub_Sweat;
	public Sprite sub_Angry;
	public Sprite sub_Like;

	/// <summary>
	/// Last face type given to setManager; getEye and getMouth switch on this field, so the eye and
	/// mouth frames follow the brows.
	/// </summary>
	int _faceType;
	public Sprite normalBrows;
	public Sprite happyBrows;
	public Sprite sadBrows;
	public Sprite angryBrows;

	/// <summary>
	/// Each eye array needs at least two frames: index 0 is the resting sprite and index 1 is the
	/// blink frame.
	/// </summary>
	public Sprite[] normalEye;
	public Sprite[] happyEye;
	public Sprite[] sadEye;
	public Sprite[] angryEye;

	/// <summary>
	/// Each mouth array also needs two frames: index 0 is the resting mouth and index 1 is the
	/// alternate frame shown while the quote plays.
	/// </summary>
	public Sprite[] normalMouth;
	public Sprite[] happyMouth;
	public Sprite[] sadMouth;
	public Sprite[] angryMouth;

	string _quote;

	/// <summary>
	/// Holds the running blink coroutine so that OnEnable starts it only once; OnDisable clears it
	/// so the next enable starts a new one.
	/// </summary>
	IEnumerator routine;

	public void setManager(ManagerMessage managerMessage)
	{
		setManager(managerMessage.faceType, managerMessage.handType, managerMessage.subType, managerMessage.message);
	}

	public void setManager(int type, int handType)
	{
		// A subType of 0 hides the accent image, and an empty quote means no mouth animation on
		// the next enable.
		setManager(type, handType, 0, string.Empty);
	}

	public void setManager(int type, int handType, int subType)
	{
		setManager(type, handType, subType, string.Empty);
	}

	/// <summary>
	/// 監督の顔や仕草を決める
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="handType">Hand type.</param>
	public void setManager(int type, int handType, int subType, string quote)
	{
		handImg.sprite = getHand(handType);
		browsImg.sprite = getBrows(type);
		// This must be stored before the getEye and getMouth calls below, because they read
		// _faceType and not the parameter; moved later, they would pick the previous face's
		// frames.
		_faceType = type;

		eyeImg.sprite = getEye()[0];
		// Clears any half-height squash left by a blink that was in progress.
		eyeImg.transform.localScale = Vector3.one;

		mouthImg.sprite = getMouth()[0];

		if (subType != 0)
		{
			subImg.gameObject.SetActive(true);
			subImg.sprite = getSub(subType);
		}
		else
		{
			subImg.gameObject.SetActive(false);
		}

		// Read only in OnEnable, so a quote set while the object is already enabled does not
		// animate until it is enabled again.
		_quote = quote;
	}

	void OnEnable()
	{
		if (routine == null)
		{
			routine = mangaerFace();
			StartCoroutine(routine);
		}
		if (_quote != null && _quote != string.Empty)
		{
			StartCoroutine(mangaerMouth());
		}
	}

	void OnDisable()
	{
		routine = null;
	}

	// Use this for initialization
	void Start()
	{
	}

	IEnumerator mangaerMouth()
	{
		// Runs one open-close cycle per four characters. A 10-character quote gives 2 cycles,
		// about 0.4 s, and a quote under 4 characters gives none.
		for (int i = 0; i < _quote.Length / 4; ++i)
		{
			mouthImg.sprite = getMouth()[0];
			yield return new WaitForSeconds(0.1f);
			mouthImg.sprite = getMouth()[1];
			yield return new WaitForSeconds(0.1f);
			mouthImg.sprite = getMouth()[0];
		}
	}

	IEnumerator mangaerFace()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(5F, 7F));
			// Face type 1 skips the vertical squash and only swaps to frame 1. The blink squashes
			// to half height, shows frame 1 at full size, shows frame 0 squashed, then restores,
			// with 0.05 s per step.
			if (_faceType != 1)
			{
				eyeImg.transform.localScale = new Vector3(1f, 0.5f, 1f);
			}
			yield return new WaitForSeconds(0.05F);
			eyeImg.transform.localScale = Vector3.one;
			eyeImg.sprite = getEye()[1];
			yield return new WaitForSeconds(0.05F);
			eyeImg.sprite = getEye()[0];
			if (_faceType != 1)
			{
				eyeImg.transform.localScale = new Vector3(1f, 0.5f, 1f);
			}
			yield return new WaitForSeconds(0.05F);
			eyeImg.transform.localScale = Vector3.one;
		}
	}

	Sprite getHand(int type)
	{
		switch (type)
		{
			case 0:
				return handNothing;
			case 1:
				return handBoard;
			case 2:
				return handMegaphone;
		}
		return handNothing;
	}

	Sprite getBrows(int type)
	{
		switch (type)
		{
			case 0:
				return normalBrows;
			case 1:
				return happyBrows;
			case 2:
				return sadBrows;
			case 3:
				return angryBrows;
		}
		return normalBrows;
	}

	Sprite[] getEye()
	{
		switch (_faceType)
		{
			case 0:
				return normalEye;
			case 1:
				return happyEye;
			case 2:
				return sadEye;
			case 3:
				return angryEye;
		}
		return normalEye;
	}

	Sprite[] getMouth()
	{
		switch (_faceType)
		{
			case 0:
				return normalMouth;
			case 1:
				return happyMouth;
			case 2:
				return sadMouth;
			case 3:
				return angryMouth;
		}
		return normalMouth;
	}

	Sprite getSub(int type)
	{
		switch (type)
		{
			case 0:
				return sub_Sweat;
			case 1:
				return sub_Like;
			case 2:
				return sub_Angry;
		}
		// Unknown accent types fall back to sub_Like.
		return sub_Like;
	}
}
