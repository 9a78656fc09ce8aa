// ゲームのWebサーバーと時刻サーバーの代わり（stand-in of the game's web server and time server）。
// 127.0.0.1:PORT で待ち受け、ゲームが WWW/WWWForm で呼ぶパスに、送られてきた内容から答える。
// 使い方: GameServer [PORT（既定 8765）] [データファイル（省略時はメモリのみ）]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

public static class Program {
	static ServerState state;
	static string dataPath;

	static readonly Dictionary<string, Func<NameValueCollection, string>> handlers = new Dictionary<string, Func<NameValueCollection, string>> {
		{ "/cgi-bin/json", getTime },
		{ "/koshien/getInformation.php", getInformation },
		{ "/koshien/updInfo.php", updInfo },
		{ "/koshien/insertTeam.php", insertTeam },
		{ "/koshien/getTeam.php", getTeam },
		{ "/koshien/getTotalLogin.php", getTotalLogin },
		{ "/koshien/updateTeam.php", updateTeam },
		{ "/updateTeam.php", updateTeam },		// Game.cs は api.example/updateTeam.php に送る
		{ "/updateGameLog.php", updateGameLog },
		{ "/koshien/getDailyTeam.php", getDailyTeam },
		{ "/koshien/insertProTeam.php", insertProTeam },
		{ "/koshien/updateProTeam.php", updateProTeam },
		{ "/koshien/updateUserID.php", updateUserID },
		{ "/koshien/setMigration.php", setMigration },
		{ "/koshien/insertReceipt.php", insertReceipt },
	};

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		dataPath = args.Length > 1 ? args[1] : null;
		state = ServerState.Load(dataPath);

		string prefix = "http://127.0.0.1:" + port + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("GameServer listening on " + prefix);

		while (true) {
			HttpListenerContext context = listener.GetContext();
			try {
				serve(context);
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				try {
					context.Response.StatusCode = 500;
					context.Response.Close();
				} catch (Exception) {
				}
			}
		}
	}

	static void serve(HttpListenerContext context) {
		HttpListenerResponse response = context.Response;
		Func<NameValueCollection, string> handler;
		string body;
		if (handlers.TryGetValue(context.Request.Url.AbsolutePath, out handler)) {
			body = handler(readForm(context.Request));
		} else {
			response.StatusCode = 404;
			body = "Not Found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		response.ContentType = "text/plain; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	// WWWForm の application/x-www-form-urlencoded（GET ならクエリ）
	static NameValueCollection readForm(HttpListenerRequest request) {
		NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
		if (request.HasEntityBody) {
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
			}
		}
		return form;
	}

	static int toInt(string value) {
		int number;
		return int.TryParse(value, out number) ? number : 0;
	}

	// 送られた項目だけ書き換える
	static void set(NameValueCollection form, string key, ref string field) {
		if (form[key] != null)
			field = form[key];
	}
	static void set(NameValueCollection form, string key, ref int field) {
		if (form[key] != null)
			field = toInt(form[key]);
	}

	static string json(object value) {
		return JsonSerializer.Serialize(value, ServerState.Options);
	}

	static string saved(string answer) {
		state.Save(dataPath);
		return answer;
	}

	// 時刻（NICT の JSON）：Main.GetTime が NictTime.st として読む
	static string getTime(NameValueCollection form) {
		double st = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
		return "{\"st\":" + st.ToString("0.000", CultureInfo.InvariantCulture) + "}";
	}

	// お知らせ：全員あて（TeamID 空）とそのチームあて。最後の1件（Message がバージョン）は必ず入れる
	static string getInformation(NameValueCollection form) {
		string teamID = form["teamID"] ?? string.Empty;
		JsonArray all = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "information.json"))).AsArray();
		JsonArray answer = new JsonArray();
		for (int i = 0; i < all.Count; i++) {
			JsonObject info = all[i].DeepClone().AsObject();
			string to = (string)info["TeamID"] ?? string.Empty;
			if (to != string.Empty && to != teamID && i != all.Count - 1)
				continue;
			if (state.ReceivedInfo.Contains(info["InfoNo"]?.GetValue<int>() ?? 0))
				info["Num"] = 0;
			answer.Add(info);
		}
		return answer.ToJsonString(ServerState.Options);
	}

	static string updInfo(NameValueCollection form) {
		int infoNo;
		if (!int.TryParse(form["infoNo"], out infoNo))
			return "NG";
		if (!state.ReceivedInfo.Contains(infoNo))
			state.ReceivedInfo.Add(infoNo);
		return saved("OK");
	}

	static string insertTeam(NameValueCollection form) {
		return updateTeam(form);
	}

	// insertTeam と updateTeam：id のチームを作るか書き換える
	static string updateTeam(NameValueCollection form) {
		string id = form["id"];
		if (string.IsNullOrEmpty(id))
			return "NG";
		TeamRecord team = state.FindOrAddTeam(id);
		set(form, "name", ref team.Name);
		set(form, "dia", ref team.Dia);
		set(form, "totalRank", ref team.TotalRank);
		set(form, "team", ref team.Team);
		set(form, "item", ref team.Item);
		set(form, "proTeam", ref team.ProTeam);
		set(form, "compensation", ref team.Compensation);
		set(form, "useDiaNum", ref team.UseDiaNum);
		return saved("OK");
	}

	// Main は teamID で、Setting（復元）は backupCode で引く。見つからなければ "null"（エラー112）
	static string getTeam(NameValueCollection form) {
		TeamRecord team = string.IsNullOrEmpty(form["backupCode"])
			? state.FindTeam(form["teamID"])
			: state.FindTeam(toInt(form["backupCode"]));
		if (team == null)
			return "null";
		return json(new {
			TeamID = team.TeamID,
			BackupCode = team.BackupCode,
			TeamName = team.Name ?? string.Empty,
			UserID = team.UserID ?? string.Empty,
			Dia = team.Dia,
			TotalRank = team.TotalRank,
			UseDiaNum = team.UseDiaNum,
			TeamData = team.Team ?? string.Empty,
			ItemData = team.Item ?? string.Empty,
			ProTeamData = team.ProTeam ?? string.Empty,
			OldFlg = team.OldFlg,
			Compensation = team.Compensation,
			Migration = team.Migration,
		});
	}

	static string getTotalLogin(NameValueCollection form) {
		TeamRecord team = state.FindTeam(form["teamID"]);
		return (team == null ? 0 : team.TotalLogin).ToString();
	}

	static string setMigration(NameValueCollection form) {
		TeamRecord team = state.FindTeam(form["id"]);
		if (team == null)
			return "NG";
		set(form, "migration", ref team.Migration);
		return saved("OK");
	}

	static string updateGameLog(NameValueCollection form) {
		state.GameLogs.Add(new GameLogRecord { TeamID = form["id"], GameLog = form["gameLog"], GameOrder = form["gameOrder"], Time = ServerState.Now() });
		return saved("OK");
	}

	static string insertReceipt(NameValueCollection form) {
		state.Receipts.Add(new ReceiptRecord { TeamID = form["teamID"], Store = form["store"], TransactionID = form["transactionID"], Payload = form["payload"], Time = ServerState.Now() });
		return saved("OK");
	}

	// insertProTeam と updateProTeam：teamID の対人戦チームを作るか書き換える
	static string insertProTeam(NameValueCollection form) {
		string teamID = form["teamID"];
		if (string.IsNullOrEmpty(teamID))
			return "NG";
		ProRecord pro = state.FindOrAddProTeam(teamID);
		set(form, "userId", ref pro.UserID);
		set(form, "teamName", ref pro.TeamName);
		set(form, "teamIni", ref pro.TeamIni);
		set(form, "shortName", ref pro.ShortName);
		set(form, "teamRank", ref pro.TeamRank);
		set(form, "weeklyWin", ref pro.WeeklyWin);
		set(form, "weeklyLose", ref pro.WeeklyLose);
		set(form, "weeklyPoint", ref pro.WeeklyPoint);
		set(form, "weeklyRanking", ref pro.WeeklyRanking);
		set(form, "teamData", ref pro.TeamData);
		return saved("OK");
	}

	static string updateProTeam(NameValueCollection form) {
		return insertProTeam(form);
	}

	// ユーザーID：チームに覚え、proFlg=1 なら登録済み対人戦チームの名前も書き換える
	static string updateUserID(NameValueCollection form) {
		TeamRecord team = state.FindTeam(form["teamID"]);
		ProRecord pro = state.ProTeams.Find(p => p.TeamID == form["teamID"]);
		if (team == null && pro == null)
			return "NG";
		if (team != null)
			set(form, "userID", ref team.UserID);
		if (pro != null && form["proFlg"] == "1") {
			set(form, "userID", ref pro.UserID);
			set(form, "teamName", ref pro.TeamName);
			set(form, "teamIni", ref pro.TeamIni);
			set(form, "shortName", ref pro.ShortName);
		}
		return saved("OK");
	}

	// デイリーチャレンジの相手：ほかの teamID の対人戦チームをランクの低い順に、
	// 対戦する level+1 チームは TeamData 付き、トーナメント表を埋める残りは名前だけ（足りなければ繰り返す）
	static string getDailyTeam(NameValueCollection form) {
		int level = toInt(form["level"]);
		string teamID = form["teamID"] ?? string.Empty;
		List<ProRecord> others = state.ProTeams
			.Where(p => p.TeamID != teamID && !string.IsNullOrEmpty(p.TeamData))
			.OrderBy(p => p.TeamRank).ToList();
		if (others.Count == 0)
			return "[]";
		List<object> answer = new List<object>();
		int count = level == 1 ? 3 : level == 2 ? 7 : level == 3 ? 8 : 0;	// TeamData.getDailyTeamIndex
		for (int i = 0; i < count; i++) {
			ProRecord pro = others[i % others.Count];
			answer.Add(new {
				TeamID = pro.TeamID,
				UserID = pro.UserID ?? string.Empty,
				TeamName = pro.TeamName ?? string.Empty,
				TeamIni = pro.TeamIni ?? string.Empty,
				ShortName = pro.ShortName ?? string.Empty,
				TeamRank = pro.TeamRank,
				WeeklyWin = pro.WeeklyWin,
				WeeklyLose = pro.WeeklyLose,
				WeeklyPoint = pro.WeeklyPoint,
				WeeklyRanking = pro.WeeklyRanking,
				TeamData = i <= level ? proTeam2Team(pro) : string.Empty,
			});
		}
		return json(answer);
	}

	// ゲームは TeamData を Team として読むので、送られた ProTeam の JSON を
	// TeamData.proTeam2Team と同じ形（proPlayers を players に）にして返す
	static string proTeam2Team(ProRecord pro) {
		JsonObject proTeam;
		try {
			proTeam = JsonNode.Parse(pro.TeamData) as JsonObject;
		} catch (JsonException) {
			return string.Empty;
		}
		if (proTeam == null)
			return string.Empty;
		int teamRank = proTeam["teamRank"]?.GetValue<int>() ?? 0;
		JsonObject team = new JsonObject {
			["teamID"] = pro.TeamID,
			["teamName"] = pro.TeamName ?? (string)proTeam["teamName"] ?? string.Empty,
			["shortName"] = pro.ShortName ?? (string)proTeam["shortName"] ?? string.Empty,
			["teamIni"] = pro.TeamIni ?? (string)proTeam["teamIni"] ?? string.Empty,
			["ariaNo"] = 0, ["year"] = 0, ["no1Num"] = 0, ["jpnNum"] = 0,
			["events"] = new JsonArray(),
			["eventEnd"] = 0, ["teamRank"] = teamRank, ["startTeamRank"] = teamRank, ["rankPoint"] = 0, ["scoutRank"] = 0,
			["scheduleIndex"] = 0, ["todayWeather"] = 0, ["groundState"] = 0, ["gameWin"] = 0, ["lastGameWin"] = 0, ["policy"] = 0,
			["mission"] = new JsonArray(),
			["practiceMenu"] = new JsonArray(),
			["categoryLevel"] = new JsonArray(1, 1, 1, 1, 1, 1),
			["colorType"] = proTeam["colorType"]?.GetValue<int>() ?? 0,
			["practiceTime"] = string.Empty, ["practiceCount"] = 0, ["loginTime"] = string.Empty,
			["players"] = proTeam["proPlayers"]?.DeepClone() ?? new JsonArray(),
			["scoutPlayers"] = new JsonArray(), ["retirePlayers"] = new JsonArray(), ["proPlayers"] = new JsonArray(),
			["scoutNum"] = 0,
			["topBot"] = proTeam["topBot"]?.GetValue<int>() ?? 0,
		};
		return team.ToJsonString(ServerState.Options);
	}
}
