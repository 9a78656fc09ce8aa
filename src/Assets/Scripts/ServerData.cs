using System;

// サーバーに登録したチームの情報（getTeam.php などの答え）。キー名はサーバーのJSONと同じ
[Serializable]
public class ServerData {
	/// <summary>
	/// Field names must match the server's JSON keys, since JsonUtility maps by name.
	/// </summary>
	public string TeamName = string.Empty;
	// JSON文字列のまま（Team / Point / ProTeam）
	public string TeamData = string.Empty;
	public string ItemData = string.Empty;
	public string ProTeamData = string.Empty;
	public int Dia;
	public int OldFlg;
	public int Compensation;
	public int Migration;
}
