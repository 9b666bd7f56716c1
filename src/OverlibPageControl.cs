using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Design;
using System.Drawing;
using System.Drawing.Design;

using OverLibWrapper.Collections;

using OverLibWrapper.Design;

namespace OverLibWrapper
{
	#region OverlibPageControl Class
	/// <summary>
	/// Summary description for OverlibPageControl.
	/// </summary>
	[
	ParseChildren(false),
	PersistChildren(false),
	ControlBuilder(typeof(OverLibWrapper.OverlibPageControlBuilder)),
	Designer(typeof(OverLibWrapper.Design.OverlibPageAnchorDesigner)),
	ToolboxBitmap(typeof(OverLibWrapper.OverlibPageControl), "OverlibPageControl.bmp"),
	ToolboxData("<{0}:OverlibPageControl runat=server></{0}:OverlibPageControl>")
	]
	public class OverlibPageControl : System.Web.UI.Control
	{
		#region Private Data Members
		
		/// <summary>
		/// Always replaced in OnPreRender by the overLIBLocation app setting before use.
		/// </summary>
		private string		_overlibCoreLocation	= "/~/overLIBScripts"; 
		/// <summary>
		/// Emitted verbatim as the arguments of overlib_pagedefaults. The initializer does not go
		/// through the setter, so these defaults are never parsed into _pocc.
		/// </summary>
		private string		_overlibPageDefaults	= "STICKY, MOUSEOFF";
		
		OverlibCommandCollection	_pocc			= new OverlibCommandCollection();

		private ArrayList _pluginList = new ArrayList();

		private OverlibPopupCollection _tips = new OverlibPopupCollection();
		#endregion

		#region Public Data Members
		#region Constructors
		public OverlibPageControl():base()
		{
		}


		/// <summary>
		/// This control is added as a child control of the given page.
		/// </summary>
		public OverlibPageControl(Page page):this()
		{
			page.Controls.Add(this);
		}
		#endregion
		#region Properties

		#region OverlibTips Property
		/// <summary>
		/// Tips that will be processed and applied to the control that calls the popup
		/// </summary>
		[
		Category("Popups"),
		Description("Contains the popups that will display the appropriate values on the correct controls"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerDefaultProperty)
		]
		public OverlibPopupCollection Tips
		{
			get
			{	
				return _tips;
			}
			set
			{	
				if (value == null)
					throw new ArgumentOutOfRangeException("Cannot set Tips with a null value");
				_tips = value;
			}
		}
		#endregion
		#region OverlibPageDefaults Property
		/// <summary>
		/// The Overlib commands string that will be used to build the string for the popups
		/// </summary>
		[
		Category("Page"),
		Description("Determines the defaults for the page all subsequent calls to the scripts will have these options as defaults"),
		DefaultValue("STICKY, MOUSEOFF"),
		Editor(typeof(OverLibWrapper.Design.OverlibCommandEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Bindable(false)
		]
		public string PageDefaults
		{
			get{return _overlibPageDefaults;}
			set 
			{
				_overlibPageDefaults = value;
				// Each set appends the newly parsed commands without clearing the earlier ones, so
				// _pocc holds every value ever assigned.
				_pocc.AddRange(OverlibCommands.ParseCommandString(_overlibPageDefaults));
				
			}
		}
		#endregion
		#endregion
		#endregion

		#region Private Method

		private ArrayList CheckPluginList()
		{
			Hashtable plugins = new Hashtable();
			
			// Keys are trimmed and lower-cased so a file is listed once whatever its case; the
			// first spelling seen is the one emitted.
			if(_pocc.ContainsPlugins)
			{
				foreach(string s in _pocc.PluginFiles)
					plugins.Add(s.Trim().ToLower(), s.Trim());
			}

			foreach(OverlibPopup opm in _tips)
			{
				foreach(OverlibCommand oc in OverlibCommands.ParseCommandString(opm.Commands))
					if(oc.PlugInFileName.Trim().Length!=0 && !plugins.ContainsKey(oc.PlugInFileName.Trim().ToLower()))
						plugins.Add(oc.PlugInFileName.Trim().ToLower(), oc.PlugInFileName);
			}

			// Hashtable order is unspecified, so plugin scripts may be emitted in any order.
			return new ArrayList(plugins.Values);
		}

		#endregion

		#region Protected Method Overrides

		#region AddParsedSubObject
		/// <summary>
		/// Popups declared in markup go into Tips instead of the child control tree.
		/// </summary>
		protected override void AddParsedSubObject(object obj)
		{
			if( obj is OverlibPopup)
				this._tips.Add( (OverlibPopup)obj);
			else
				base.AddParsedSubObject(obj);
		}
		#endregion

		#region OnPreRender
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// With no tips, no scripts are emitted and the config setting is not required.
			if(this._tips.Count==0)
				return;

			_overlibCoreLocation = ConfigurationSettings.AppSettings["overLIBLocation"];
			if(_overlibCoreLocation == null || _overlibCoreLocation.Trim().Length == 0)
				throw new System.ArgumentException("The web.config setting for overLIBLocation is missing. Check web.config file for overLIBLocation entity", "overLIBLocation");
			
			// One slash is added, so a setting that already ends in a slash gives a double slash.
			_overlibCoreLocation = _overlibCoreLocation + "/";

			ArrayList plugins = CheckPluginList();

			string scriptKey	= "overLIBScripts";
			// The key limits the script block to one registration per page, even with several of
			// these controls; a later control's defaults are then not emitted. Each plugin file
			// has its own key, so every control's plugins are emitted once.
			if(!this.Page.IsClientScriptBlockRegistered(scriptKey))
			{
				// all the javascript link definitions
				StringBuilder sb = new StringBuilder("");
				sb.Append("<!-- © Alex Sample http://www.sample-author.example/web/overlib -->\n");
				sb.Append("<!-- © Chris Sample chris.sample@mail.example -->\n");
				sb.Append("<!-- © 2005 Pat Sample  -->\n");

				// div to popup
				sb.Append("<div id=\"overDiv\" style=\"position:absolute; visibility:hidden; z-index:1000;\"></div>");

				// link to the core script
				sb.Append("\n<script type=\"text/javascript\" language=\"Javascript\" src=\"" + _overlibCoreLocation + "overlib.js\"></script>");

				// set the page defaults
				sb.Append("\n<script type=\"text/javascript\" language=\"javascript\"> \n <!--\n\t");
				// The core script is referenced before this call so overlib_pagedefaults is
				// already defined.
				sb.Append("overlib_pagedefaults(" +_overlibPageDefaults + ");\n//-->\n</script>"); 

				// link to the form fix page
				sb.Append("\n<script type=\"text/javascript\" language=\"Javascript\" src=\"" + _overlibCoreLocation + "overlib_hideform.js\"></script>");

				this.Page.RegisterClientScriptBlock(scriptKey, sb.ToString());
			}

			// link to the plugin files
			OverlibPopupAnchor.RegisterPluginScripts(this.Page, _overlibCoreLocation, plugins);

			// iterate over the popups and assign them to the correct controls
			foreach(OverlibPopup ep in this._tips)
			{
				// A found control that is not a WebControl is treated as not found.
				WebControl wc = Page.FindControl(ep.ControlLink) as WebControl;
				
				// if we can't find the control throw it
				if(wc==null)
					throw new ArgumentNullException("OverlibPopup.ControlLink", "The control doesn't exist or the value that should be a control on the page is invalid");
				
				// Only exact Label instances get the link-like styling; subclasses do not.
				if(wc.GetType()==typeof(Label))
				{
					wc.Font.Underline = true;
					wc.ForeColor = Color.Blue;
					wc.BackColor = Color.Beige;
				}
			    
				string setter = ep.EventType.ToString().ToLower();

				// If the control already has a handler for this event, the popup is not attached
				// and the control's own handler is kept.
				bool check = false;
				foreach(string s in wc.Attributes.Keys)
					if(String.Compare(s, setter, true)==0)
					{
						check = true;
						break;
					}

				if(!check)
				{
					wc.Attributes.Add(setter, ep.PopupString());
					// The hide handler is always onmouseout, whatever event shows the popup, and goes
					// in front of the control's own onmouseout handler.
					wc.Attributes.Add("onmouseout", ep.CloseString() + wc.Attributes["onmouseout"]);
					// Clears the native tooltip so the browser does not show it together with the
					// popup.
					wc.ToolTip = "";
				}
			}
		}
		#endregion

		#endregion
	}

	#region OverlibPageControlBuilder Class
	public class OverlibPageControlBuilder : ControlBuilder
	{
		/// <summary>
		/// Whitespace between child tags is dropped rather than parsed as literal controls.
		/// </summary>
		public override bool AllowWhitespaceLiterals()
		{
			return false;
		}

		/// <summary>
		/// Tag matching ignores case, so any casing of OverlibPopup becomes a popup object.
		/// </summary>
		public override Type GetChildControlType(string tagName, IDictionary attribs) 
		{	
			if (String.Compare("OverlibPopup", tagName, true) == 0)
				return typeof(OverLibWrapper.OverlibPopup);
			else
				return base.GetChildControlType(tagName, attribs);
		}
	}
	#endregion

	
	#endregion
}
