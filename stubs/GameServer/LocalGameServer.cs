// Stand-in for the game's outside servers (the game server's "v2/" API and the backoffice event collector): an HTTP server on 127.0.0.1 that keeps what the game sends in memory and answers from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>
	/// Whoever runs the game starts it (Start(port)) before the game's first request; the game finds
	/// it through the server address in its settings. Requests under "/v2/" are the game server's
	/// methods (the schedules of special events and offers are public and come from
	/// Schedule.json beside it, see Schedule), answered in the envelope the game parses ({"status":"ok","data":...}, or a status
	/// other than "ok" with "code" and "gameErrorMessage"); any other POST of a JSON array is a
	/// batch of backoffice events, answered with one status per event.
	/// </summary>
	public static class LocalGameServer
	{
		/// <summary>The port the game's settings point at.</summary>
		public const int DefaultPort = 8085;

		const string ApiPrefix = "/v2/";

		/// <summary>state.save answers this code when the save it replaces is not the stored one.</summary>
		const int SaveMismatchCode = 100;

		/// <summary>track.deposit answers this code for a purchase it does not confirm.</summary>
		const int DepositRefusedCode = 4;

		static readonly object s_Lock = new object();

		static readonly Dictionary<string, Account> s_AccountsByToken = new Dictionary<string, Account>();

		static readonly Dictionary<string, Account> s_AccountsBySession = new Dictionary<string, Account>();

		static readonly List<JToken> s_BackofficeEvents = new List<JToken>();

		static HttpListener s_Listener;

		static int s_NextAccountId = 1;

		static JObject s_Schedule;

		static long s_StartedAt;

		/// <summary>The base address the game's settings name ("http://127.0.0.1:port/"), or null while stopped.</summary>
		public static string Url { get; private set; }

		/// <summary>
		/// Stand-in only, for tests: purchases sent to track.deposit are confirmed while this is set.
		/// Off by default, so a purchase is refused, since receipts cannot be checked here.
		/// </summary>
		public static bool AcceptDeposits { get; set; }

		/// <summary>Stand-in only: the backoffice events received so far, oldest first.</summary>
		public static IReadOnlyList<JToken> BackofficeEvents
		{
			get
			{
				lock (s_Lock)
				{
					return s_BackofficeEvents.ToArray();
				}
			}
		}

		/// <summary>The server's test (QA) mode, sent with each loaded save; off unless the host or a test sets it.</summary>
		public static bool TestMode { get; set; }

		/// <summary>
		/// Stand-in only, for tests: moves the schedule's clock on (or back), as if the server had
		/// started that much earlier.
		/// </summary>
		public static void Advance(TimeSpan time)
		{
			lock (s_Lock)
			{
				s_StartedAt -= (long)time.TotalMilliseconds;
			}
		}

		/// <summary>
		/// Starts listening on 127.0.0.1:port; a running server is stopped first. What it kept stays;
		/// the schedule starts anew. Where another run's server holds the port, that one is used.
		/// </summary>
		public static void Start(int port)
		{
			Stop();
			if (s_Schedule == null)
			{
				s_Schedule = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "Schedule.json")));
			}
			// On a whole second, so that a time the game reads in seconds has passed here too.
			s_StartedAt = Now() / 1000L * 1000L;
			string url = "http://127.0.0.1:" + port + "/";
			if (IsTaken(port))
			{
				// Another run's stand-in listens there already: it answers this game too, as one server would.
				Url = url;
				return;
			}
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			s_Listener = listener;
			Url = url;
			Task.Run(() => Listen(listener));
		}

		static bool IsTaken(int port)
		{
			using (var client = new System.Net.Sockets.TcpClient())
			{
				try
				{
					client.Connect(IPAddress.Loopback, port);
					return true;
				}
				catch (System.Net.Sockets.SocketException)
				{
					return false;
				}
			}
		}

		public static void Stop()
		{
			HttpListener listener = s_Listener;
			s_Listener = null;
			Url = null;
			if (listener != null)
			{
				listener.Close();
			}
		}

		static async Task Listen(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		static void Handle(HttpListenerContext context)
		{
			try
			{
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				string path = context.Request.Url.AbsolutePath;
				string answer;
				lock (s_Lock)
				{
					answer = path.StartsWith(ApiPrefix, StringComparison.Ordinal)
						? Api(path.Substring(ApiPrefix.Length), context.Request.Headers["Authorization"], Parse(body))
						: Backoffice(Parse(body));
				}
				Write(context.Response, 200, answer);
			}
			catch (Exception e)
			{
				Write(context.Response, 500, Error(500, e.Message));
			}
		}

		static JToken Parse(string body)
		{
			if (string.IsNullOrWhiteSpace(body))
			{
				return new JObject();
			}
			try
			{
				return JToken.Parse(body);
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		static void Write(HttpListenerResponse response, int status, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.StatusCode = status;
			response.ContentType = "application/json";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		static string Api(string method, string authorization, JToken body)
		{
			if (body == null)
			{
				return Error(400, "body is not JSON");
			}
			switch (method)
			{
				case "link.login":
					return Login(body as JObject ?? new JObject());
				case "events.list":
					return Ok(Running((JArray)s_Schedule["events"], x => x.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)));
				case "offers.list":
					return Ok(new JObject
					{
						["segments"] = Running((JArray)s_Schedule["offers"]["segments"], ToMilliseconds),
						["list"] = Running((JArray)s_Schedule["offers"]["list"], ToMilliseconds)
					});
			}

			Account account = Authorize(authorization);
			if (account == null)
			{
				return Error(401, "not authorized");
			}

			switch (method)
			{
				case "link.service":
					account.Services[(string)body["service"] ?? string.Empty] = (string)body["token"];
					return Ok(null);
				case "state.load":
					return Ok(new JObject
					{
						["state"] = account.State ?? JValue.CreateNull(),
						["date"] = account.SaveDate,
						["ts"] = Now().ToString(),
						["uls"] = false,
						["debug"] = false,
						["qa"] = TestMode
					});
				case "state.save":
					return Save(account, body);
				case "state.check":
					return Ok(new JObject
					{
						["requests"] = account.Inbox.FindAll(x => (string)x["type"] == "request").Count,
						["gifts"] = account.Inbox.FindAll(x => (string)x["type"] == "gift").Count,
						["payments"] = new JArray(),
						["ts"] = Now()
					});
				case "track":
				case "notifications.enqueue":
					account.Events.Add(new JObject { ["method"] = method, ["body"] = body });
					return Ok(null);
				case "track.deposit":
					return Deposit(account, body);
				case "tournament.list":
					return Ok(Tournaments(account));
				case "tournament.score":
				case "tournament.score_by_id":
					return AddScore(account, (string)body["userTournamentId"], (int?)body["add"] ?? 0);
				case "tournament.lb":
					return Ok(LeaderBoards(account, (string)body["type"]));
				case "tournament.finish":
					return Finish(account, (string)body["id"]);
				case "requests.list":
					return Ok(new JArray(account.Inbox).ToString(Formatting.None));
				case "requests.ask":
				case "requests.close":
				case "gifts.send":
				case "gifts.accept":
					account.Events.Add(new JObject { ["method"] = method, ["body"] = body });
					return Ok(string.Empty);
				default:
					return Error(404, "unknown method " + method);
			}
		}

		/// <summary>
		/// A known game token logs into its account again; an unknown one is taken over as it is;
		/// without a token a new account is registered.
		/// </summary>
		static string Login(JObject body)
		{
			string token = (string)body["token"];
			bool isNewUser = string.IsNullOrEmpty(token);
			Account account;
			if (isNewUser || !s_AccountsByToken.TryGetValue(token, out account))
			{
				account = new Account
				{
					Id = (s_NextAccountId++).ToString(),
					Token = isNewUser ? Guid.NewGuid().ToString("N") : token
				};
				s_AccountsByToken[account.Token] = account;
			}

			foreach (string service in new[] { "facebook", "gplay", "gamecenter" })
			{
				if (body[service] != null)
				{
					account.Services[service] = (string)body[service];
				}
			}

			// Each login (each device) keeps its own session.
			account.Session = Guid.NewGuid().ToString("N");
			s_AccountsBySession[account.Session] = account;

			return Ok(new JObject
			{
				["id"] = account.Id,
				["token"] = account.Token,
				["session"] = account.Session,
				["reason"] = string.Empty,
				["ab"] = new JArray(),
				["isNewUser"] = isNewUser,
				["gdpr"] = false
			});
		}

		/// <summary>"Session sid" for the session of a login, "Bearer token" for the game token.</summary>
		static Account Authorize(string authorization)
		{
			if (string.IsNullOrEmpty(authorization))
			{
				return null;
			}
			int space = authorization.IndexOf(' ');
			string scheme = space < 0 ? authorization : authorization.Substring(0, space);
			string value = space < 0 ? string.Empty : authorization.Substring(space + 1);
			Account account;
			if (scheme == "Session" && s_AccountsBySession.TryGetValue(value, out account))
			{
				return account;
			}
			if (scheme == "Bearer" && s_AccountsByToken.TryGetValue(value, out account))
			{
				return account;
			}
			return null;
		}

		/// <summary>
		/// Refused with code 100 when a save is stored and "previous" is not its date, that is when
		/// another device saved in between; otherwise stored under a new date (milliseconds).
		/// </summary>
		static string Save(Account account, JToken body)
		{
			JToken state = body["state"];
			if (state == null || state.Type != JTokenType.Object)
			{
				return Error(400, "no state");
			}
			long previous = (long?)body["previous"] ?? 0;
			if (account.SaveDate != null && previous.ToString() != account.SaveDate)
			{
				return Error(SaveMismatchCode, "the stored save has changed");
			}

			long date = Now();
			if (account.SaveDate != null && date <= long.Parse(account.SaveDate))
			{
				date = long.Parse(account.SaveDate) + 1;
			}
			account.State = state;
			account.SaveDate = date.ToString();
			account.Language = (string)body["lang"];
			return Ok(new JObject { ["date"] = account.SaveDate });
		}

		static string Deposit(Account account, JToken body)
		{
			account.Deposits.Add(body);
			if (!AcceptDeposits)
			{
				return Error(DepositRefusedCode, "the receipt could not be verified");
			}
			return Ok(new JObject { ["id"] = account.Id + "." + account.Deposits.Count, ["test"] = false });
		}

		/// <summary>
		/// The player's tournaments ("tournaments" of the schedule): each running one, and each ended
		/// one the player scored in and has not finished; n is the place among the players who scored.
		/// </summary>
		static JArray Tournaments(Account account)
		{
			var list = new JArray();
			foreach (JObject tournament in s_Schedule["tournaments"])
			{
				string id = (string)tournament["id"];
				string status = TournamentStatus(tournament);
				if (status == "active" || status == "end" && account.Scores.ContainsKey(id) && !account.Finished.Contains(id))
				{
					list.Add(UserTournament(account, tournament, status));
				}
			}
			return list;
		}

		/// <summary>"active" from its start to its end, "end" after it, null before it.</summary>
		static string TournamentStatus(JObject tournament)
		{
			long now = Now();
			if (now < s_StartedAt + (long)tournament["start"] * 1000L)
			{
				return null;
			}
			return now < s_StartedAt + (long)tournament["end"] * 1000L ? "active" : "end";
		}

		static JObject UserTournament(Account account, JObject tournament, string status)
		{
			string id = (string)tournament["id"];
			int score;
			account.Scores.TryGetValue(id, out score);
			return new JObject
			{
				["id"] = id,
				["type"] = tournament["type"],
				["st"] = status,
				["n"] = Ranked(id).IndexOf(account) + 1,
				["s"] = score,
				["et"] = (s_StartedAt + (long)tournament["end"] * 1000L) / 1000L
			};
		}

		/// <summary>The accounts that scored in the tournament, best first (the first to play first among equals).</summary>
		static List<Account> Ranked(string id)
		{
			var ranked = new List<Account>();
			foreach (Account account in s_AccountsByToken.Values)
			{
				if (account.Scores.ContainsKey(id))
				{
					ranked.Add(account);
				}
			}
			ranked.Sort((a, b) => b.Scores[id] != a.Scores[id] ? b.Scores[id].CompareTo(a.Scores[id]) : int.Parse(a.Id).CompareTo(int.Parse(b.Id)));
			return ranked;
		}

		/// <summary>Adds to the player's score in every running tournament, or in the one named; answers the player's tournaments.</summary>
		static string AddScore(Account account, string id, int add)
		{
			foreach (JObject tournament in s_Schedule["tournaments"])
			{
				string tournamentId = (string)tournament["id"];
				if (TournamentStatus(tournament) == "active" && (id == null || id == tournamentId))
				{
					int score;
					account.Scores.TryGetValue(tournamentId, out score);
					account.Scores[tournamentId] = score + add;
				}
			}
			return Ok(Tournaments(account));
		}

		/// <summary>The boards of the running tournaments (of one type when it is given): every player who scored, ranked.</summary>
		static JArray LeaderBoards(Account account, string type)
		{
			var boards = new JArray();
			foreach (JObject tournament in s_Schedule["tournaments"])
			{
				string id = (string)tournament["id"];
				if (TournamentStatus(tournament) != "active" || type != null && type != (string)tournament["type"])
				{
					continue;
				}
				var list = new JArray();
				List<Account> ranked = Ranked(id);
				for (int i = 0; i < ranked.Count; i++)
				{
					list.Add(new JObject
					{
						["id"] = int.Parse(ranked[i].Id),
						["rank"] = i + 1,
						["name"] = "Player " + ranked[i].Id,
						["score"] = ranked[i].Scores[id],
						["avatar"] = string.Empty,
						["fb"] = string.Empty,
						["mine"] = ranked[i] == account
					});
				}
				boards.Add(new JObject { ["type"] = tournament["type"], ["id"] = id, ["totalCount"] = ranked.Count, ["list"] = list });
			}
			return boards;
		}

		/// <summary>Closes the player's ended tournament: answered with its place, then no longer listed.</summary>
		static string Finish(Account account, string id)
		{
			foreach (JObject tournament in s_Schedule["tournaments"])
			{
				if ((string)tournament["id"] == id && TournamentStatus(tournament) == "end" && account.Scores.ContainsKey(id) && account.Finished.Add(id))
				{
					return Ok(UserTournament(account, tournament, "taken"));
				}
			}
			return Error(404, "no such tournament");
		}

		/// <summary>Keeps the events and confirms each by name and client time.</summary>
		static string Backoffice(JToken body)
		{
			var events = body as JArray;
			if (events == null)
			{
				return JsonConvert.SerializeObject(new { success = false, message = "expected an array of events" });
			}

			var answer = new JArray();
			foreach (JToken item in events)
			{
				s_BackofficeEvents.Add(item);
				answer.Add(new JObject
				{
					["event_name"] = item["event_name"],
					["status"] = true,
					["client_ts"] = item["client_ts"]
				});
			}
			return answer.ToString(Formatting.None);
		}

		/// <summary>
		/// The items of a schedule list that run now: "start" and "end" in the file are seconds after
		/// the server's start (a missing one is open), and are answered in the format the game
		/// reads for that list.
		/// </summary>
		static JArray Running(JArray items, Func<DateTime, JToken> format)
		{
			var running = new JArray();
			long now = Now();
			foreach (JObject item in items)
			{
				var copy = (JObject)item.DeepClone();
				bool isRunning = true;
				foreach (string bound in new[] { "start", "end" })
				{
					if (item[bound] == null)
					{
						continue;
					}
					long at = s_StartedAt + (long)item[bound] * 1000L;
					isRunning &= bound == "start" ? at <= now : now < at;
					copy[bound] = format(DateTimeOffset.FromUnixTimeMilliseconds(at).UtcDateTime);
				}
				if (isRunning)
				{
					running.Add(copy);
				}
			}
			return running;
		}

		static JToken ToMilliseconds(DateTime date)
		{
			return new DateTimeOffset(date).ToUnixTimeMilliseconds();
		}

		static string Ok(JToken data)
		{
			var answer = new JObject { ["status"] = "ok" };
			if (data != null)
			{
				answer["data"] = data;
			}
			return answer.ToString(Formatting.None);
		}

		static string Error(int code, string message)
		{
			return new JObject
			{
				["status"] = "error",
				["code"] = code,
				["gameErrorMessage"] = message
			}.ToString(Formatting.None);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>One player's account and everything the game sent for it.</summary>
		sealed class Account
		{
			public string Id;
			public string Token;
			public string Session;
			public string SaveDate;
			public string Language;
			public JToken State;
			public readonly Dictionary<string, string> Services = new Dictionary<string, string>();
			public readonly List<JToken> Inbox = new List<JToken>();
			public readonly List<JToken> Events = new List<JToken>();
			public readonly List<JToken> Deposits = new List<JToken>();
			public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
			public readonly HashSet<string> Finished = new HashSet<string>();
		}
	}
}
