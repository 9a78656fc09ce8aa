using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// GameSimulater: the walk sign (敬遠, order 22) forces the runners on; balls in play move the batter, the runners and the outs.
[Collection("game")]
public class SimulatorTests
{
	static Player Batter(string name) { return new Player { Id = name, Name = name, MaxLife = 90, Life = 90 }; }

	/// <summary>Nine fielders at positions 1 to 9 with this defense.</summary>
	static Team Fielders(float defense)
	{
		Team team = new Team();
		// Defense and Throwing both take the given value.
		for (int i = 1; i <= 9; i++) team.Players.Add(new Player { Id = "f" + i, Name = "f" + i, Posistion = i, Sequence = i, Defense = defense, Throwing = defense, MaxLife = 90, Life = 90 });
		return team;
	}

	/// <summary>Plays at-bats with runners on these bases and no outs, and returns every log that the condition picks.</summary>
	static List<GameLog> AtBats(Player pitcher, Team fielders, Player batter, int[] bags, Func<GameLog, bool> pick)
	{
		UnityEngine.Debug.writer = null;
		List<GameLog> picked = new List<GameLog>();
		// 20000 at-bats, so that rare outcomes appear at least once.
		for (int i = 0; i < 20000; i++) {
			// Every runner has Run 100; the fourth argument is the outs, here none.
			GameLog log = GameSimulater.simulateGame(pitcher, fielders, batter, 0, bags.Select(b => new Runner(b, new Player { Id = "r" + b, Name = "走者" + b, Run = 100 })).ToList());
			if (pick(log)) picked.Add(log);
		}
		return picked;
	}

	[Fact]
	public void WalkWithBasesLoadedScoresOneAndKeepsThreeRunners()
	{
		// Order 22 is the walk sign; it is static, so finally sets it back for the other tests.
		Game._currentOrder = 22;
		try {
			List<Runner> bases = new List<Runner> { new Runner(1, Batter("一塁")), new Runner(2, Batter("二塁")), new Runner(3, Batter("三塁")) };
			GameLog log = GameSimulater.simulateGame(Batter("投手"), new Team(), Batter("打者"), 1, bases);
			Assert.Equal(1, log.AddPoint);
			// Every runner moves up one base: the runner from third scores and the bases stay
			// loaded.
			Assert.Equal(new[] { 1, 2, 3 }, log.Runner.Select(r => r.Bag).OrderBy(b => b));

			log = GameSimulater.simulateGame(Batter("投手"), new Team(), Batter("打者"), 0, new List<Runner>());
			Assert.Equal(0, log.AddPoint);
			// With the bases empty the batter takes first and nothing scores.
			Assert.Equal("打者", log.Runner.Single(r => r.Bag == 1).Status.Name);
		} finally {
			Game._currentOrder = 0;
		}
	}

	[Fact]
	public void AFieldersChoiceAtHomeLeavesTheBatterSafeAndTheOutUncounted()
	{
		// a fast pitcher gets grounders; runners on second and third
		Player batter = Batter("打者");
		batter.Contact = 100;
		GameLog fc = AtBats(new Player { Speed = 150, Control = 100 }, Fielders(100), batter, new[] { 2, 3 }, l => l.BattingResult.Contains("フィルダースチョイス")).FirstOrDefault();
		Assert.NotNull(fc);
		Assert.Contains("→キャッチャーフィルダースチョイス +1点", fc.BattingResult);
		// The out at home is not counted, and the run scores.
		Assert.Equal((0, 1), (fc.OutCount, fc.AddPoint));
		Assert.Equal("打者", fc.Runner.Single(r => r.Bag == 1).Status.Name);
	}

	[Fact]
	public void FliesCountTheAtBatExceptASacrificeFlyAndADroppedInfieldFlyPutsTheBatterOnFirst()
	{
		// a slow pitcher gets flies: a strong batter's go deep with a runner on third
		Player slugger = Batter("打者");
		slugger.Contact = slugger.Power = 100;
		// Defense 7 to 9 are the outfield positions.
		List<GameLog> outfield = AtBats(new Player { Control = 100 }, Fielders(100), slugger, new[] { 3 }, l => l.Defense >= 7 && l.BattingResult.Contains("フライ"));
		Assert.Contains(outfield, l => l.BattingResult.EndsWith("タッチアップ成功 +1点"));
		// A sacrifice fly is not counted as an at-bat; every other fly counts as one.
		Assert.All(outfield, l => Assert.Equal(l.BattingResult.EndsWith("タッチアップ成功 +1点") ? 0 : 1, l.BatsCount));

		// a weak batter's stay in the infield, where poor fielders drop some: the batter reaches first
		Player weak = Batter("打者");
		weak.Contact = 100;
		foreach (int[] bags in new[] { new[] { 3 }, new[] { 1, 3 } }) {
			// A drop either ends the result text or comes before the runs it let in.
			List<GameLog> dropped = AtBats(new Player { Control = 100 }, Fielders(0), weak, bags, l => l.BattingResult.EndsWith("落球") || l.BattingResult.Contains("落球 +"));
			// Positions 1, 2 and 5 are the pitcher, the catcher and third base.
			Assert.Contains(dropped, l => l.Defense == 1 || l.Defense == 2 || l.Defense == 5);
			Assert.All(dropped, l => Assert.Equal("打者", l.Runner.Single(r => r.Bag == 1).Status.Name));
			// With a drop no out is recorded.
			Assert.All(dropped, l => Assert.Equal(0, l.OutCount));
		}
	}
}
