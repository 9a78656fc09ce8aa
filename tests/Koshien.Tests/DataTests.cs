using System.Collections.Generic;
using System.Linq;
using Xunit;

// The game's data classes: Player rows, and the team's scores (TeamData.calcTeamScore).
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
		// Appending one more value gives 29 fields, one past the 28 a row must have, so Get has to
		// give null instead of a Player.
		Assert.Null(Player.Get(row + ",9"));
	}

	[Fact]
	public void TeamScoreAveragesTheBenchOnceAndLeavesItOutWhenThereIsNone()
	{
		// no pitcher, every field ability 60: nine starters and two bench players, then nine starters and one in training
		List<Player> team = Enumerable.Range(1, 11).Select(i => new Player { Sequence = i, Contact = 60, Power = 60, Run = 60, Throwing = 60, Defense = 60, Coop = 60 }).ToList();
		Assert.Equal(new[] { 0, 60, 60, 60, 60, 40 }, TeamData.calcTeamScore(team));
		team.RemoveAt(10);
		team[9].Sequence = 19;
		Assert.Equal(30, TeamData.calcTeamScore(team)[5]);
	}
}
