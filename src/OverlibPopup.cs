/*
 * Holds one tooltip: its text, its overLIB command string, the ID of the control it attaches to
 * and the event that shows it. The command string and a parsed command collection are kept in
 * step. The constructor and deserialization parse the string into the collection. The Commands
 * setter parses the string and then rewrites it from the collection, while AddCommand and
 * RemoveCommand rewrite the string from the collection. PopupString and CloseString build the
 * script calls for showing and hiding the popup. OverlibPopupConverter orders the designer's
 * properties and rebuilds popups in generated code through the four-argument constructor.
 */
using System;
using System.Text;

using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Design;
using System.Globalization;

using OverLibWrapper.Collections;
using OverLibWrapper.Design;


namespace OverLibWrapper
{
	#region OverlibPopup Class
	/// <summary>
	/// Summary description for OverlibPopup.
	/// </summary>
	[
	Serializable,
	TypeConverter(typeof(OverLibWrapper.OverlibPopupConverter))
	]
	public class OverlibPopup
	{
		#region Constructors
		/// <summary>
		/// Gives an empty popup with no control link that shows on mouse over.
		/// </summary>
		public OverlibPopup():this("", "")
		{
		}

		public OverlibPopup(string text, string commands):this(text, commands, "", ControlEventType.OnMouseOver)
		{
		}
		#endregion

		#region Private Data Members
		#region tipText
		private string _tipText;
		#endregion
		#region tipCommands
		private string _tipCommands;
		#endregion
		#region occ

		/// <summary>
		/// Not serialized; OnDeserialized rebuilds it from the commands string.
		/// </summary>
		[
		NonSerialized
		]
		private OverlibCommandCollection _occ = new OverlibCommandCollection();

		#endregion
		#region IPopup
		/// <summary>
		/// Chooses between the overlib/nd script functions and the overlib2/nd2 pair.
		/// </summary>
		private bool _pip = false;
		#endregion
		#region controlLink
		private string _controlLink = "";
		#endregion
		#region controlEvent

		private ControlEventType _controlEvent;

		#endregion
		#endregion
		#region Constructor
		/// <summary>
		/// This constructor assigns _tipCommands directly, without rewriting it, and fills the
		/// internal command collection from it.
		/// </summary>
		public OverlibPopup(string text, string commands, string wbc, ControlEventType eventtype)
		{
			this._tipText		= text;
			this._tipCommands	= commands;
			this._controlLink	= wbc;
			this._controlEvent	= eventtype;
			// Parses the string as given; unlike the Commands setter, this does not rewrite
			// _tipCommands from the parsed collection.
			this._occ.AddRange(OverlibCommands.ParseCommandString(commands));
		}

		/// <summary>
		/// Runs after binary deserialization, because _occ is not serialized and has to be rebuilt
		/// from the saved string.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			this._occ = new OverlibCommandCollection();
			this._occ.AddRange(OverlibCommands.ParseCommandString(_tipCommands));
		}
		#endregion

		#region Properties

		#region OverlibTipText
		[
		Category("ToolTip Text"),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(OverLibWrapper.Design.OverlibPopupTextEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("The text that will be displayed in the overLIB DHTML tip"),
		NotifyParentProperty(true)
		]
		public string Text
		{
			get{return this._tipText;}
			set
			{
				this._tipText = value;
			}
		}
		#endregion
		#region OverlibTipCommands
		[
		Category("Overlib Commands"),
		RefreshProperties(RefreshProperties.All),
		Editor(typeof(OverLibWrapper.Design.OverlibCommandEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("The commands that will cause the overLIB DHTML to be displayed appropriately"),
		NotifyParentProperty(true)
		]
		public string Commands
		{
			get
			{
				return this._tipCommands;
			}
			set
			{
				this._tipCommands = value;
				// The stored string is replaced by the collection's own text, so the getter may
				// return a normalized form of what was set. Tokens that are not known command
				// names are dropped.
				InitializeInternalCommandCollection();
			}
		}
		#endregion
		#region WebbrowserControl

		/// <summary>
		/// ID of the web browser control that this tooltip points to
		/// </summary>
		[
		Category("Control"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor(typeof(OverLibWrapper.Design.AllWebControlsEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("The control that this particular tooltip controls"),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public string ControlLink
		{
			get
			{return _controlLink;}
			set
			{
				// An empty or all-blank ID is rejected, so a popup built through the constructors
				// keeps "" only until this setter is first used.
				if(value.Trim().Length==0)
					throw new ArgumentNullException("Control Link is not set");

				_controlLink = value;
			}
		}
		#endregion
		#region IPopup
		/// <summary>
		/// Used to reference the correct libraries depending on tooltip usage
		/// </summary>
		[
		Browsable(false),
		Bindable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool InnerPopup
		{
			get{return _pip;}
			set{_pip = value;}
		}
		#endregion
		#region ControlEvent

		/// <summary>
		/// Event used for the control to tell the popup to popup
		/// </summary>
		[
		Bindable(false),
		DefaultValue(ControlEventType.OnMouseOver),
		Description("Determines what this tooltip will use for displaying the information"),
		Category("Events"),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)
		]
		public ControlEventType EventType
		{
			get
			{
				return _controlEvent;
			}
			set
			{
				_controlEvent = value;
			}
		}
		#endregion
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the string library call to create the popup
		/// </summary>
		/// <returns></returns>
		[
		Bindable(false),
		Browsable(false)
		]
		public string PopupString()
		{
			StringBuilder popup = new StringBuilder("");
			

			// The opening call has to match CloseString, because a popup opened with overlib2 is
			// closed with nd2.
			if(!InnerPopup)
				popup.Append("overlib(");
			else
				popup.Append("overlib2(");

			// Text is escaped and wrapped in single quotes, as OverlibPopupAnchor does.
			if(this._tipCommands.Trim().Length > 0 && this._tipText.Trim().Length > 0)
				popup.Append("'" + OverlibPopupAnchor.EscapeScriptString(this._tipText) + "'," + this._tipCommands + ");");
			else if (this._tipText.Trim().Length > 0 && this._tipCommands.Trim().Length==0)
				popup.Append("'" + OverlibPopupAnchor.EscapeScriptString(this._tipText) + "');");
			else if (this._tipText.Trim().Length==0 && this._tipCommands.Trim().Length > 0)
				popup.Append(this._tipCommands + ");");

			// For example, Text "Hi" with Commands "STICKY" gives overlib('Hi',STICKY); and Text
			// "Hi" alone gives overlib('Hi'); whereas commands alone are passed on without quotes.
			return popup.ToString();
		}
		#region Initialize
		/// <summary>
		/// Initializes the OverlibCommandCollection and moves it into the Commands Attribute
		/// </summary>
		private void InitializeInternalCommandCollection()
		{
			// The collection is emptied first so that re-setting Commands replaces the old
			// commands instead of appending to them.
			if(_occ.Count > 0)
				_occ.Clear();

			_occ.AddRange(OverlibCommands.ParseCommandString(_tipCommands));
			
			if(_occ.Count==0)
				_tipCommands = "";

			_tipCommands = _occ.ToString();
		}
		#endregion
		#region UpdateCommands
		private void UpdateTipCommands()
		{
			// The string is parsed again into the collection. When the counts match, the
			// collection is kept as it is, even if the commands themselves differ.
			OverlibCommand[] oci = OverlibCommands.ParseCommandString(_tipCommands);

			// if same number short circuit this
			if( _occ.Count == oci.Length )
				return;
			
			_occ.Clear();
			_occ.AddRange(oci);
		}

		#endregion
		#region Properties

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(false),
		Browsable(false)
		]
		public OverlibCommandCollection TipCommandCollection
		{
			// Returns the internal collection itself rather than a copy.
			get{return this._occ;}
		}


		#region IsEmpty
		/// <summary>
		/// Checks to see if the OverlibPopup is empty
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(false),
		Browsable(false)
		]
		public bool IsEmpty
		{
			// Blank means empty or whitespace only; a popup whose text and commands are both blank
			// counts as empty.
			get
			{ return (_tipText.Trim().Length == 0 && _tipCommands.Trim().Length == 0);}
		}
		#endregion
		#region CloseString
		/// <summary>
		/// Creates the closing string required for the tooltip
		/// </summary>
		/// <returns></returns>
		[
		Bindable(false),
		Browsable(false)
		]
		public string CloseString()
		{
			// nd2 is used when InnerPopup is set, matching overlib2 in PopupString.
			if(!InnerPopup)
				return "nd();";
			else
				return "nd2();";
		}
		#endregion
		#region AddCommand
		[
		Bindable(false),
		Browsable(false)
		]
		public void AddCommand(OverlibCommand cmd, params object[] values)
		{
			// The values are stored on the passed instance itself, before the duplicate check, so
			// a command that is rejected as a duplicate still keeps the new values. Flag commands
			// ignore the values.
			if(cmd.CommandType != OverlibCommandType.Flag)
				cmd.CommandValues = values;
			
			if(_occ.IsDuplicate(cmd))
				return;

			// Appending after the duplicate check keeps each command in the collection once.
			_occ.Add(cmd);

			// Adding a command rewrites the string from the collection, as RemoveCommand does.
			_tipCommands = _occ.ToString();
		}
		#endregion
		#region RemoveCommand
		[
		Bindable(false),
		Browsable(false)
		]
		public void RemoveCommand(OverlibCommand cmd)
		{
			// A null command or one that is not present is ignored, but the string is still
			// rebuilt from the collection.
			if(cmd!=null && _occ.Contains(cmd))
				_occ.Remove(cmd);

			_tipCommands = _occ.ToString();
		}
		#endregion
		#endregion
		#region Public Overrides
		public override string ToString()
		{
			// Unlike PopupString, the text is quoted here without escaping. For example, text "Hi"
			// with commands "STICKY" gives 'Hi',STICKY.
			if(this.IsEmpty)
				return "";
			else if(this._tipText.Trim().Length!=0 && this._tipCommands.Trim().Length!=0)
				return "'" + this._tipText + "'," + this._tipCommands;
			else if(this._tipText.Trim().Length==0 && this._tipCommands.Trim().Length!=0)
				return this._tipCommands;
			else
				return "'" + this._tipText + "'";
		}

		public override bool Equals(object obj)
		{
			OverlibPopup other = obj as OverlibPopup;
			if(other == null)
				return false;
			// Compares text and commands ignoring case, as GetHashCode does.
			return ((string.Compare(other.Text, this._tipText, true)==0) && (string.Compare( other.Commands, this._tipCommands, true)==0));
		}

		public override int GetHashCode()
		{
			// Both strings are upper-cased before hashing, so popups that Equals treats as equal,
			// differing only by case, get the same hash.
			return this._tipText.ToUpper().GetHashCode() ^ this._tipCommands.ToUpper().GetHashCode();
		}
		#endregion
		#endregion
	}
	#endregion

	#region OverlibPopupConverter Class
	/// <summary>
	/// Converts OverlibPopup values for the property grid and designer serialization
	/// </summary>
	public class OverlibPopupConverter : ExpandableObjectConverter
	{
		public OverlibPopupConverter()
		{
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{			
			string[] propOrder = 
				new String[]
				{
					"Text", 
					"Commands"
				};
			
			// Text and Commands are listed first in the property grid, and the remaining
			// properties follow.
			return TypeDescriptor.GetProperties(value, attributes).Sort(propOrder);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Supporting InstanceDescriptor lets the designer write code that rebuilds the popup
			// instead of a plain string.
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// if converting to string for serializing the object 
			if(destinationType == typeof(string))
			{
				if(value is OverlibPopup)
				{
					OverlibPopup svalue = (OverlibPopup)value;
					// For a popup that is not empty, the result is "ControlLink-EventType", for
					// example "Label1-OnMouseOver". An empty popup gives "".
					if(svalue.IsEmpty)
						return "";
					else if( svalue.ControlLink == null )
						svalue.ControlLink = "";
					else
						return svalue.ControlLink + "-" + svalue.EventType.ToString();
				}
			}
			if (destinationType == typeof(InstanceDescriptor)) 
			{
				// The four-argument constructor is used so that generated code restores the text,
				// commands, link and event in one call, and the command string is kept exactly as
				// it was written.
				ConstructorInfo ci = typeof(OverlibPopup).GetConstructor(new Type[] { typeof(string), typeof(string), typeof(string), typeof(ControlEventType) });
				OverlibPopup tip = (OverlibPopup)value;
				return new InstanceDescriptor(ci, new object[] {tip.Text, tip.Commands, tip.ControlLink, tip.EventType});
			}
			
			return base.ConvertTo(context, culture, value, destinationType);
		}	
	}

	#endregion
}
