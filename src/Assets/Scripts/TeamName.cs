/*
 * Holds team rows in a ScriptableObject list. Each Param carries an ID, an area code, a match
 * name, a nickname and an abbreviation.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

public class TeamName : ScriptableObject
{
	//データシートの内容と同じ並びの変数を作ります
	[Serializable]
	public class Param
	{
		public int No;      //事業ID
		public string AreaNo;       //地域区分
		public string Name;     //データ：試合用ネーム
		public string Short;    //データ：愛称ネーム
		public string Ini; //データ：ネーム略称
	}

	//スクリプタブルオブジェクトから取り出せるように、シートの数だけ用意します。
	public List<Param>param = new List<Param>();
}
