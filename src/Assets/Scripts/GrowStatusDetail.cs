/*
 * Fills a before-and-after row for one grown status. setStatus stores the values, and Start later
 * writes them to the UI, so setStatus must be called before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrowStatusDetail : MonoBehaviour
{
    public Text statusTxt;
    public Text beforeTxt;
    public Image rankBeforeImg;
    public Text afterTxt;
    public Image rankImg;

    private string _status;
    private int _before;
    private int _after;

    public void setStatus(string status, int before, int after)
    {
        _status = status;
        _before = before;
        _after = after;
    }

    private void Start()
    {
        statusTxt.text = _status;
        // For 位置, each value is an index that is looked up in GetString's Utility table and shown
        // as text, not as a number.
        if (_status == "位置")
        {
            beforeTxt.text = GetString.getString("Utility", _before);
            afterTxt.text = GetString.getString("Utility", _after);
        }
        else
        {
            beforeTxt.text = _before.ToString();
            // Only 球速 gets a km/h suffix, and only on the after value.
            afterTxt.text = _after.ToString() + (_status == "球速" ? "km/h" : string.Empty);
        }

        // ランクを非表示
        if (_status == "球速" || _status == "位置")
        {
            rankImg.gameObject.SetActive(false);
            rankBeforeImg.gameObject.SetActive(false);
        }
        else
        {
            rankBeforeImg.sprite = TeamData.getStatusRank(_before);
            rankImg.sprite = TeamData.getStatusRank(_after);
        }
    }
}
