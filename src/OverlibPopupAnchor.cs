/*
 * A web control that renders one HTML anchor whose mouse or click event opens an overLIB popup,
 * with a designer that shows the same anchor at design time. At design time OnInit runs
 * PrepareProject to set up the config key and script files. At PreRender the core scripts, the
 * overDiv element and any plug-in scripts are registered with the page. Render and the designer
 * both output HyperlinkString. That method builds the overlib call from PopupText, escaped by
 * EscapeScriptString, and OverlibCommands, which go into the call unescaped.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Text;
using System.Drawing.Design;
using System.IO;

using System.Configuration;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;

using OverLibWrapper.Design;


namespace OverLibWrapper
{
	/// <summary>
	/// Both overrides show the live anchor markup. Any exception, including a null component from
	/// the as cast, becomes the designer's error HTML.
	/// </summary>
	public class OverlibPopupAnchorDesigner : AnchorDesigner
	{
		protected override string GetEmptyDesignTimeHtml()
		{
			string htmlText = "";
			try
			{
				OverlibPopupAnchor opa = this.Component as OverlibPopupAnchor;
				htmlText = opa.HyperlinkString();
			}
			catch (Exception ex)
			{
				htmlText = this.GetErrorDesignTimeHtml(ex);
			}
			return htmlText;
		}

		public override string GetDesignTimeHtml()
		{
			string htmlText = "";
			try
			{
				OverlibPopupAnchor opa = this.Component as OverlibPopupAnchor;
				htmlText = opa.HyperlinkString();
			}
			catch (Exception ex)
			{
				htmlText = this.GetErrorDesignTimeHtml(ex);
			}
			return htmlText;
		}
	}

	[PersistChildren(false)]
	[DefaultValue(
		"PopupText"),
	ToolboxDataAttribute("<{0}:OverlibPopupAnchor runat=server></{0}:OverlibPopupAnchor>")]
	[ControlBuilderAttribute(typeof(OverlibPopupAnchorBuilder))] 
	[ParseChildren(false)]
	[Designer(typeof(OverlibPopupAnchorDesigner))]
	public class OverlibPopupAnchor: WebControl
	{
		/// <summary>
		/// Passed along with the config key and the script files that PrepareProject writes.
		/// </summary>
		private			const			string				comment = "This is the overLIBLocation for use by OverlibPageControl and OverlibPopupAnchor";
		private OverlibPopup popup;
		private ControlEventType	_eventType;
		private string _title = "";
		private string _href = "javascript:void(0);";
		private bool	_isInnerPopupAnchor = false;

		public OverlibPopupAnchor()
		{
			popup = new OverlibPopup();
		}

		protected override void OnInit(EventArgs e)
		{
			// Only a sited control in design mode reaches the designer host; at run time this step
			// is skipped.
			if (Site != null && Site.DesignMode)
			{
				IDesignerHost host=(IDesignerHost)Site.GetService(typeof(IDesignerHost));
				IDesigner designer=host.GetDesigner(this);
				PrepareProject((ControlDesigner)designer);
			}
			base.OnInit (e);
		}

		/// <summary>
		/// Also run by OverlibPageAnchorDesigner when an OverlibPageControl is placed.
		/// </summary>
		internal static void PrepareProject(ControlDesigner owner)
		{
			ProjectController pc = new ProjectController(owner);
			
			// The key is written only while CheckKeyExists fails. Files are inserted only when
			// CheckFilesExist found none and no overLIBScripts directory exists under the project
			// path, so repeated runs reach these steps only while those checks fail.
			bool filesFound = pc.CheckFilesExist("overLIBScripts",".js");
			if (!pc.CheckKeyExists("overLIBLocation"))
				pc.WriteWebConfigKey("overLIBScripts", "overLIBLocation", comment);
			if (!filesFound && !Directory.Exists(pc.GetCurrentWebProjectPath() + @"\overLIBScripts"))
				pc.InsertFilesIntoProject("overLIBScripts",".js","overLIBLocation", pc.GetCurrentWebProjectPath() + @"\overLIBScripts", comment);
		}

		/// <summary>
		/// Keys are the trimmed, lower-cased names, so Hashtable.Add throws if two listed plug-ins
		/// differ only in case or surrounding spaces. The trimmed original spelling is kept as the
		/// value.
		/// </summary>
		private ArrayList CheckPluginList()
		{
			Hashtable itemIndex = new Hashtable();
			if (popup.TipCommandCollection.ContainsPlugins)
			{
				foreach (string item in popup.TipCommandCollection.PluginFiles)
				{
					itemIndex.Add(item.Trim().ToLower(), item.Trim());
				}
			}

			// Hashtable values have no defined order, so the order in which plug-in scripts are
			// registered is not fixed.
			return new ArrayList(itemIndex.Values);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// A missing or blank setting stops the page with an exception, since no script path
			// can be built without it.
			string OverlibLocation = ConfigurationSettings.AppSettings["overLIBLocation"];
			if (OverlibLocation==null || OverlibLocation.Trim().Length == 0)
				throw new ArgumentException( "The web.config setting for overLIBLocation is missing. Check web.config file for overLIBLocation entity", "overLIBLocation");
			// The slash lets file names be appended directly; for example, a setting of scripts
			// gives scripts/overlib.js.
			OverlibLocation += "/";
			ArrayList plugins = this.CheckPluginList();
			// Register the Overlib javascript if need be  
			string scriptKey = "overLIBScripts" ; 
			// The key is shared across the whole page, so with several anchors only the first one
			// to reach PreRender writes the overDiv element and the core script tags. Each plug-in
			// script has its own key, so every anchor's plug-ins are written once.
			if (this.Page.IsClientScriptBlockRegistered( scriptKey ) == false) 
			{ 
				StringBuilder csb = new StringBuilder(""); 
				csb.Append("<!-- © Example Author One http://www.author-one.example/web/overlib/ -->\n");
				csb.Append("<!-- © Example Author Two http://overlib.author-two.example/ -->\n");
				csb.Append("<!-- © 2005 Example Author Three  -->\n");
				// The hidden overDiv element goes out with the core scripts, so each page gets
				// one.
				csb.Append( "<div id=\"overDiv\" style=\"position:absolute; visibility:hidden; z-index:1000;\"></div>" );
				// core js
				csb.Append("\n<script type=\"text/javascript\" language=\"Javascript\" src=\"" + OverlibLocation + "overlib.js\"></script>");  
				// hideform js?
				csb.Append("\n<script type=\"text/javascript\" language=\"Javascript\" src=\"" + OverlibLocation + "overlib_hideform.js\"></script>"); 
				this.Page.RegisterClientScriptBlock(scriptKey, csb.ToString() ); 
			}
			// plugins?
			RegisterPluginScripts(this.Page, OverlibLocation, plugins);
		}

		/// <summary>
		/// Each plug-in script is registered under its own file name, so a page writes it once
		/// whichever anchors and page controls list it.
		/// </summary>
		internal static void RegisterPluginScripts(Page page, string location, ArrayList plugins)
		{
			foreach (string item in plugins)
				if (!page.IsClientScriptBlockRegistered(item))
					page.RegisterClientScriptBlock(item, "\n<script type=\"text/javascript\" language=\"javascript\" src=\""+ location + item + "\"></script>");
		}


		protected override void Render(HtmlTextWriter writer)
		{
			// Only the anchor markup is written; the WebControl's own outer tag and attributes are
			// not rendered.
			writer.WriteLine(this.HyperlinkString());
		}

		protected override ControlCollection CreateControlCollection()
		{
			// Together with the builder below, this keeps the control from holding child controls
			// parsed from between its tags.
			return new EmptyControlCollection(this);
		}

		[DefaultValue("")]
		[Category("Popup Information")]
		[EditorAttribute(typeof(OverlibCommandEditor), typeof(UITypeEditor))]
		public string OverlibCommands
		{
			get
			{
				return popup.Commands;
			}

			set
			{
				popup.Commands = value;
			}
		}

		[DefaultValue("")]
		[Category("Popup Information")]
		[EditorAttribute(typeof(OverlibPopupTextEditor), typeof(UITypeEditor))]
		public string PopupText
		{
			get
			{
				return popup.Text;
			}

			set
			{
				popup.Text = value;
			}
		}

		[DefaultValue("javascript:void(0);")]
		[Category("Popup Information")]
		[EditorAttribute(typeof(UrlEditor), typeof(UITypeEditor))]
		public string Href 
		{
			get 
			{ 
				return _href; 
			}
				
			set 
			{ 
				_href = value; 
			}
		}
		
		[DefaultValue("")]
		[Category("Popup Information")]
		public string Title 
		{
			get 
			{ 
				return _title; 
			}
				
			set 
			{ 
				_title = value; 
			}
		}


		[DefaultValue(ControlEventType.OnMouseOver)]
		[Category("Popup Information")]
		public ControlEventType EventType 
		{
			get 
			{ 
				return _eventType; 
			}
				
			set 
			{ 
				_eventType = value; 
			}
		}

		[DefaultValue(false)]
		[Browsable(false)]
		public bool IsInnerPopupAnchor 
		{
			get 
			{ 
				return _isInnerPopupAnchor; 
			}
				
			set 
			{ 
				_isInnerPopupAnchor = value; 
			}
		}

		/// <summary>
		/// Example: Title Help, PopupText It's, commands CAPTION,'x', OnMouseOver and not inner
		/// gives onmouseover overlib('It\'s',CAPTION,'x'); and onmouseout nd(); on a link reading
		/// Help.
		/// </summary>
		[BindableAttribute(false), BrowsableAttribute(false)]
		public string HyperlinkString()
		{
			HtmlAnchor ha = new HtmlAnchor();
			StringBuilder data = new StringBuilder("");
			StringWriter tw = new StringWriter(data);
			HtmlTextWriter htw = new HtmlTextWriter(tw);
			string cancelEvent ="";
			StringBuilder eventData = new StringBuilder("");

			// handle empty title
			if (this.Title.Trim().Length == 0)
			{
				// With a blank Title the link shows the control ID, the href is forced to the void
				// script, and no event handlers or extra attributes are added.
				ha.HRef ="javascript:void(0);";
				ha.InnerText = this.ID;
				ha.RenderControl(htw);
				htw.Close();
				tw.Close();
				return data.ToString();
			}
			ha.HRef = this._href;
			if (this._title.Trim().Length !=0)
			{
				ha.InnerText = this._title;
				if (this.OverlibCommands.Trim().Length != 0)
				{
					// An anchor inside another popup uses overlib2 and nd2, so opening it does not
					// replace the outer popup.
					if (!this._isInnerPopupAnchor)
					{
						eventData.Append ("overlib(");
						cancelEvent = "nd();";
					}
					else
					{
						eventData.Append ("overlib2(");
						cancelEvent = "nd2();";
					}
					if (this.OverlibCommands.Trim().Length == 0)
						eventData.Append ("'" + EscapeScriptString(PopupText) + "'");
					else
						eventData.Append ("'" + EscapeScriptString(PopupText) + "'" + "," + this.OverlibCommands);
					eventData.Append(");");
					// The enum name lower-cased is the DOM attribute, so OnMouseOver gives
					// onmouseover and OnClick gives onclick. The popup is closed on mouseout in
					// both cases.
					ha.Attributes.Add(this.EventType.ToString().ToLower(), eventData.ToString());
					ha.Attributes.Add("onmouseout",cancelEvent);
					// The control's own attributes are copied onto the anchor, but only when
					// commands are set.
					foreach (String key in this.Attributes.Keys)
						ha.Attributes.Add(key, this.Attributes[key]);
				}
			}
			else
				ha.InnerText = this.ID;
			ha.RenderControl(htw);
			htw.Close();
			tw.Close();
			return data.ToString();
		}

		/// <summary>
		/// Makes text safe inside a single-quoted script literal. Null gives an empty string. Each
		/// character is handled once, so a backslash becomes two and is never escaped again. A line
		/// break becomes the two characters \n, which keeps the call on one line.
		/// </summary>
		internal static string EscapeScriptString(string value)
		{
			if (value == null)
				return "";
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\'': sb.Append("\\'"); break;
					case '"': sb.Append("\\\""); break;
					case '\r': sb.Append("\\r"); break;
					case '\n': sb.Append("\\n"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

	}

	public class OverlibPopupAnchorBuilder : ControlBuilder
	{
		/// <summary>
		/// Whitespace between the control's tags is dropped rather than kept as literal controls,
		/// which the empty control collection would not accept.
		/// </summary>
		public override bool AllowWhitespaceLiterals()
		{
			return false;
		}
	}


	public enum OverlibCommandLevel
	{
		Core,
		PlugIn,
		Other
	}

	public enum OverlibCommandType
	{
		QText,
		Text,
		Number,
		Flag,
		Other,
		Color
	}

 	/// <summary>
 	/// Each member name, lower-cased, is used by HyperlinkString as the anchor's event attribute.
 	/// </summary>
 	public enum ControlEventType
 	{
 		OnMouseOver,
 		OnClick,
 	}


}
