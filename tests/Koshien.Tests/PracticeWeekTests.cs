using System.Linq;
using Xunit;

// A practice week: a menu picked and run, its messages paged through, the next week reached.
[Collection("game")]
public class PracticeWeekTests
{
	readonly ServerFixture server;
	public PracticeWeekTests(ServerFixture server) { this.server = server; }

	static float Status(Player p) { return p.Speed + p.Control + p.Breaking + p.Contact + p.Power + p.Run + p.Throwing + p.Defense + p.Coop + p.MaxLife; }

	[Fact]
	public void APracticeWeekAdvancesTheWeekAndPlayersGrowAndSoDoesTheWeekAfterTheTutorial()
	{
		Shell shell = TestGame.Home(server.Url);
		shell.Run("Main.tap_Practice");
		shell.TapThrough("EventWindow");
		float[] before = Main._team.Players.Select(Status).ToArray();
		int menu = Main._team.PracticeMenu.FindIndex(p => p.Efficacy > 0 && p.Growup.Count > 0 && p.Growup[0] != "体力");
		shell.Run("Section.setSectionMenu 0", "Section.selectedPractice " + menu);
		Assert.Contains("groupPlayerNumTxt: 参加選手（23人）", shell.Run("click GroupPlayer#1.btn"));
		shell.Run("Section.exePractice", "MessageWindow.tap_Message");
		string screen = shell.Run("MessageWindow.skipMessage");
		Assert.Contains("weekTxt: 4月3週", screen);
		Assert.Contains(Main._team.Players, p => Status(p) > before[Main._team.Players.IndexOf(p)]);

		// the 4月3週 tutorial ends the week's events: the next practice moves on to 4月4週
		shell.TapThrough("EventWindow");
		Assert.Contains("weekTxt: 4月4週", shell.Run("Main.tap_Practice", "Section.exePractice", "MessageWindow.skipMessage"));
	}
}
