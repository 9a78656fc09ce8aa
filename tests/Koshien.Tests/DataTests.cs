using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's data classes and their save path: Player rows, JsonUtility round trips, SaveData.
[Collection("game")]
public class DataTests
{
	[Fact]
	public void PlayerGetReadsARowOf28ValuesAndRefusesOtherLengths()
	{
		string row = "0101,佐藤 翔太,1,0,1,0,11111,1,1,2,0,1,140,60.5,55,80,0,90,45,50,60,55,40,50,0,1,2,3";
		Player p = Player.Get(row);
		Assert.Equal("佐藤 翔太", p.Name);
		Assert.Equal(140f, p.Speed);
		Assert.Equal(60.5f, p.Control);
		Assert.Equal(90f, p.MaxLife);
		Assert.Equal(3, p.Ability3);
		Assert.Null(Player.Get(row + ",9"));
	}

	[Fact]
	public void TeamAndPointSurviveJsonUtilityWithTheirPrivateFields()
	{
		Team team = new Team { TeamName = "栄光", ScheduleIndex = 7 };
		team.Players.Add(new Player { Id = "1", Name = "佐藤 翔太", Power = 42.5f });
		team.Events.Add(new Event { EventNo = 29, EventName = "週初め", Once = 1 });
		Team back = JsonUtility.FromJson<Team>(JsonUtility.ToJson(team));
		Assert.Equal("栄光", back.TeamName);
		Assert.Equal(7, back.ScheduleIndex);
		Assert.Equal(42.5f, back.Players.Single().Power);
		Assert.Equal(29, back.Events.Single().EventNo);

		Point point = new Point { Coin = 1200 };
		point.Item.Add(new Item { Id = "010", Name = "スポーツドリンク", Num = 3 });
		Point pointBack = JsonUtility.FromJson<Point>(JsonUtility.ToJson(point));
		Assert.Equal(1200, pointBack.Coin);
		Assert.Equal(3, pointBack.Item.Single().Num);
	}

	[Fact]
	public void SaveDataReadsBackWhatWasSavedAfterARestart()
	{
		TestGame.NewDataFolder();
		Team team = new Team { TeamName = "栄光", Year = 2 };
		SaveData.SetClass<Team>("team", team);
		SaveData.Save();
		typeof(SaveData).GetField("saveDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Assert.Equal(2, SaveData.GetClass<Team>("team", null).Year);
		Assert.Null(SaveData.GetClass<Team>("never set", null));
		Assert.Empty(SaveData.GetList<Event>("never set", new List<Event>()));
	}
}
