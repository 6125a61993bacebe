/*
 * Checks CSVFile by feeding each text to both loadFromString and, through FromStream,
 * loadFromStream, and expecting the same rows and cells from both. Other cases cover saving,
 * reloading and missing directories.
 */
using System;
using System.IO;
using System.Text;
using tallevex;
using Xunit;

public class CsvFileTests {
	/// <summary>
	/// Null stands for a failed load, so the invalid-input cases can use Assert.Null.
	/// </summary>
	static CSVFile FromStream(string text, bool trim) {
		var csv = new CSVFile();
		var ok = csv.loadFromStream(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))), trim);
		return ok ? csv : null;
	}

	[Fact]
	public void LoadFromString_ReadsDataTableRows() {
		// Shaped like the data tables: two header rows, data rows, an END marker.
		var csv = new CSVFile();
		Assert.True(csv.loadFromString("ID,Prefab,Level\r\nid,prefab,int\r\nR1,Boss,3\r\nR2,\"Big, Boss\"\r\nEND\r\n"));
		Assert.Equal(5, csv.rowCount);
		Assert.Equal(3, csv.colCount);
		Assert.Equal("3", csv[2, 2]);
		Assert.Equal("Big, Boss", csv[3, 1]);
		// R2 has only two cells, so its third reads as an empty string, as does row 5, which is
		// past the five rows of headers, R1, R2 and END.
		Assert.Equal("", csv[3, 2]);
		Assert.Equal("END", csv[4, 0]);
		Assert.Equal("", csv[5, 0]);
	}

	[Theory]
	[InlineData("\"a,b\",c", 1, 0, 0, "a,b")]
	[InlineData("x,\"say \"\"hi\"\"\"", 1, 0, 1, "say \"hi\"")]
	[InlineData("\"line1\r\nline2\",x\ny", 2, 0, 0, "line1\r\nline2")]
	[InlineData("\"\",x", 1, 0, 0, "")]
	[InlineData("a\"b,c", 1, 0, 0, "a\"b")]
	[InlineData("a\n\n\r\nb", 2, 1, 0, "b")]
	public void Load_QuotedFieldsAndRowBreaks(string text, int rows, int row, int col, string cell) {
		// In the last case the empty lines make no rows, so b is row 1, while a line holding only
		// a comma does count as a row.
		var csv = new CSVFile();
		Assert.True(csv.loadFromString(text));
		var viaStream = FromStream(text, true);
		foreach (var c in new[] { csv, viaStream }) {
			Assert.Equal(rows, c.rowCount);
			Assert.Equal(cell, c[row, col]);
		}
	}

	[Theory]
	[InlineData("a,b,,\n,,\n", true, 1, 2)]
	[InlineData("a,\n,\nb", true, 3, 1)]
	[InlineData("a,b,,\nc", false, 2, 4)]
	[InlineData("k,v\n1,2\n", false, 2, 2)]
	public void Load_TrimsTrailingEmptyCellsAndRows(string text, bool trim, int rows, int cols) {
		// With trim on, the first case shrinks to 1 row of 2 cells, but in the second the empty
		// middle row stays because b follows it. Without trim all 4 columns of a,b,, count, and a
		// final line break never adds a row.
		var csv = new CSVFile();
		Assert.True(csv.loadFromString(text, trim));
		var viaStream = FromStream(text, trim);
		foreach (var c in new[] { csv, viaStream }) {
			Assert.Equal(rows, c.rowCount);
			Assert.Equal(cols, c.colCount);
		}
	}

	[Theory]
	[InlineData("\"abc")]
	[InlineData("\"ab\"c\"")]
	[InlineData("a,")]
	public void Load_InvalidTextFails(string text) {
		// Rejected: an unclosed quote, text after a closing quote, and a comma ending the input
		// with no line break.
		Assert.False(new CSVFile().loadFromString(text));
		Assert.Null(FromStream(text, true));
	}

	[Fact]
	public void SaveThenLoad_KeepsCells() {
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
		try {
			var csv = new CSVFile();
			string[][] cells = {
				new[] { "id", "a\"b,c", "", "tab\there" },
				new[] { "multi\nline", " sp " },
				new[] { "x", "", "" },
			};
			for (int r = 0; r < cells.Length; r++)
				for (int c = 0; c < cells[r].Length; c++)
					csv[r, c] = cells[r][c];
			csv[4, 2] = "";
			Assert.True(csv.save(path));
			Assert.Equal(3, csv.rowCount);
			var text = File.ReadAllText(path);
			// Quotes are doubled and cells with a quote, comma, tab or line break are quoted;
			// empty cells and edge spaces are written bare, and row 2's trailing empty cells are
			// dropped.
			Assert.Contains("\"a\"\"b,c\",,\"tab\there\"", text);
			Assert.Contains("\"multi\nline\", sp " + Environment.NewLine + "x" + Environment.NewLine, text);

			var back = new CSVFile();
			Assert.True(back.load(path));
			Assert.Equal(3, back.rowCount);
			Assert.Equal(4, back.colCount);
			for (int r = 0; r < cells.Length; r++)
				for (int c = 0; c < cells[r].Length; c++)
					Assert.Equal(cells[r][c], back[r, c]);
			// An emptied row stays while content follows it.
			csv[1, 0] = csv[1, 1] = "";
			Assert.True(csv.save(path));
			Assert.Equal(3, csv.rowCount);
		} finally {
			File.Delete(path);
		}
	}

	[Fact]
	public void FileErrors_ReturnFalse() {
		var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "t.csv");
		var csv = new CSVFile();
		Assert.False(csv.load(missing));
		csv[0, 0] = "a";
		Assert.False(csv.save(missing));
	}
}
