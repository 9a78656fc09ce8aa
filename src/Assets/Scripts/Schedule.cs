/*
 * Serializable record of month, week and game counters plus a float weather value.
 */
using System;
using UnityEngine;

[Serializable]
public class Schedule {
	/// <summary>
	/// SerializeField lets Unity store these private fields; the properties pass values through
	/// unchecked.
	/// </summary>
	[SerializeField]
	private int month, week, game;
	[SerializeField]
	private float weather;

	public Schedule() {
	}

	public int Month {
		get { return month; }
		set { month = value; }
	}

	public int Week {
		get { return week; }
		set { week =  value; }
	}

	public int Game {
		get { return game; }
		set { game =  value; }
	}

	public float Weather {
		get{ return weather; }
		set{ weather = value; }
	}
}
