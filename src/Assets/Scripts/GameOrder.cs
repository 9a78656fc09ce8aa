/*
 * Code can only read these values: JsonUtility fills the fields from master data, and each
 * property returns its field unchanged.
 */
using System;
using UnityEngine;

// 試合の作戦（マスタデータ SystemTable.Order の1件）
[Serializable]
public class GameOrder {
	[SerializeField]
	private int no;
	[SerializeField]
	private string name, category;
	[SerializeField]
	private int runner, outCount, skill;

	public GameOrder() {
	}

	public int No {
		get { return no; }
	}

	public string Name {
		get { return name; }
	}

	// "攻撃" か "守備"
	public string Category {
		get { return category; }
	}

	// 0以外はランナーがいる時だけの作戦
	public int Runner {
		get { return runner; }
	}

	public int OutCount {
		get { return outCount; }
	}

	public int Skill {
		get { return skill; }
	}
}
