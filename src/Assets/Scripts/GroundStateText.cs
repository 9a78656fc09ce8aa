/*
 * Shows the team's ground state as text and as a fill bar, then plays a sound effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroundStateText : MonoBehaviour
{
    public Text groundStateTxt;
    public Image groundStateImg;

    public void setGroundState()
    {
        groundStateTxt.text = Main._team.GroundState.ToString();
        // Level 2 gives a maximum of 110, so a state of 55 fills the bar halfway.
        var maxGroundState = 90f + (float)Main._groundLevel.Value * 10;
        groundStateImg.fillAmount = Main._team.GroundState / maxGroundState;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_maoudamashii_system46");
    }
}
