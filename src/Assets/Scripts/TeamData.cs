/*
 * Static helpers for a high-school baseball team kept in the shared Main state: they generate
 * rookies and opponents, score players and teams, move team rank, apply training growth and
 * advance the schedule. New players are built from getUtility (digit-packed positions read back
 * through getIntDigit), getType and getStatus, whose randomness sets every rating. Growth is
 * gathered per player in growUpPlayer by changeGrowUp and only reaches Main._team.Players when
 * refGrowUpStatus runs. fixTeam and fixProTeam renumber and reposition rosters and save when
 * anything changed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class TeamData : MonoBehaviour {

	/// <summary>
	/// Growth entries keyed by Id that hold only deltas in the stat fields, not full ratings;
	/// nothing in this class clears the list.
	/// </summary>
	public static List<Player> growUpPlayer = new List<Player>();
	/// <summary>
	/// Base ratings indexed by baseNo (0-2) in insertRookie.
	/// </summary>
	private static float[] rookieBase = {23f, 38f, 53f};
	/// <summary>
	/// Indexed by rank and also by rank+1 for Life and strong pitchers, so rank can go up to 8 at
	/// most.
	/// </summary>
	private static float[] enemyBase = {12f, 28f, 40f, 55f, 65f, 75f, 81f, 94f, 96f, 100f};
	/// <summary>
	/// Values added to the ones digit of a utility: 1 means any outfield spot, 7-9 one fixed spot.
	/// </summary>
	private static int[] outfield = {1, 7, 8, 9};
	/// <summary>
	/// Values added to the utility: 10 sets the tens digit to 1 (any infield spot), 30-60 set it to
	/// 3-6 (one fixed spot).
	/// </summary>
	private static int[] infield = {10, 30, 40, 50, 60}; 
	/// <summary>
	/// Set by nextWeek, which then ignores further calls; nothing here sets it back to false.
	/// </summary>
	public static bool loadingFlg = false;

	/// <summary>
	/// JsonUtility cannot write a bare list at the top level, so list2Json wraps it in an object
	/// with a single target field.
	/// </summary>
	[Serializable]
	private class Serialization<T>
	{
			[SerializeField]
			public List<T> target;
			public Serialization()
			{
			}
			public Serialization(List<T> target)
			{
					this.target = target;
			}
			public List<T> ToList() { return target; }
	}

	public class JsonHelper
	{
			/// <summary>
			/// Takes a bare JSON array, wraps it as {"list": ...} so JsonUtility can read it, and
			/// returns the inner list.
			/// </summary>
			public static List<T> ListFromJson<T>(string json)
			{
					string newJson = "{ \"list\": " + json + "}";
					Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
					return wrapper.list;
			}

			[Serializable]
			private class Wrapper<T>
			{
					public List<T> list;
			}
	}

	public static void changeFPS(int fps) {
		Application.targetFrameRate = fps;
	}

	/// <summary>
	/// Adds a random integer from 1000 to 9998, since Random.Range with ints leaves out the upper
	/// bound.
	/// </summary>
	public static string createTeamID(string date) {
		return date + UnityEngine.Random.Range(1000, 9999);
	}

	public static string data2Json<T>(T obj) where T : class, new()
	{
			return JsonUtility.ToJson(obj);
	}
	/// <summary>
	/// On a parse exception the error is logged and null is returned, so callers must check for
	/// null.
	/// </summary>
	public static T json2Data<T>(string json) where T : class, new()
	{
			T obj = null;
			try
			{
					obj = JsonUtility.FromJson<T>(json);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			return obj;
	}
	
	public static string list2Json<T>(List<T> list)
	{
			Serialization<T> wrapper = new Serialization<T>(list);
			return JsonUtility.ToJson(wrapper);
	}
	public static List<T> json2List<T>(string json)
	{
		return JsonHelper.ListFromJson<T> (json);
	}

	/// <summary>
	/// すでに報酬もらってるか
	/// </summary>
	public static bool isAlreadyRecieve(int infoNo) {
		for (int index = 0; index < Main._itemData.ReceiveInfoNo.Count; index++) {
			if (Main._itemData.ReceiveInfoNo[index] == infoNo)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Five plus the higher of TeamRank and ScoutRank; for example TeamRank 2 and ScoutRank 3 give
	/// 8.
	/// </summary>
	public static int getScoutNum() {
		if (Main._team.TeamRank > Main._team.ScoutRank)
			return 5 + Main._team.TeamRank;

		return 5 + Main._team.ScoutRank;
	}

	/// <summary>
	/// Ranks run from 0 to 4. A win can raise the rank by at most one step and a loss can lower it
	/// by at most one. A win at rank 4 changes nothing. On a loss, gameWin 1 always drops one step,
	/// clamped at 0. Any other loss drops only ranks 3 and 4, and only when the win counts are low.
	/// </summary>
	public static int checkTeamRank(int currentRank, int gameWin, int lastGameWin, bool winFlg) {
		int ranking = currentRank;
		if(winFlg) { 	//勝利した場合 
			switch(currentRank) {
			case 0: 	//現在ランク「D」の場合 
				ranking = 1;		//C 
				break;
			case 1: 	//現在ランク「C」の場合 
				if(gameWin >= 3)
					ranking = 2;		//B 
				break;
			case 2: 	//現在ランク「B」の場合 
				if(gameWin >= 6 || (lastGameWin >= 4 && gameWin >= 4))
					ranking = 3;		//A 
				break;
			case 3: 	//現在ランク「A」の場合 
				if((lastGameWin >= 7 && gameWin >= 6) || (lastGameWin >= 6 && gameWin >= 7))
					ranking = 4;		//AA 
				break;
			}
		}else {	//敗北の場合 
			if(gameWin == 1)
				ranking = Mathf.Clamp(ranking-1, 0, 4);	//ワンランク下へ(最下位:Dランク) 
			else {
				// && binds tighter than ||, so this reads (rank 3 with both counts under 4) or
				// (rank 4 with gameWin under 5, or both under 7); for example rank 4 with gameWin
				// 5 and lastGameWin 6 drops to 3.
				if(currentRank == 3 && gameWin < 4 && lastGameWin < 4 || currentRank == 4 
					&& (gameWin < 5 || (gameWin < 7 && lastGameWin < 7)))
					ranking -= 1;
			}
		}

		return ranking;
	}

	/// <summary>
	/// Adds or takes points by starting rank and win count, then clamps. For example rank 2 winning
	/// with gameWin 4 turns 50 into 56. A rank-0 loss leaves the points as they are, apart from the
	/// clamp.
	/// </summary>
	public static int calcTeamRankPoint(int startRank, int point, bool winFlg, int gameWin) {
		if(startRank >= 4) {		//AAランクの場合 
			if( winFlg ) {
				if(gameWin == 6)
					point += 3;
				else if(gameWin == 7)
					point += 6;
			} else {
				if(gameWin == 1)
					point -= 15;
				else if(gameWin == 2)
					point -= 9;
				else if(gameWin == 3)
					point -= 6;
				else if(gameWin == 4)
					point -= 3;
			}
		} else if(startRank >= 3) {		//Aランクの場合 
			if(winFlg) {
				if(gameWin == 5)
					point += 3;
				else if(gameWin == 6)
					point += 6;
				else if(gameWin == 7)
					point += 9;
			} else {
				if(gameWin == 1)
					point -= 10;
				else if(gameWin == 2)
					point -= 5;
				else if(gameWin == 3)
					point -= 3;
			}
		} else if(startRank >= 2) {		//Bランクの場合 
			if(winFlg) {
				if(gameWin == 3)
					point += 3;
				else if(gameWin == 4)
					point += 6;
				else if(gameWin == 5)
					point += 9;
				else if(gameWin == 6)
					point += 10;
				else if(gameWin == 7)
					point += 11;
			} else {
				if(gameWin == 1)
					point -= 5;
				else if(gameWin == 2)
					point -= 3;
			}
		} else if(startRank >= 1) {		//Cランクの場合 
			if(winFlg) {
				if(gameWin == 2)
					point += 2;
				else if(gameWin == 3)
					point += 6;
				else if(gameWin == 4)
					point += 9;
				else if(gameWin == 5)
					point += 10;
				else if(gameWin == 6)
					point += 11;
				else if(gameWin == 7)
					point += 12;
			} else {
				if(gameWin == 1)
					point -= 4;
			}
		} else {					//Dランクの場合 
			if(winFlg) {
				if(gameWin == 2)
					point += 6;
				else if(gameWin == 3)
					point += 7;
				else if(gameWin == 4)
					point += 10;
				else if(gameWin == 5)
					point += 11;
				else if(gameWin == 6)
					point += 12;
				else if(gameWin == 7)
					point += 13;
			}
		}

		// The floor of 19 sits one below the rank-1 threshold in getTeamRank, so clamped points
		// still read as rank 0.
		return Mathf.Clamp(point, 19, 100);
	}

	/// <summary>
	/// Inverse of the point bands; for example 64 gives 2 and 65 gives 3.
	/// </summary>
	public static int getTeamRank(int rankPoint) {
		if (rankPoint >= 90)
			return 4;
		if (rankPoint >= 65)
			return 3;
		if (rankPoint >= 40)
			return 2;
		if (rankPoint >= 20)
			return 1;

		return 0;
	}

	public static void changeGrowUp(Player target, float[] status) {
		changeGrowUp(target, status, 0);
	}

	/// <summary>
	/// status needs at least ten entries, in the order Speed, Control, Breaking, Contact, Power,
	/// Run, Throwing, Defense, Coop, MaxLife. Deltas add to an existing entry or start a new one. A
	/// null status only records convert. A non-zero convert replaces Utility on the growth entry,
	/// not on target.
	/// </summary>
	public static void changeGrowUp(Player target, float[] status, int convert) {
		bool check = false;
		foreach (Player player in growUpPlayer) {
			// 変更対象が成長を保持している場合
			if (player.Id == target.Id) {
				check = true;
				if(status != null) {
					player.Speed += status[0];
					player.Control += status[1];
					player.Breaking += status[2];
					player.Contact += status[3];
					player.Power += status[4];
					player.Run += status[5];
					player.Throwing += status[6];
					player.Defense += status[7];
					player.Coop += status[8];
					player.MaxLife += status[9];
				}

				if(convert != 0) {
					player.Utility = convert;
				}

				break;
			}
		}

		if (!check) {
			Player newPlayer = new Player();
			newPlayer.Id = target.Id;
			newPlayer.Name = target.Name;
			if(status != null) {
				newPlayer.Speed = status[0];
				newPlayer.Control = status[1];
				newPlayer.Breaking = status[2];
				newPlayer.Contact = status[3];
				newPlayer.Power = status[4];
				newPlayer.Run = status[5];
				newPlayer.Throwing = status[6];
				newPlayer.Defense = status[7];
				newPlayer.Coop = status[8];
				newPlayer.MaxLife = status[9];
			}

			if(convert != 0) {
				newPlayer.Utility = convert;
			}

			growUpPlayer.Add(newPlayer);
		}
	}

	public static void refGrowUpStatus(float rate) {
		refGrowUpStatus (rate, null);
	}

	/// <summary>
	/// Adds each growth delta times rate into the matching roster player, Speed delta included on
	/// the speed scale. The growth list is not emptied, so a second call adds the same growth
	/// again. A stored Utility is not applied here. editPlayers, when given, copies match results
	/// such as Life, counts and points back onto the roster.
	/// </summary>
	public static void refGrowUpStatus(float rate, List<Player> editPlayers) {
		foreach (Player player in Main._team.Players) {
			foreach (Player growUp in growUpPlayer) {
				if (player.Id == growUp.Id) {
					player.Speed += growUp.Speed * rate;
					player.Control += growUp.Control * rate;
					player.Breaking += growUp.Breaking * rate;
					player.Contact += growUp.Contact * rate;
					player.Power += growUp.Power * rate;
					player.Run += growUp.Run * rate;
					player.Throwing += growUp.Throwing * rate;
					player.Defense += growUp.Defense * rate;
					player.Coop += growUp.Coop * rate;
					player.MaxLife += growUp.MaxLife * rate;
					break;
				}
			}

			// 引数を変更するときだけ対応
			if (editPlayers != null) {
				foreach(Player editPlayer in editPlayers) {
					if(player.Id == editPlayer.Id) {
						 player.Life = editPlayer.Life;
						 player.BatsCount = editPlayer.BatsCount;
						 player.HitsCount = editPlayer.HitsCount;
						 player.HomerunCount = editPlayer.HomerunCount;
						 player.PPoint = editPlayer.PPoint;
						 player.BPoint = editPlayer.BPoint;
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps Throwing to a rating band two steps worse, draws a value inside that band, turns it
	/// into a speed and returns how far the pitcher falls short of it. For example Throwing 80
	/// gives index 2+2=4, a draw of 50 gives (50+188)/1.8 ≈ 132.2, and Speed 130 gives about 2.2,
	/// clamped to 0-45.
	/// </summary>
	public static float pitcherBonus(float speed, float throwing) {

		int index = getStatusIndex ((int)throwing) + 2;

		float rankBase = getRankStatus (index);

		float baseSpeed = convertToSpeed (rankBase);

		return Mathf.Clamp (Mathf.Clamp (baseSpeed, 100f, 145f) - speed, 0, 45f);
	}

	/// <summary>
	/// 偏りなく数値をだしたい
	/// </summary>
	/// <returns>数値</returns>
	/// <param name="current">現在の数値</param>
	/// <param name="startNum">開始数値</param>
	/// <param name="endNum">終了数値</param>
	public static int deffNumber(int current, int startNum, int endNum) {
		int selected = UnityEngine.Random.Range (startNum, endNum + 1);
		while (selected == current) {
			selected = UnityEngine.Random.Range (startNum, endNum + 1);
		}

		return selected;
	}

	/// <summary>
	/// ドラフト会議画面用に調整する
	/// </summary>
	/// <param name="players">チーム</param>
	public static void checkDraftPlayer(List<Player> players) {
		// Rebinds only the local variable to a sorted copy, so the caller's list order stays the
		// same while Draft changes still reach the shared Player objects.
		players = players.OrderBy(p => p.Sequence).ToList();

		// Batting picks go through only while canGoNum > finishNum, and finishNum also counts
		// pitching picks. For example a first player with BPoint 26 gets Draft 1 and raises
		// canGoNum to 3. Two more batters can then pass, but a pitching pick in between uses up
		// one of those places.
		int canGoNum = 1;
		bool check = false;
		bool check2 = false;
		bool check3 = false;
		int finishNum = 0;

		foreach (Player player in players) {
			// 投手指標
			if (player.PPoint >= 40f) {
				//１位
				player.Draft = 1;
				finishNum++;
			} else if (player.PPoint >= 32f) {
				// ２～３位
				player.Draft = UnityEngine.Random.Range (2, 4);
				finishNum++;
			} else if (player.PPoint >= 23f) {
				// 4~6位
				player.Draft = UnityEngine.Random.Range (4, 7);
				finishNum++;
			} else if (player.PPoint >= 15f) {
				// 育成位
				player.Draft = 7;
				finishNum++;
			}

			// 野手指標
			if (player.BPoint >= 25f && canGoNum > finishNum) {
				player.Draft = 1;

				if (!check) {
					canGoNum += 2;
					check = true;
					check2 = true;
					check3 = true;
				}
				finishNum++;

			} else if (player.BPoint >= 20f && canGoNum > finishNum) {
				// Keeps a better slot already given by pitching points (only 1 here), otherwise
				// draws slot 2 or 3.
				player.Draft = player.Draft != 0 && player.Draft < 2 ? player.Draft : UnityEngine.Random.Range(2, 4);

				if (!check2) {
					canGoNum += 1;
					check2 = true;
					check3 = true;
				}
				finishNum++;

			} else if (player.BPoint >= 13f && canGoNum > finishNum) {
				player.Draft = player.Draft != 0 && player.Draft < 4 ? player.Draft : UnityEngine.Random.Range(4, 7);
				if (!check3) {
					canGoNum += 1;
					check3 = true;
				}
				finishNum++;

			} else if (player.BPoint >= 7f && canGoNum > finishNum) {
				player.Draft = player.Draft != 0 && player.Draft < 7 ? player.Draft : 7;
				finishNum++;
			}
		}

		// 大誰もいなかったら
		if (finishNum == 0 && (players [0].BPoint >= 5f || players [0].PPoint >= 12f)) {
			int summaryPoint = calcDraftPlayerScore (players[0]);

			// サマリでいいやつだったら6割の確率で
			if(summaryPoint >= 720 && UnityEngine.Random.Range(0, 10) < 6)
				players [0].Draft = 7;
			// サマリが微妙だったらとりあえず育成で
			else if(summaryPoint < 720 && UnityEngine.Random.Range(0, 10) < 5)
				players [0].Draft = 7;
		}
	}

	/// <summary>
	/// Copies the catcher, infield and outfield digits and clears the pitcher digit; for example
	/// 11111 becomes 10111.
	/// </summary>
	public static int convertBatter(int currentUtility) {
		int utility = 10000;

		// 捕手
		utility += getIntDigit (currentUtility, 3) * 100;

		// 内外野
		utility += getIntDigit (currentUtility, 2) * 10;

		utility += getIntDigit (currentUtility, 1);

		return utility;
	}

	/// <summary>
	/// Merges digit by digit, with a non-zero digit of addUtility winning; for example current
	/// 10110 with add 11001 gives 11111. A flag can be added this way but never cleared.
	/// </summary>
	public static int convertUtility(int currentUtility, int addUtility) {
		int utility = 10000;
		utility += (getIntDigit(addUtility, 4) != 0 ? getIntDigit(addUtility, 4) : getIntDigit(currentUtility, 4)) * 1000;
		utility += (getIntDigit(addUtility, 3) != 0 ? getIntDigit(addUtility, 3) : getIntDigit(currentUtility, 3)) * 100;
		utility += (getIntDigit(addUtility, 2) != 0 ? getIntDigit(addUtility, 2) : getIntDigit(currentUtility, 2)) * 10;
		utility += getIntDigit(addUtility, 1) != 0 ? getIntDigit(addUtility, 1) : getIntDigit(currentUtility, 1);

		return utility;
	}

	//gameTeamから指定されたIDの背番号を返す
	public static int getPlayerSeq(Team gameTeam, string ID) {

		foreach (Player player in gameTeam.Players) {
			if (player.Id == ID)
				return player.Sequence;
		}

		return 0;
	}

	/// <summary>
	/// Returns a blank new Player rather than null when no one has that Sequence, so callers cannot
	/// detect a miss by a null check.
	/// </summary>
	public static Player getStopPlayer(Team gameTeam, int seq) {
		foreach (Player player in gameTeam.Players) {
			if (player.Sequence == seq)
				return player;
		}

		return new Player();
	}

	//gameTeamから指定されたIDの名前を返す
	public static string getStopPlayerName(Team gameTeam, string ID) {
		foreach (Player player in gameTeam.Players) {
			if (player.Sequence <= 9 && player.Id == ID)
				return player.Name;
		}

		return string.Empty;
	}

	/// <summary>
	/// Changes p in place and adds it to the roster. It takes Year one below the team year and
	/// Group from _sectionMax, and its draft mark is reset. It is not removed from ScoutPlayers
	/// here.
	/// </summary>
	public static string insertScout(Player p, string id, int seq, int pos) {
		p.Id = id;
		p.Year = (Main._team.Year-1);
		p.Posistion = pos;
		p.Sequence = seq;
		p.Group = (int)Main._sectionMax.Value;
		p.Draft = 0;
		Main._team.Players.Add (p);
		return p.Name;
	}

	/// <summary>
	/// The scout path: the rookie goes to ScoutPlayers with better base odds instead of joining the
	/// roster.
	/// </summary>
	public static string findRookie(int rank, string id, int seq, int pos) {
		return insertRookie (rank, id, seq, pos, true, true);
	}

	public static string insertRookie(int rank, string id, int seq, int pos) {
		return insertRookie (rank, id, seq, pos, false, true);
	}

	/// <summary>
	/// Picks a base tier, builds a rookie with random hand, position flags, personality and
	/// ratings, and adds it to ScoutPlayers or Players. Outside scouting, Range(0,6) &lt;= rank
	/// gives tier 1 with chance (rank+1)/6; for example rank 2 gives 50%. Scouting gives tier 2 at
	/// 20%, tier 1 at 30%, and the same rank roll for the rest. rank -1 forces personality 5 and
	/// tier 2.
	/// </summary>
	public static string insertRookie(int rank, string id, int seq, int pos, bool scoutFlg, bool nextPitcherflg) {
		int baseNo = 0;

		if (!scoutFlg) {
			if(UnityEngine.Random.Range(0, 6) <= rank) {
				baseNo = 1;
			} else {
				baseNo = 0;
			}

		} else {
			int rnd = UnityEngine.Random.Range(0, 10);
			if(rnd < 2) {
				baseNo = 2;
			} else if(rnd < 5) {
				baseNo = 1;
			} else {
				if(UnityEngine.Random.Range(0, 6) <= rank) {
					baseNo = 1;
				} else {
					baseNo = 0;
				}
			}
		}

		Player rookie = new Player();

		rookie.Id = id;
		// Indexes 0 to 661, so Main._data.param must hold at least 662 entries. Names are redrawn
		// until neither the roster nor the scout list uses them.
		rookie.Name = Main._data.param[UnityEngine.Random.Range (0, 662)].Name;

		while (isSameName(Main._team.Players, rookie.Name)) {
			rookie.Name = Main._data.param[UnityEngine.Random.Range (0, 662)].Name;
		}

		rookie.Year = (Main._team.Year - 1);
		rookie.State = 0;
		// Throwing hand is right 90% of the time. Batting side is right only for draws 6-9 (40%),
		// and then 3% of rookies bat both ways.
		rookie.Hand = UnityEngine.Random.Range (0, 10) > 0 ? GameSimulater.HAND.Right : GameSimulater.HAND.Left;
		rookie.Bat = UnityEngine.Random.Range (0, 10) > 5 ? GameSimulater.HAND.Right : GameSimulater.HAND.Left;
		if (UnityEngine.Random.Range (0, 100) < 3)
			rookie.Bat = GameSimulater.HAND.Both;

		rookie.Posistion = scoutFlg ? 0 : pos;
		rookie.Sequence = seq;
		rookie.Utility = getUtility (pos, nextPitcherflg);

		// Catchers and players with any infield flag except 3 (including 1 for every infield spot)
		// are forced to throw right-handed.
		if((getIntDigit(rookie.Utility, 2) >= 1 && getIntDigit(rookie.Utility, 2) != 3) || getIntDigit(rookie.Utility, 3) == 1) {
			rookie.Hand = GameSimulater.HAND.Right;
		}

		rookie.Personality = rank == -1 ? 5 : getType ();
		baseNo = rookie.Personality == 5 ? 2 : baseNo;

		// Only players with the pitcher flag get a pitcher type (1-5 from getType(true)). Others
		// get the floor values of the speed and rating clamps.
		rookie.PitcherType = getIntDigit (rookie.Utility, 4) == 1 ? getType (true) : 0;
		if (rookie.PitcherType == 0) {
			rookie.Speed = 100f;
			rookie.Control = 10f;
			rookie.Breaking = 10f;
		} else {
			rookie.Speed = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 0), true);
			rookie.Control = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 1));
			rookie.Breaking = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 2));
		}
		// The 20-100 clamp is tighter than getStatus's 10-110, and MaxLife starts equal to Life.
		rookie.Life = Mathf.Clamp (getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 8)), 20f, 100f);

		rookie.DecrementLife = 0f;
		rookie.MaxLife = rookie.Life;
		rookie.Contact = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 3));
		rookie.Power = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 4));
		rookie.Run = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 5));
		rookie.Throwing = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 6));
		rookie.Defense = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 7));
		rookie.Coop = getStatus (rookieBase [baseNo], isStrong(rookie.Personality, 9));

		rookie.Ability1 = 0;
		rookie.Ability2 = 0;
		rookie.Ability3 = 0;

		rookie.Efficacy = 0f;
		rookie.Practice = 1; //初期化
		rookie.Group = (int)Main._sectionMax.Value;

		rookie.Book = 0;
		rookie.Draft = 0;
		// For scouted rookies Draft holds a grade from 0 to 3: the base tier, 3 for personality 5,
		// and a 10% chance of raising tier 2 to 3.
		if(scoutFlg) {
			int tmpNo = rookie.Personality == 5 ? 3 : baseNo;
			if(tmpNo == 2 && UnityEngine.Random.Range(0, 10) < 1) {
				tmpNo = 3;
			}
			rookie.Draft = tmpNo;
			Main._team.ScoutPlayers.Add (rookie);
		}else
			Main._team.Players.Add (rookie);

		return rookie.Name;
	}

	/// <summary>
	/// Personality decides which stat indexes get the 1.5x growth and the stronger random spread.
	/// Indexes are 0 Speed, 1 Control, 2 Breaking, 3 Contact, 4 Power, 5 Run, 6 Throwing, 7
	/// Defense, 8 Life, 9 Coop, and personality 5 is strong in all of them.
	/// </summary>
	private static bool isStrong(int type, int status) {
		switch (type) {
		case 0:
			if(status == 9)
				return true;
			break;
		case 1:
			if(status == 1 || status == 7)
				return true;
			break;
		case 2:
			if(status == 2 || status == 5)
				return true;
			break;
		case 3:
			if(status == 0 || status == 4)
				return true;
			break;
		case 4:
			if(status == 8 || status == 3)
				return true;
			break;
		case 5:
			return true;
		default:
			break;
		}

		return false;
	}

	// 選手が何年生か
	private static int getEnemyYear(int seq, bool summerFlg) {

		int rnd = UnityEngine.Random.Range (0, 10);

		if (summerFlg) {
			// 夏
			if (seq <= 9) {
				if (rnd < 6)
					return 3;
				else if (rnd < 9)
					return 2;
				else
					return 1;
			} else {
				if (rnd < 6)
					return 1;
				else if (rnd < 9)
					return 2;
				else
					return 3;
			}

		} else {
			// 春
			if (seq <= 9) {
				if (rnd < 6)
					return 2;
				else
					return 1;
			} else {
				if (rnd < 6)
					return 1;
				else
					return 2;
			}
		}
	}

	/// <summary>
	/// Builds an opponent player but does not add it to any list. The Id is "e" plus no padded to
	/// three digits; for example no 7 gives "e007". Ratings come from enemyBase at rank. isSameName
	/// also reads Main._team.ScoutPlayers, so Main._team must be set whenever Main._data is.
	/// </summary>
	public static Player insertEnemyPlayer(bool summerFlg, int rank, int no, int pos, List<Player> players) {

		Player player = new Player ();

		player.Id = "e" + string.Format ("{0:D3}", no);

		if (Main._data == null) {
			player.Name = string.Empty;
		} else {
			player.Name = Main._data.param [UnityEngine.Random.Range (0, 662)].Name;

			while (isSameName (players, player.Name)) {
				player.Name = Main._data.param [UnityEngine.Random.Range (0, 662)].Name;
			}
		}

		player.Year = (int)Main._year.Value - getEnemyYear (no, summerFlg);
		player.State = 0;
		player.Hand = UnityEngine.Random.Range (0, 10) > 0 ? GameSimulater.HAND.Right : GameSimulater.HAND.Left;
		player.Bat = UnityEngine.Random.Range (0, 10) > 5 ? GameSimulater.HAND.Right : GameSimulater.HAND.Left;
		if (UnityEngine.Random.Range (0, 100) < 3)
			player.Bat = GameSimulater.HAND.Both;

		player.Utility = getUtility (pos);

		if((getIntDigit(player.Utility, 2) >= 1 && getIntDigit(player.Utility, 2) != 3) || getIntDigit(player.Utility, 3) == 1) {
			player.Hand = GameSimulater.HAND.Right;
		}

		player.Sequence = no + 1;
		player.Posistion = pos;

		player.Personality = getType ();
		// Position 1 always gets a pitcher type 1-5. Others get 0-3, and any non-zero value gives
		// them real pitching ratings.
		player.PitcherType = pos == 1 ? UnityEngine.Random.Range (1, 6) : UnityEngine.Random.Range (0, 4);
		if (player.PitcherType == 0) {
			player.Speed = 100f;
			player.Control = 10f;
			player.Breaking = 10f;
		} else if (player.Posistion == 1 && rank > 2) {
			if(rank > 3) {
				player.Speed = getStatus (enemyBase[rank+1], true, true);
				player.Control = getStatus (enemyBase[rank+1], true);
				player.Breaking = getStatus (enemyBase[rank], true);
			} else {
				player.Speed = getStatus (enemyBase[rank], true, true);
				player.Control = getStatus (enemyBase[rank], true);
				player.Breaking = getStatus (enemyBase[rank], false);
			}

		} else {
			player.Speed = getStatus (enemyBase[rank], false, true);
			player.Control = getStatus (enemyBase[rank], false);
			player.Breaking = getStatus (enemyBase[rank], false);
		}
		// getStatus already caps at 110, so Life ends up between 40 and 110.
		player.Life = Mathf.Clamp (getStatus (enemyBase[rank+1], false), 40f, 150f);

		player.DecrementLife = 0f;
		player.MaxLife = player.Life;
		player.Contact = getStatus (enemyBase[rank], false);
		player.Power = getStatus (enemyBase[rank], false);
		player.Run = getStatus (enemyBase[rank], false);
		player.Throwing = getStatus (enemyBase[rank], false);
		player.Defense = getStatus (enemyBase[rank], false);
		player.Coop = getStatus (enemyBase[rank], false);

		player.Ability1 = 0;
		player.Ability2 = 0;
		player.Ability3 = 0;

		player.Efficacy = 0f;
		player.Practice = 1;
		player.Group = 1;

		player.Book = 0;

		// 打順トレード用
		if (player.Power >= 80) {
			player.HomerunCount = UnityEngine.Random.Range (5, 11);
		} else if (player.Power >= 50) {
			player.HomerunCount = UnityEngine.Random.Range (1, 6);
		} else {
			player.HomerunCount = UnityEngine.Random.Range (0, 2);
		}

		// 打数
		player.BatsCount = UnityEngine.Random.Range(98, 105);

		// 安打
		if (player.Contact >= 80) {
			player.HitsCount = UnityEngine.Random.Range (25, 35);
		} else if (player.Contact >= 50) {
			player.HitsCount = UnityEngine.Random.Range (20, 26);
		} else {
			player.HitsCount = UnityEngine.Random.Range (10, 20);
		}

		return player;
	}

	public static int getType() {
		return getType (false);
	}

	/// <summary>
	/// 1% of players get type 5. Pitchers otherwise get 1-4 and other players 0-4.
	/// </summary>
	public static int getType(bool pitcher) {
	
		int type;
		if (UnityEngine.Random.Range (0, 100) < 1) {
			type = 5;
		} else {
			if (pitcher) {
				type = UnityEngine.Random.Range (1, 5);
			} else {
				type = UnityEngine.Random.Range (0, 5);
			}
		}

		return type;
	}

	public static int getUtility(int pos) {
		return getUtility (pos, true);
	}

	/// <summary>
	/// Builds the digit-packed flags. The pitcher flag is always set when pos is 1 or
	/// nextPitcherflg is false, otherwise 1 time in 8. The catcher flag works the same way for pos
	/// 2. Positions 3-6 and 7-9 set 1 in their own digit. Other positions get a random fixed
	/// infield spot 50% of the time and an outfield value 80% of the time. For example pos 4 might
	/// give 10018.
	/// </summary>
	public static int getUtility(int pos, bool nextPitcherflg) {
		int utility = 10000;

		utility += (nextPitcherflg && UnityEngine.Random.Range (0, 8) >= 1 && pos != 1) ? 0 : 1000;
		utility += (UnityEngine.Random.Range (0, 8) >= 1 && pos != 2) ? 0 : 100;
		if (pos >= 3 && pos <= 6) {
			utility += 10;
		} else {
			utility += UnityEngine.Random.Range (0, 2) >= 1 ? 0 : infield [UnityEngine.Random.Range (0, 5)];
		}
		if (pos >= 7 && pos <= 9) {
			utility += 1;
		} else {
			utility += UnityEngine.Random.Range (0, 5) >= 4 ? 0 : outfield [UnityEngine.Random.Range (0, 4)];
		}

		// 何も決まってなかったら全ポジションへ
		if (utility == 10000)
			utility = 11111;

		return utility;
	}

	public static float getStatus(float baseStatus, bool strong) {
		return getStatus (baseStatus, strong, false);
	}

	/// <summary>
	/// The strong spread adds 0 to 15 and the normal one -15 to 15; for example base 38 gives 23 to
	/// 53. Speed values are converted to the speed scale and clamped to 100-165, others to 10-110.
	/// </summary>
	public static float getStatus(float baseStatus, bool strong, bool speed) {
		if (strong) {
			baseStatus += UnityEngine.Random.Range(0, 16);
		} else {
			baseStatus += UnityEngine.Random.Range(-15, 16);
		}

		if (speed) {
			baseStatus = convertToSpeed (baseStatus);
			return Mathf.Clamp (baseStatus, 100f, 165f);
		} else {
			return Mathf.Clamp (baseStatus, 10f, 110f);
		}
	}

	/// <summary>
	/// Returns the positions 1-9 that no player holds, in ascending order, and prints each one.
	/// </summary>
	public static List<int> getLostPos(List<Player> players) {

		List<int> lostPos = new List<int> ();

		for (int i = 1; i <= 9; i++) {
			bool check = false;
			foreach (Player player in players) {
				if (player.Posistion == i) {
					check = true;
					break;
				}
			}
			if (!check) {
				print ("守備位置の" + i + "が足りない");
				lostPos.Add (i);
			}
		}

		return lostPos;
	}

	/// <summary>
	/// An empty roster counts as missing every position. Returns the first missing position the
	/// utility can play, else the first missing one, else 0. For example missing [2, 5] with
	/// utility 10010 gives 5, because the catcher digit is 0 and the infield digit is 1.
	/// </summary>
	public static int getLostPos(List<Player> players, int utility) {

		List<int> lostPos = new List<int> ();

		if (players.Count == 0) {
			for (int i = 1; i <= 9; i++) {
				lostPos.Add(i);
			}
		} else {
			lostPos = getLostPos (players);
		}

		if (lostPos.Count > 0) {
			foreach (int pos in lostPos) {
				if (isCheckPosition (pos, utility)) {
					return pos;
				}
			}
			return lostPos[0];
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Also checks Main._team.ScoutPlayers, so Main._team must be set before any call.
	/// </summary>
	public static bool isSameName(List<Player> players, string newName) {

		foreach(Player player in players) {
			if(player.Name == newName) return true;
		}

		foreach (Player player in Main._team.ScoutPlayers) {
			if(player.Name == newName) return true;
		}

		return false;
	}

	/// <summary>
	/// 選手の指標を計算する
	/// </summary>
	/// <returns>得点</returns>
	/// <param name="p">計算する選手</param>
	public static int calcPlayerScore(Player p) {
		float hitPower = (p.Contact + p.Power) / 2;		//平均打撃力
		float speed = p.Run;							//走力
		float defPower = (p.Defense + p.Throwing) / 2;	//平均守備能力
		float coop = p.Coop;							//協調性

		float score;
		if (getIntDigit(p.Utility, 4) == 1) {
			score = ((convertFromSpeed(p.Speed) + p.Control + p.Breaking) / 3 + hitPower + speed + defPower + coop) / 5;
		} else {
			score = (hitPower + speed + defPower + coop) / 4;
		}

		if(p.Sequence > 9)
			score = score / 2;

		return (int)score;
	}

	/// <summary>
	/// ドラフト会議で指標計算を行う
	/// </summary>
	/// <returns>得点</returns>
	/// <param name="p">計算する選手</param>
	public static int calcDraftPlayerScore(Player p) {
		float score1 = 0;
		float score2 = 0;
		if(getIntDigit(p.Utility, 4) == 1) {
			score1 = convertFromSpeed(p.Speed) * 2 + p.Control + p.Breaking 
				+ p.Contact * 0.5f + p.Power * 0.5f + p.Run * 0.5f
				+ p.Throwing + p.Defense + p.MaxLife * 1.5f;
		}else {
			score2 = p.Contact * 2 + p.Power * 2 + p.Run + p.Throwing * 1.5f +
				p.Defense * 1.5f + p.MaxLife;
		}

		return score1 > score2 ? (int)score1 : (int)score2;
	}

	/// <summary>
	/// スカウト用のランクをだす
	/// </summary>
	/// <param name="score">サマリー</param>
	/// <returns>画像</returns>
	public static Sprite setDraftPlayerRank(int score) {
		if(score >= 865)
			return Main._rank[0];
		if(score >= 720)
			return Main._rank[0];
		if (score >= 630)
			return Main._rank[0];
		if (score >= 540)
			return Main._rank[1];
		if (score >= 450)
			return Main._rank[2];
		if (score >= 360)
			return Main._rank[3];
		if (score >= 270)
			return Main._rank[4];
		if (score > 0)
			return Main._rank[5];

		return Main._rank[7];
	}

	#region チームランク計算
	/// <summary>
	/// 指定チームの各指標を算出する
	/// </summary>
	/// <returns>投手力・打撃力・走力・守備・連携・総合</returns>
	/// <param name="Players">計算するチーム</param>
	/// <param name="newPlayers">新しく足される選手(※ドラフト選択時)</param>
	public static int[] calcProTeamScore(List<Player> Players, List<Player> newPlayers = null) {

		// 引数を初期化
		if (newPlayers == null) {
			newPlayers = new List<Player> ();
		}
		
		// 指標項目を初期化する
		float pPower = 0, pSpeed = 0, pControl = 0, pBreaking = 0;	//投手能力	
		float contact = 0, power = 0, run = 0, throwing = 0, defense = 0, cooperation = 0; //野手能力
		
		foreach(Player p in Players) {
			// 投手指標
			if(getIntDigit(p.Utility, 4) == 1) {
				if(p.Posistion == 1) {
					pPower++;
					pSpeed += convertFromSpeed(p.Speed);
					pControl += p.Control;
					pBreaking += p.Breaking;
				} else {
					pPower += .3f;
					pSpeed += convertFromSpeed(p.Speed) * .3f;
					pControl += p.Control * .3f;
					pBreaking += p.Breaking * .3f;
				}
			}
			
			// 野手指標
			contact += p.Contact;
			power += p.Power;
			run += p.Run;
			throwing += p.Throwing;
			defense += p.Defense;
			cooperation += p.Coop;
		}

		foreach(Player p in newPlayers) {
			// 投手指標
			if(getIntDigit(p.Utility, 4) == 1) {
				if(p.Posistion == 1) {
					pPower++;
					pSpeed += convertFromSpeed(p.Speed);
					pControl += p.Control;
					pBreaking += p.Breaking;
				} else {
					pPower += .3f;
					pSpeed += convertFromSpeed(p.Speed) * .3f;
					pControl += p.Control * .3f;
					pBreaking += p.Breaking * .3f;
				}
			}
			
			// 野手指標
			contact += p.Contact;
			power += p.Power;
			run += p.Run;
			throwing += p.Throwing;
			defense += p.Defense;
			cooperation += p.Coop;
		}
		
		float pitcher = pPower == 0 ? 0 : ((pSpeed + pControl + pBreaking)/3)/pPower;	//投手指標
		float batter = ((contact + power)/2)/(Players.Count + newPlayers.Count); //打撃力
		float spd = run/(Players.Count + newPlayers.Count);		//走力
		float tech = (throwing + defense)/2/(Players.Count + newPlayers.Count);		//守備力
		float coop = cooperation/(Players.Count + newPlayers.Count);		//連携

		//全体平均
		float total = (pitcher + (batter + spd + tech + coop) / 4) / 2;
		
		return new int[] { (int)pitcher, (int)batter, (int)spd, (int)tech, (int)coop, (int)total };
	}

	/// <summary>
	/// 指定チームの各指標を算出する
	/// </summary>
	/// <returns>投手力・打撃力・走力・守備・連携・総合</returns>
	/// <param name="Players">計算するチーム</param>
	public static int[] calcTeamScore(List<Player> Players) {
		
		// 指標項目を初期化する
		float pPower = 0, pSpeed = 0, pControl = 0, pBreaking = 0;	//投手能力	
		float contact = 0, power = 0, run = 0, throwing = 0, defense = 0, cooperation = 0; //野手能力
		float battingOrder = 0; //打順編成
		int num = 0;

		foreach(Player p in Players) {
			// 投手指標
			if(getIntDigit(p.Utility, 4) == 1) {
				if(p.Posistion == 1) {
					pPower++;
					pSpeed += convertFromSpeed(p.Speed);
					pControl += p.Control;
					pBreaking += p.Breaking;
				} else if(p.Sequence <= 18) {
					// ベンチメンバー(10~18)を反映
					pPower += .3f;
					pSpeed += convertFromSpeed(p.Speed) * .3f;
					pControl += p.Control * .3f;
					pBreaking += p.Breaking * .3f;
				}
			}
			
			// 野手指標
			// 先発メンバー
			if (p.Sequence <= 9) {
				contact += p.Contact;
				power += p.Power;
				run += p.Run;
				throwing += p.Throwing;
				defense += p.Defense;
				cooperation += p.Coop;
			} else if (p.Sequence <= 18) {
				// 打順に
				num++;
				battingOrder += p.Contact;
				battingOrder += p.Power;
				battingOrder += p.Run;
				battingOrder += p.Throwing;
				battingOrder += p.Defense;
				battingOrder += p.Coop;
			}
		}
		
		float pitcher = pPower == 0 ? 0 : ((pSpeed + pControl + pBreaking)/3)/pPower;	//投手指標
		float batter = ((contact + power)/2)/9; //打撃力
		float spd = run/9;		//走力
		float tech = (throwing + defense)/2/9;		//守備力
		float coop = cooperation/9;		//連携

		//全体平均
		float total = 0;
		if (num > 0)
			total = (pitcher + (batter + spd + tech + coop) / 4 + battingOrder / 6 / num) / 3; 
		else
			total = (pitcher + (batter + spd + tech + coop) / 4) / 2;
		
		return new int[] { (int)pitcher, (int)batter, (int)spd, (int)tech, (int)coop, (int)total };
	}
	#endregion
	
	/// <summary>
	/// digit 1 is the ones place and digit 5 the ten-thousands place; for example 10110 with digit
	/// 2 gives 1. A digit outside 1-5 throws IndexOutOfRangeException.
	/// </summary>
	public static int getIntDigit(int value, int digit) {
		
		int[] arr_calc = new int[5];				//5ポジション

		arr_calc[0] = value % 10;	value /= 10;	//外野手
		arr_calc[1] = value % 10;	value /= 10;	//内野手
		arr_calc[2] = value % 10;	value /= 10;	//捕手
		arr_calc[3] = value % 10;	value /= 10;	//投手
		arr_calc[4] = value % 10;	value /= 10;	//未使用
		
		return arr_calc[digit-1];
	}

	/// <summary>
	/// posType 0-3 check the pitcher, catcher, infield (1 or 3-6) and outfield (1 or 7-9) digits;
	/// any other posType is false unless utility is 11111.
	/// </summary>
	public static bool isCheckPositionType(int posType, int Utility) {

		if (Utility == 11111)
			return true;

		if (posType == 0) {
			return getIntDigit(Utility, 4) == 1 ? true : false;
		}
		if (posType == 1) {
			return getIntDigit(Utility, 3) == 1 ? true : false;
		}
		if (posType == 2) {
			return (getIntDigit(Utility, 2) == 1 || (getIntDigit(Utility, 2) >= 3 && getIntDigit(Utility, 2) <= 6)) ? true : false;
		}
		if (posType == 3) {
			return (getIntDigit(Utility, 1) == 1 || (getIntDigit(Utility, 1) >= 7 && getIntDigit(Utility, 1) <= 9)) ? true : false;
		}

		return false;
	}

	/// <summary>
	/// Positions 3-6 match an infield digit of 1 or equal to pos. Every other position, 0 or above
	/// 9 included, is checked against the outfield digit; for example pos 7 with ones digit 7 is
	/// true.
	/// </summary>
	public static bool isCheckPosition(int pos, int Utility) {

		if (Utility == 11111)
			return true;

		if (pos == 1) {
			return getIntDigit(Utility, 4) == 1 ? true : false;
		}
		if (pos == 2) {
			return getIntDigit(Utility, 3) == 1 ? true : false;
		}
		if (pos >= 3 && pos <= 6) {
			return (getIntDigit (Utility, 2) == 1 || getIntDigit (Utility, 2) == pos) ? true : false;
		} else {
			return (getIntDigit (Utility, 1) == 1 || getIntDigit (Utility, 1) == pos) ? true : false;
		}
	}

	public static Sprite getStatusRank(int status) {
		int index = getStatusIndex (status);
		
		return Main._rank [index];
	}

	/// <summary>
	/// Maps a rating to a band index from 0 (100 and above) to 7 (below 15), which is also the
	/// index into Main._rank.
	/// </summary>
	public static int getStatusIndex(int status) {
		
		int index;

		if (status >= 100) {
			index = 0;
		} else if (status >= 90) {
			index = 1;
		} else if (status >= 75) {
			index = 2;
		} else if (status >= 60) {
			index = 3;
		} else if (status >= 45) {
			index = 4;
		} else if (status >= 30) {
			index = 5;
		} else if (status >= 15) {
			index = 6;
		} else {
			index = 7;
		}

		return index;
	}

	/// <summary>
	/// Draws a value inside the band for an index. Random.Range with ints leaves out the upper
	/// bound, so index 1 gives 90-98. Index 7 and above give 10.
	/// </summary>
	public static float getRankStatus(int index) {
		float re;
		if (index == 0) {
			re = 100;
		} else if (index == 1) {
			re = UnityEngine.Random.Range (90, 99);
		} else if (index == 2) {
			re = UnityEngine.Random.Range (75, 89);
		} else if (index == 3) {
			re = UnityEngine.Random.Range (60, 74);
		} else if (index == 4) {
			re = UnityEngine.Random.Range (45, 59);
		} else if (index == 5) {
			re = UnityEngine.Random.Range (30, 44);
		} else if (index == 6) {
			re = UnityEngine.Random.Range (15, 29);
		} else {
			re = 10;
		}

		return re;
	}

	/// <summary>
	/// Slows growth for high ratings; for example a normal personality at 92 falls in band 1 and
	/// grows at 0.5. Personality 5 keeps higher rates, and anything below 75 grows at full rate.
	/// </summary>
	public static float getGrouwupRate(Player p, float status) {
		// 性格分岐
		if(p.Personality != 5) {
			if(getStatusIndex((int)status) == 2) {
				return .7f;
			}
			if(getStatusIndex((int)status) == 1) {
				return .5f;
			}
			if(getStatusIndex((int)status) == 0) {
				return .3f;
			}
		}else {
			if(getStatusIndex((int)status) == 2) {
				return .9f;
			}
			if(getStatusIndex((int)status) == 1) {
				return .7f;
			}
			if(getStatusIndex((int)status) == 0) {
				return .5f;
			}
		}

		return 1f;

	}

	/// <summary>
	/// Advances one schedule step. The practice countdown drops by one, and once it is already zero
	/// the current UTC time is stored as a ToBinary string. Passing the last schedule entry wraps
	/// to 0 and starts a new year.
	/// </summary>
	public static void nextWeek() {
		if(loadingFlg) return;

		print ("日程進行");
		loadingFlg = true;
		Main._team.ScheduleIndex++;
		Main.scheduleCount++;
		Main._team.EventEnd = 0;

		if(Main._team.PracticeCount > 0) {
			Main._team.PracticeCount--;
		}else {
			Main._team.PracticeCount = 0;
			Main._team.PracticeTime = DateTime.UtcNow.ToBinary().ToString();
		}

		if (Main._team.ScheduleIndex >= Main._sysData.Schedule.Count) {
			Main._team.ScheduleIndex = 0;
			newYear();
		}
	}

	private static void newYear() {
		Main._team.RetirePlayers.Clear();
		Main._team.ScoutNum = 0;
		Main._team.GameWin = 0;
		Main._team.Year++;
	}

	/// <summary>
	/// Range(0, 150) gives 0-149, so the chance is (Weather+1)/150; for example Weather 29 gives
	/// 20%.
	/// </summary>
	public static int calcWeather() {
		if (UnityEngine.Random.Range(0, 150) <= Main._sysData.Schedule[Main._team.ScheduleIndex].Weather) {
			return 2;		//雪では雨と同じ効果とする
		}
		return 0;		//晴天
	}

	#region データ取得
	// 指定した打順がどこの打順かを返す
	public static GameOrder selectGameOrderWithNo(List<GameOrder> gameOrder, int No) {
		for (int i = 0; i < gameOrder.Count; i++) {
			if (gameOrder [i].No == No) {
				return gameOrder [i];
			}
		}

		print("該当オーダーなし");
		return null;
	}

	public static Player selectPlayerWithPosition(List<Player> players, int pos) {
		foreach (Player player in players) {
			if (player.Posistion == pos) {
				return player;
			}
		}

		print("該当プレーヤーなし");
		return new Player();
	}
	
	public static Player selectPlayerWithSeq(List<Player> players, int seq) {
		foreach (Player player in players) {
			if (player.Sequence == seq) {
				return player;
			}
		}
		
		print("該当プレーヤーなし");
		return new Player();
	}

	public static Player selectPlayerWithID(List<Player> players, string id) {
		foreach (Player player in players) {
			if (player.Id == id) {
				return player;
			}
		}
		
		print("該当プレーヤーなし");
		return new Player ();
	}

	public static bool existPlayerWithID(List<Player> players, string id) {
		foreach (Player player in players) {
			if (player.Id == id) {
				return true;
			}
		}
		
		print("該当プレーヤーなし");
		return false;
	}

	public static bool existEventWithIndex(List<Event> events, int index) {

		foreach (Event e in events) {
			if(e == null) {
				continue;
			}
			if (e.ScheduleIndex == index) {
				return true;
			}
		}

		print("該当イベントなし");
		return false;
	}
	
	public static bool existEventWithNo(List<Event> events, int no) {
		foreach (Event e in events) {
			if(e == null) {
				continue;
			}
			if (e.EventNo == no) {
				return true;
			}
		}
		
		print("イベントNo:" + no + " 重複なし");
		return false;
	}

	// イベント挿入
	public static void insertEvents(int index, int newNo) {
		if (!existEventWithNo (Main._team.Events, newNo)) {
			for (int i = 0; i < Main._eventData.Count; i++) {
				if(Main._eventData[i] == null) {
					continue;
				}
				if (Main._eventData [i].EventNo == newNo) {
					Main._team.Events.Insert (index, Main._eventData [i]);
					break;
				}
			}
		} else {
			print ("イベント重複：No" + newNo);
		}
	}

	/// <summary>
	/// Appends instead of inserting and returns true only when an event was added.
	/// </summary>
	public static bool insertEvents(int newNo) {
		if (!existEventWithNo (Main._team.Events, newNo)) {
			for (int i = 0; i < Main._eventData.Count; i++) {
				if(Main._eventData[i] == null) {
					continue;
				}
				if (Main._eventData [i].EventNo == newNo) {
					Main._team.Events.Add (Main._eventData [i]);
					return true;
				}
			}
		} else {
			print ("イベント重複：No" + newNo);
		}
		return false;
	}

	/// <summary>
	/// Uniqueness here is by ScheduleIndex rather than EventNo, and only the first matching data
	/// entry is inserted.
	/// </summary>
	public static void insertEventsIndex(int index, int scheduleIndex) {
		if (!existEventWithIndex (Main._team.Events, scheduleIndex)) {
			for (int i = 0; i < Main._eventData.Count; i++) {
				if (Main._eventData [i].ScheduleIndex == scheduleIndex) {
					Main._team.Events.Insert (index, Main._eventData [i]);
					break;
				}
			}
		} else {
			print ("イベント重複：Index" + scheduleIndex);
		}
	}

	public static void insertEventsIndex(int index) {
		if (!existEventWithIndex (Main._team.Events, index)) {
			for (int i = 0; i < Main._eventData.Count; i++) {
				if (Main._eventData [i].ScheduleIndex == index) {
					Main._team.Events.Add (Main._eventData [i]);
					break;
				}
			}
		} else {
			print ("イベント重複：Index" + index);
		}
	}

	/// <summary>
	/// True only on the listed milestone totals of login days.
	/// </summary>
	public static bool isToalLoginCount() {
		if (Main._proTeam.LoginTotalCount == 7 || Main._proTeam.LoginTotalCount == 30 ||
			Main._proTeam.LoginTotalCount == 60 || Main._proTeam.LoginTotalCount == 100 ||
			Main._proTeam.LoginTotalCount == 150 || Main._proTeam.LoginTotalCount == 200 ||
			Main._proTeam.LoginTotalCount == 250 || Main._proTeam.LoginTotalCount == 300 ||
			Main._proTeam.LoginTotalCount == 350 || Main._proTeam.LoginTotalCount == 365 ||
			Main._proTeam.LoginTotalCount == 400 || Main._proTeam.LoginTotalCount == 450 ||
			Main._proTeam.LoginTotalCount == 500 || Main._proTeam.LoginTotalCount == 550 ||
			Main._proTeam.LoginTotalCount == 600 || Main._proTeam.LoginTotalCount == 650 ||
			Main._proTeam.LoginTotalCount == 700 || Main._proTeam.LoginTotalCount == 750 ||
			Main._proTeam.LoginTotalCount == 800 || Main._proTeam.LoginTotalCount == 850 ||
			Main._proTeam.LoginTotalCount == 900 || Main._proTeam.LoginTotalCount == 950 ||
			Main._proTeam.LoginTotalCount == 1000) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// スピード設定に
	/// </summary>
	/// <returns>速度変換</returns>
	/// <param name="status">制球などのステータス</param>
	public static float convertToSpeed(float status) {
		return (status + 188) / 1.8f;
	}

	/// <summary>
	/// スピードから細かい数値へ
	/// </summary>
	/// <returns>細かい数値</returns>
	/// <param name="speed">スピード</param>
	public static float convertFromSpeed(float speed) {
		return speed * 1.8f - 188f;
	} 

	/// <summary>
	/// Drops placeholder players with Id "000" and sorts by Sequence. If numbering does not run 1,
	/// 2, 3 and so on, every player is renumbered from 1. Bench players lose their position, and if
	/// any of positions 1-9 is unfilled the first nine are cleared and reassigned through
	/// getLostPos. The team is saved and true returned only when something changed.
	/// </summary>
	public static bool fixTeam() {

		//0を消す
		Main._team.Players.RemoveAll (p => p.Id == "000");

		//選手をソート
		Main._team.Players.Sort (delegate(Player a, Player b) {
			return a.Sequence - b.Sequence;	
		});

		//背番号修正
		bool check = false;
		for (int i=0; i<Main._team.Players.Count-1; i++) {
			if (Main._team.Players[0].Sequence != 1 || Main._team.Players [i].Sequence + 1 != Main._team.Players [i + 1].Sequence) {
				check = true;
				break;
			}
		}
		
		if (check) {
			for (int i=0; i<Main._team.Players.Count; i++) {
				Main._team.Players [i].Sequence = i + 1;	
			}
		}

		bool check2 = false;

		//9より背番号が大きい場合、守備位置を0にする
		foreach (Player p in Main._team.Players) {
			if(p.Sequence > 9) {
				p.Posistion = 0;
			}
		}

		//守備位置が被っている場合
		for (int i=1; i<=9; i++) {
			if (!Main._team.Players.Any (p => p.Posistion == i)) {
				//位置番号がなかったら
				check2 = true;
				break;
			}
		}
		
		// Needs at least nine players. Clearing all nine first lets each player in order take the
		// first missing position its utility allows, and a player with 11111 just takes the lowest
		// missing position.
		if (check2) {
			for (int i=1; i<=9; i++) {
				Main._team.Players[i-1].Posistion = 0;
			}
			for (int i=1; i<=9; i++) {
				Main._team.Players [i - 1].Posistion = TeamData.getLostPos (Main._team.Players, Main._team.Players [i-1].Utility);
			}
		}

		if (check || check2) {
			SaveData.SetClass<Team> ("team", Main._team);
			SaveData.Save ();

			return true;
		}

		return false;
	}


	/// <summary>
	/// Same repair as fixTeam for the pro roster, except an empty roster returns false and
	/// positions are only touched with nine or more players.
	/// </summary>
	public static bool fixProTeam() {
		if (Main._proTeam.ProPlayers == null || Main._proTeam.ProPlayers.Count == 0) {
			return false;
		}

		//選手をソート
		Main._proTeam.ProPlayers.Sort (delegate(Player a, Player b) {
			return a.Sequence - b.Sequence;	
		});
		
		//背番号修正
		bool check = false;
		for (int i=0; i<Main._proTeam.ProPlayers.Count-1; i++) {
			if (Main._proTeam.ProPlayers[0].Sequence != 1 || Main._proTeam.ProPlayers [i].Sequence + 1 != Main._proTeam.ProPlayers [i + 1].Sequence) {
				check = true;
				break;
			}
		}
		
		if (check) {
			for (int i=0; i<Main._proTeam.ProPlayers.Count; i++) {
				Main._proTeam.ProPlayers [i].Sequence = i + 1;	
			}
		}
		
		bool check2 = false;
		//9より背番号が大きい場合、守備位置を0にする
		if (Main._proTeam.ProPlayers.Count >= 9) {
			foreach (Player p in Main._proTeam.ProPlayers) {
				if(p.Sequence > 9) {
					p.Posistion = 0;
				}
			}
			
			//守備位置が被っている場合
			for (int i=1; i<=9; i++) {
				if (!Main._proTeam.ProPlayers.Any (p => p.Posistion == i)) {
					//位置番号がなかったら
					check2 = true;
					break;
				}
			}
			
			if (check2) {
				for (int i=1; i<=9; i++) {
					Main._proTeam.ProPlayers[i-1].Posistion = 0;
				}
				for (int i=1; i<=9; i++) {
					Main._proTeam.ProPlayers [i - 1].Posistion = TeamData.getLostPos (Main._proTeam.ProPlayers, Main._proTeam.ProPlayers [i-1].Utility);
				}
			}
		}
		
		if (check || check2) {
			SaveData.SetClass<ProTeam> ("proTeam", Main._proTeam);
			SaveData.Save ();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Builds a Team carrying the pro team's identity, rank, colours, TopBot and roster, with
	/// schedule, progress and season counters reset and empty lists elsewhere.
	/// </summary>
	public static Team proTeam2Team(ProTeam pro) {
		
		return new Team (new Team {
			TeamID = pro.TeamID,
			TeamName = pro.TeamName,
			ShortName = pro.ShortName,
			TeamIni = pro.TeamIni,
			Year = 0,
			No1Num = 0,
			JpnNum = 0,
			Events = new List<Event>(),
			EventEnd = 0,
			ScoutRank = 0,
			TeamRank = pro.TeamRank,
			StartTeamRank = pro.TeamRank, 
			RankPoint = 0,
			ScheduleIndex = 0,
			TodayWeather = 0,
			GroundState = 0,
			GameWin = 0,
			LastGameWin = 0,
			Policy = 0,
			PracticeMenu = new List<Practice>(),
			Mission = new List<Mission>(),
			CategoryLevel = new int[] { 1, 1, 1, 1, 1, 1},
			ColorType = pro.ColorType,
			PracticeTime = string.Empty,
			PracticeCount = 0,
			LoginTime = string.Empty,
			Players = pro.ProPlayers,
			ScoutPlayers = new List<Player>(),
			RetirePlayers = new List<Player>(),
			ProPlayers = new List<Player>(),
			ScoutNum = 0,
			TopBot = pro.TopBot
		});
	}
	
	/// <summary>
	/// Resets the pro team to an empty roster at rank 2 with the high-school team's colour and a
	/// login total of 1.
	/// </summary>
	public static void initProTeam() {
		Main._proTeam = new ProTeam ();
		Main._proTeam.TeamID = string.Empty;
		Main._proTeam.TeamRank = 2;
		Main._proTeam.ColorType = Main._team.ColorType;
		Main._proTeam.ProPlayers = new List<Player>();
		Main._proTeam.TopBot = TopBot.Undecided;
		Main._proTeam.DailyPoint = 0;
		Main._proTeam.DailyWin = 0;
		Main._proTeam.DailyLose = 0;
		Main._proTeam.WeeklyPoint = 0;
		Main._proTeam.WeeklyWin = 0;
		Main._proTeam.WeeklyLose = 0;
		Main._proTeam.Ranking = 0;
		Main._proTeam.LoginTotalCount = 1;
	}
	
	// 日やイベント用の敵チーム情報取得(ProTeam)
	public static int getDailyTeamIndex(int level) {
		
		if (level == (int)EVersusLevelFlg.Easy) {
			return 3;
		} else if (level == (int)EVersusLevelFlg.Normal) {
			return 7;
		} else if (level == (int)EVersusLevelFlg.Hard) {
			return 8;
		} 
		
		return 0;

	}

	/// <summary>
	/// Looks up the rating named by the status label and returns a growth score that shrinks as the
	/// rating rises. A normal personality at 50 gives -0.785*50+72.9 ≈ 33, at 80 gives 19, and at
	/// 120 gets clamped to 5. Personality 5 gets 55 below 90 and 40 at 100. An unknown label reads
	/// 0 and returns 65.
	/// </summary>
	public static int growupStatusRate(Player player, string status) {
		float targetStatus = 0f;

		switch (status) {
		case "最大体力":
			targetStatus = player.MaxLife;
			break;
		case "球速":
			targetStatus = convertFromSpeed(player.Speed);
			break;
		case "制球":
			targetStatus = player.Control;
			break;
		case "変化球": 
			targetStatus = player.Breaking;
			break;
		case "打撃": 
			targetStatus = player.Contact;
			break;
		case "長打力": 
			targetStatus = player.Power;
			break;
		case "走力": 
			targetStatus = player.Run;
			break;
		case "送球": 
			targetStatus = player.Throwing;
			break;
		case "守備": 
			targetStatus = player.Defense;
			break;
		case "連携":
			targetStatus = player.Coop;
			break;
		case "体力":
			targetStatus = player.Life;
			break;
		default:
			break;
		}
		
		float score = 40;

		// 天才の場合
		if (player.Personality == 5) {
			if (targetStatus >= 90f) {
				score = Mathf.Clamp(-1.5f * targetStatus + 190, 10f, 65f);
			} else {
				score = 55f;
			}
		} else {
			if (targetStatus >= 80f) {
				score = Mathf.Clamp(-.5f * targetStatus + 59, 5f, 65f);
			} else {
				score = Mathf.Clamp(-.785f * targetStatus + 72.9f, 20f, 65f);
			}
		}

		return (int)score;

	}

	/// <summary>
	/// Adds efficacy to the named rating, negated by minusFlg, times 1.5 for a strong personality
	/// and times the growth rate of the current rating. Speed gains half and takes its rate from
	/// the rating scale. MaxLife is not slowed. For example Control 70 with efficacy 4 and
	/// personality 1 rises by 6. Returns the change in the truncated values.
	/// </summary>
	public static int growupStatus(Player player, string status, float efficacy, bool minusFlg = false) {
		int prev = 0;
		int current = 0;

		int flg = minusFlg ? -1 : 1;
	
		switch (status) {
		case "最大体力":
			prev = (int)player.MaxLife;
			player.MaxLife += efficacy * flg * (isStrong(player.Personality, 8) ? 1.5f : 1f);
			current = (int)player.MaxLife;
			break;
		case "球速":
			prev = (int)player.Speed;
			player.Speed += efficacy / 2 * flg * (isStrong(player.Personality, 0) ? 1.5f : 1f) * getGrouwupRate(player, convertFromSpeed(player.Speed));
			current = (int)player.Speed;
			break;
		case "制球":
			prev = (int)player.Control;
			player.Control += efficacy * flg * (isStrong(player.Personality, 1) ? 1.5f : 1f)  * getGrouwupRate(player, player.Control);
			current = (int)player.Control;
			break;
		case "変化球": 
			prev = (int)player.Breaking;
			player.Breaking += efficacy * flg * (isStrong(player.Personality, 2) ? 1.5f : 1f) * getGrouwupRate(player, player.Breaking);
			current = (int)player.Breaking;
			break;
		case "打撃": 
			prev = (int)player.Contact;
			player.Contact += efficacy * flg * (isStrong(player.Personality, 3) ? 1.5f : 1f) * getGrouwupRate(player, player.Contact);
			current = (int)player.Contact;
			break;
		case "長打力": 
			prev = (int)player.Power;
			player.Power += efficacy * flg * (isStrong(player.Personality, 4) ? 1.5f : 1f) * getGrouwupRate(player, player.Power);
			current = (int)player.Power;
			break;
		case "走力": 
			prev = (int)player.Run;
			player.Run += efficacy * flg * (isStrong(player.Personality, 5) ? 1.5f : 1f) * getGrouwupRate(player, player.Run);
			current = (int)player.Run;
			break;
		case "送球": 
			prev = (int)player.Throwing;
			player.Throwing += efficacy * flg * (isStrong(player.Personality, 6) ? 1.5f : 1f) * getGrouwupRate(player, player.Throwing);
			current = (int)player.Throwing;
			break;
		case "守備": 
			prev = (int)player.Defense;
			player.Defense += efficacy * flg * (isStrong(player.Personality, 7) ? 1.5f : 1f) * getGrouwupRate(player, player.Defense);
			current = (int)player.Defense;
			break;
		case "連携":
			prev = (int)player.Coop;
			player.Coop += efficacy * flg * (isStrong(player.Personality, 9) ? 1.5f : 1f) * getGrouwupRate(player, player.Coop);
			current = (int)player.Coop;
			break;
		case "体力":
			prev = (int)player.Life;
			// Losses of Life count double, and the result stays between 0 and MaxLife.
			player.Life += efficacy * (minusFlg ? 2 : 1) * flg;
			player.Life = Mathf.Clamp(player.Life, 0f, player.MaxLife);
			current = (int)player.Life;
			break;
		default:
			prev = 0;
			current = 0;
			break;
		}

		return current - prev;
	}

	// 体力の文字カラーをだす
	public static Color calcLifeColor(float maxLife, float currentLife) {

		if (5f >= currentLife) {
			return new Color (.98f, .12f, .12f);
		} else if ((maxLife / 5) > currentLife)  {
			return new Color (.98f, .2f, .12f);
		} else if ((maxLife / 4) > currentLife)  {
			return new Color (.98f, .31f, .12f);
		} else if ((maxLife / 3) > currentLife)  {
			return new Color (.98f, .45f, .12f);
		} else if ((maxLife / 2) > currentLife)  {
			return new Color (.98f, .6f, .12f);
		}
		return new Color (.98f, .75f, .12f);

	}

	#endregion
}
