using System;

// お知らせ（getInformation.php の1件）。キー名はサーバーのJSONと同じ
[Serializable]
public class InfoData {
	/// <summary>
	/// String fields start empty rather than null.
	/// </summary>
	public int InfoNo;
	public string TeamID = string.Empty;
	public string InfoTitle = string.Empty;
	public string InfoDate = string.Empty;
	public string Message = string.Empty;
	// 1:ダイヤ、2:ポイント、10〜:アイテム、900〜:施設
	public int Item;
	public int Num;
}
