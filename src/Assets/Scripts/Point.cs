/*
 * JsonUtility reads and writes the private fields, and code uses the matching properties. The
 * parameterless constructor starts all three lists empty. The copy constructor copies every
 * counter and builds new lists, filling the item lists with the Clone result of each Item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// ポイント・ダイヤ・アイテム・施設・課金の記録（マスタデータ PointDataTable）
[Serializable]
public class Point {
	[SerializeField]
	private int coin, dia, useDia;
	[SerializeField]
	private int gameReset, firstbonus;
	[SerializeField]
	private int beginnerSet, developSet, managerSet;
	[SerializeField]
	private int iap1Num, iap2Num, iap3Num, iap4Num, iap5Num;
	[SerializeField]
	private int groundLevel, indoorLevel;
	[SerializeField]
	private List<Item> item, facility;
	[SerializeField]
	private List<int> receiveInfoNo;

	/// <summary>
	/// A new record has every counter at 0 and three empty lists, never null.
	/// </summary>
	public Point() {
		Item = new List<Item>();
		Facility = new List<Item>();
		ReceiveInfoNo = new List<int>();
	}

	/// <summary>
	/// point's three lists must not be null, since each is read while the copy is built.
	/// </summary>
	public Point(Point point) {
		Coin = point.Coin;
		Dia = point.Dia;
		UseDia = point.UseDia;
		GameReset = point.GameReset;
		Firstbonus = point.Firstbonus;
		BeginnerSet = point.BeginnerSet;
		DevelopSet = point.DevelopSet;
		ManagerSet = point.ManagerSet;
		Iap1Num = point.Iap1Num;
		Iap2Num = point.Iap2Num;
		Iap3Num = point.Iap3Num;
		Iap4Num = point.Iap4Num;
		Iap5Num = point.Iap5Num;
		GroundLevel = point.GroundLevel;
		IndoorLevel = point.IndoorLevel;
		Item = new List<Item>();
		// The lists are new, so adding or removing entries on the copy leaves the original's lists
		// as they were.
		Item.AddRange(point.Item.Select(i => (Item)i.Clone()));
		Facility = new List<Item>();
		Facility.AddRange(point.Facility.Select(i => (Item)i.Clone()));
		ReceiveInfoNo = new List<int>();
		// The notice numbers are ints, so the copied values stand on their own.
		ReceiveInfoNo.AddRange(point.ReceiveInfoNo);
	}

	public int Coin {
		get { return coin; }
		set { coin = value; }
	}

	public int Dia {
		get { return dia; }
		set { dia = value; }
	}

	// 使ったダイヤの累計
	public int UseDia {
		get { return useDia; }
		set { useDia = value; }
	}

	// 1:試合をなかったことにした
	public int GameReset {
		get { return gameReset; }
		set { gameReset = value; }
	}

	// 初回購入ボーナス（0:未購入、1:購入済み、2:受取済み）
	public int Firstbonus {
		get { return firstbonus; }
		set { firstbonus = value; }
	}

	public int BeginnerSet {
		get { return beginnerSet; }
		set { beginnerSet = value; }
	}

	public int DevelopSet {
		get { return developSet; }
		set { developSet = value; }
	}

	public int ManagerSet {
		get { return managerSet; }
		set { managerSet = value; }
	}

	// 課金アイテムごとの購入回数
	public int Iap1Num {
		get { return iap1Num; }
		set { iap1Num = value; }
	}

	public int Iap2Num {
		get { return iap2Num; }
		set { iap2Num = value; }
	}

	public int Iap3Num {
		get { return iap3Num; }
		set { iap3Num = value; }
	}

	public int Iap4Num {
		get { return iap4Num; }
		set { iap4Num = value; }
	}

	public int Iap5Num {
		get { return iap5Num; }
		set { iap5Num = value; }
	}

	public int GroundLevel {
		get { return groundLevel; }
		set { groundLevel = value; }
	}

	public int IndoorLevel {
		get { return indoorLevel; }
		set { indoorLevel = value; }
	}

	public List<Item> Item {
		get { return item; }
		set { item = value; }
	}

	public List<Item> Facility {
		get { return facility; }
		set { facility = value; }
	}

	// 受け取り済みのお知らせ番号
	public List<int> ReceiveInfoNo {
		get { return receiveInfoNo; }
		set { receiveInfoNo = value; }
	}
}
