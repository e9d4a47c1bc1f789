// Stand-in for the game's server (TCP): frames of a 4-byte big-endian length and UTF-8 JSON; each request
// {"methodName":"xxxC2S","paramObject":"<JSON text>"} is answered with {"methodName":"xxxS2C","paramObject":{...}}
// computed from the request and the accounts it keeps in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	public class GameServer
	{
		// One lock for everything the server keeps, taken by each request (TCP or HTTP).
		public static readonly object s_Lock = new object();
		public static readonly Dictionary<string, Account> s_Accounts = new Dictionary<string, Account>();
		static readonly Dictionary<Account, Connection> s_Online = new Dictionary<Account, Connection>();
		static readonly HashSet<string> s_UsedTokens = new HashSet<string>();
		static readonly Random s_Random = new Random();
		const int k_MaxFrame = 8188;
		const string k_InviteReward = "530010";

		readonly TcpListener m_Listener;

		class Connection
		{
			public TcpClient m_Client;
			public Account m_Account;
		}

		public GameServer(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			m_Listener.Start();
			Thread accept = new Thread(() =>
			{
				while (true)
				{
					TcpClient client;
					try
					{
						client = m_Listener.AcceptTcpClient();
					}
					catch (Exception)
					{
						// Stopped.
						return;
					}
					Thread serve = new Thread(() => Serve(client));
					serve.IsBackground = true;
					serve.Start();
				}
			});
			accept.IsBackground = true;
			accept.Start();
		}

		public void Stop()
		{
			m_Listener.Stop();
		}

		// Requests one at a time, each answered before the next is read; idle connections stay open.
		static void Serve(TcpClient client)
		{
			Connection connection = new Connection();
			connection.m_Client = client;
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[4];
				while (Read(stream, header))
				{
					int length = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
					byte[] data = length < 0 ? null : new byte[length];
					if (data == null || !Read(stream, data))
					{
						break;
					}
					string reply = Handle(connection, Encoding.UTF8.GetString(data));
					if (reply != null)
					{
						Write(stream, reply);
					}
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception e)
			{
				// A request the server cannot read ends its connection, not the server.
				Console.WriteLine("server: dropping a connection: " + e.Message);
			}
			lock (s_Lock)
			{
				Logout(connection);
			}
			client.Close();
		}

		static bool Read(Stream stream, byte[] buffer)
		{
			int done = 0;
			while (done < buffer.Length)
			{
				int read = stream.Read(buffer, done, buffer.Length - done);
				if (read <= 0)
				{
					return false;
				}
				done += read;
			}
			return true;
		}

		// One write per frame, as the client reads it.
		static void Write(Stream stream, string json)
		{
			byte[] data = Encoding.UTF8.GetBytes(json);
			if (data.Length > k_MaxFrame)
			{
				Console.WriteLine("server: reply of " + data.Length + " bytes is past the client's " + k_MaxFrame);
			}
			byte[] frame = new byte[data.Length + 4];
			frame[0] = (byte)(data.Length >> 24);
			frame[1] = (byte)(data.Length >> 16);
			frame[2] = (byte)(data.Length >> 8);
			frame[3] = (byte)data.Length;
			Array.Copy(data, 0, frame, 4, data.Length);
			stream.Write(frame, 0, frame.Length);
		}

		// The reply frame's JSON, or null for a request the client expects no answer to.
		static string Handle(Connection connection, string text)
		{
			JsonObject request = JsonNode.Parse(text) as JsonObject;
			string method = request["methodName"].ToString();
			JsonNode param = request["paramObject"];
			JsonObject p = param == null ? new JsonObject() : param is JsonObject ? (JsonObject)param : JsonNode.Parse(param.ToString()) as JsonObject;
			Console.WriteLine("server: " + method + " " + p.ToJsonString());
			JsonObject reply;
			lock (s_Lock)
			{
				reply = Answer(connection, method, p);
			}
			if (reply == null)
			{
				return null;
			}
			string name = method.EndsWith("C2S") ? method.Substring(0, method.Length - 3) + "S2C" : method;
			return new JsonObject { ["methodName"] = name, ["paramObject"] = reply }.ToJsonString();
		}

		static string S(JsonObject p, string key)
		{
			JsonNode node = p[key];
			return node == null ? "" : node.ToString();
		}

		static int I(JsonObject p, string key)
		{
			double value;
			return double.TryParse(S(p, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? (int)value : 0;
		}

		static JsonObject Result(int result)
		{
			return new JsonObject { ["result"] = result };
		}

		// Each friend invited for the first time earns a medkit (added to what is held).
		static JsonObject Invite(Account account, JsonObject p)
		{
			int fresh = 0;
			foreach (JsonNode id in p["invitelist"] as JsonArray ?? new JsonArray())
			{
				if (!account.m_Invited.Contains(id.ToString()))
				{
					account.m_Invited.Add(id.ToString());
					fresh++;
				}
			}
			JsonObject answer = Result(0);
			if (fresh > 0)
			{
				account.Add(k_InviteReward, fresh);
				answer["reward"] = new JsonArray(new JsonObject { ["itemid"] = k_InviteReward, ["itemcount"] = fresh });
			}
			return answer;
		}

		static void Login(Connection connection, Account account)
		{
			Logout(connection);
			Connection other;
			// A second login of the same account takes it over; the older connection is dropped.
			if (s_Online.TryGetValue(account, out other) && other != connection)
			{
				other.m_Account = null;
				other.m_Client.Close();
			}
			connection.m_Account = account;
			s_Online[account] = connection;
		}

		static void Logout(Connection connection)
		{
			Connection online;
			if (connection.m_Account != null && s_Online.TryGetValue(connection.m_Account, out online) && online == connection)
			{
				s_Online.Remove(connection.m_Account);
			}
			connection.m_Account = null;
		}

		static JsonObject Answer(Connection connection, string method, JsonObject p)
		{
			Account account = connection.m_Account;
			switch (method)
			{
				case "loginC2S":
					return LoginReply(connection, p);
				case "creatUserC2S":
					return CreateUser(connection, p);
				case "logoutC2S":
					Logout(connection);
					return Result(0);
				case "IAPBC2S":
					return account == null ? Result(1) : Purchase(account, p);
				case "selectRoleC2S":
					if (account != null && account.m_Roles.ContainsKey(S(p, "roleid")))
					{
						account.m_Role = S(p, "roleid");
					}
					return null;
				case "modifyRoleNameC2S":
					if (account != null && S(p, "newname").Length > 0)
					{
						account.m_RoleName = S(p, "newname");
					}
					return null;
				case "setTutorialSetpC2S":
					if (account != null)
					{
						account.m_Tutorial = I(p, "step");
					}
					return null;
				case "updatemissionC2S":
					if (account != null)
					{
						UpdateMissions(account, p);
					}
					return null;
			}
			if (account == null)
			{
				// Every other request needs a logged-in connection: 1 = not online.
				return Result(1);
			}
			switch (method)
			{
				case "getPlayerDataC2S":
					return PlayerData(account);
				case "getNowEquipmentC2S":
					return Equipment(account);
				case "getAllWeaponsDataC2S":
					return Weapons(account);
				case "getAllRoleDataC2S":
					return Roles(account);
				case "getPlayRoleDataC2S":
					return new JsonObject { ["result"] = 0, ["roledata"] = new JsonObject { ["role_id"] = account.m_Role } };
				case "getAllLevelDataC2S":
					return Levels(account);
				case "getMissionDatasC2S":
					return Missions(account);
				case "getItemsDataC2S":
					return Items(account);
				case "updateFBFriendsC2S":
					account.m_Friends.Clear();
					foreach (JsonNode id in p["friendslist"] as JsonArray ?? new JsonArray())
					{
						account.m_Friends.Add(id.ToString());
					}
					return Result(0);
				case "getFriendsLevelMapC2S":
					return FriendsLevels(account);
				case "updateInviteDataC2S":
					return Invite(account, p);
				case "updateItemsDataC2S":
					// Counts are what was used since the last sync (ammo spent, items used).
					foreach (JsonNode item in p["itemlist"] as JsonArray ?? new JsonArray())
					{
						string id = S((JsonObject)item, "itemid");
						if (Tables.ItemType(id) > 2)
						{
							account.Add(id, -I((JsonObject)item, "count"));
						}
					}
					return Result(0);
				case "updateLevelDataC2S":
					return LevelResult(account, p);
				case "updateUserLevelMapC2S":
					return LevelGoal(account, p);
				case "getRankC2S":
					return Rank(account, S(p, "levelid"));
				case "addRoleAbilityC2S":
					return Feed(account, p);
				case "receiveMissionRewardC2S":
					return MissionReward(account, S(p, "missionid"));
				case "accountBindingFBIDC2S":
					return Bind(account, S(p, "fbid"), S(p, "fbtoken"));
				case "getEnemyZombiesDataC2S":
					return EnemyZombies(S(p, "enemyid"));
				case "slotActionC2S":
					return Slot(account, S(p, "slottype"));
				case "buyItemC2S":
					return Buy(account, S(p, "storeid"), I(p, "type"));
			}
			Console.WriteLine("server: unknown request " + method);
			return Result(1);
		}

		// 0 ok, 3 refused (a wrong password, or a Facebook login without a token), 4 no such account.
		static JsonObject LoginReply(Connection connection, JsonObject p)
		{
			Account account;
			string id = S(p, "account");
			if (id.Length == 0)
			{
				return Result(3);
			}
			if (!s_Accounts.TryGetValue(id, out account))
			{
				return Result(4);
			}
			bool facebook = I(p, "type") == 2 && account.m_FacebookID == id;
			if (facebook ? S(p, "password").Length == 0 : S(p, "password") != account.m_Password)
			{
				return Result(3);
			}
			Login(connection, account);
			JsonObject reply = Result(0);
			reply["logindate"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return reply;
		}

		// 0 made and logged in, 1 the account exists, 2 a Facebook account without a token.
		static JsonObject CreateUser(Connection connection, JsonObject p)
		{
			string id = S(p, "account");
			if (id.Length == 0 || s_Accounts.ContainsKey(id))
			{
				return Result(1);
			}
			if (I(p, "type") == 2 && S(p, "password").Length == 0)
			{
				return Result(2);
			}
			Account account = new Account(id, S(p, "password"), I(p, "type"), S(p, "role_name"));
			if (account.m_Type == 2)
			{
				account.m_FacebookID = id;
			}
			s_Accounts[id] = account;
			Login(connection, account);
			return Result(0);
		}

		static JsonObject PlayerData(Account account)
		{
			JsonObject player = new JsonObject { ["role_name"] = account.m_RoleName, ["gold"] = account.m_Gold, ["silver"] = account.m_Silver, ["tutorial"] = account.m_Tutorial };
			return new JsonObject { ["result"] = 0, ["playerVO"] = player };
		}

		static JsonObject Equipment(Account account)
		{
			JsonObject equipment = new JsonObject();
			foreach (KeyValuePair<string, string> part in account.m_Equipment)
			{
				equipment[part.Key] = part.Value;
			}
			return new JsonObject { ["result"] = 0, ["equipment"] = equipment };
		}

		static JsonObject Weapons(Account account)
		{
			JsonArray weapons = new JsonArray();
			foreach (KeyValuePair<string, int[]> w in account.m_Weapons)
			{
				weapons.Add(new JsonObject { ["weaponId"] = w.Key, ["damage"] = w.Value[0], ["bullet_count"] = w.Value[1], ["firespeed"] = w.Value[2], ["hit_rate"] = w.Value[3] });
			}
			return new JsonObject { ["result"] = 0, ["weapons"] = weapons };
		}

		static JsonObject RoleData(string id, int[] stats)
		{
			return new JsonObject { ["role_id"] = id, ["power"] = stats[0], ["health"] = stats[1], ["hit_rate"] = stats[2], ["speed"] = stats[3] };
		}

		static JsonObject Roles(Account account)
		{
			JsonArray roles = new JsonArray();
			foreach (KeyValuePair<string, int[]> r in account.m_Roles)
			{
				roles.Add(RoleData(r.Key, r.Value));
			}
			return new JsonObject { ["result"] = 0, ["RoleVOlist"] = roles };
		}

		// Only the levels played are listed (the whole map would pass a frame's size); status 1 goes on.
		static JsonObject Levels(Account account)
		{
			JsonArray levels = new JsonArray();
			foreach (KeyValuePair<string, int[]> l in account.m_Levels)
			{
				levels.Add(new JsonObject { ["level_id"] = l.Key, ["score"] = l.Value[0], ["shoot_head_count"] = l.Value[1], ["zombie_die_count"] = l.Value[2], ["levelflag"] = l.Value[3] });
			}
			return new JsonObject { ["result"] = 0, ["LevelVOlist"] = levels, ["status"] = 1 };
		}

		static JsonObject Missions(Account account)
		{
			JsonArray missions = new JsonArray();
			foreach (KeyValuePair<string, int> m in account.m_Missions)
			{
				missions.Add(new JsonObject { ["missionid"] = m.Key, ["flag"] = m.Value });
			}
			return new JsonObject { ["result"] = 0, ["missions"] = new JsonObject { ["missionState"] = missions } };
		}

		static JsonObject Items(Account account)
		{
			JsonArray items = new JsonArray();
			foreach (KeyValuePair<string, int> i in account.m_Items)
			{
				items.Add(new JsonObject { ["itemid"] = i.Key, ["count"] = i.Value });
			}
			return new JsonObject { ["result"] = 0, ["itemList"] = items };
		}

		// The client sends its whole list; only a mission of the table going from locked to unlocked is taken
		// (a reward is marked received by claiming it, never by the list).
		static void UpdateMissions(Account account, JsonObject p)
		{
			foreach (JsonNode node in p["missionlist"] as JsonArray ?? new JsonArray())
			{
				string id = S((JsonObject)node, "missionid");
				int flag;
				account.m_Missions.TryGetValue(id, out flag);
				if (I((JsonObject)node, "flag") == 1 && flag == 0 && Tables.Row("Mission", id) != null)
				{
					account.m_Missions[id] = 1;
				}
			}
		}

		// [friend's shown id, last level cleared] for each friend who plays.
		static JsonObject FriendsLevels(Account account)
		{
			JsonArray friends = new JsonArray();
			foreach (string id in account.m_Friends)
			{
				Account friend;
				if (s_Accounts.TryGetValue(id, out friend) && friend.LastLevel().Length > 0)
				{
					friends.Add(new JsonArray(id, friend.LastLevel()));
				}
			}
			return new JsonObject { ["result"] = 0, ["friendslevel"] = friends };
		}

		// Keeps the best score and the totals; silver grows by the score times the setting's ratio (column 20).
		static JsonObject LevelResult(Account account, JsonObject p)
		{
			string id = S(p, "levelid");
			if (Tables.Level(id) == null)
			{
				return Result(2);
			}
			int[] record;
			if (!account.m_Levels.TryGetValue(id, out record))
			{
				record = account.m_Levels[id] = new int[4];
			}
			record[0] = Math.Max(record[0], I(p, "score"));
			record[1] = I(p, "shoot_head_count");
			record[2] = I(p, "zombie_die_count");
			double ratio = Tables.Number(Tables.Rows("Setting")[0], 20);
			account.m_Silver += (int)(I(p, "now_score") * ratio);
			return new JsonObject { ["result"] = 0, ["silver"] = account.m_Silver };
		}

		// A goal reached: its MapInfo reward once (the new total is answered), the level's flag raised to it.
		static JsonObject LevelGoal(Account account, JsonObject p)
		{
			string id = S(p, "levelid");
			int goal = I(p, "levelflag");
			string[] info = null;
			foreach (string[] row in Tables.Rows("MapInfo"))
			{
				if (row[0] == id && Tables.Int(row, 7) == goal)
				{
					info = row;
				}
			}
			if (info == null)
			{
				return Result(2);
			}
			int[] record;
			if (!account.m_Levels.TryGetValue(id, out record))
			{
				record = account.m_Levels[id] = new int[4];
			}
			string item = Tables.Text(info, 11);
			int total = record[3] >= goal ? account.Count(item) : account.Add(item, Tables.Int(info, 12));
			record[3] = Math.Max(record[3], goal);
			return new JsonObject { ["result"] = 0, ["reword"] = new JsonObject { ["itemid"] = item, ["itemcount"] = total } };
		}

		// The ten best scores of the level, and the player's own place.
		static JsonObject Rank(Account account, string level)
		{
			List<Account> players = new List<Account>();
			foreach (Account a in s_Accounts.Values)
			{
				int[] record;
				if (!players.Contains(a) && a.m_Levels.TryGetValue(level, out record) && record[0] > 0)
				{
					players.Add(a);
				}
			}
			players.Sort((x, y) => y.m_Levels[level][0].CompareTo(x.m_Levels[level][0]));
			JsonArray list = new JsonArray();
			for (int i = 0; i < players.Count && i < 10; i++)
			{
				list.Add(RankItem(players[i], level, i + 1));
			}
			return new JsonObject { ["result"] = 0, ["ranklist"] = list, ["myrank"] = RankItem(account, level, players.IndexOf(account) + 1) };
		}

		static JsonObject RankItem(Account account, string level, int rank)
		{
			int[] record;
			int score = account.m_Levels.TryGetValue(level, out record) ? record[0] : 0;
			return new JsonObject { ["rank"] = rank, ["account"] = account.ShownID, ["role_name"] = account.m_RoleName, ["score"] = score.ToString() };
		}

		// A Google purchase, checked as far as the server can: the IAP row of iapbid must be a Google product
		// with that product id, and each purchase token is taken once. 0 credited, 2 refused.
		static JsonObject Purchase(Account account, JsonObject p)
		{
			string[] row = Tables.Row("IAP", S(p, "iapbid"));
			string token = S(p, "receiptOrtoken");
			if (row == null || Tables.Int(row, 7) != 2 || Tables.Text(row, 8) != S(p, "productId") || token.Length == 0 || !s_UsedTokens.Add(token))
			{
				return Result(2);
			}
			account.m_Gold += Tables.Int(row, 4) + Tables.Int(row, 5);
			return new JsonObject { ["result"] = 0, ["nowgold"] = account.m_Gold };
		}

		// Role food: each item of grow type 1-4 raises power, health, hit rate or speed by the role's growth,
		// up to its maximum. 2 no such role, 3 no such item, 4 not enough of it.
		static JsonObject Feed(Account account, JsonObject p)
		{
			string role = S(p, "roleid");
			string[] row = Tables.Row("Role", role);
			int[] stats;
			if (row == null || !account.m_Roles.TryGetValue(role, out stats))
			{
				return Result(2);
			}
			JsonArray items = p["itemslist"] as JsonArray ?? new JsonArray();
			foreach (JsonNode node in items)
			{
				string[] item = Tables.Row("Item", S((JsonObject)node, "itemid"));
				int grow = item == null ? 0 : Tables.Int(item, 10);
				if (grow < 1 || grow > 4)
				{
					return Result(3);
				}
				if (account.Count(item[0]) < I((JsonObject)node, "count"))
				{
					return Result(4);
				}
			}
			// Stats in the order kept (power, health, hit rate, speed) and their columns in the Role table.
			int[] statOfGrow = { 0, 0, 1, 2, 3 };
			int[] column = { 4, 8, 12, 16 };
			foreach (JsonNode node in items)
			{
				string id = S((JsonObject)node, "itemid");
				int count = I((JsonObject)node, "count");
				int stat = statOfGrow[Tables.Int(Tables.Row("Item", id), 10)];
				stats[stat] = Math.Min(Tables.Int(row, column[stat] + 1), stats[stat] + Tables.Int(row, column[stat] + 2) * count);
				account.Add(id, -count);
			}
			return new JsonObject { ["result"] = 0, ["roledata"] = RoleData(role, stats) };
		}

		// An unlocked mission's reward, once: the new total of the reward item. 1 otherwise.
		static JsonObject MissionReward(Account account, string id)
		{
			string[] row = Tables.Row("Mission", id);
			int flag;
			if (row == null || !account.m_Missions.TryGetValue(id, out flag) || flag != 1)
			{
				return Result(1);
			}
			account.m_Missions[id] = 2;
			string item = Tables.Text(row, 12);
			int total = account.Add(item, Tables.Int(row, 13));
			return new JsonObject { ["result"] = 0, ["reward"] = new JsonObject { ["itemid"] = item, ["itemcount"] = total } };
		}

		// 0 bound (the Facebook id then logs in to this account), 1 that id already has an account, 2 no token.
		static JsonObject Bind(Account account, string facebookID, string token)
		{
			if (facebookID.Length == 0 || token.Length == 0)
			{
				return Result(2);
			}
			if (s_Accounts.ContainsKey(facebookID) || account.m_FacebookID.Length > 0)
			{
				return Result(1);
			}
			account.m_FacebookID = facebookID;
			s_Accounts[facebookID] = account;
			return Result(0);
		}

		// The opponent's zombies from the Pvp_Zombie table, three of each kind: each stat is the base plus the
		// kind's contribution for every level the opponent has cleared, up to the stat's limit (a limit below the
		// base, as the attack wait's, is reached going down). An unknown
		// opponent has cleared none.
		static JsonObject EnemyZombies(string enemy)
		{
			Account account;
			int cleared = 0;
			if (s_Accounts.TryGetValue(enemy, out account))
			{
				foreach (int[] record in account.m_Levels.Values)
				{
					cleared += record[0] > 0 ? 1 : 0;
				}
			}
			JsonArray zombies = new JsonArray();
			foreach (string[] row in Tables.Rows("Pvp_Zombie"))
			{
				for (int i = 0; i < 3; i++)
				{
					JsonObject zombie = new JsonObject { ["zombieId"] = row[0] };
					string[] keys = { "health", "attack", "defend", "move_speed", "attack_speed" };
					for (int k = 0; k < keys.Length; k++)
					{
						double stat = Tables.Number(row, 3 + k * 3);
						double max = Tables.Number(row, 4 + k * 3);
						double step = Tables.Number(row, 5 + k * 3) * cleared;
						zombie[keys[k]] = (max >= stat ? Math.Min(stat + step, max) : Math.Max(stat - step, max));
					}
					zombies.Add(zombie);
				}
			}
			return new JsonObject { ["result"] = 0, ["zombieslist"] = zombies };
		}

		// One to three different prizes drawn by the slot's weights; each is the package's amount times a
		// bonus of 1-3 (the Setting table's bounds). Gold and Die slots cost their price in gold first.
		// 1 no such slot, 2 not enough gold.
		static JsonObject Slot(Account account, string id)
		{
			List<string[]> rows = Tables.Rows("Slot");
			string[] slot = null;
			for (int i = 1; i < rows.Count; i++)
			{
				if (rows[i][0] == id)
				{
					slot = rows[i];
				}
			}
			if (slot == null)
			{
				return Result(1);
			}
			int type = Tables.Int(slot, 2);
			int cost = type == 1 || type == 4 ? Tables.Int(slot, 3) : 0;
			if (account.m_Gold < cost)
			{
				return Result(2);
			}
			account.m_Gold -= cost;
			List<int> columns = new List<int>();
			for (int c = 4; c < slot.Length; c++)
			{
				if (Tables.Int(slot, c) > 0 && Tables.Row("ItemPackage", Tables.Text(rows[0], c)) != null)
				{
					columns.Add(c);
				}
			}
			string[] setting = Tables.Rows("Setting")[0];
			JsonArray prizes = new JsonArray();
			for (int n = s_Random.Next(1, 4); n > 0 && columns.Count > 0; n--)
			{
				int total = 0;
				foreach (int c in columns)
				{
					total += Tables.Int(slot, c);
				}
				int pick = s_Random.Next(total);
				int column = columns[0];
				foreach (int c in columns)
				{
					column = c;
					if ((pick -= Tables.Int(slot, c)) < 0)
					{
						break;
					}
				}
				columns.Remove(column);
				string[] package = Tables.Row("ItemPackage", Tables.Text(rows[0], column));
				int bonus = s_Random.Next(1, 4);
				int count = Tables.Int(package, 2) * Tables.Int(setting, 7 + bonus);
				account.Add(package[1], count);
				prizes.Add(new JsonObject { ["itemid"] = package[1], ["count"] = count, ["bouns"] = bonus });
			}
			return new JsonObject { ["result"] = 0, ["slotvolist"] = prizes, ["slotpoint"] = account.m_Gold };
		}

		// A store row bought with gold (type 0) or silver: the new balance of that money and the item's new
		// total. 1 no such row, 3 not enough money, 4 no such item.
		static JsonObject Buy(Account account, string id, int type)
		{
			string[] row = Tables.Row("Store", id);
			if (row == null)
			{
				return Result(1);
			}
			string item = Tables.Text(row, 1);
			if (Tables.ItemType(item) < 0)
			{
				return Result(4);
			}
			int cost = Tables.Int(row, type == 0 ? 3 : 4);
			if ((type == 0 ? account.m_Gold : account.m_Silver) < cost)
			{
				return Result(3);
			}
			int coin = type == 0 ? (account.m_Gold -= cost) : (account.m_Silver -= cost);
			int count = account.Add(item, Tables.Int(row, 2));
			JsonArray items = new JsonArray(new JsonObject { ["itemid"] = item, ["count"] = count });
			return new JsonObject { ["result"] = 0, ["coin"] = coin, ["itemDatas"] = items };
		}
	}
}
