// Stand-in for the game's server: the game's own data tables (src/Resources/Data), read as the server reads
// its copy of them for prices, rewards and stats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Server
{
	public static class Tables
	{
		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static readonly Dictionary<string, List<string[]>> s_Rows = new Dictionary<string, List<string[]>>();

		// The rows of Data/<name>.txt after its header, tab-separated; read once.
		public static List<string[]> Rows(string name)
		{
			List<string[]> rows;
			if (s_Rows.TryGetValue(name, out rows))
			{
				return rows;
			}
			rows = s_Rows[name] = new List<string[]>();
			string[] lines = File.ReadAllLines(Path.Combine(Root, "Data", name + ".txt"));
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length > 0)
				{
					rows.Add(lines[i].Split('\t'));
				}
			}
			return rows;
		}

		// The row whose first cell is id, or null.
		public static string[] Row(string name, string id)
		{
			foreach (string[] row in Rows(name))
			{
				if (row[0] == id)
				{
					return row;
				}
			}
			return null;
		}

		public static int Int(string[] row, int index)
		{
			int value;
			return index < row.Length && int.TryParse(row[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static double Number(string[] row, int index)
		{
			double value;
			return index < row.Length && double.TryParse(row[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static string Text(string[] row, int index)
		{
			return index < row.Length ? row[index] : "";
		}

		// Item table column 2: 1 gold, 2 silver, 3 item, 5 achievement (role food), 6 weapon stuff; -1 unknown.
		public static int ItemType(string id)
		{
			string[] row = Row("Item", id);
			return row == null ? -1 : Int(row, 2);
		}

		// Level_Normal or Level_Live row of a level.
		public static string[] Level(string id)
		{
			return Row("Level_Normal", id) ?? Row("Level_Live", id);
		}
	}
}
