/*
 * Rebuilds the list of players who grew each time the object is enabled. It destroys the existing
 * children, then instantiates one GrowStatus per TeamData.growUpPlayer entry, sorted by Id, and
 * lets each one fill itself from its player and the detail prefab.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameReport : MonoBehaviour
{
    #region Property
    public GrowStatus statusPrefab;
    public GrowStatusDetail detailPrefab;
    public GameObject growupStatusPnl; //成長があった場合表示 

    #endregion

    #region Unity_Method
    private void OnEnable()
    {
        setGrowUpStatus();
    }
    #endregion

    public void setGrowUpStatus()
    {
        foreach (Transform t in this.transform) //遍历物体的所有孩子
        {
            Destroy(t.gameObject);//销毁脚本绑定实例
        }

        var players = TeamData.growUpPlayer.OrderBy(p => p.Id)
                                            .ToList();

        foreach (Player p in players)
        {
            GrowStatus tmp = Instantiate(statusPrefab, transform); //实例化 依附于当前对象
            tmp.name = p.Name;
            tmp.setGrowUpStatus(p, detailPrefab, tmp.gameObject.transform);
        }
    }
}
