using System;
using System.Collections.Generic;
using UnityEngine;

// 1打席（1球）の結果。試合の再開用に保存される
[Serializable]
public class GameLog {
	/// <summary>
	/// Unity's serializer saves private fields that carry SerializeField, and it matches them by
	/// name, so renaming one drops its value from logs already saved.
	/// </summary>
	[SerializeField]
	private string batterName, battingResult;
	[SerializeField]
	private int outCount, addPoint;
	[SerializeField]
	private int ballType, defense, resultType;
	[SerializeField]
	private int batsCount, hitsCount, homerunCount;
	[SerializeField]
	private List<Runner> runner;

	/// <summary>
	/// This constructor leaves Runner null until it is assigned or deserialized.
	/// </summary>
	public GameLog() {
	}

	public string BatterName {
		get { return batterName; }
		set { batterName = value; }
	}

	// 結果の文（"三振"、"センター前安打" など）
	public string BattingResult {
		get { return battingResult; }
		set { battingResult = value; }
	}

	public int OutCount {
		get { return outCount; }
		set { outCount = value; }
	}

	// 入った点
	public int AddPoint {
		get { return addPoint; }
		set { addPoint = value; }
	}

	// 打球（0:ゴロ、1:フライ、2:単打、3:2塁打、4:3塁打、5:本塁打）
	public int BallType {
		get { return ballType; }
		set { ballType = value; }
	}

	// 打球を処理した守備位置
	public int Defense {
		get { return defense; }
		set { defense = value; }
	}

	// 1:安打、2:エラー、3:アウト
	public int ResultType {
		get { return resultType; }
		set { resultType = value; }
	}

	public int BatsCount {
		get { return batsCount; }
		set { batsCount = value; }
	}

	public int HitsCount {
		get { return hitsCount; }
		set { hitsCount = value; }
	}

	public int HomerunCount {
		get { return homerunCount; }
		set { homerunCount = value; }
	}

	// 打席後のランナー
	public List<Runner> Runner {
		get { return runner; }
		set { runner = value; }
	}
}
