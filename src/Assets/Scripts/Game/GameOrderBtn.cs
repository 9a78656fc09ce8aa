/*
 * Fills an order button's label and rebinds its click to pass this button's index to the given
 * callback, clearing earlier runtime listeners first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOrderBtn : MonoBehaviour
{
    public Text orderNameTxt;
    public Button btn;

    UnityAction<int> _callBack;

    public void setGameOrderBtn(int index, string orderName, UnityAction<int> callback)
    {
        orderNameTxt.text = orderName;
        btn.onClick.RemoveAllListeners(); //既存を削除するのを忘れない！！

        btn.onClick.AddListener(() => {
            callback(index);
        });
    }
}
