/*
 * Holds the serializable state of one team: identity strings, ranks and counters, schedule and
 * weather values, practice and mission lists, and four player rosters. Unity serializes the
 * private SerializeField fields, while code reads and writes them through pass-through properties
 * that do no validation. The parameterless constructor creates empty lists and a six-entry level
 * array, so a new team starts without null collections. The copy constructor builds a separate
 * team by copying scalars and strings and cloning every list element and the level array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class Team {
	[SerializeField]
	private string teamID, teamName, shortName, teamIni;
	[SerializeField]
	private int ariaNo, year, no1Num, jpnNum;
	[SerializeField]
	private List<Event> events;
	[SerializeField]
	private int eventEnd, teamRank, startTeamRank, rankPoint, scoutRank;
	[SerializeField]
	private int scheduleIndex;
	[SerializeField]
	private int todayWeather;
	[SerializeField]
	private int groundState;
	[SerializeField]
	private int gameWin, lastGameWin;
	[SerializeField]
	private int policy;
	[SerializeField]
	private List<Mission> mission;
	[SerializeField]
	private List<Practice> practiceMenu;
	[SerializeField]
	private int[] categoryLevel;
	[SerializeField]
	private int colorType;
	[SerializeField]
	private string practiceTime;
	[SerializeField]
	private int practiceCount;
	[SerializeField]
	private string loginTime;
	[SerializeField]
	private List<Player> players, scoutPlayers, retirePlayers, proPlayers;
	[SerializeField]
	private int scoutNum;
	[SerializeField]
	private int topBot;

	/// <summary>
	/// Only the collection fields are initialized; strings stay null and numbers stay 0 until
	/// assigned.
	/// </summary>
	public Team() {
		Events = new List<Event>();
		PracticeMenu = new List<Practice>();
		Mission = new List<Mission>();
		// Six category levels, each starting at 1; nothing here fixes the length, since the
		// CategoryLevel setter takes an array of any size.
		CategoryLevel = new int[]{ 1, 1, 1, 1, 1, 1 };
		Players = new List<Player>();
		ScoutPlayers = new List<Player>();
		RetirePlayers = new List<Player>();
		ProPlayers = new List<Player>();
	}

	/// <summary>
	/// Strings are immutable, so copying their references is enough. Each list is replaced by a new
	/// List filled with the cast Clone of every source element, so adding to or removing from the
	/// copy's lists leaves the source untouched. How far element edits stay separate depends on
	/// each element type's Clone. The source must have non-null Events, PracticeMenu, Mission,
	/// CategoryLevel and all four player lists, or this constructor throws.
	/// </summary>
	public Team(Team team) {
		TeamID = team.TeamID;
		TeamName = team.TeamName;
		ShortName = team.ShortName;
		TeamIni = team.TeamIni;
		AriaNo = team.AriaNo;
		Year = team.Year;
		No1Num = team.No1Num;
		JpnNum = team.JpnNum;
		Events = new List<Event>();
		// Each element's Clone result is cast back to Event; a null element in the source list
		// throws here.
		Events.AddRange(team.Events.Select(i => (Event)i.Clone()));
		EventEnd = team.EventEnd;
		ScoutRank = team.ScoutRank;
		TeamRank = team.TeamRank;
		StartTeamRank = team.StartTeamRank;
		RankPoint = team.RankPoint;
		ScheduleIndex = team.ScheduleIndex;
		TodayWeather = team.TodayWeather;
		GroundState = team.GroundState;
		GameWin = team.GameWin;
		LastGameWin = team.LastGameWin;
		Policy = team.Policy;
		PracticeMenu = new List<Practice>();
		PracticeMenu.AddRange(team.PracticeMenu.Select(i => (Practice)i.Clone()));
		Mission = new List<Mission>();
		Mission.AddRange(team.Mission.Select(i => (Mission)i.Clone()));
		// Array.Clone copies the int values themselves, so the new array is fully independent of
		// the source's.
		CategoryLevel = (int[])team.CategoryLevel.Clone();
		ColorType = team.ColorType;
		PracticeTime = team.PracticeTime;
		PracticeCount = team.PracticeCount;
		LoginTime = team.LoginTime;
		Players = new List<Player>();
		// Players, ScoutPlayers, RetirePlayers and ProPlayers are rebuilt the same way, each
		// getting its own list object.
		Players.AddRange(team.Players.Select(i => (Player)i.Clone()));
		ScoutPlayers = new List<Player>();
		ScoutPlayers.AddRange(team.ScoutPlayers.Select(i => (Player)i.Clone()));
		RetirePlayers = new List<Player>();
		RetirePlayers.AddRange(team.RetirePlayers.Select(i => (Player)i.Clone()));
		ProPlayers = new List<Player>();
		ProPlayers.AddRange(team.ProPlayers.Select(i => (Player)i.Clone()));
		ScoutNum = team.ScoutNum;
		TopBot = team.TopBot;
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

	public int AriaNo {
		set { ariaNo = value; }
		get { return ariaNo; }
	}

	public int Year {
		set { year = value; }
		get { return year; }
	}

	public int No1Num {
		set { no1Num = value; }
		get { return no1Num; }
	}

	public int JpnNum {
		set { jpnNum = value; }
		get { return jpnNum; }
	}

	/// <summary>
	/// The getter returns the live list, not a copy, so a caller's Add or Remove changes this team
	/// directly; the setter stores the given reference as is, including null.
	/// </summary>
	public List<Event> Events {
		set { events = value; }
		get { return events; }
	}

	public int EventEnd {
		set { eventEnd = value; }
		get { return eventEnd; }
	}

	public int TeamRank {
		set { teamRank = value; }
		get {return teamRank; }
	}

	public int StartTeamRank {
		set { startTeamRank = value; }
		get {return startTeamRank; }
	}

	public int RankPoint {
		set { rankPoint = value; }
		get { return rankPoint; }
	}

	public int ScoutRank {
		set { scoutRank = value; }
		get {return scoutRank; }
	}

	public int ScheduleIndex {
		set { scheduleIndex = value; }
		get {return scheduleIndex; }
	}

	public int TodayWeather {
		set { todayWeather = value; }
		get {return todayWeather; }
	}

	public int GroundState {
		set { groundState = value; }
		get {return groundState; }
	}

	public int GameWin {
		set { gameWin = value; }
		get {return gameWin; }
	}

	public int LastGameWin {
		set { lastGameWin = value; }
		get { return lastGameWin; }
	}

	public int Policy {
		set { policy = value; }
		get {return policy; }
	}

	public List<Mission> Mission {
		set { mission = value; }
		get {return mission; }
	}

	public List<Practice> PracticeMenu {
		set { practiceMenu = value; }
		get {return practiceMenu; }
	}

	/// <summary>
	/// Like the list properties, this exposes the stored array itself, so element writes by callers
	/// change this team's levels.
	/// </summary>
	public int[] CategoryLevel {
		set { categoryLevel = value; }
		get {return categoryLevel; }
	}

	public int ColorType {
		set { colorType = value; }
		get { return colorType; }
	}

	public string PracticeTime {
		set { practiceTime = value; }
		get {return practiceTime; }
	}

	public int PracticeCount {
		set { practiceCount = value; }
		get { return practiceCount; }
	}

	public string LoginTime {
		set { loginTime = value; }
		get { return loginTime; }
	}
		
	/// <summary>
	/// The four roster properties share the same live-reference behavior as Events.
	/// </summary>
	public List<Player> Players {
		set { players = value; }
		get { return players; }
	}

	public List<Player> ScoutPlayers{
		set { scoutPlayers = value; }
		get { return scoutPlayers; }
	}

	public List<Player> RetirePlayers{
		set { retirePlayers = value; }
		get { return retirePlayers; }
	}

	public List<Player> ProPlayers{
		set { proPlayers = value; }
		get { return proPlayers; }
	}

	public int ScoutNum{
		set { scoutNum = value; }
		get {return scoutNum; }
	}
		
	public int TopBot {
		set { topBot = value; }
		get { return topBot; }
	}
}
