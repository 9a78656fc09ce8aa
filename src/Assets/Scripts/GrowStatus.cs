/*
 * Builds a player's growth report. It finds the team's current copy of the player by Id and, for
 * each stat that changed, adds a detail row under root showing the value before and after. The
 * fields of the Player argument are read as gains: each before value is the team's current value
 * minus the matching field of p. Rows are instantiated from the given prefab through setDetail,
 * and if no row is added the root object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrowStatus : MonoBehaviour
{
    public Text nameTxt;

    /// <summary>
    /// Only the first team player with a matching Id is handled. If none matches, no rows are added
    /// and root is hidden.
    /// </summary>
    public void setGrowUpStatus(Player p, GrowStatusDetail detailPrefab, Transform root)
    {
        nameTxt.text = p.Name;
        var flag = false;
        foreach (var player in Main._team.Players)
        {
            if (player.Id == p.Id)
            {
                // A row is added only when subtracting the gain changes the truncated value.
                // Example: Speed 130.4 with a gain of 2.0 gives before 128 and after 130, so a row
                // is added. A gain of 0.3 gives 130 on both sides, so it is skipped.
                if ((int)player.Speed != (int)(player.Speed - p.Speed))
                {
                    setDetail("球速", player.Speed, (int)(player.Speed - p.Speed), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Control != (int)(player.Control - p.Control))
                {
                    setDetail("制球", player.Control, (int)(player.Control - p.Control), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Breaking != (int)(player.Breaking - p.Breaking))
                {
                    setDetail("変化球", player.Breaking, (int)(player.Breaking - p.Breaking), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Contact != (int)(player.Contact - p.Contact))
                {
                    setDetail("打撃", player.Contact, (int)(player.Contact - p.Contact), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Power != (int)(player.Power - p.Power))
                {
                    setDetail("長打力", player.Power, (int)(player.Power - p.Power), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Run != (int)(player.Run - p.Run))
                {
                    setDetail("走力", player.Run, (int)(player.Run - p.Run), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Throwing != (int)(player.Throwing - p.Throwing))
                {
                    setDetail("送球", player.Throwing, (int)(player.Throwing - p.Throwing), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Defense != (int)(player.Defense - p.Defense))
                {
                    setDetail("守備", player.Defense, (int)(player.Defense - p.Defense), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.Coop != (int)(player.Coop - p.Coop))
                {
                    setDetail("連携", player.Coop, (int)(player.Coop - p.Coop), detailPrefab, root);
                    flag = true;
                }
                if ((int)player.MaxLife != (int)(player.MaxLife - p.MaxLife))
                {
                    setDetail("体力", player.MaxLife, (int)(player.MaxLife - p.MaxLife), detailPrefab, root);
                    flag = true;
                }

                // A Utility of 0 in p means no change. Otherwise the row shows convertUtility's
                // result as the after value and the old Utility as the before value. The converted
                // value is then written back to the team's player, so this method changes shared
                // state. Calling it twice for the same report would convert again.
                if (p.Utility != 0 && player.Utility != p.Utility)
                {
                    var num = TeamData.convertUtility(player.Utility, p.Utility);
                    setDetail("位置", num, player.Utility, detailPrefab, root);
                    player.Utility = TeamData.convertUtility(player.Utility, p.Utility);
                    flag = true;
                }
                break;
            }
        }
        if (!flag)
        {
            // 背景に伸びて見えるので消しておきます
            root.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Instantiates one row under root and passes the after value truncated to int. This method
    /// takes after before before, while setStatus takes before then after.
    /// </summary>
    private void setDetail(string statusName, float after, int before, GrowStatusDetail detailPrefab, Transform root)
    {
        var g = Instantiate(detailPrefab, root);
        g.setStatus(statusName, before, (int)after);
    }

    // Use this for initialization
    private void Start()
    {
        print("GrowStatus start");
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
