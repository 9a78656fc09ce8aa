/*
 * Drives one player row in a practice-group list. The row shows the name, a stamina bar, a rest or
 * absence overlay and up to three stat slots tied to the chosen practice, and a button tap toggles
 * rest. setGroupPlayerInformation must run first, because it stores the callback and wires the
 * button. Each tap then goes through changePnl, which edits the Player's State directly and hands
 * the same Player back through that callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GroupPlayer : MonoBehaviour
{
    // prefab
    public Text nameTxt;
    public Text lifeTxt;
    public Image lifeImg; // image.fillamount=体力/MAX体力
    /// <summary>
    /// Backgrounds for the three stat slots. Indexes 0 to 2 match status1Txt to status3Txt, and
    /// unused slots are dimmed to half alpha.
    /// </summary>
    public Image[] statusBase;
    public Text status1Txt;
    public Text status2Txt;
    public Text status3Txt;

    public Image status1Rank;

    public Text statusNumTxt;

    public Image status2Rank;
    public Image status3Rank;

    public GameObject restPnl;

    public Text restTxt;

    public Button btn;

    /// <summary>
    /// Set by setGroupPlayerInformation. While it is null, a tap only plays the sound and changes
    /// nothing.
    /// </summary>
    private UnityAction<Player> _callBack;

    private static Dictionary<string, int> Dic;

    // パネルの操作と暫定的にメモリ切り替え
    private void changePnl(Player p)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_se_switch01");
        if (_callBack == null) return;
        print("メモリ値変更とパネル切り替え");

        // 状態変更と選手の状態を見て置きかえる
        if (restPnl.activeSelf == true && p.State == 1)
        {
            // The panel is visible and State is 1, so the rest is cleared; in the next branch a
            // hidden panel with State 0 sets rest. Any other pair changes neither the panel nor
            // State, yet the callback still runs. Examples are State 2, or State 1 under the rest
            // practice, where the panel is hidden.
            restPnl.SetActive(false);
            p.State = 0;
        }
        else if (restPnl.activeSelf == false && p.State == 0)
        {
            restPnl.SetActive(true);
            restTxt.text = "休憩";
            p.State = 1;
        }
        _callBack(p);
    }

    public void setGroupPlayerInformation(Player p,Practice practice, UnityAction<Player> callback)
    {
        _callBack = callback;
        // Each call first resets all three slots to dimmed and hidden, so a reused row never keeps
        // slots from an earlier practice.
        statusBase[0].color = new Color(1, 1, 1, 0.5f);
        status1Txt.gameObject.SetActive(false);
        statusBase[1].color = new Color(1, 1, 1, 0.5f);
        status2Txt.gameObject.SetActive(false);
        statusBase[2].color = new Color(1, 1, 1, 0.5f);
        status3Txt.gameObject.SetActive(false);

        nameTxt.text = p.Name;
        lifeTxt.text = ((int)p.Life).ToString() + "/" + ((int)p.MaxLife).ToString();
        // Gives the bar's fill ratio. For example, Life 45 of MaxLife 60 fills 0.75 of the bar.
        lifeImg.fillAmount = p.Life / p.MaxLife;

        // 休憩練習の場合は休憩をださない
        if (practice.Name =="休憩")
        {
            restPnl.SetActive(false);
        }

        // 休憩中の場合は休憩
        else if (p.State == 1)
        {
            restPnl.SetActive(true);
            restTxt.text = "休憩";
        }
        else if (p.State >= 2)
        {
            restPnl.SetActive(true);
            restTxt.text = "離脱";
        }
        else
        {
            restPnl.SetActive(false);
        }

        // Listeners are cleared first, so repeated calls on the same row do not stack handlers
        // that would toggle several times per tap.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { changePnl(p); });

        // Practices with no growth entries, or whose first entry is a stamina stat, end here and
        // leave all three slots dimmed.
        if (practice.Growup.Count == 0 || practice.Growup[0] == "体力" || practice.Growup[0] == "最大体力") return;

        if (practice.Growup.Count > 0)
        {
            status1Txt.gameObject.SetActive(true);
            statusBase[0].color = Color.white;
            status1Txt.text = practice.Growup[0];
            // Speed in the first slot is shown as a number, not a rank sprite. The second and
            // third slots always show a rank.
            if (practice.Growup[0] == "球速")
            {
                statusNumTxt.gameObject.SetActive(true);
                statusNumTxt.text = ((int)p.Speed).ToString();
                status1Rank.gameObject.SetActive(false);
            }
            else
            {
                statusNumTxt.gameObject.SetActive(false);
                status1Rank.gameObject.SetActive(true);
                status1Rank.sprite = TeamData.getStatusRank(getStatus(p, practice.Growup[0]));
            }
        }
        if (practice.Growup.Count > 1)
        {
            status2Txt.gameObject.SetActive(true);
            statusBase[1].color = Color.white;
            status2Txt.text = practice.Growup[1];
            status2Rank.sprite = TeamData.getStatusRank(getStatus(p, practice.Growup[1]));
        }
        if (practice.Growup.Count > 2)
        {
            status3Txt.gameObject.SetActive(true);
            statusBase[2].color = Color.white;
            status3Txt.text = practice.Growup[2];
            status3Rank.sprite = TeamData.getStatusRank(getStatus(p, practice.Growup[2]));
        }
    }

    /// <summary>
    /// Maps a growth name to the player's value, truncated to int. An unknown name gives 0, which
    /// the caller then ranks like any other value.
    /// </summary>
    private int getStatus(Player p, string statusName)
    {
        switch (statusName)
        {
            case "球速": return (int)p.Speed;
            case "制球": return (int)p.Control;
            case "変化球": return (int)p.Breaking;
            case "打撃": return (int)p.Contact;
            case "長打力": return (int)p.Power;
            case "走力": return (int)p.Run;
            case "送球": return (int)p.Throwing;
            case "守備": return (int)p.Defense;
            case "連携": return (int)p.Coop;
            case "体力": return (int)p.Life;
            case "最大体力": return (int)p.MaxLife;
        }
        return 0;
    }
}
