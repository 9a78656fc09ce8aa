/*
 * Drives the settings window: it loads the saved BGM and SE volumes into the sliders, writes team
 * name, short name, initials and uniform color straight into the shared Main._team, and opens
 * store, credit and mail links. Restoring data is a chain of comfirmWindow dialogs. tap_Backup
 * leads to the code panel, changeBackupCode keeps the typed code, and tap_exeBackup asks for
 * confirmation. exeBackup then checks the code before getTeamData posts it to the server. A
 * successful fetch replaces Main's team, item and pro-team data, clears logs and league progress,
 * saves, and reloads the game through the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

//設定ウィンドウ
public class Setting : MonoBehaviour {

  // PlayarPrefsのKey
  const string BGM_VOLUME_KEY = "BGM_VOLUME_KEY";
  const string SE_VOLUME_KEY = "SE_VOLUME_KEY";

  // デフォルトの音量（0～1）
  const float BGM_VOLUME_DEFULT = 0.8f;
  const float SE_VOLUME_DEFULT = 0.8f;

  public ComfirmWindow comfirmWindow;
  public GameObject comfirmPnl;

  public GameObject backupPnl;
  public InputField backupCodeTxt;

  // 入力フィールド
  public InputField teamNameTxt;
  public Text infoTeamNameTxt;
  public InputField teamShortTxt;
  public InputField teamIniTxt;
  // スライダー
  public Slider bgmSldr;
  public Slider seSldr;
  // カラー選択ボタン
  public GameObject[] colorBtn;

  public GameObject creditPnl;
  public GameObject settingPnl;

  public Main main;

  string getURL = "https://game-server.example/koshien/getTeam.php";
  string migrationURL = "https://game-server.example/koshien/setMigration.php";
  string backupCode = string.Empty;

  // ウィンドウを表示
  public void settingWindow() {
    // Only reads the keys, falling back to 0.8 when a key has never been saved; slider changes
    // reach AudioManager through changeBgm and changeSe.
    gameObject.SetActive(true);
    // スライダーにPlayerPrefsから取得したBGMを反映
    bgmSldr.value = PlayerPrefs.GetFloat(BGM_VOLUME_KEY, BGM_VOLUME_DEFULT);
    // スライダーにPlayerPrefsから取得したSEを反映
    seSldr.value = PlayerPrefs.GetFloat(SE_VOLUME_KEY, SE_VOLUME_DEFULT);
  }

  // ウィンドウを閉じる
  public void closeWindow() {
    gameObject.SetActive(false);
  }

  public void showCredit() {
    creditPnl.SetActive(true);
    settingPnl.SetActive(false);
  }
  public void closeCredit() {
    creditPnl.SetActive(false);
    settingPnl.SetActive(true);
  }

  // 初期化
  void Start() {
    // Fields are filled once, from Main._team, when the object first starts, so the team must
    // already be loaded; a later restore reaches them only through the scene reload.
    teamNameTxt.text = Main._team.TeamName;
    teamShortTxt.text = Main._team.ShortName;
    teamIniTxt.text = Main._team.TeamIni;
    setTeamColor(Main._team.ColorType);
  }

  public void changeTeamName() {
    Main._team.TeamName = teamNameTxt.text;
    // Only the team name is mirrored to the info label, with 高校 appended.
    infoTeamNameTxt.text = teamNameTxt.text + "高校";
  }

  public void changeTeamShort() {
    Main._team.ShortName = teamShortTxt.text;
  }

  public void changeTeamIni() {
    Main._team.TeamIni = teamIniTxt.text;
  }

  /// <summary>
  /// Highlights the chosen button, stores the type in Main._team, then has main recolor the
  /// uniform.
  /// </summary>
  public void changeTeamColor(int type) {
    setTeamColor(type);
    Main._team.ColorType = type;
    main.setUniformColor(type);
  }

  /// <summary>
  /// Each of the four buttons tweens over 0.3 seconds: the one matching type grows to 1.3 times,
  /// the rest shrink to 0.8 times, and a type outside 0 to 3 shrinks them all. colorBtn needs at
  /// least four entries.
  /// </summary>
  void setTeamColor(int type) {
    if(type == 0)colorBtn[0].transform.DOScale(Vector3.one * 1.3f, 0.3f);
    else colorBtn[0].transform.DOScale(Vector3.one * 0.8f, 0.3f);
    if(type == 1)colorBtn[1].transform.DOScale(Vector3.one * 1.3f, 0.3f);
    else colorBtn[1].transform.DOScale(Vector3.one * 0.8f, 0.3f);
    if(type == 2)colorBtn[2].transform.DOScale(Vector3.one * 1.3f, 0.3f);
    else colorBtn[2].transform.DOScale(Vector3.one * 0.8f, 0.3f);
    if(type == 3)colorBtn[3].transform.DOScale(Vector3.one * 1.3f, 0.3f);
    else colorBtn[3].transform.DOScale(Vector3.one * 0.8f, 0.3f);
  }

  public void changeBgm() {
    AudioManager.Instance.ChangeBGMVolume(bgmSldr.value);
  }

  public void changeSe() {
    AudioManager.Instance.ChangeSEVolume(seSldr.value);
  }

  // リンクタップ時に外部ブラウザが開く
  public void tap_APP() {
    string url = string.Empty;
    // url is set only on Android and iPhone players.
    if(Application.platform == RuntimePlatform.Android) {
      url = "https://play.google.com/store/apps/details?id=net.selterix.kusayakyu2";
    }
    if(Application.platform == RuntimePlatform.IPhonePlayer) {
      url = "https://itunes.apple.com/jp/app/id1065745980?mt=8";
    }
    Application.OpenURL(url);
  }

  public void tap_Link(int type) {
    // Only types 0 to 4, 6, 7 and 12 open a page; any other value does nothing.
    if(type == 0) {
      Application.OpenURL("https://twitter.com/sample_dev");
    }
    else if(type == 1) {
      Application.OpenURL("https://twitter.com/sample_artist");
    }
    else if(type == 2) {
      Application.OpenURL("http://free-music.example");
    }
    else if(type == 3) {
      Application.OpenURL("http://free-sound.example");
    }
    else if(type == 4) {
      Application.OpenURL("http://illust-blog.example");
    }
    else if(type == 6) {
      Application.OpenURL("https://twitter.com/sample_designer");
    }
    else if(type == 7) {
      Application.OpenURL("https://www.tools-site.example");
    }
    else if(type == 12) {
      Application.OpenURL("http://twitter.com/sample_engineer");
    }
  }

  public void sentMail() {
    OpenMailer.openMailer();
  }

  public void tap_Review() {
    // review is handed to the dialog as its action.
    comfirmPnl.SetActive(true);
    comfirmWindow.setConfirmInformation(comfirmPnl.transform,
      "Information", "今後の開発の為に高評価をして頂けると嬉しいです。\n不具合や要望に関しては「お問い合わせ」にてご連絡ください。", "とじる", "レビュー", null,
      review);
  }

  public void review() {
    // The review key is set to 1 and saved before the store page opens.
    PlayerPrefs.SetInt("review", 1);
    PlayerPrefs.Save();
    string url = string.Empty;
    if(Application.platform == RuntimePlatform.Android) {
      url = "market://details?id=net.selterix.koshien";
    }
    if(Application.platform == RuntimePlatform.IPhonePlayer) {
      url = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?" +
            "id=1296799154&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    }
    Application.OpenURL(url);
  }

  public void tap_Backup() {
    comfirmPnl.SetActive(true);
    comfirmWindow.setConfirmInformation(comfirmPnl.transform,
      "Information", "引き継ぎやデータの復旧が可能ですが、運営が発行する復元コードが必要です。必要な方は問い合わせ下さい。", "とじる", "復元する", null,
      showBackup);
  }

  public void showBackup() {
    backupPnl.SetActive(true);
  }
  public void closeBackup() {
    backupPnl.SetActive(false);
  }

  public void changeBackupCode() {
    // Keeps the last typed text; it is checked only when the restore runs.
    backupCode = backupCodeTxt.text;
  }

  public void tap_exeBackup() {
    comfirmPnl.SetActive(true);
    comfirmWindow.setConfirmInformation(comfirmPnl.transform,
      "Information", "復元を実行します。よろしいですか？", "とじる", "実行", null,
      callBack_exeBackup);
  }

  public void callBack_exeBackup() {
    StartCoroutine(exeBackup());
  }

  IEnumerator exeBackup() {
    // Waits one frame. Only a code that parses as an int and is above 1000 is sent, so "1000" or
    // "abc" get error 110.
    yield return null;
    int backupNumber = 0;
    if(int.TryParse(backupCode, out backupNumber) && backupNumber > 1000) {
      StartCoroutine(getTeamData(backupNumber));
    } else {
      comfirmPnl.SetActive(true);
      comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "入力したコードが正しくありません（エラー110）", string.Empty, "OK", null, null);
    }
  }

  // データベースからデータを取得する
  IEnumerator getTeamData(int backupNumber) {
    WWWForm form = new WWWForm();
    // teamID is always 1; the server is looked up by the backup code.
    form.AddField("teamID", 1);
    form.AddField("backupCode", backupNumber);

    WWW www = new WWW(getURL, form);
    yield return www;
    // There are three outcomes: a transport error shows 111, a body that is exactly "null" shows
    // 112, and anything else is parsed as ServerData.
    if (www.error != null) {
      Debug.Log("select Error!");
      comfirmPnl.SetActive(true);
      comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "復元できませんでした。（エラー111）", string.Empty, "OK", null, null);
    } else {
      if(www.text == "null") {
        comfirmPnl.SetActive(true);
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "データが見つかりませんでした。（エラー112）", string.Empty, "OK", null, null);
      } else {
        // ServerData carries nested JSON strings, each turned into its own type by
        // TeamData.json2Data.
        ServerData svData = JsonUtility.FromJson<ServerData>(www.text);
        Main._team = TeamData.json2Data<Team>(svData.TeamData);
        Main._itemData = TeamData.json2Data<Point>(svData.ItemData);
        // When ProTeamData is empty, the pro team is set up fresh with initProTeam instead of
        // loaded.
        if(svData.ProTeamData != string.Empty) {
          Main._proTeam = TeamData.json2Data<ProTeam>(svData.ProTeamData);
          SaveData.SetClass("proTeam", Main._proTeam);
        } else {
          TeamData.initProTeam();
        }
        // 不要なイベントを削除
        Main._team.Events.RemoveAll(e => e.EventNo < 1 || e.EventNo > 12);
        Main._team.EventEnd = 0;
        SaveData.SetClass("team", Main._team);
        SaveData.SetClass("point", Main._itemData);
        SaveData.Remove("gameLog");
        SaveData.Remove("changePlayerLog");

        // リーグ戦の情報をクリア
        Main._team.TopBot = TopBot.Undecided; PlayerPrefs.DeleteKey("topbot");
        Main._proTeam.DailyWin = 0;
        Main._proTeam.DailyLevel = 0;
        Main._proTeam.DailyClear = 0;
        Main._proTeam.DailyCount = 0;
        SaveData.Remove("versusGameLog");
        SaveData.Remove("versusPlayerLog");
        SaveData.Save();

        // In test mode the server call is skipped.
        if(!Main.testMode) {
          StartCoroutine(setMigration());
        }

        comfirmPnl.SetActive(true);
        // reLoad runs as the dialog's action, so the restored data is only shown after the reload.
        comfirmWindow.setConfirmInformation(comfirmPnl.transform, "Information", "復元が完了しました。\n反映する為に読み込みを行います。", string.Empty, "OK", null, reLoad);
      }
    }
  }

  // 読み込みをやり直す
  public void reLoad() {
    // Clearing initFlg and naming Main as the next scene sends the reload through the loading
    // scene; unused assets are then unloaded and a garbage collection forced.
    Main.initFlg = false;
    Loading.nexet_secne = "Main";
    SceneManager.LoadScene("loading");
    Resources.UnloadUnusedAssets();
    GC.Collect();
  }

  IEnumerator setMigration() {
    WWWForm form = new WWWForm();
    // Posts the restored TeamID with migration 0; the result is only logged, and the player is
    // never shown a failure.
    form.AddField("id", Main._team.TeamID);
    form.AddField("migration", 0);

    WWW www = new WWW(migrationURL, form);
    yield return www;
    if (www.error != null) {
      Debug.Log("upd Error!");
    } else {
      Debug.Log("upd Success");
    }
  }

}
