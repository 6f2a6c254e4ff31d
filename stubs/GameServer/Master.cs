// Master tables of the game server stand-in, read from master/<TABLE>.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class Row
{
	readonly Dictionary<string, string> cells;

	public Row(Dictionary<string, string> cells) { this.cells = cells; }

	public string this[string col] { get { return cells[col]; } }

	public int Int(string col) { return int.Parse(cells[col]); }
}

public class Master
{
	public readonly string Dir;
	public readonly Dictionary<string, List<Row>> Tables = new Dictionary<string, List<Row>>();
	// Version of each table: a checksum of its file, so an edited CSV is downloaded again.
	public readonly Dictionary<string, int> Versions = new Dictionary<string, int>();
	public int Version;

	public Master(string dir)
	{
		Dir = dir;
		foreach (string path in Directory.GetFiles(dir, "*.csv").OrderBy(p => p, StringComparer.Ordinal))
		{
			string name = Path.GetFileNameWithoutExtension(path);
			byte[] bytes = File.ReadAllBytes(path);
			Tables[name] = Parse(Encoding.UTF8.GetString(bytes));
			Versions[name] = Checksum(bytes);
			Version = (int)((Version * 31L + Versions[name]) & 0x7fffffff);
		}
	}

	public List<Row> Rows(string table) { return Tables[table]; }

	public Row Find(string table, string col, int value) { return Tables[table].FirstOrDefault(r => r.Int(col) == value); }

	public IEnumerable<Row> Where(string table, string col, int value) { return Tables[table].Where(r => r.Int(col) == value); }

	static int Checksum(byte[] bytes)
	{
		uint h = 2166136261;
		foreach (byte b in bytes)
			h = (h ^ b) * 16777619;
		return (int)(h & 0x7fffffff);
	}

	// First line holds the column names. A quoted cell may hold commas, newlines and "" for a quote.
	static List<Row> Parse(string text)
	{
		List<List<string>> lines = new List<List<string>>();
		List<string> line = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				line.Add(cell.ToString());
				cell.Clear();
			}
			else if (c == '\n')
			{
				line.Add(cell.ToString());
				cell.Clear();
				lines.Add(line);
				line = new List<string>();
			}
			else if (c != '\r')
				cell.Append(c);
		}
		if (cell.Length > 0 || line.Count > 0)
		{
			line.Add(cell.ToString());
			lines.Add(line);
		}
		List<Row> rows = new List<Row>();
		for (int i = 1; i < lines.Count; i++)
		{
			Dictionary<string, string> cells = new Dictionary<string, string>();
			for (int j = 0; j < lines[0].Count; j++)
				cells[lines[0][j]] = j < lines[i].Count ? lines[i][j] : "";
			rows.Add(new Row(cells));
		}
		return rows;
	}
}
