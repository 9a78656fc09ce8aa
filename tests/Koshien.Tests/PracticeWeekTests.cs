using System.Collections.Generic;
using System.Linq;
using Xunit;

// A practice week: a menu picked and run, its messages paged through, the next week reached; two groups at practice.
[Collection("game")]
public class PracticeWeekTests
{
	readonly ServerFixture server;
	public PracticeWeekTests(ServerFixture server) { this.server = server; }

	/// <summary>
	/// Any rise in a single ability shows as a rise in this sum.
	/// </summary>
	static float Status(Player p) { return p.Speed + p.Control + p.Breaking + p.Contact + p.Power + p.Run + p.Throwing + p.Defense + p.Coop + p.MaxLife; }

	[Fact]
	public void APracticeWeekAdvancesTheWeekAndPlayersGrowAndSoDoesTheWeekAfterTheTutorial()
	{
		Shell shell = TestGame.Home(server.Url);
		shell.Run("Main.tap_Practice");
		shell.TapThrough("EventWindow");
		float[] before = Main._team.Players.Select(Status).ToArray();
		// This picks a menu with an effect whose first growth is not stamina (体力).
		int menu = Main._team.PracticeMenu.FindIndex(p => p.Efficacy > 0 && p.Growup.Count > 0 && p.Growup[0] != "体力");
		shell.Run("Section.setSectionMenu 0", "Section.selectedPractice " + menu);
		Assert.Contains("groupPlayerNumTxt: 参加選手（23人）", shell.Run("click GroupPlayer#1.btn"));
		shell.Run("Section.exePractice", "MessageWindow.tap_Message");
		string screen = shell.Run("MessageWindow.skipMessage");
		Assert.Contains("weekTxt: 4月3週", screen);
		// `before` is indexed by list position, so this relies on the practice keeping the player
		// order.
		Assert.Contains(Main._team.Players, p => Status(p) > before[Main._team.Players.IndexOf(p)]);

		// the 4月3週 tutorial ends the week's events: the next practice moves on to 4月4週
		shell.TapThrough("EventWindow");
		Assert.Contains("weekTxt: 4月4週", shell.Run("Main.tap_Practice", "Section.exePractice", "MessageWindow.skipMessage"));
	}

	[Fact]
	public void AStretchLeftFromAnEarlierMenuHealsItsGroupOnceAndGrowsItLess()
	{
		// group 2 (ten tired players) keeps the stretch of an earlier week, not on this week's menu, after group 1's run was
		// picked; no missions yet
		Shell shell = TestGame.Home(server.Url);
		Dictionary<string, Practice> practices = Main._practicesData.Practices.ToDictionary(p => p.Id);
		// This week's menu leaves out 170, so group 2's stretch is off the menu.
		Main._team.PracticeMenu = new[] { "010", "020", "050", "060", "080", "140" }.Select(id => practices[id]).ToList();
		Main._sectionMenu[1] = practices["170"];
		Main._team.Mission = null;
		// The players from index 14 on are ten of the 24, each set to 10% of maximum stamina.
		Main._team.Players.Skip(14).ToList().ForEach(p => { p.Group = 2; p.Life = p.MaxLife * 0.1f; });
		Dictionary<string, float> before = Main._team.Players.ToDictionary(p => p.Id, p => p.MaxLife);
		shell.Run("Main.tap_Practice");
		shell.TapThrough("EventWindow");
		// Missions were cleared above, and opening practice makes five.
		Assert.Equal(5, Main._team.Mission.Count);
		shell.Run("Section.setSectionMenu 0", "Section.selectedPractice 1", "Section.exePractice", "MessageWindow.skipMessage");

		List<Player> group2 = Main._team.Players.Where(p => p.Group == 2).ToList();
		Assert.Equal(10, group2.Count);
		// the stretch gives its group 30% of their stamina once
		Assert.All(group2, p => Assert.InRange(p.Life / p.MaxLife, 0.35f, 0.45f));
		// a fair ground and no bonus time (a rate of about 1): the stretch (efficacy 1), off the menu, grows maximum stamina
		// by 0.3 of that (0.45 for a strong player), where on the menu it would grow it by 1 or more
		Assert.All(group2, p => Assert.True(p.MaxLife - before[p.Id] < 0.75f, p.Name + " +" + (p.MaxLife - before[p.Id])));
	}
}
