using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The pro team screen (Versus: user ID) and the daily challenge (bracket, versus match), against the server stand-in.
[Collection("game")]
public class ProTeamAndDailyTests
{
	readonly ServerFixture server;
	public ProTeamAndDailyTests(ServerFixture server) { this.server = server; }

	/// <summary>A game past its tutorial whose pro team holds ten players, saved before the game starts again.</summary>
	Shell StartWithProTeam(System.Action<ProTeam> prepare)
	{
		return TestGame.RestartWithProTeam(server.Url, prepare);
	}

	/// <summary>The names of the registered opponents.</summary>
	static readonly string[] Opponents = { "明訓高校OB", "青葉学園OB", "白新高校OB" };

	[Fact]
	public void ASixCharacterUserIDIsPostedAndShownAndAShorterOneIsRefused()
	{
		Shell shell = TestGame.Home(server.Url);
		// The first ID is five characters, one short of the minimum.
		shell.Run("Main.tap_Shop", "Main.tap_Versus", "Versus.tap_UserID", "input Versus.userIDIF abcde");
		Assert.Contains("messageTxt: ユーザーIDは6文字以上で入力してください。", shell.Run("Versus.insertUserID"));
		// After the refusal the server still holds an empty UserID.
		Assert.Contains("\"UserID\":\"\"", server.Post("getTeam.php", "teamID", Main._team.TeamID));

		// The confirm closes the refusal before the six-character ID is entered.
		string screen = shell.Run("click ComfirmWindow.rightBtn", "input Versus.userIDIF abcdef", "Versus.insertUserID");
		Assert.Contains("messageTxt: 更新しました。", screen);
		Assert.Contains("userIDTxt: abcdef", screen);
		Assert.Contains("\"UserID\":\"abcdef\"", server.Post("getTeam.php", "teamID", Main._team.TeamID));
	}

	[Fact]
	public void ChoosingALevelFetchesTheRegisteredOpponentsAndTheBracketShowsTheirNames()
	{
		Shell shell = StartWithProTeam(pro => { });
		string proTeam = TeamData.data2Json(Main._proTeam);
		foreach (string name in Opponents)
			server.Post("insertProTeam.php", "teamID", "other " + name, "teamName", name, "teamData", proTeam);
		string screen = shell.Run("Main.tap_Shop", "Main.tap_Versus", "Versus.tap_DailyCharengeBtn", "Versus.selectDailyCharenge 1", "click ComfirmWindow.rightBtn");
		Assert.Contains("tournamentTitleTxt: デイリーチャレンジ（初級）", screen);
		// The own team is slot 0; the opponents come in this order, not in the order they were
		// posted.
		Assert.Contains("teamName0: " + Main._team.TeamName + "高校OB\nteamName1: 明訓高校OB\nteamName2: 白新高校OB\nteamName3: 青葉学園OB", screen);
		// Choosing a level uses one attempt.
		Assert.Equal(1, Main._proTeam.DailyCount);
		List<Team> opponents = SaveData.GetList<Team>("versusPlayerLog", null);
		// The saved bracket holds two fetched teams of ten players and one entry without players.
		Assert.Equal(new[] { 10, 10, 0 }, opponents.Select(t => t.Players?.Count ?? 0));

		shell.Run("Versus.retireDaily", "click ComfirmWindow.rightBtn");
		Assert.Equal(0, Main._proTeam.DailyLevel);
		// Retiring the challenge resets the level and deletes the saved bracket.
		Assert.False(SaveData.ContainsKey("versusPlayerLog"));
	}

	[Fact]
	public void AChallengeWhoseOpponentsAreLostIsResetAndItsAttemptGivenBack()
	{
		// A challenge under way with no saved bracket gives nothing to load opponents from.
		Shell shell = StartWithProTeam(pro => { pro.DailyLevel = 1; pro.DailyCount = 1; });
		Assert.Contains("messageTxt: 挑戦中のデイリーチャレンジがあります。", Shell.Screen());
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("messageTxt: 対戦相手を読み込みできませんでした。デイリーチャレンジをリセットします。", screen);
		shell.Run("click ComfirmWindow.rightBtn");
		Assert.Equal((0, 0), (Main._proTeam.DailyLevel, Main._proTeam.DailyCount));
		Assert.Equal(0, SaveData.GetClass<ProTeam>("proTeam", null).DailyCount);
	}

	[Fact]
	public void BackInMainAfterWinningTheFinalTheLevelIsClearedAndItsRewardGiven()
	{
		Shell shell = StartWithProTeam(pro => {
			// Four teams in the bracket means two wins take it, so the final is won.
			pro.DailyLevel = 1; pro.DailyCount = 1; pro.DailyWin = 2; pro.DailyClear = 1;
			SaveData.SetList("versusPlayerLog", new List<Team> { new Team { TeamName = "明訓高校OB" }, new Team { TeamName = "青葉学園OB" }, new Team { TeamName = "白新高校OB" } });
		});
		string screen = Shell.Screen();
		Assert.Contains("teamName1: 明訓高校OB", screen);
		Assert.Contains("messageTxt: おめでとう！報酬の500Pを手に入れたよ！ / また明日チャレンジしよう！", screen);
		Assert.Contains("coinTxt: 500", shell.Run("click ComfirmWindow.rightBtn"));
		Assert.Equal((0, 1), (Main._proTeam.DailyLevel, Main._proTeam.DailyClear));
		Assert.Equal(500, SaveData.GetClass<Point>("point", null).Coin);
	}

	/// <summary>
	/// Speed, Coop and MaxLife are left as they are.
	/// </summary>
	static void Abilities(Player p, float v) { p.Control = p.Breaking = p.Contact = p.Power = p.Run = p.Throwing = p.Defense = v; }

	/// <summary>A copy of the pro team at the bottom of every ability.</summary>
	static ProTeam Weak(ProTeam pro)
	{
		// The copy keeps the own pro team's abilities unchanged.
		ProTeam weak = new ProTeam(pro);
		weak.ProPlayers.ForEach(p => Abilities(p, 1));
		return weak;
	}

	/// <summary>The own pro team at the top of every ability (the opponents are made at the bottom): no stop at chances or pinches.</summary>
	Shell StartWithStrongProTeam(System.Action<ProTeam> prepare)
	{
		return StartWithProTeam(pro => {
			pro.ProPlayers.ForEach(p => Abilities(p, 100));
			PlayerPrefs.SetInt("chanceTgl", 0);
			PlayerPrefs.SetInt("pinchTgl", 0);
			prepare(pro);
			// Saved so the toggles survive the restart.
			PlayerPrefs.Save();
		});
	}

	/// <summary>From the bracket into the match, played at skip speed to its end; returns the screen after it.</summary>
	static string PlayTheDailyMatch(Shell shell)
	{
		Assert.Contains("DateTxt: デイリーチャレンジ（初級） 1回戦", shell.Run("Versus.goGame", "Game.tap_GameBtn", "Game.tap_speedSkip"));
		Game game = (Game)Shell.Find("Game");
		game.tap_animSkip();
		// At most 30 × 300 = 9000 frames, as in MatchTests.
		for (int i = 0; i < 30 * 300 && !game.gameSetPnl.activeSelf; i++) Engine.Step();
		return shell.Run("wait 3");
	}

	[Fact]
	public void AWonVersusMatchMovesDailyWinOnByOne()
	{
		// the registered opponents at the bottom of every ability: the match is won
		Shell shell = StartWithStrongProTeam(pro => { });
		ProTeam weak = Weak(Main._proTeam);
		foreach (string name in Opponents)
			server.Post("insertProTeam.php", "teamID", "other " + name, "teamName", name, "teamData", TeamData.data2Json(weak));
		shell.Run("Main.tap_Shop", "Main.tap_Versus", "Versus.tap_DailyCharengeBtn", "Versus.selectDailyCharenge 1", "click ComfirmWindow.rightBtn");
		// A first-round win reaches the final.
		Assert.Contains("resultTxt: デイリーチャレンジ / 決勝進出！", PlayTheDailyMatch(shell));
		Assert.Equal(1, Main._proTeam.DailyWin);

		Assert.Contains("teamName1: 明訓高校OB", shell.Run("Game.tap_Home"));
		// After a win the own team's first bracket line is drawn red.
		Assert.Equal(Color.red, ((Versus)Shell.Find("Versus")).myLine[0].color);
		Assert.Equal(1, SaveData.GetClass<ProTeam>("proTeam", null).DailyWin);
	}

	[Fact]
	public void AWonRoundBattingSecondGivesTheTiredOwnTeamHalfItsStaminaBack()
	{
		// a challenge under way: the weak opponents and the own team, tired, in the bracket; the own team bats second
		Shell shell = StartWithStrongProTeam(pro => {
			pro.DailyLevel = 1; pro.DailyCount = 1;
			ProTeam weak = Weak(pro);
			// Each opponent is converted from the weak team under its own name.
			List<Team> bracket = Opponents.Select(name => { weak.TeamName = name; Team t = TeamData.proTeam2Team(weak); t.TopBot = TopBot.Middle; return t; }).ToList();
			bracket.Add(TeamData.proTeam2Team(pro));
			// Index 3 is the own team, added last, left at 30% of maximum stamina.
			bracket[3].Players.ForEach(p => p.Life = p.MaxLife * 0.3f);
			SaveData.SetList("versusPlayerLog", bracket);
			// topBot 2 is what makes the own team bat second.
			PlayerPrefs.SetInt("topBot", 2);
		});
		shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("resultTxt: デイリーチャレンジ / 決勝進出！", PlayTheDailyMatch(shell));
		// The own team is the bracket's last entry; the check asks only for at least half of
		// maximum stamina.
		Assert.All(SaveData.GetList<Team>("versusPlayerLog", null).Last().Players, p => Assert.True(p.Life >= p.MaxLife * 0.5f, p.Name + " " + p.Life + "/" + p.MaxLife));
	}
}
