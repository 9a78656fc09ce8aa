/*
 * Holds one player's identity, roster slot, ratings, abilities and season counts as a serializable
 * record that the team helpers read and change in place. An instance comes from the empty
 * constructor, from the copy constructor or Clone when a separate object is needed, or from Get,
 * which builds one from a single comma-separated data row.
 */
using UnityEngine; 

[System.Serializable]
public class Player  {
	public Player() {
	}

	/// <summary>
	/// Copies every declared field one by one. Strings are immutable, so the new object shares no
	/// changeable state with the source.
	/// </summary>
	public Player(Player player) {
		Id = player.Id;
		Name = player.Name;
		Year = player.Year;
		Draft = player.Draft;
		State = player.State;
		Hand = player.Hand;
		Bat = player.Bat;
		Utility = player.Utility;
		Posistion = player.Posistion;
		Sequence = player.Sequence;
		Personality = player.Personality;
		PitcherType = player.PitcherType;
		Speed = player.Speed;
		Control = player.Control;
		Breaking = player.Breaking;
		Life = player.Life;
		DecrementLife = player.DecrementLife;
		MaxLife = player.MaxLife;
		Contact = player.Contact;
		Power = player.Power;
		Run = player.Run;
		Throwing = player.Throwing;
		Defense = player.Defense;
		Coop = player.Coop;
		Efficacy = player.Efficacy;
		Ability1 = player.Ability1;
		Ability2 = player.Ability2;
		Ability3 = player.Ability3;
		BatsCount = player.BatsCount;
		HitsCount = player.HitsCount;
		HomerunCount = player.HomerunCount;
		BPoint = player.BPoint;
		PPoint = player.PPoint;
		Practice = player.Practice;
		Group = player.Group;
		Book = player.Book;
		Substitution = player.Substitution;
		Memo = player.Memo;
	}

	/// <summary>
	/// Shallow copy carrying the same field values as the copy constructor, returned as object, so
	/// callers must cast it back to Player.
	/// </summary>
	public object Clone() {
		return MemberwiseClone();
	}

	/// <summary>
	/// Splits on commas and needs exactly 28 columns, otherwise logs a warning and returns null.
	/// Columns 10 and 24 are skipped, and Draft, Efficacy, the season counts, Practice, Group,
	/// Book, Substitution and Memo keep their defaults. A malformed number makes Convert.ToInt32 or
	/// float.Parse throw instead of returning null.
	/// </summary>
	public static Player Get(string str) {
			string[] lines = str.Split(","[0]);
			if (lines.Length != 28) {
					Debug.LogWarning("Row not match " + str);
					return null;
			}
			Player player = new Player();
			player.Id = lines[0];
			player.Name = lines[1];
			player.Year = System.Convert.ToInt32(lines[2]);
			player.State = System.Convert.ToInt32(lines[3]);
			player.Hand = System.Convert.ToInt32(lines[4]);
			player.Bat = System.Convert.ToInt32(lines[5]);
			player.Utility = System.Convert.ToInt32(lines[6]);
			player.Posistion = System.Convert.ToInt32(lines[7]);
			player.Sequence = System.Convert.ToInt32(lines[8]);
			player.Personality = System.Convert.ToInt32(lines[9]);
			player.PitcherType = System.Convert.ToInt32(lines[11]);
			player.Speed = float.Parse(lines[12]);
			player.Control = float.Parse(lines[13]);
			player.Breaking = float.Parse(lines[14]);
			player.Life = float.Parse(lines[15]);
			player.DecrementLife = float.Parse(lines[16]);
			player.MaxLife = float.Parse(lines[17]);
			player.Contact = float.Parse(lines[18]);
			player.Power = float.Parse(lines[19]);
			player.Run = float.Parse(lines[20]);
			player.Throwing = float.Parse(lines[21]);
			player.Defense = float.Parse(lines[22]);
			player.Coop = float.Parse(lines[23]);
			player.Ability1 = System.Convert.ToInt32(lines[25]);
			player.Ability2 = System.Convert.ToInt32(lines[26]);
			player.Ability3 = System.Convert.ToInt32(lines[27]);

			return player;
	}

	public string Id;
	public string Name;
	public int Year;
	public int Draft;
	public int State;
	public int Hand;
	public int Bat;
	/// <summary>
	/// Digit-packed position flags read by TeamData.getIntDigit: thousands pitcher, hundreds
	/// catcher, tens infield, ones outfield, under a leading 1, so 10000 means no flags.
	/// </summary>
	public int Utility;
	public int Posistion;
	/// <summary>
	/// TeamData treats 1-9 as the starting nine and 10-18 as the bench.
	/// </summary>
	public int Sequence;
	public int Personality;
	public int PitcherType;

	/// <summary>
	/// Kept on the speed scale, clamped to 100-165 at creation, unlike the 10-110 ratings;
	/// TeamData.convertFromSpeed brings it back to that scale.
	/// </summary>
	public float Speed;
	public float Control;
	public float Breaking;
	public float Life;
	public float DecrementLife;
	public float MaxLife;
	public float Contact;
	public float Power;
	public float Run;
	public float Throwing;
	public float Defense;
	public float Coop;
	public float Efficacy;

	public int Ability1;
	public int Ability2;
	public int Ability3;

	// For オーダー
	public int BatsCount;
	public int HitsCount;
	public int HomerunCount;
	public float BPoint;
	public float PPoint;

	public int Practice;
	public int Group;
	public int Book;
	public int Substitution;
	public string Memo;
}
