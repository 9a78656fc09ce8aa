using System.Collections.Generic;
using System.Linq;
using Xunit;

// GameSimulater: the walk sign (敬遠, order 22) forces the runners on.
[Collection("game")]
public class SimulatorTests
{
	static Player Batter(string name) { return new Player { Id = name, Name = name, MaxLife = 90, Life = 90 }; }

	[Fact]
	public void WalkWithBasesLoadedScoresOneAndKeepsThreeRunners()
	{
		Game._currentOrder = 22;
		try {
			List<Runner> bases = new List<Runner> { new Runner(1, Batter("一塁")), new Runner(2, Batter("二塁")), new Runner(3, Batter("三塁")) };
			GameLog log = GameSimulater.simulateGame(Batter("投手"), new Team(), Batter("打者"), 1, bases);
			Assert.Equal(1, log.AddPoint);
			Assert.Equal(new[] { 1, 2, 3 }, log.Runner.Select(r => r.Bag).OrderBy(b => b));

			log = GameSimulater.simulateGame(Batter("投手"), new Team(), Batter("打者"), 0, new List<Runner>());
			Assert.Equal(0, log.AddPoint);
			Assert.Equal("打者", log.Runner.Single(r => r.Bag == 1).Status.Name);
		} finally {
			Game._currentOrder = 0;
		}
	}
}
