// Stand-in for NGUI: Localization, reading the game's Localization.csv (KEY,English,Port-Br) beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
	public static string language = "English";
	static string[] header;
	static Dictionary<string, string[]> rows;

	// The text of key in the current language, or the key itself when there is none.
	public static string Get(string key)
	{
		if (rows == null)
			Load();
		int column = Array.IndexOf(header, language);
		string[] row;
		if (column > 0 && rows.TryGetValue(key, out row) && column < row.Length && row[column] != "")
			return row[column];
		return key;
	}

	static void Load()
	{
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
		header = Split(lines[0]);
		rows = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] fields = Split(lines[i]);
			rows[fields[0]] = fields;
		}
	}

	// One CSV row; a double-quoted field may hold commas, and "" inside it is a quote.
	static string[] Split(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
			{
				field.Append(c);
				i++;
			}
			else if (c == '"')
				quoted = !quoted;
			else if (c == ',' && !quoted)
			{
				fields.Add(field.ToString());
				field.Clear();
			}
			else
				field.Append(c);
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
