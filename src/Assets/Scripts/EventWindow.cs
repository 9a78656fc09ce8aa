/*
 * Shows a run of character dialogue messages with typed-in text, a face built from brow, eye,
 * mouth and extra-symbol sprites, mouth flapping and periodic blinking. startEvent clones this
 * component under root and stores the messages and callback in static fields, which the clone
 * reads in Start, so only one event's data is held at a time. Each tap moves to the next message
 * and redraws the face from its faceType and subType. After the last message, the window runs the
 * callback, clears the shared list and destroys itself. The hand sprite is set once per event.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventWindow : MonoBehaviour
{
    public Text message;
    public HyphenationJpn messageDammy;
    /// <summary>
    /// Static so the clone made in startEvent sees the values stored through the component that
    /// called it.
    /// </summary>
    static List<ManagerMessage> _messages;
    int currentMessageIndex;
    static UnityAction _callBack;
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
    // 感情タイプ
    int _faceType;
    // 表情左上
    public Sprite normalBrows;
    public Sprite happyBrows;
    public Sprite sadBrows;
    public Sprite angryBrows;
    // 表情右
    public Sprite[] normalEye;
    public Sprite[] happyEye;
    public Sprite[] sadEye;
    public Sprite[] angryEye;
    // 表情下
    public Sprite[] normalMouth;
    public Sprite[] happyMouth;
    public Sprite[] sadMouth;
    public Sprite[] angryMouth;
    IEnumerator mouthCoroutine;

    public void startEvent(Transform root, List<ManagerMessage> messages, int handType, UnityAction callback)
    {
        // The hand sprite is set on the clone, not on the component this method was called on.
        EventWindow window = Instantiate(this, root);

        _messages = messages;

        _callBack = callback;

        window.handImg.sprite = getHand(handType);
    }
    Sprite getHand(int type)
    {
        switch (type)
        {
            case 0: return handNothing;
            case 1: return handBoard;
            case 2: return handMegaphone;
            default: return handNothing;
        }
    }
    Sprite getBrows(int type)
    {
        switch (type)
        {
            case 0: return normalBrows;
            case 1: return happyBrows;
            case 2: return sadBrows;
            case 3: return angryBrows;
            default: return normalBrows;
        }
    }
    Sprite[] getEye()
    {
        switch (_faceType)
        {
            case 0: return normalEye;
            case 1: return happyEye;
            case 2: return sadEye;
            case 3: return angryEye;
            default: return normalEye;
        }
    }
    Sprite[] getMouth()
    {
        switch (_faceType)
        {
            case 0: return normalMouth;
            case 1: return happyMouth;
            case 2: return sadMouth;
            case 3: return angryMouth;
            default: return normalMouth;
        }
    }

    /// <summary>
    /// subType 0 never reaches here because callers hide the image; unknown values fall back to the
    /// like sprite.
    /// </summary>
    Sprite getSub(int type)
    {
        switch (type)
        {
            case 1: return sub_Sweat;
            case 2: return sub_Like;
            case 3: return sub_Angry;
            default: return sub_Like;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start assumes the first message is not null, unlike tap_Message, which skips null
        // entries.
        string handlingText = messageDammy.GetString(_messages[currentMessageIndex].message);

        message.text = string.Empty;
        message.DOText(handlingText, 0.3f);

        // 表情決める
        _faceType = _messages[currentMessageIndex].faceType;

        // 眉
        browsImg.sprite = getBrows(_faceType);

        // 目
        eyeImg.sprite = getEye()[0];

        // 口
        mouthImg.sprite = getMouth()[0];

        // サブ
        if (_messages[currentMessageIndex].subType != 0)
        {
            subImg.gameObject.SetActive(true);
            subImg.sprite = getSub(_messages[currentMessageIndex].subType);
        }
        else
        {
            subImg.gameObject.SetActive(false);
        }


        // 口パク
        mouthCoroutine = mangaerMouth();
        // Start always starts the mouth animation, while tap_Message skips it when say is 1.
        StartCoroutine(mouthCoroutine);

        // 表情管理
        StartCoroutine(mangaerFace());

    }

    IEnumerator mangaerMouth()
    {
        // Runs count/4 cycles of 0.2 s each; a 22-character message gives 5 cycles, about one
        // second. It re-reads getMouth every step, so a face change mid-loop switches the sprite
        // set, and the loop ends on frame 0.
        var count = _messages[currentMessageIndex].message.Length;
        for (var i = 0; i < count / 4; i++)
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
        // Loops for the window's lifetime; Unity stops it when the object is destroyed. Every 5 to
        // 7 seconds the eyes squash to half height for 0.05 s, swap to frame 1, return to frame 0
        // and squash once more. The happy face only swaps frames.
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f, 7f));

            // まばたき
            if (_faceType != 1) eyeImg.transform.localScale = new Vector3(1f, 0.5f, 1f);
            yield return new WaitForSeconds(0.05f);
            eyeImg.transform.localScale = Vector3.one;
            eyeImg.sprite = getEye()[1];

            yield return new WaitForSeconds(0.05f);
            eyeImg.sprite = getEye()[0];
            if (_faceType != 1) eyeImg.transform.localScale = new Vector3(1f, 0.5f, 1f);
            yield return new WaitForSeconds(0.05f);
            eyeImg.transform.localScale = Vector3.one;
        }
    }

    public void tap_Message()
    {
        currentMessageIndex++;

        // Reaching Count ends the event: the callback runs first, then the shared list, which is
        // the caller's own list object, is cleared and the window destroyed.
        if (currentMessageIndex == _messages.Count)
        {
            if (_callBack != null)
            {
                _callBack();
            }

            message.text = string.Empty;
            _messages.Clear();
            Destroy(gameObject);
        }
        else if (currentMessageIndex < _messages.Count)
        {
            // Null entries are skipped by recursing, and a trailing null leads into the ending
            // branch above.
            if (_messages[currentMessageIndex] == null)
            {
                tap_Message();
                return;
            }

            string handlingText = messageDammy.GetString(_messages[currentMessageIndex].message);

            // The zero-length tween clears the text before the new text types in.
            message.DOText(string.Empty, 0f);
            message.DOText(handlingText, 0.3f);

            // 表情決める
            _faceType = _messages[currentMessageIndex].faceType;

            // 眉
            browsImg.sprite = getBrows(_faceType);

            // 口
            mouthImg.sprite = getMouth()[0];

            // 目
            eyeImg.sprite = getEye()[0];

            // サブ
            if (_messages[currentMessageIndex].subType != 0)
            {
                subImg.gameObject.SetActive(true);
                subImg.sprite = getSub(_messages[currentMessageIndex].subType);
            }
            else
            {
                subImg.gameObject.SetActive(false);
            }

            // Stops the previous mouth loop so two loops do not fight over the same sprite.
            if (mouthCoroutine != null)
            {
                StopCoroutine(mouthCoroutine);
                mouthCoroutine = null;
            }

            // When say is 1, the mouth stays on the resting frame set above.
            if (_messages[currentMessageIndex].say != 1)
            {
                mouthCoroutine = mangaerMouth();
                StartCoroutine(mouthCoroutine);
            }

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
        }


    }
}
