/*
 * JsonUtility reads and writes the private fields, and code uses the matching properties. Clone
 * makes a shallow copy; with only ints and a string as fields, the copy does not share changeable
 * state with the original.
 */
using System;
using UnityEngine;

// イベント（マスタデータ EventDataTable の1件、チームに積まれる予定）
[Serializable]
public class Event {
	[SerializeField]
	private int eventNo;
	[SerializeField]
	private string eventName;
	[SerializeField]
	private int month, week, scheduleIndex;
	[SerializeField]
	private int once;

	public Event() {
	}

	public int EventNo {
		get { return eventNo; }
		set { eventNo = value; }
	}

	public string EventName {
		get { return eventName; }
		set { eventName = value; }
	}

	// 発生する月・週（0は指定なし）
	public int Month {
		get { return month; }
		set { month = value; }
	}

	public int Week {
		get { return week; }
		set { week = value; }
	}

	// SystemTable.Schedule の位置（試合などの日程イベント）
	public int ScheduleIndex {
		get { return scheduleIndex; }
		set { scheduleIndex = value; }
	}

	// 1回だけのイベント（1:未実行、0:実行済み）
	public int Once {
		get { return once; }
		set { once = value; }
	}

	public object Clone() {
		return this.MemberwiseClone();
	}
}
