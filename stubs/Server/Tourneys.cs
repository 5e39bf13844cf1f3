// Stand-in for the backend's "tourney" call: weekly star tournaments (Monday to Monday, UTC) with prize tables; sign-up places a player in a league of like skill (a new league opens with a few bots), scores are the stars per level, boards are ranked by total stars.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	internal class TourneyRecord
	{
		public string Id;
		public DateTime Start, End;
		public int Leagues;
		public List<TourneyEntry> Entries = new List<TourneyEntry>();
	}

	internal class TourneyEntry
	{
		public string PlayerId, LeagueId, Country;
		public int Bracket, Skill, Score;
		public bool IsPremium;
		public JObject PlayerData;
		public Dictionary<string, int> Stars = new Dictionary<string, int>();
		public DateTime ScoredAt;
	}

	public static partial class GameServer
	{
		private const int LeagueSize = 20, BotsPerLeague = 5, BoardSize = 100, LevelsPerBracket = 100;
		private static readonly string[] BotCountries = { "US", "GB", "DE", "IN", "BR" };
		private static readonly Random random = new Random();

		// The operations of one request, in order: tourney info, sign-up, score, then the look-ups (which see the new score).
		private static JObject TourneyCall(JObject r)
		{
			var res = new JObject { ["Status"] = 0 };
			DateTime now = DateTime.UtcNow;
			if (r["OpGetTourneyInfo"] is JObject)
				res["activeTourneyInfo"] = new JArray(Info(CurrentTourney((string)r["GameId"], now)));

			if (r["OpSaveTourneySignup"] is JObject signup)
			{
				var t = LiveTourney((string)signup["TourneyId"], now);
				int skill = (int?)signup["CustomSkill"]?["MaxLevel"] ?? 0;
				if (t == null)
					res.Merge(Refused(1, "Sign-up closed: " + signup["TourneyId"]));
				else
				{
					var e = Join(t, (string)signup["PlayerId"], skill);
					e.Skill = skill;
					e.Country = (string)signup["Country"] ?? e.Country;
					res["savedSignup"] = Signup(t, e);
				}
			}

			if (r["OpSaveTourneyScore"] is JObject score)
			{
				var t = LiveTourney((string)score["TourneyId"], now);
				if (t == null)
					res.Merge(Refused(1, "Tourney closed: " + score["TourneyId"]));
				else
				{
					var e = Join(t, (string)score["PlayerId"], 0);
					e.Country = (string)score["Country"] ?? e.Country;
					e.IsPremium = (bool?)score["IsPremium"] ?? false;
					e.PlayerData = score["PlayerData"] as JObject;
					foreach (var star in (score["CustomScore"]?["Stars"] as JObject ?? new JObject()).Properties())
						e.Stars[star.Name] = Math.Max(e.Stars.TryGetValue(star.Name, out int old) ? old : 0, Math.Clamp((int)star.Value, 0, 3));
					int total = e.Stars.Values.Sum();
					if (total != e.Score)
					{
						e.Score = total;
						e.ScoredAt = now;
					}
					res["savedScore"] = Tuple(t, e);
				}
			}

			if (r["OpGetTourneySignup"] is JObject get && Store.Tourneys.TryGetValue((string)get["TourneyId"] ?? "", out var gt))
			{
				var e = gt.Entries.Find(x => x.PlayerId == (string)get["PlayerId"]);
				if (e != null)
					res["mySignup"] = Signup(gt, e);
			}

			var boards = new (string op, string field, Func<JObject, TourneyEntry, bool> on)[]
			{
				("OpGetTourneyLb", "lbTourney", (o, e) => true),
				("OpGetLeagueLb", "lbLeague", (o, e) => e.LeagueId == (string)o["LeagueId"]),
				("OpGetCountryLb", "lbCountry", (o, e) => e.Country == (string)o["Country"]),
				("OpGetPremiumLb", "lbPremium", (o, e) => e.IsPremium),
			};
			foreach (var b in boards)
				if (r[b.op] is JObject o && Store.Tourneys.TryGetValue((string)o["TourneyId"] ?? "", out var t))
					res[b.field] = new JArray(t.Entries.Where(e => b.on(o, e)).OrderByDescending(e => e.Score).ThenBy(e => e.ScoredAt).Take(BoardSize).Select(e => Tuple(t, e)));
			return res;
		}

		private static TourneyRecord CurrentTourney(string game, DateTime now)
		{
			DateTime start = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
			string id = game + "-" + start.ToString("yyyyMMdd");
			if (!Store.Tourneys.TryGetValue(id, out var t))
				Store.Tourneys[id] = t = new TourneyRecord { Id = id, Start = start, End = start.AddDays(7) };
			return t;
		}

		private static TourneyRecord LiveTourney(string id, DateTime now)
		{
			return Store.Tourneys.TryGetValue(id ?? "", out var t) && t.Start <= now && now < t.End ? t : null;
		}

		// The player's entry, made on the first sign-up or score: placed in a league of the same skill bracket that has room, else in a new one.
		private static TourneyEntry Join(TourneyRecord t, string player, int skill)
		{
			var e = t.Entries.Find(x => x.PlayerId == player);
			if (e != null)
				return e;
			int bracket = skill / LevelsPerBracket;
			string league = t.Entries.Where(x => x.Bracket == bracket).GroupBy(x => x.LeagueId).FirstOrDefault(g => g.Count() < LeagueSize)?.Key ?? NewLeague(t, bracket);
			t.Entries.Add(e = new TourneyEntry { PlayerId = player, LeagueId = league, Bracket = bracket, Skill = skill, ScoredAt = DateTime.UtcNow });
			return e;
		}

		private static string NewLeague(TourneyRecord t, int bracket)
		{
			string league = (++t.Leagues).ToString();
			for (int i = 0; i < BotsPerLeague; i++)
				t.Entries.Add(new TourneyEntry
				{
					PlayerId = "bot-" + league + "-" + i, LeagueId = league, Bracket = bracket, Country = BotCountries[random.Next(BotCountries.Length)],
					IsPremium = i % 3 == 0, Score = random.Next(25), ScoredAt = t.Start,
					PlayerData = new JObject { ["AvtaarId"] = random.Next(12), ["Name"] = "Player" + random.Next(1000, 10000) },
				});
			return league;
		}

		private static JObject Info(TourneyRecord t)
		{
			return new JObject
			{
				["tourneyId"] = t.Id, ["startDate"] = t.Start, ["endDate"] = t.End, ["signUpStartDate"] = t.Start, ["signUpEndDate"] = t.End,
				["tournamentData"] = new JObject
				{
					["reward"] = new JObject
					{
						["l"] = Prizes(1, 1, 50, 3, 2, 2, 30, 2, 3, 3, 20, 1, 4, 10, 10, 0),
						["g"] = Prizes(1, 1, 100, 5, 2, 3, 60, 3, 4, 10, 30, 1, 11, 100, 10, 0),
						["p"] = Prizes(1, 1, 80, 4, 2, 5, 40, 2),
					}
				}
			};
		}

		// Prize patterns from (first rank, last rank, coins, power-ups) groups.
		private static JArray Prizes(params int[] t)
		{
			var prizes = new JArray();
			for (int i = 0; i < t.Length; i += 4)
				prizes.Add(new JObject { ["RankRange"] = new JArray(Enumerable.Range(t[i], t[i + 1] - t[i] + 1)), ["Coin"] = t[i + 2], ["PowerUp"] = t[i + 3] });
			return prizes;
		}

		private static JObject Signup(TourneyRecord t, TourneyEntry e)
		{
			return new JObject { ["TourneyId"] = t.Id, ["PlayerId"] = e.PlayerId, ["LeagueId"] = e.LeagueId, ["Skill"] = e.Skill, ["CustomSkill"] = new JObject { ["MaxLevel"] = e.Skill } };
		}

		private static JObject Tuple(TourneyRecord t, TourneyEntry e)
		{
			return new JObject { ["l"] = e.LeagueId, ["g"] = t.Id, ["co"] = e.Country, ["st"] = e.Score, ["cs"] = new JObject { ["Stars"] = JObject.FromObject(e.Stars) }, ["d"] = e.PlayerData, ["p"] = e.PlayerId };
		}
	}
}
