/*
 * Holds one team's identity, roster and practice-record counters as a Serializable class. Unity's
 * serializer reads and writes the private [SerializeField] fields, and each field is exposed
 * through a plain get/set property. The parameterless constructor starts with an empty roster. The
 * copy constructor copies every field and builds a fresh roster list of cloned players.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class ProTeam {
	[SerializeField]
	private int insertTeam;
	[SerializeField]
	private string teamID, teamName, shortName, teamIni;
	[SerializeField]
	private int teamRank, colorType;
	[SerializeField]
	private List<Player> proPlayers;
	//練習試合成績-------------------
	[SerializeField]
	private int topBot;
	[SerializeField]
	private int dailyWin, dailyLose;
	[SerializeField]
	private int weeklyWin, weeklyLose, ranking, dailyPoint, weeklyPoint;
	[SerializeField]
	private int loginCount, loginTotalCount, dailyCount, dailyClear, dailyLevel;
	[SerializeField]
	private int maxRank;
	[SerializeField]
	private int chanpCount;

	public ProTeam() {
		ProPlayers = new List<Player>();
	}

	/// <summary>
	/// The source roster must be non-null, or Select throws ArgumentNullException. The copy gets
	/// its own list filled with the results of Clone, so adding or removing players on one team
	/// leaves the other team's list untouched.
	/// </summary>
	public ProTeam(ProTeam team) {
		InsertTeam = team.InsertTeam;
		TeamID = team.TeamID;
		TeamName = team.TeamName;
		ShortName = team.ShortName;
		TeamIni = team.TeamIni;
		TeamRank = team.TeamRank;
		ColorType = team.ColorType;
		ProPlayers = new List<Player>();
		ProPlayers.AddRange(team.ProPlayers.Select(i => (Player)i.Clone()));
		TopBot = team.TopBot;
		DailyWin = team.DailyWin;
		DailyLose = team.DailyLose;
		DailyPoint = team.DailyPoint;
		DailyLevel = team.DailyLevel;
		WeeklyWin = team.WeeklyWin;
		WeeklyLose = team.WeeklyLose;
		WeeklyPoint = team.WeeklyPoint;
		Ranking = team.Ranking;
		LoginCount = team.LoginCount;
		LoginTotalCount = team.LoginTotalCount;
		DailyCount = team.DailyCount;
		DailyClear = team.DailyClear;
		MaxRank = team.MaxRank;
		ChanpCount = team.ChanpCount;
	}

	/// <summary>
	/// Every property passes straight through with no validation, so any value, including a
	/// negative number or null, is stored as given.
	/// </summary>
	public int InsertTeam {
		set { insertTeam = value; }
		get { return insertTeam; }
	}

	public string TeamID {
		set { teamID = value; }
		get { return teamID; }
	}

	public string TeamName {
		set { teamName = value; }
		get { return teamName; }
	}

	public string ShortName {
		set { shortName = value; }
		get { return shortName; }
	}

	public string TeamIni {
		set { teamIni = value; }
		get { return teamIni; }
	}

	public int TeamRank {
		set { teamRank = value; }
		get { return teamRank; }
	}
		
	public int ColorType {
		set { colorType = value; }
		get { return colorType; }
	}

	/// <summary>
	/// The getter hands out the live list, so callers that add or remove players change this team's
	/// roster directly. The setter swaps the reference without copying.
	/// </summary>
	public List<Player> ProPlayers {
		set { proPlayers = value; }
		get { return proPlayers; }
	}

	public int TopBot {
		set { topBot = value; }
		get { return topBot; }
	}

	public int DailyWin {
		set { dailyWin = value; }
		get { return dailyWin; }
	}

	public int DailyLose {
		set { dailyLose = value; }
		get { return dailyLose; }
	}

	public int WeeklyWin {
		set { weeklyWin = value; }
		get { return weeklyWin; }
	}

	public int WeeklyLose {
		set { weeklyLose = value; }
		get { return weeklyLose; }
	}

	public int Ranking {
		set { ranking = value; }
		get { return ranking; }
	}

	public int DailyPoint {
		set { dailyPoint = value; }
		get { return dailyPoint; }
	}

	public int WeeklyPoint {
		set { weeklyPoint = value; }
		get { return weeklyPoint; }
	}

	public int LoginCount {
		set { loginCount = value; }
		get { return loginCount; }
	}

	public int LoginTotalCount {
		set { loginTotalCount = value; }
		get { return loginTotalCount; }
	}

	public int DailyCount {
		set { dailyCount = value; }
		get { return dailyCount; }
	}

	public int DailyClear {
		set { dailyClear = value; }
		get { return dailyClear; }
	}

	public int DailyLevel {
		set { dailyLevel = value; }
		get { return dailyLevel; }
	}

	public int MaxRank {
		set { maxRank = value; }
		get { return maxRank; }
	}

	/// <summary>
	/// Like the other counters, this value is only stored here; nothing in this class increments or
	/// resets it.
	/// </summary>
	public int ChanpCount {
		set { chanpCount = value; }
		get { return chanpCount; }
	}
}
