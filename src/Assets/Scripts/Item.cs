using System;
using UnityEngine;

// アイテム・施設（Point の Item / Facility）
[Serializable]
public class Item {
	[SerializeField]
	private string id, name, description;
	[SerializeField]
	private int dia, point;
	[SerializeField]
	private int num;

	public Item() {
	}

	public string Id {
		get { return id; }
		set { id = value; }
	}

	public string Name {
		get { return name; }
		set { name = value; }
	}

	public string Description {
		get { return description; }
		set { description = value; }
	}

	// 値段（ダイヤ）
	public int Dia {
		get { return dia; }
		set { dia = value; }
	}

	// 値段（ポイント）
	public int Point {
		get { return point; }
		set { point = value; }
	}

	// 所持数
	public int Num {
		get { return num; }
		set { num = value; }
	}

	/// <summary>
	/// This is a shallow copy, but every field is a string or int, so changing the clone never
	/// changes the original. Callers must cast the result to Item.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}
}
