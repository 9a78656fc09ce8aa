using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A match: its order, played at skip speed to the game-set panel, and resumed after the app was quit mid-match.
[Collection("game")]
public class MatchTests
{
	readonly ServerFixture server;
	public MatchTests(ServerFixture server) { this.server = server; }

	/// <summary>A game week (by default the first, schedule index 12, 7月1週) saved after the tutorial, with the wins
	/// so far of its tournament; no stop at chances or pinches.</summary>
	Shell GameWeek(int scheduleIndex = 12, int gameWin = 0)
	{
		// The changes are made in Restart's callback so they are in the save the game starts again
		// from.
		Shell shell = TestGame.Restart(server.Url, () => {
			Main._team.ScheduleIndex = scheduleIndex;
			Main._team.GameWin = gameWin;
			Main._team.EventEnd = 0;
			// Both toggles off so play at skip speed never halts for a choice.
			PlayerPrefs.SetInt("chanceTgl", 0);
			PlayerPrefs.SetInt("pinchTgl", 0);
		});
		shell.TapThrough("EventWindow");
		return shell;
	}

	/// <summary>From the home screen to the stadium, past its tutorial.</summary>
	static void ToTheStadium(Shell shell)
	{
		shell.Run("Main.tap_Game", "click ComfirmWindow.rightBtn");
		shell.TapThrough("EventWindow");
	}

	/// <summary>From the home screen to the stadium, play started; the first pitch's animation
	/// (which never ends here) skipped at skip speed, frames left to RunUntil.</summary>
	static Game PlayBall(Shell shell)
	{
		ToTheStadium(shell);
		shell.Run("Game.tap_GameBtn", "Game.tap_speedSkip");
		Game game = (Game)Shell.Find("Game");
		game.tap_animSkip();
		return game;
	}

	/// <summary>Runs frames until the condition holds (at most 5 simulated minutes); returns the last saved game log.</summary>
	static List<GameLog> RunUntil(System.Func<List<GameLog>, bool> done)
	{
		List<GameLog> logs = new List<GameLog>();
		// 30 × 300 = 9000 frames, which is 5 minutes at 30 frames a second.
		for (int i = 0; i < 30 * 300 && !done(logs); i++) {
			Engine.Step();
			logs = SaveData.GetList<GameLog>("gameLog", null) ?? logs;
		}
		return logs;
	}

	/// <summary>The runs of the top and the bottom halves in the log (a half ends at the third out).</summary>
	static int[] Runs(List<GameLog> logs)
	{
		int[] runs = new int[2];
		int half = 0;
		// Substitution entries are left out so they neither add runs nor end a half.
		foreach (GameLog log in logs.Where(l => l.BattingResult != "選手交代")) {
			// Even halves are tops and odd halves are bottoms.
			runs[half % 2] += log.AddPoint;
			if (log.OutCount == 3) half++;
		}
		return runs;
	}

	[Fact]
	public void AMatchAtSkipSpeedEndsWithTheLoggedRunsOnTheBoardAndTheWeekAdvanced()
	{
		Shell shell = GameWeek();
		Assert.Equal(1, Main._team.GameWin);
		Game game = PlayBall(shell);
		// The own team is shown with 高校 after its name, which decides whose runs are ours.
		bool weTop = game.topTeamName.text == Main._team.TeamName + "高校";
		// in the summer tournament the opponents' third-years still play
		Assert.Contains((weTop ? Game.botTeam : Game.topTeam).Players, p => (int)Main._year.Value - p.Year == 3);
		List<GameLog> logs = RunUntil(l => game.gameSetPnl.activeSelf);
		// The wait gives the result panel time to fill before the screen is read.
		string screen = shell.Run("wait 3");
		int[] runs = Runs(logs);
		// Cell 11 of each board row must match that half's total of logged runs.
		Assert.Equal(runs[0].ToString(), game.scoreBoardTop[11].text);
		Assert.Equal(runs[1].ToString(), game.scoreBoardBot[11].text);
		int ours = runs[weTop ? 0 : 1], theirs = runs[weTop ? 1 : 0];
		Assert.Contains("resultTopPointTxt: " + ours, screen);
		Assert.Contains("resultBotPoinTxt: " + theirs, screen);
		Assert.Contains(ours > theirs ? "resultTxt: 初戦突破" : "resultTxt: 初戦敗退", screen);
		// A first-round win takes GameWin from 1 to 2, and a loss resets it to 0.
		Assert.Equal(ours > theirs ? 2 : 0, Main._team.GameWin);
		// The week moves on from index 12 to 13, and the match log is deleted.
		Assert.Equal(13, Main._team.ScheduleIndex);
		Assert.Null(SaveData.GetList<GameLog>("gameLog", null));

		screen = shell.Run("Game.tap_Home");
		Assert.Contains("weekTxt: 7月2週", screen);
		Assert.Contains(ours > theirs ? "まずは初戦突破だね！" : "負けちゃった。", screen);
	}

	[Fact]
	public void BeforeTheMatchATrainingPlayerPutInTheOrderLeavesEachBenchPlayerShownOnce()
	{
		Shell shell = GameWeek();
		ToTheStadium(shell);
		shell.Run("Game.tap_OrderBtn", "Order.tap_BenchBtn", "drag Seq20/00019 Seq3/00002", "Order.tap_OrderDecide", "Game.tap_OrderBtn");
		List<Player> ours = (Game.topTeam.Players.Any(p => p.Id == "00019") ? Game.topTeam : Game.botTeam).Players;
		Order order = (Order)Shell.Find("Order");
		Assert.Equal(ours.Where(p => p.Sequence > 9 && p.Sequence <= 18).Select(p => p.Name).OrderBy(n => n), order.memberName.Skip(9).Take(9).Select(t => t.text).OrderBy(n => n));
	}

	[Fact]
	public void AMatchQuitMidwayIsReplayedToTheSameScoreAndPlayGoesOn()
	{
		Shell shell = GameWeek();
		PlayBall(shell);
		// Four third outs means two full innings are logged before the quit.
		List<GameLog> logs = RunUntil(l => l.Count(x => x.OutCount == 3) >= 4);
		int[] runs = Runs(logs);

		// Start without Restart keeps the save as the quit left it, match log included.
		shell = TestGame.Start(server.Url);
		shell.Run("Main.tap_Game", "click ComfirmWindow.rightBtn", "Game.tap_GameBtn");
		Game game = (Game)Shell.Find("Game");
		// The saved part is replayed without the replay panel showing.
		Assert.False(game.replayPnl.activeSelf);
		Assert.Equal(runs[0], Game._topPoint);
		Assert.Equal(runs[1], Game._botPoint);
		Assert.Equal(runs[0].ToString(), game.scoreBoardTop[11].text);
		Assert.Equal(runs[1].ToString(), game.scoreBoardBot[11].text);
		// The replay adds exactly one entry beyond the logs saved before the quit.
		Assert.Equal(logs.Count + 1, SaveData.GetList<GameLog>("gameLog", null).Count);
		shell.Run("Game.tap_animSkip");
		// Skipping the animation lets play go on, so more entries are logged.
		Assert.True(SaveData.GetList<GameLog>("gameLog", null).Count > logs.Count + 1);
	}

	[Fact]
	public void TheSpringFinalEndsTheYearAndTheNextStartsInApril()
	{
		// Index 47 with 6 wins is the spring final.
		Shell shell = GameWeek(47, 6);
		Game game = PlayBall(shell);
		Assert.Equal("3月4週\u3000春の選抜 決勝", game.DateTxt.text);
		RunUntil(l => game.gameSetPnl.activeSelf);
		string screen = shell.Run("wait 3");
		Assert.True(screen.Contains("resultTxt: 全国制覇！！") || screen.Contains("resultTxt: 準優勝！"), screen);
		screen = shell.Run("Game.tap_Home");
		Assert.Contains("weekTxt: 4月1週", screen);
		Assert.Contains("yearTxt: 就任2年目", screen);
		// The new year starts from schedule index 0 with no wins.
		Assert.Equal(0, Main._team.ScheduleIndex);
		Assert.Equal(0, Main._team.GameWin);
	}
}
