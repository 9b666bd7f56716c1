/*
 * Builds the HTML text of an overlib popup around a single table, held as a WebControls Table.
 * ParseText splits existing text into leading text, one table with its rows and cells, and
 * trailing text. AddTable, AddTableRow, AddRowCell and the attribute and list methods build or
 * change that table instead. PopupText renders the table through an HtmlTextWriter into a
 * StringWriter and wraps the markup with the kept leading and trailing text. PopupText needs
 * ParseText or AddTable to have run first, since either ParseText or the table branch creates the
 * writer it reads.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace OverLibWrapper.Design
{
	public class OverlibPopupTextBuilder
	{
		/// <summary>
		/// The one table the builder holds; null until AddTable or ParseText creates it.
		/// </summary>
		private Table _table = null;
		/// <summary>
		/// Text found before the table, or the whole input when ParseText finds no table.
		/// </summary>
		private string originalText;
		/// <summary>
		/// Text after the closing table tag, set by ParseText.
		/// </summary>
		private string endText = "";
		private StringBuilder text = new StringBuilder("");
		private bool _hasHTML = false;
		/// <summary>
		/// Set when a cell's text calls overlib2(; AddRowCell overwrites it with the result for the
		/// newest cell only.
		/// </summary>
		private bool _hasInnerPopups = false;
		private StringWriter stringWriter;
		private HtmlTextWriter textWriter;

		public OverlibPopupTextBuilder()
		{
			
		}

		public string PopupText()
		{
			if(_table != null)
			{
				// A new writer on each call, so earlier renderings are not added to again.
				this.stringWriter = new StringWriter();
				this.textWriter = new HtmlTextWriter(this.stringWriter);
				this._table.RenderControl(this.textWriter);
				this.textWriter.Close();
				_hasHTML = true;
			}
			// Puts the kept plain text around the rendered markup in the writer's own builder.
			// originalText "Hi", a table and endText "Bye" give "Hi\n<table>...</table>Bye".
			text = stringWriter.GetStringBuilder().Insert(0, originalText + "\n").Append(endText);
			this.stringWriter.Close();
			return text.ToString();
		}

		public bool HasHTML
		{
			get
			{
				return _hasHTML;
			}
		}

		public void AddInnerToolTip(int rowIndex, int cellIndex, string tipHyperlink)
		{
			// Does nothing for a blank link, when there is no table, or when either index is past
			// the end.
			if(tipHyperlink.Trim().Length != 0 && _table != null && _table.Rows.Count > rowIndex && _table.Rows[rowIndex].Cells.Count > cellIndex)
			{
				// Replaces the whole text of the cell.
				_table.Rows[rowIndex].Cells[cellIndex].Text = tipHyperlink;
				_hasInnerPopups = true;
			}
		}


		public void AddTable()
		{
			// A second call keeps the existing table and its rows.
			if(_table == null)
			{
				this._table = new Table();
				this._table.Attributes.Remove("border");
			}
		}

		/// <summary>
		/// Assumes AddTable or ParseText has already created the table.
		/// </summary>
		public void AddTableAttribute(string attrib, string value)
		{
			this._table.Attributes.Add(attrib, value);
		}

		/// <summary>
		/// Returns the index the row collection gives the new row, so the first row is 0.
		/// </summary>
		public int AddTableRow()
		{
			TableRow row = new TableRow();
			int count = _table.Rows.Add(row);
			return count;
		}

		public void AddRowAttribute(int rowIndex, string attrib, string value)
		{
			if(_table.Rows.Count > rowIndex)
				_table.Rows[rowIndex].Attributes.Add(attrib, value);
		}
		
		/// <summary>
		/// Returns the new cell's index within its row, or -1 when the row index is past the end.
		/// </summary>
		public int AddRowCell(int rowIndex, string contents)
		{
			int cellCount = -1;
			if(_table.Rows.Count > rowIndex)
			{
				TableCell cell = new TableCell();
				this._hasInnerPopups = ParseContentsForInnerPopup(contents);
				cell.Text = contents;
				cellCount = _table.Rows[rowIndex].Cells.Add(cell);
			}
			return cellCount;
		}

		public void AddCellAttribute(int rowIndex, int cellIndex, string attrib, string val)
		{
			if(_table.Rows.Count > rowIndex && _table.Rows[rowIndex].Cells.Count > cellIndex)
				_table.Rows[rowIndex].Cells[cellIndex].Attributes.Add(attrib, val);
		}

		/// <summary>
		/// For "a" and "b" the cell text becomes
		/// "&lt;ul&gt;&lt;li&gt;a&lt;/li&gt;&lt;li&gt;b&lt;/li&gt;&lt;/ul&gt;", replacing what was
		/// there; the items are not encoded. An empty list leaves the cell alone.
		/// </summary>
		public void AddBulletList(int rowIndex, int cellIndex, params string[] bullets)
		{
			if(bullets.Length == 0) return;
			StringBuilder content = new StringBuilder();
			content.Append("<ul>");
			foreach(string s in bullets)
				content.Append("<li>" + s + "</li>");
			content.Append("</ul>");

			if(_table.Rows.Count > rowIndex && _table.Rows[rowIndex].Cells.Count > cellIndex)
				_table.Rows[rowIndex].Cells[cellIndex].Text = content.ToString();
		}

		/// <summary>
		/// Same as AddBulletList but builds an "&lt;ol&gt;" list.
		/// </summary>
		public void AddNumberedList(int rowIndex, int cellIndex, params string[] bullets)
		{
			if(bullets.Length == 0) return;
			StringBuilder content = new StringBuilder("");
			content.Append("<ol>");
			foreach(string s in bullets)
				content.Append("<li>" + s + "</li>");
			content.Append("</ol>");

			if(_table.Rows.Count > rowIndex && _table.Rows[rowIndex].Cells.Count > cellIndex)
				_table.Rows[rowIndex].Cells[cellIndex].Text = content.ToString();
		}

		private bool ParseContentsForInnerPopup(string contents)
		{
			bool hasInnerPopup = false;

			int overlibPosition = contents.Trim().IndexOf("overlib2(");
			if(overlibPosition > -1)
				hasInnerPopup = true;

			return hasInnerPopup;
		}

		/// <summary>
		/// Returns the input unchanged when it holds no "&lt;table"; otherwise returns an empty
		/// string, creating a new table only when the input starts with "&lt;table".
		/// </summary>
		private string ParseInputString(string input)
		{
			StringBuilder sb = new StringBuilder();
			int tablePosition = input.IndexOf("<table");
			if(tablePosition == -1)
				return input;
			if(tablePosition == 0)
				this._table = new Table();
			return sb.ToString();
		}

		/// <summary>
		/// Runs four patterns in order, and count picks how each pattern's matches are used.
		/// "Hi&lt;table border=1&gt;&lt;tr&gt;&lt;td&gt;A&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;Bye"
		/// gives leading text "Hi", a table with border "1", one row with cell "A", and trailing
		/// text "Bye". Text with no table tag is returned as it is.
		/// </summary>
		public string ParseText(string content) 
		{
			StringBuilder sb = new StringBuilder("");
			stringWriter = new StringWriter(sb);
			textWriter = new HtmlTextWriter(stringWriter);
			string trailingText = "";
			int count = 0;
			ArrayList rowStarts = new ArrayList();

			ArrayList parsers = new ArrayList();
			// The greedy leading group runs up to the last "<table" in the text.
			parsers.Add(@"(?<content>[\w\W]*)\<table(?<attribs>[^\>]*)\>");
			parsers.Add(@"\<tr(?<attribs>[^\>]*)\>");
			parsers.Add(@"\<td(?<attribs>[^\>]*)>(?<content>(?:(?!</td)[\w\W])*)");
			parsers.Add(@"\</table\>(?<content>[\w\W]*)");

			foreach(string s in parsers)
			{
				// IgnoreCase lets upper-case tags such as "<TABLE>" match as well.
				Regex r = new Regex(s, (RegexOptions.IgnoreCase | RegexOptions.Singleline));
				if(r.IsMatch(content))
				{
					MatchCollection mc = r.Matches(content);
					// Index of the row the next cell goes in; matches come in text order, so it
					// only moves forward.
					int j = 0;

					foreach(Match m in mc)
					{
						switch(count)
						{
							case 0:
								if(m.Groups["content"].ToString().Trim().Length != 0)
									sb.Append(m.Groups["content"].ToString().Trim());

								// PopupText puts this text back in front of the table.
								originalText = m.Groups["content"].ToString().Trim();
								_table = new Table();
								_table.Attributes.Remove("border");
								// Clear drops every attribute before the parsed ones are copied
								// in.
								_table.Attributes.Clear();
								Hashtable attribs = GetAttributes(m);
								foreach(string key in attribs.Keys)
								{
									_table.Attributes.Add(key, attribs[key].ToString());
								}
								break;
							case 1:
								Hashtable rowAttribs = GetAttributes(m);
								TableRow tr = new TableRow();
								foreach(string key in rowAttribs.Keys)
								{
									tr.Attributes.Add(key, rowAttribs[key].ToString());
								}
								_table.Rows.Add(tr);
								// Row tag positions are recorded so that cells can be matched to
								// rows by position.
								rowStarts.Add(m.Index);
								break;
							case 2:
								// A cell goes in the last row that opens before it, so rows may
								// hold different numbers of cells. Cells with no row tag have no
								// row to go in.
								while(j + 1 < rowStarts.Count && (int)rowStarts[j + 1] < m.Index)
									j++;
								Hashtable tableAttribs = GetAttributes(m);
								TableCell tc = new TableCell();
								foreach(string key in tableAttribs.Keys)
								{
									tc.Attributes.Add(key, tableAttribs[key].ToString());
								}
								if(m.Groups["content"].ToString().Trim().Length != 0)
									tc.Text = m.Groups["content"].ToString().Trim();

								_table.Rows[j].Cells.Add(tc);
								break;
							case 3:
								if(m.Groups["content"].ToString().Trim().Length != 0)
									trailingText = m.Groups["content"].ToString().Trim();
								break;
						}
					}
				}
				else
				{
					if(count == 0)
					{
						this.originalText = content;
						this.text.Append(content);
						return content;
					}
				}
				count ++;
			}
			// sb already holds the leading text, so the markup follows it directly, with no
			// newline as PopupText adds.
			_table.RenderControl(this.textWriter);

			this.textWriter.Close();
			this.stringWriter.Close();

			sb.Append(trailingText);
			endText = trailingText;
			this.text = sb;

			_hasHTML = true;
			return text.ToString();
		}

		private Hashtable GetAttributes(Match match)
		{			
			Hashtable attribsTable = new Hashtable();
			Group attribs = match.Groups["attribs"];
			// Takes a name, "=", optional quotes, and a value up to the next space or quote.
			// `border="1" Class='Tip'` gives border 1 and class tip, both lower-cased.
			// `style="color: red"` gives only "color:". A repeated attribute name makes
			// Hashtable.Add throw.
			Regex attribList = new Regex(@"(?<Keyword>\w+)(?<equals>\s*=\s*)([\s'""]*)(?<Value>[^\s'""]*)([\s'""]*)(?<whitespace>\s*)");
			if(attribList.IsMatch(attribs.ToString()))
			{
				foreach(Match n in attribList.Matches(attribs.ToString()))
				{
					attribsTable.Add(n.Groups["Keyword"].ToString().Trim().ToLower(), n.Groups["Value"].ToString().Trim().ToLower());
				}
			}
			return attribsTable;
		}

	}
}
