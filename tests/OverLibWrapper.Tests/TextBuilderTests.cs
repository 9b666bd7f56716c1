/*
 * Tests for OverlibPopupTextBuilder cover parsing popup text, adding a table with attributes after
 * it, reading an existing table back, and filling cells with lists and inner popups. Expected
 * strings are compared after Flat, so the builder's line breaks and indentation don't affect the
 * checks.
 */
using System;
using OverLibWrapper.Design;
using Xunit;

namespace OverLibWrapper.Tests
{
	public class TextBuilderTests
	{
		/// <summary>
		/// Removes newlines, carriage returns and tabs so that only the markup is compared.
		/// </summary>
		static string Flat(string text)
		{
			return text.Replace("\n", "").Replace("\r", "").Replace("\t", "");
		}

		[Fact]
		public void BuildsATableAfterTheText()
		{
			OverlibPopupTextBuilder builder = new OverlibPopupTextBuilder();
			// Plain text parses back unchanged, and HasHTML stays false until a table is added.
			Assert.Equal("Intro", builder.ParseText("Intro"));
			Assert.False(builder.HasHTML);
			builder.AddTable();
			builder.AddTableAttribute("width", "100");
			builder.AddTableRow();
			// Rows and cells are addressed by zero-based index.
			builder.AddRowAttribute(0, "class", "r");
			builder.AddRowCell(0, "A");
			builder.AddCellAttribute(0, 0, "align", "left");
			Assert.Equal("Intro<table width=\"100\"><tr class=\"r\"><td align=\"left\">A</td></tr></table>", Flat(builder.PopupText()));
			Assert.True(builder.HasHTML);
		}

		[Fact]
		public void ParsesAnExistingTable()
		{
			OverlibPopupTextBuilder builder = new OverlibPopupTextBuilder();
			// Attribute names are lower-cased and single quotes become double quotes, while the
			// text before and after the table is kept.
			string parsed = builder.ParseText("Intro<table WIDTH='100'><tr><td>A</td><td>B</td></tr><tr><td>C</td><td>D</td></tr></table>Tail");
			Assert.Equal("Intro<table width=\"100\"><tr><td>A</td><td>B</td></tr><tr><td>C</td><td>D</td></tr></table>Tail", Flat(parsed));
			Assert.True(builder.HasHTML);

			// A row added afterwards keeps the text around the table.
			builder.AddTableRow();
			// The new row is written as an empty <tr></tr> after the parsed rows, still inside the
			// table and before "Tail".
			Assert.Equal("Intro<table width=\"100\"><tr><td>A</td><td>B</td></tr><tr><td>C</td><td>D</td></tr><tr></tr></table>Tail", Flat(builder.PopupText()));

			// Rows may hold different numbers of cells.
			string uneven = "<table><tr><td>A</td><td>B</td></tr><tr><td>C</td></tr></table>";
			Assert.Equal(uneven, Flat(new OverlibPopupTextBuilder().ParseText(uneven)));
		}

		[Fact]
		public void FillsCellsWithListsAndInnerPopups()
		{
			OverlibPopupTextBuilder builder = new OverlibPopupTextBuilder();
			builder.ParseText("");
			builder.AddTable();
			builder.AddTableRow();
			builder.AddRowCell(0, "x");
			builder.AddRowCell(0, "y");
			builder.AddBulletList(0, 0, "a", "b");
			builder.AddNumberedList(0, 1, "c");
			// Row 3 and cell 5 don't exist, so these calls change nothing, as the expected output
			// shows.
			builder.AddBulletList(3, 0, "ignored");
			builder.AddInnerToolTip(0, 5, "ignored");
			builder.AddRowCell(0, "z");
			// The inner popup markup is placed unchanged into cell 2.
			builder.AddInnerToolTip(0, 2, "<a onmouseover=\"overlib2('i');\">i</a>");
			Assert.Equal("<table><tr><td><ul><li>a</li><li>b</li></ul></td><td><ol><li>c</li></ol></td><td><a onmouseover=\"overlib2('i');\">i</a></td></tr></table>", Flat(builder.PopupText()));
		}
	}
}
