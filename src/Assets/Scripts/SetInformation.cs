/*
 * Fills one list row from an InfoData record, setting its date, title and an optional reward icon,
 * and wires the row's button to hand the row index and the record back to the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class SetInformation : MonoBehaviour {

  public Text titleText;
  public Text dateText;
  public Image itemImg;
  public Button btn;
  public Sprite dia;
  public Sprite coin;
  public Sprite other;

  UnityAction<int,InfoData> _callback;

  public void setInfoTitle(int index, InfoData infoData, UnityAction<int,InfoData> callback) {

    _callback = callback;

    dateText.text = infoData.InfoDate;
    titleText.text = infoData.InfoTitle;

    // The icon shows only when the record has an Item and a Num above zero and TeamData reports
    // its InfoNo as not yet received; Item 1 picks dia, 2 picks coin and any other value picks
    // other.
    if (infoData.Item > 0 && infoData.Num > 0 && !TeamData.isAlreadyRecieve(infoData.InfoNo)) {
      itemImg.gameObject.SetActive(true);
      if(infoData.Item == 1) {
        itemImg.sprite = dia;
      } else if(infoData.Item == 2) {
        itemImg.sprite = coin;
      } else {
        itemImg.sprite = other;
      }
    } else {
      itemImg.gameObject.SetActive(false);
    }
    // Clearing first keeps a reused row from also firing the listeners of records it showed
    // earlier.
    btn.onClick.RemoveAllListeners();
    btn.onClick.AddListener(() => {callback(index,infoData);});

  }

  /// <summary>
  /// _callback is set only by setInfoTitle, so that call must come first.
  /// </summary>
  public void callback(int index,InfoData infoData) {
    _callback(index, infoData);
  }

}
