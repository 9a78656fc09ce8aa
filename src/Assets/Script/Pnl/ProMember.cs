/*
 * Fills one roster row from a player: sequence number, name, a rank sprite from the draft score,
 * and a position abbreviation. A null player gets blank text and the rank sprite for score zero.
 * setProMemberSub draws the same name and rank but leaves out the sequence and position texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProMember : MonoBehaviour {

    public Text seqTxt;
    public Text nameTxt;
    public Image rankImg;
    public Image rankImg2;
    public Image rankImg3;
    public Text posTxt;

    public void setProMember (Player p,int seq) {
        seqTxt.text = seq.ToString();
        nameTxt.text = p == null ? string.Empty : p.Name;
        if (p == null) {
            rankImg.sprite = TeamData.setDraftPlayerRank (0);
        }else {
            int score = TeamData.calcDraftPlayerScore (p);
            rankImg.sprite = TeamData.setDraftPlayerRank (score);
            // The two extra rank images stack on the base sprite. A score of 800 turns on only the
            // second one, and 865 or more turns on both.
            rankImg2.gameObject.SetActive (score >= 720 ? true : false);
            rankImg3.gameObject.SetActive (score >= 865 ? true : false);
        }
        posTxt.text = p == null ? string.Empty : GetString.getString ("守備略", p.Posistion);
    }

    public void setProMemberSub (Player p) {
        nameTxt.text = p == null ? string.Empty : p.Name;
        if (p == null) {
            rankImg.sprite = TeamData.setDraftPlayerRank (0);
        } else {
            int score = TeamData.calcDraftPlayerScore (p);
            rankImg.sprite = TeamData.setDraftPlayerRank (score);
            rankImg2.gameObject.SetActive (score >= 720 ? true : false);
            rankImg3.gameObject.SetActive (score >= 865 ? true : false);
        }
    }
}
