// Stand-in for the game's server: what it keeps for one account, in memory, and a new account's start taken
// from the game's data tables.
using System.Collections.Generic;

namespace Server
{
	public class Account
	{
		public string m_ID;
		public string m_Password;
		public int m_Type;
		public string m_FacebookID = "";
		public string m_RoleName;
		public string m_Role;
		public int m_Gold = 1000;
		public int m_Silver = 5000;
		public int m_Tutorial;
		public readonly Dictionary<string, int> m_Items = new Dictionary<string, int>();
		// pistol, rifle, pelt, hand, item1, item2 -> weapon or item id ("0" = empty)
		public readonly Dictionary<string, string> m_Equipment = new Dictionary<string, string>();
		// weapon id -> damage, bullet_count, firespeed, hit_rate
		public readonly Dictionary<string, int[]> m_Weapons = new Dictionary<string, int[]>();
		// role id -> power, health, hit_rate, speed
		public readonly Dictionary<string, int[]> m_Roles = new Dictionary<string, int[]>();
		// level id -> score, shoot_head_count, zombie_die_count, levelflag (goals reached)
		public readonly Dictionary<string, int[]> m_Levels = new Dictionary<string, int[]>();
		// mission id -> 0 locked, 1 unlocked, 2 reward received
		public readonly Dictionary<string, int> m_Missions = new Dictionary<string, int>();
		public readonly List<string> m_Friends = new List<string>();
		public readonly List<string> m_Invited = new List<string>();

		// A new player: 10 of every item that is not money, the first weapon of each part equipped at its
		// lowest stats, every role at its base stats, the first role chosen.
		public Account(string id, string password, int type, string roleName)
		{
			m_ID = id;
			m_Password = password;
			m_Type = type;
			m_RoleName = roleName;
			foreach (string[] item in Tables.Rows("Item"))
			{
				if (Tables.Int(item, 2) > 2)
				{
					m_Items[item[0]] = 10;
				}
			}
			string[] parts = { "", "pistol", "rifle", "hand", "pelt" };
			m_Equipment["item1"] = m_Equipment["item2"] = "0";
			foreach (string[] weapon in Tables.Rows("Weapon"))
			{
				m_Weapons[weapon[0]] = new int[] { Tables.Int(weapon, 5), Tables.Int(weapon, 8), Tables.Int(weapon, 11), Tables.Int(weapon, 14) };
				int part = Tables.Int(weapon, 2);
				if (part > 0 && part < parts.Length && !m_Equipment.ContainsKey(parts[part]))
				{
					m_Equipment[parts[part]] = weapon[0];
				}
			}
			foreach (string[] role in Tables.Rows("Role"))
			{
				m_Roles[role[0]] = new int[] { Tables.Int(role, 4), Tables.Int(role, 8), Tables.Int(role, 12), Tables.Int(role, 16) };
				if (m_Role == null)
				{
					m_Role = role[0];
				}
			}
		}

		// The account a friend sees: the Facebook id once bound, else the login id.
		public string ShownID
		{
			get { return m_FacebookID.Length > 0 ? m_FacebookID : m_ID; }
		}

		public int Count(string item)
		{
			int type = Tables.ItemType(item);
			int count;
			return type == 1 ? m_Gold : type == 2 ? m_Silver : m_Items.TryGetValue(item, out count) ? count : 0;
		}

		// Adds (or takes) an amount of an item; gold and silver are items too. Answers the new total.
		public int Add(string item, int amount)
		{
			int type = Tables.ItemType(item);
			if (type == 1)
			{
				return m_Gold += amount;
			}
			if (type == 2)
			{
				return m_Silver += amount;
			}
			return m_Items[item] = System.Math.Max(0, Count(item) + amount);
		}

		// The last normal base level (id ending in 01) with a score, in table order; "" if none.
		public string LastLevel()
		{
			string last = "";
			foreach (string[] level in Tables.Rows("Level_Normal"))
			{
				int[] record;
				if (level[0].EndsWith("01") && Tables.Text(level, 2).Length > 0)
				{
					if (!m_Levels.TryGetValue(level[0], out record) || record[0] == 0)
					{
						break;
					}
					last = level[0];
				}
			}
			return last;
		}
	}
}
