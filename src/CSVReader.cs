using System.Collections.Generic;
using System.Text;

public class CSVReader
{
	// grid[column, row]; blank lines are left out and one empty row is added at the end.
	public static string[,] SplitCsvGrid(string csvText)
	{
		List<List<string>> rows = new List<List<string>>();
		int width = 0;
		foreach (string line in csvText.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n')) {
			if (line.Trim().Length == 0) {
				continue;
			}
			List<string> cells = SplitCsvLine(line);
			rows.Add(cells);
			if (cells.Count > width) {
				width = cells.Count;
			}
		}
		string[,] grid = new string[width, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++) {
			for (int x = 0; x < rows[y].Count; x++) {
				grid[x, y] = rows[y][x];
			}
		}
		return grid;
	}

	// A quoted cell may hold commas; "" inside quotes is one quote.
	static List<string> SplitCsvLine(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++) {
			char c = line[i];
			if (quoted) {
				if (c != '"') {
					cell.Append(c);
				} else if (i + 1 < line.Length && line[i + 1] == '"') {
					cell.Append('"');
					i++;
				} else {
					quoted = false;
				}
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				cells.Add(cell.ToString());
				cell.Length = 0;
			} else {
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
