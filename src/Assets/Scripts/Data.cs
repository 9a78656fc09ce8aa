/*
 * Holds rows in a ScriptableObject list, where each row is a number plus a name, in the same order
 * as the data sheet's columns.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

public class Data : ScriptableObject
{
	//データシートの内容と同じ並びの変数を作ります
	[Serializable]
	public class Param
	{
		public int No;          //No
		public string Name;     //名前
	}

	//スクリプタブルオブジェクトから取り出せるように、シートの数だけ用意します。
	public List<Param>param = new List<Param>();
}
