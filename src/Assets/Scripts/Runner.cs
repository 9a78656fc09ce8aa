/*
 * Serializable pair of an int bag and a Player, exposed through unchecked properties.
 */
using UnityEngine;
using System;

[Serializable]
public class Runner {
	[SerializeField]
	private int bag;
	[SerializeField]
	private Player status;

	public Runner() {

	}

	public Runner(int bag, Player runner) {
		Bag = bag;
		Status = runner;
	}

	public int Bag {
		get	{ return bag; }
		set	{ bag = value; }
	}

	public Player Status {
		get { return status; }
		set {
			status = value;
		}
	}

	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares the same Player object as the source.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}
}
