using System;
using UnityEngine;

// 練習ミッション
[Serializable]
public class Mission {
	[SerializeField]
	private int missionType;
	[SerializeField]
	private int complete;

	public Mission() {
	}

	public Mission(int missionType) {
		MissionType = missionType;
	}

	// 練習の BonusType と同じ種類
	public int MissionType {
		get { return missionType; }
		set { missionType = value; }
	}

	// 1:達成
	public int Complete {
		get { return complete; }
		set { complete = value; }
	}

	/// <summary>
	/// Shallow copy. Both fields are ints, so the copy shares no state with the original.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}
}
