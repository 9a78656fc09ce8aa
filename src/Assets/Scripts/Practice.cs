using System;
using System.Collections.Generic;
using UnityEngine;

// 練習メニュー（マスタデータ PracticeDataTable の1件）
[Serializable]
public class Practice {
	/// <summary>
	/// Filled only by JsonUtility through these private fields, since there are no setters.
	/// </summary>
	[SerializeField]
	private string id, name;
	[SerializeField]
	private int category, level;
	[SerializeField]
	private int canRain, bonusType;
	[SerializeField]
	private float efficacy, groundDamage;
	[SerializeField]
	private List<string> growup, decrease;

	public Practice() {
	}

	public string Id {
		get { return id; }
	}

	public string Name {
		get { return name; }
	}

	// 練習カテゴリ（0〜5、5はボール拾い）
	public int Category {
		get { return category; }
	}

	public int Level {
		get { return level; }
	}

	// 雨の日に要る室内練習場Lv（0は屋外でも可）
	public int CanRain {
		get { return canRain; }
	}

	// ミッションの種類（0はなし）
	public int BonusType {
		get { return bonusType; }
	}

	// 練習効率
	public float Efficacy {
		get { return efficacy; }
	}

	// グラウンドの傷み（負はグラウンド整備）
	public float GroundDamage {
		get { return groundDamage; }
	}

	// 上がるステータス名
	public List<string> Growup {
		get { return growup; }
	}

	// 下がるステータス名
	public List<string> Decrease {
		get { return decrease; }
	}

	/// <summary>
	/// Shallow copy. The Growup and Decrease lists stay shared with the original, so editing one
	/// edits both.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}
}
