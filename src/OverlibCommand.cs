/*
 * Models one popup option as an upper-cased name, a type, a level, an optional values array, an
 * optional parent option and a special-case flag, and writes it back out in the comma-separated
 * NAME,value form. The static constructor fills the per-plugin name lists first, then builds
 * Empty, then one shared instance per option, with every plugin sub-option built after the parent
 * it names. For a non-core level the constructors call FindPlugIn, which maps the lowered name to
 * the plugin script that PlugInFileName reports; the import constructor also calls it for any
 * non-empty command. Equality, hashing and ordering look only at name, level and type. ToString,
 * CommandTextValue and CommandTextValues quote and escape Text and Color values through
 * EscapeString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;


namespace OverLibWrapper {

	#region OverlibCommand

	/// <summary>
	/// Every instance is both a value object and, through the static properties, a member of a
	/// shared registry. The static constructor runs before the first static property is read or the
	/// first instance is made, so those properties are never read before they are filled.
	/// </summary>
	public class OverlibCommand : IComparable {

		#region static vars

		/// <summary>
		/// Prefix of every plugin script name built by PlugInFileName, e.g. PlugInFile.Shadow gives
		/// overlib_shadow.js.
		/// </summary>
		private const string overLIBString = "overlib_";
		/// <summary>
		/// These arrays hold the lower-case option names handled by each plugin script. FindPlugIn
		/// searches them, so the static constructor fills them before it builds any non-core
		/// instance.
		/// </summary>
		static string[] overTwoList;
		static string[] cssStyleList;
		static string[] shadowList;
		static string[] dragList;
		static string[] exclusList;
		static string[] centerList;
		static string[] scrollList;
		static string[] crossList;
		static string[] onoffList;
		static string[] anchorList;

		#endregion

		#region member fields

		/// <summary>
		/// Every constructor stores this upper-cased, which keeps GetHashCode consistent with the
		/// case-insensitive Equals.
		/// </summary>
		string _cmdName;
		OverlibCommandType _type;
		OverlibCommandLevel _level;
		/// <summary>
		/// May be null: flags and several numeric options are built without values. The getters
		/// below treat null as no value.
		/// </summary>
		object[] _values;
		/// <summary>
		/// Empty for most instances and another shared instance for plugin sub-options. It is null
		/// for Empty itself and for commands built by the import constructor.
		/// </summary>
		OverlibCommand _parentCommand;
		/// <summary>
		/// Set by the five-argument constructor or copied from a registered option; false
		/// otherwise.
		/// </summary>
		bool _specialCase;

		#endregion

		#region constructors/destructors

		/// <summary>
		/// The chained three-argument constructor leaves values null, runs FindPlugIn for non-core
		/// levels and sets the parent to Empty. The body then replaces that parent with the one
		/// given.
		/// </summary>
		public OverlibCommand( string cmdName, OverlibCommandType type, OverlibCommandLevel level, OverlibCommand parent, bool hasSpecialCase ) 
			: this( cmdName, type, level ) 
		{  
			_specialCase = hasSpecialCase;
			_parentCommand = parent;
		}

		/// <summary>
		/// Every constructor except the import and copy constructors ends here. cmdName must not be
		/// null because ToUpper is called on it. A call whose only params argument is null passes a
		/// null array, so _values becomes null.
		/// </summary>
		public OverlibCommand( string cmdName, OverlibCommandType type, OverlibCommandLevel level, params object[] values ) {
			_cmdName = cmdName.ToUpper();
			_type = type;
			_level = level;
			_values = values;
			// While the static constructor builds empty itself, this reads a field that is still
			// null, so Empty's own parent is null. Every later instance starts with Empty as its
			// parent.
			_parentCommand = Empty;
			_specialCase = false;
			// plugin commands
			if ( !IsCoreCommand )
				FindPlugIn( _cmdName );
		}

		/// <summary>
		/// Shortcut for core options with initial values: WIDTH with 200 gets level Core and values
		/// {200}.
		/// </summary>
		public OverlibCommand( string cmdName, OverlibCommandType type, params object[] values ) 
			: this( cmdName, type, OverlibCommandLevel.Core, values ) {}

		/// <summary>
		/// Passing null as the params array leaves _values null rather than holding one null
		/// element.
		/// </summary>
		public OverlibCommand( string cmdName, OverlibCommandType type, OverlibCommandLevel level ) 
			: this( cmdName, type, level, null ) {}

		/// <summary>
		/// Copies every field of Empty, so the result equals Empty and IsEmpty is true. Its level
		/// Other sends it through FindPlugIn with an empty name, which gives None.
		/// </summary>
		public OverlibCommand() 
			: this( Empty ) {}
	
		// used for importing from a file
		public OverlibCommand( string cmdName, string values ) 
			: this( cmdName, values.Split( new char[] {','} ) ) {}

		// used for importing from a file
		public OverlibCommand( string cmdName, object[] values ) {
			// The table is keyed by lower-case name, so the name is lowered for the lookup.
			// Level, type and special-case are taken from the registered option. The parent is not
			// set and stays null.
			Hashtable cmds = OverlibCommands.CommandTable("name" );
			// The lookup decides whether the name is accepted at all; a name missing from the
			// table throws ArgumentException before any field is set.
			if ( cmds.ContainsKey( cmdName.ToLower() ) ) {

				OverlibCommand overlibCmd = (OverlibCommand)cmds[ cmdName.ToLower() ];
				// The name is stored upper-cased while the lookup used lower case, so either
				// spelling in an imported file finds the same entry.
				_cmdName = cmdName.ToUpper();
				_level = overlibCmd.CommandLevel;
				_type = overlibCmd.CommandType;
				// The array is stored as given. From the string constructor it is the result of
				// Split(','), so "'Verdana,Arial,Helvetica'" arrives as three elements:
				// "'Verdana", "Arial" and "Helvetica'".
				_values = values;
				_specialCase = overlibCmd.IsSpecialCase;
				// plugin commands
				if ( !IsCoreCommand || !IsEmpty  )
					FindPlugIn( _cmdName );
			}
			else 
				throw new ArgumentException( "Invalid CommandName", "cmdName" );
		}

		// Copy constructor
		public OverlibCommand( OverlibCommand oc ) {
			// Copies the reference to the values array, not its elements. The copy and the source
			// share one array until either is given a new one through CommandValues. The plugin
			// file is looked up again instead of being copied.
			_cmdName = oc.CommandName;
			_type  = oc.CommandType;
			_level = oc.CommandLevel;
			_values = oc.CommandValues;
			_parentCommand = oc.ParentCommand;
			_specialCase = oc.IsSpecialCase;
			// plugin commands
			if ( !IsCoreCommand )
				FindPlugIn( _cmdName );
		}

		#endregion

		#region Properties

		#region IsValid Command

		/// <summary>
		/// Shared empty command with an empty name, type and level Other and null values. IsEmpty
		/// compares against it, and ToString returns an empty string for anything equal to it.
		/// </summary>
		private static OverlibCommand empty;
		public static OverlibCommand Empty {
			get { return empty; }
		}

		/// <summary>
		/// Validity here means membership in OverlibCommands.CommandCollection; the values are not
		/// checked.
		/// </summary>
		public bool IsValid {
			get { return OverlibCommands.CommandCollection.Contains( this ); }
		}

		/// <summary>
		/// Because Equals ignores values, any command with an empty name and type and level Other
		/// counts as empty, whatever values it holds.
		/// </summary>
		public bool IsEmpty {
			get { return Empty.Equals( this ); }
		}

		public bool IsSpecialCase {
			get { return _specialCase; }
		}

		public OverlibCommand ParentCommand {
			get { return _parentCommand; }
		}

		/// <summary>
		/// Joins all values with commas and no quoting or escaping, so {10, 20} gives "10,20" and
		/// {"'a'"} gives "'a'". It reads _values.Length and _values[0] directly, so it expects a
		/// non-null array with at least one element.
		/// </summary>
		public string TextString {
			get {
				StringBuilder sbCommand = new StringBuilder( "" );

				if ( _values.Length > 1 ) {
					int count = 0;
					foreach ( object val in _values ) {
						sbCommand.Append( val.ToString() );
						// The pre-incremented count is the number of values written so far, so a
						// comma follows each value except the last.
						if ( ++count < _values.Length  )
							sbCommand.Append( "," );
					}
				}
				else 
					sbCommand.Append( _values[0].ToString() );

				return sbCommand.ToString();
			}
		}
	
		#endregion

		#region Command Fields

		/// <summary>
		/// Returns and replaces the array itself. Changes made through a static property's instance
		/// are therefore seen by every other reader of that property.
		/// </summary>
		public object[] CommandValues {
			get { return _values; }
			set { _values = value; }
		}

		/// <summary>
		/// Only the first value is used. Text and Color values pass through EscapeString:
		/// "'#CCCCFF'" stays "'#CCCCFF'" and O'Neil becomes 'O\'Neil'. Other types use plain
		/// ToString. Null or empty values give an empty string.
		/// </summary>
		public string CommandTextValue {
			get {
				string returnValue = "";

				if ( _values != null ) {
					if ( _values.Length == 0 )
						return "";

					if ( _type == OverlibCommandType.Text || _type == OverlibCommandType.Color )
						returnValue = EscapeString( _values[0].ToString() );
					else
						returnValue = _values[0].ToString();
				}
				return returnValue;
			}
		}

		/// <summary>
		/// With one element this returns the escaped CommandTextValue. With several it copies the
		/// raw, unescaped values into a string array. Array.Copy casts each element, so every
		/// element must be a string or the copy throws InvalidCastException.
		/// </summary>
		public string[] CommandTextValues {
			get { 
				if ( _values == null )
					return new string[0];
				else {
					string[] returnVal = new string[ _values.Length ];
					if ( _values.Length == 1 ) {
						return new string[] {CommandTextValue};
					}
					else {
						Array.Copy ( _values, 0, returnVal, 0, returnVal.Length );
						return returnVal;
					}
				}
				
			}
		}

		/// <summary>
		/// Int32.MinValue marks no value. It is returned when values are null or empty, and when
		/// the first value is null or rejected by Convert.ToInt32. For example, {"15"} gives 15 and
		/// {"auto"} gives Int32.MinValue. Only the first value is read.
		/// </summary>
		public int CommandIntValue {
			get { 
				int returnValue = Int32.MinValue;

				if ( _values == null || _values.Length == 0 )
					return returnValue;
				else {
					try {
						returnValue = Convert.ToInt32( _values[0].ToString() );
					}
					catch {
						// returnValue stays Int32.MinValue
						return returnValue;
					}
					return returnValue;
				}
			}
		}

		/// <summary>
		/// With one element this uses CommandIntValue and its Int32.MinValue marker. With several
		/// it converts each element with no catch, so {"1","x"} throws from the getter instead of
		/// returning a marker.
		/// </summary>
		public int[] CommandIntValues {
			get { 
				if ( _values == null )
					return new int[0];
				else {
					int[] returnVal = new int[ _values.Length ];
					int count;
					
					if ( _values.Length == 1 ) {
						return new int[] { CommandIntValue };
					}
					else {
						count = 0;
						foreach ( object o in _values ) {
							returnVal[ count++ ] = Convert.ToInt32( o.ToString() );
						}
						return returnVal;
					}
				}
			}
		}

		public string CommandName {
			get { return _cmdName; }
		}
		
		public OverlibCommandType CommandType {
			get { return _type; }
		}

		public OverlibCommandLevel CommandLevel {
			get { return _level; }
		}

		/// <summary>
		/// The constructors call FindPlugIn only for non-core commands, except that the import
		/// constructor also calls it for any non-empty command. A Core command from the other
		/// constructors keeps PlugInFile.None and an empty PlugInFileName.
		/// </summary>
		public bool IsCoreCommand {
			get { return _level == OverlibCommandLevel.Core; }
		}

		#endregion
	
		#region Equals
		
		/// <summary>
		/// Compares the upper-cased name, the level and the type only. Values, parent and
		/// special-case flag are ignored, so two WIDTH commands holding 200 and 300 are equal.
		/// </summary>
		public override bool Equals( object obj ) {
			if ( !(obj is OverlibCommand) )
				return false;
			else {
				OverlibCommand cmd = (OverlibCommand)obj;
				return( _cmdName.ToUpper().Equals( cmd.CommandName.ToUpper() ) &&
						_level.Equals( cmd.CommandLevel ) &&
						_type.Equals( cmd.CommandType ) );
			}
		}

		/// <summary>
		/// Hashes the stored name, which the constructors always upper-case, so commands that are
		/// equal under the case-insensitive Equals get the same hash.
		/// </summary>
		public override int GetHashCode() {
			return _cmdName.GetHashCode()  ^ 
				_level.GetHashCode() ^ 
				_type.GetHashCode();
		}
		#endregion

		#region ToString

		/// <summary>
		/// An empty command gives an empty string, and null values give the bare name, such as
		/// "STICKY". Otherwise each value follows the name after a comma, as in "WIDTH,200" or
		/// "FGCOLOR,'#CCCCFF'". Text and Color strings are escaped; other types are written as they
		/// are.
		/// </summary>
		public override string ToString() {
			StringBuilder sbCommand = new StringBuilder( "" );

			if ( IsEmpty )
				return sbCommand.ToString();

			sbCommand.Append( _cmdName.ToUpper() );
			if ( _values == null )
				return sbCommand.ToString();

			// A single string goes through CommandTextValue and a single int through
			// CommandIntValue. Any other single value, and every array of several values, goes
			// through the loop below.
			if ( _values.Length == 1  )
				if ( _values[0] is string || _values[0] is int ) {
					sbCommand.Append( "," );
					if ( _values[0] is string )
						sbCommand.Append( CommandTextValue );
					else
						sbCommand.Append(CommandIntValue );
					return sbCommand.ToString();
				}

			// The loop variable is typed string, so each element is cast to string. Each value is
			// preceded by a comma, so {"1","2"} on a Number command gives NAME,1,2.
			foreach ( string val in _values )
				if ( CommandType == OverlibCommandType.Text || CommandType == OverlibCommandType.Color ) {
					sbCommand.Append( "," );
					sbCommand.Append( EscapeString( val ) );
				}
				else {
					sbCommand.Append( "," );
					sbCommand.Append( val );
				}
			
			return sbCommand.ToString();
		}
	
		/// <summary>
		/// Delegates to whatever TypeConverter TypeDescriptor reports for OverlibCommand, passing
		/// the given culture and this instance.
		/// </summary>
		public string ToString( CultureInfo info ) {
			return TypeDescriptor.GetConverter( typeof( OverlibCommand ) ).ConvertToString( null, info, this );
		}
		
		#endregion

		#region Plugins

		/// <summary>
		/// None is the first member and therefore the default value of _pluginFile, which commands
		/// that skip FindPlugIn keep.
		/// </summary>
		enum PlugInFile {
			None,		Anchor,			Shadow,		OverTwo,	Draggable, 
			FollowScroll, SetOnOff,		Exclusive,		CssStyle,	CrossFrame,
			CenterPopup };

		PlugInFile _pluginFile;

		/// <summary>
		/// Lower-cases the enum member name: FollowScroll gives overlib_followscroll.js and
		/// CssStyle gives overlib_cssstyle.js. None gives an empty string.
		/// </summary>
		public string PlugInFileName {
			get { 
				if ( _pluginFile == OverlibCommand.PlugInFile.None  )
					return "";
				else
					return overLIBString + _pluginFile.ToString().ToLower() + ".js";
			}
		}

		// Which PlugIn File does this command belong to?
		private void FindPlugIn( string cmdName ) {
			
			// The lists hold lower-case names, so lowering the name here is what makes the match
			// case-insensitive.
			cmdName = cmdName.ToLower();

			// make array lists of each of the
			// possible parameters listed in respective file
			ArrayList overTwo = new ArrayList( overTwoList );
			// Each call builds fresh ArrayList copies, so the sorts below reorder only these
			// copies and never the shared static arrays.
			ArrayList cssStyle = new ArrayList( cssStyleList );
			ArrayList shadow = new ArrayList( shadowList );
			ArrayList draggable = new ArrayList( dragList );
			ArrayList exclusive = new ArrayList( exclusList );
			ArrayList centerPopup = new ArrayList( centerList );
			ArrayList scroll = new ArrayList( scrollList );
			ArrayList cross = new ArrayList( crossList );
			ArrayList onoff = new ArrayList( onoffList );
			ArrayList anchor = new ArrayList( anchorList );

			anchor.Sort();
			cross.Sort();
			scroll.Sort();
			centerPopup.Sort();
			exclusive.Sort();
			draggable.Sort();
			overTwo.Sort();
			cssStyle.Sort();
			shadow.Sort();
			
			// The lists are tested in this order and the first one containing the name wins.
			// DRAGIMG lowers to dragimg, which is in the drag list, so the file becomes
			// overlib_draggable.js. A name found in no list gives None.
			if ( overTwo.Contains( cmdName ) )		_pluginFile = PlugInFile.OverTwo;
			else if ( cssStyle.Contains( cmdName ) )		_pluginFile = PlugInFile.CssStyle;
			else if ( shadow.Contains( cmdName ) )			_pluginFile = PlugInFile.Shadow;
			else if ( draggable.Contains( cmdName ) )		_pluginFile = PlugInFile.Draggable;
			else if ( exclusive.Contains( cmdName ) )		_pluginFile = PlugInFile.Exclusive;
			else if ( centerPopup.Contains( cmdName ) )     _pluginFile = PlugInFile.CenterPopup;
			else if ( scroll.Contains( cmdName ) )			_pluginFile = PlugInFile.FollowScroll;
			else if ( cross.Contains( cmdName ) )			_pluginFile = PlugInFile.CrossFrame;
			else if ( onoff.Contains( cmdName ) )			_pluginFile = PlugInFile.SetOnOff;
			else if ( anchor.Contains( cmdName ) ) 			_pluginFile = PlugInFile.Anchor;
			else _pluginFile = PlugInFile.None;
				
		}
		#endregion

		/// <summary>
		/// Strips one single quote from each end, puts a backslash before each quote or parenthesis
		/// not already preceded by one, then wraps the result in single quotes.
		/// </summary>
		private string EscapeString( string item ) {
			string temp = item;
			// Holds the index in finalString of the character temp[u]. It advances once per
			// character and once more for each inserted backslash, because each insertion shifts
			// the rest of finalString one place right.
			int offset = 0;

			// remove the single quotes, will add back as necessary.
			if ( temp.StartsWith( "'" ) ) 
				temp = temp.Remove( 0, 1 );
			if ( temp.EndsWith( "'" ) )
				temp = temp.Remove( temp.Length-1, 1 );
		

			// add the escape string as necessary
			string finalString = temp;

			// Example: for It's (x), backslashes are inserted before the quote and both
			// parentheses, giving 'It\'s \(x\)'.
			for ( int u = 0; u < temp.Length; u++ ) {
				if ( temp[u] == '\'' ) {
					// Because of the u > 0 test, a quote or parenthesis at the first position of
					// the stripped text gets no backslash.
					if ( u > 0 )
						if ( temp[u-1] != '\\' ) {
							finalString = finalString.Insert( offset, @"\" );
							offset++;
						}
				}
				if ( temp[u] == '(' || temp[u] == ')' ) 
					if ( u > 0 )
						if ( temp[u - 1] != '\\' ) {
							finalString = finalString.Insert( offset, @"\" );
							offset++;
						}
			
				offset++;
			}
				
			// ad back single quotes again
			if ( !finalString.StartsWith( "'" ) )
				finalString = finalString.Insert( 0, "'" );
			// This test runs after the escaping. If the last character was an escaped quote, the
			// string already ends with "'" and no closing quote is added. An empty value is a lone
			// "'" here and still gets its closing quote.
			if ( finalString.Length == 1 || !finalString.EndsWith( "'" ) )
				finalString = finalString + "'";
			return( finalString );
		}

		/// <summary>
		/// Removes the escapes added by EscapeString but keeps the outer quotes, so 'It\'s \(x\)'
		/// becomes 'It's (x)'. Double backslashes are collapsed first, so the text \\( ends as (.
		/// </summary>
		public static string UnEscapeString( string item ) {
			item = item.Replace( @"\\", @"\" );
			item = item.Replace( "\\'", "'" );
			item = item.Replace( @"\(", "(" );
			item = item.Replace( @"\)", ")" );
			return item;
		}


		#endregion 


		#region Static Core Command Fields

		/// <summary>
		/// Every static property returns the same shared instance on every read, so changes to its
		/// CommandValues are seen by all callers.
		/// </summary>
		private static OverlibCommand sticky;
		public static OverlibCommand Sticky {
			get { return sticky; }
		}   

		private static OverlibCommand left;
		public static OverlibCommand Left {
			get { return left; }
		}   

		private static OverlibCommand right;
		public static OverlibCommand Right {
			get { return right; }
		}   
		
		private static OverlibCommand center;
		public static OverlibCommand Center {
			get { return center; }
		}

		private static OverlibCommand above;
		public static OverlibCommand Above {
			get { return above; }
		}   

		private static OverlibCommand below;
		public static OverlibCommand Below {
			get { return below; }
		}
		
		private static OverlibCommand autoStatus;
		public static OverlibCommand AutoStatus {
			get { return autoStatus; }
		}

		private static OverlibCommand autoStatusCaption;
		public static OverlibCommand AutoStatusCaption {
			get { return autoStatusCaption; }
		}

		private static OverlibCommand hAuto;
		public static OverlibCommand HAuto {
			get { return hAuto; }
		}

		private static OverlibCommand vAuto;
		public static OverlibCommand VAuto {
			get { return vAuto; }
		}

		private static OverlibCommand fullHtml;
		public static OverlibCommand FullHtml {
			get { return fullHtml; }
		}
		
		private static OverlibCommand cssOff;
		public static OverlibCommand CssOff {
			get { return cssOff; }
		}

		/// <summary>
		/// The Obsolete attribute sits on the private field; the public CssClass property below
		/// carries none.
		/// </summary>
		[Obsolete("This is only used for backwards compatbility")]
		private static OverlibCommand cssClass;

		public static OverlibCommand CssClass {
			get { return cssClass; }
		}

		private static OverlibCommand compatMode;
		public static OverlibCommand CompatMode {
			get { return compatMode; }
		}

		private static OverlibCommand doNothing;
		public static OverlibCommand DoNothing {
			get { return doNothing; }
		}

		private static OverlibCommand followMouse;
		public static OverlibCommand FollowMouse {
			get { return followMouse; }
		}

		private static OverlibCommand mouseOff;
		public static OverlibCommand MouseOff {
			get { return mouseOff; }
		}

		private static OverlibCommand noClose;
		public static OverlibCommand NoClose {
			get { return noClose; }
		}
		
		private static OverlibCommand wrap;
		public static OverlibCommand Wrap {
			get { return wrap; }
		}

		private static OverlibCommand width;
		public static OverlibCommand Width {
			get { return width; }
		}
		
		private static OverlibCommand height;
		public static OverlibCommand Height {
			get { return height; }
		}

		private static OverlibCommand offsetX;
		public static OverlibCommand OffsetX {
			get { return offsetX; }
		}

		private static OverlibCommand offsetY;
		public static OverlibCommand OffsetY {
			get { return offsetY; }
		}

		private static OverlibCommand snapX;
		public static OverlibCommand SnapX {
			get { return snapX; }
		}

		private static OverlibCommand snapY;
		public static OverlibCommand SnapY {
			get { return snapY; }
		}

		private static OverlibCommand fixX;
		public static OverlibCommand FixX {
			get { return fixX; }
		}

		private static OverlibCommand fixY;
		public static OverlibCommand FixY {
			get { return fixY; }
		}

		private static OverlibCommand relX;
		public static OverlibCommand RelX {
			get { return relX; }
		}

		private static OverlibCommand relY;
		public static OverlibCommand RelY {
			get { return relY; }
		}
		
		private static OverlibCommand timeOut;
		public static OverlibCommand TimeOut {
			get { return timeOut; }
		}
		
		private static OverlibCommand delay;
		public static OverlibCommand Delay {
			get { return delay; }
		}

		private static OverlibCommand border;
		public static OverlibCommand Border {
			get { return border; }
		}
		
		private static OverlibCommand padX;
		public static OverlibCommand PadX {
			get { return padX; }
		}
		
		private static OverlibCommand padY;
		public static OverlibCommand PadY {
			get { return padY; }
		}
		
		private static OverlibCommand cellPad;
		public static OverlibCommand CellPad {
			get { return cellPad; }
		}

		/// <summary>
		/// As with CssClass, only the private field is marked. The static constructor builds
		/// INARRAY and CAPARRAY with Empty as parent and the special-case flag set.
		/// </summary>
		[Obsolete("Don't try to access this or use it in any way. There is no alternative at this point")]
		private static OverlibCommand inArray;
		public static OverlibCommand InArray {
			get { return inArray; }
		}
		
		[Obsolete("Don't try to access this or use it in any way. There is no alternative at this point")]
		private static OverlibCommand capArray;
		public static OverlibCommand CapArray {
			get { return capArray; }
		}
		
		private static OverlibCommand function;
		public static OverlibCommand Function {
			get { return function; }
		}

		private static OverlibCommand foregroundColor;
		public static OverlibCommand ForegroundColor {
			get { return foregroundColor; }
		}

		private static OverlibCommand backgroundColor;
		public static OverlibCommand BackgroundColor {
			get { return backgroundColor; }
		}
		
		private static OverlibCommand textColor;
		public static OverlibCommand TextColor {
			get { return textColor; }
		}
		
		private static OverlibCommand captionColor;
		public static OverlibCommand CaptionColor {
			get { return captionColor; }
		}
		
		private static OverlibCommand closeTextColor;
		public static OverlibCommand CloseTextColor {
			get { return closeTextColor; }
		}

		private static OverlibCommand textFont;
		public static OverlibCommand TextFont {
			get { return textFont; }
		}
		
		private static OverlibCommand captionFont;
		public static OverlibCommand CaptionFont {
			get { return captionFont; }
		}
		
		private static OverlibCommand closeFont;
		public static OverlibCommand CloseFont {
			get { return closeFont; }
		}
		
		private static OverlibCommand textSize;
		public static OverlibCommand TextSize {
			get { return textSize; }
		}

		private static OverlibCommand captionSize;
		public static OverlibCommand CaptionSize {
			get { return captionSize; }
		}
	
		private static OverlibCommand closeSize;
		public static OverlibCommand CloseSize {
			get { return closeSize; }
		}
	
		private static OverlibCommand backgroundPicture;
		public static OverlibCommand BackgroundPicture {
			get { return backgroundPicture; }
		}
		
		private static OverlibCommand borderPicture;
		public static OverlibCommand BorderPicture {
			get { return borderPicture; }
		}
	
		private static OverlibCommand captionIcon;
		public static OverlibCommand CaptionIcon {
			get { return captionIcon; }
		}
		
		private static OverlibCommand background;
		public static OverlibCommand Background {
			get { return background; }
		}

		private static OverlibCommand foregroundClass;
		public static OverlibCommand ForegroundClass {
			get { return foregroundClass; }
		}

		private static OverlibCommand backgroundClass;
		public static OverlibCommand BackgroundClass {
			get { return backgroundClass; }
		}

		private static OverlibCommand textFontClass;
		public static OverlibCommand TextFontClass {
			get { return textFontClass; }
		}

		private static OverlibCommand captionFontClass;
		public static OverlibCommand CaptionFontClass {
			get { return captionFontClass; }
		}

		private static OverlibCommand closeFontClass;
		public static OverlibCommand CloseFontClass {
			get { return closeFontClass; }
		}
	
		private static OverlibCommand caption;
		public static OverlibCommand Caption {
			get { return caption; }
		}
		
		private static OverlibCommand closeText;
		public static OverlibCommand CloseText {
			get { return closeText; }
		}
		
		private static OverlibCommand closeTitle;
		public static OverlibCommand CloseTitle {
			get { return closeTitle; }
		}
		
		private static OverlibCommand status;
		public static OverlibCommand Status {
			get { return status; }
		}

		#endregion

		#region Static PlugIn Command Fields

		#region Cross Frame PlugIn Commands
 
		/// <summary>
		/// FRAME is built at PlugIn level, so FindPlugIn finds it in the cross-frame list and
		/// PlugInFileName gives overlib_crossframe.js.
		/// </summary>
		private static OverlibCommand frame;
		public static OverlibCommand Frame {
			get { return frame; }
		}

		#endregion

		#region Exclusive PlugIn Commands

		private static OverlibCommand exclusive;
		public static OverlibCommand Exclusive {
			get { return exclusive; }
		}

		private static OverlibCommand exclusiveStatus;
		public static OverlibCommand ExclusiveStatus {
			get { return exclusiveStatus; }
		}

		private static OverlibCommand exclusiveOverride;
		public static OverlibCommand ExclusiveOverride {
			get { return exclusiveOverride; }
		}
	
		#endregion

		#region FollowScroll PlugIn Commands

		private static OverlibCommand followScroll;
		public static OverlibCommand FollowScroll {
			get { return followScroll; }
		}

		private static OverlibCommand followScrollRefresh;
		public static OverlibCommand FollowScrollRefresh {
			get { return followScrollRefresh; }
		}

		#endregion

		#region Center Popup PlugIn Commands

		private static OverlibCommand centerPopup;
		public static OverlibCommand CenterPopup {
			get { return centerPopup; }
		}

		private static OverlibCommand centerOffset;
		public static OverlibCommand CenterOffset {
			get { return centerOffset; }
		}

		#endregion

		#region CSS Styles PlugIn Commands
		
		private static OverlibCommand cSSStyle;
		public static OverlibCommand CSSStyle {
			get { return cSSStyle; }
		}

		private static OverlibCommand padUnit;
		public static OverlibCommand PadUnit {
			get { return padUnit; }
		}

		private static OverlibCommand heightUnit;
		public static OverlibCommand HeightUnit {
			get { return heightUnit; }
		}

		private static OverlibCommand widthUnit;
		public static OverlibCommand WidthUnit {
			get { return widthUnit; }
		}

		private static OverlibCommand textDecoration;
		public static OverlibCommand TextDecoration {
			get { return textDecoration; }
		}

		private static OverlibCommand textStyle;
		public static OverlibCommand TextStyle {
			get { return textStyle; }
		}

		private static OverlibCommand textWeight;
		public static OverlibCommand TextWeight {
			get { return textWeight; }
		}

		private static OverlibCommand captionSizeUnit;
		public static OverlibCommand CaptionSizeUnit {
			get { return captionSizeUnit; }
		}

		private static OverlibCommand captionDecoration;
		public static OverlibCommand CaptionDecoration {
			get { return captionDecoration; }
            // Unlike most neighbouring properties, this one has a setter. Assigning it replaces
            // the shared instance for every later reader.
            set { captionDecoration = value; }
		}

		private static OverlibCommand captionStyle;
		public static OverlibCommand CaptionStyle {
			get { return captionStyle; }
		}

		private static OverlibCommand captionWeight;
		public static OverlibCommand CaptionWeight {
			get { return captionWeight; }
		}

		private static OverlibCommand closeSizeUnit;
		public static OverlibCommand CloseSizeUnit {
			get { return closeSizeUnit; }
		}
		
		private static OverlibCommand closeDecoration;
		public static OverlibCommand CloseDecoration {
			get { return closeDecoration; }
		}

        private static OverlibCommand closeStyle;
		public static OverlibCommand CloseStyle {
			get { return closeStyle; }
		    // Like CaptionDecoration, this property can be reassigned, replacing the shared
		    // CLOSESTYLE instance for later readers.
		    set { closeStyle = value; }
		}

		private static OverlibCommand closeWeight;
		public static OverlibCommand CloseWeight {
			get { return closeWeight; }
		}
		
		#endregion
		
		#region IfS Cursor PlugIn Commands

		/// <summary>
		/// Both on/off names are in the on/off list, so each maps to overlib_setonoff.js.
		/// </summary>
		private static OverlibCommand setOn;
		public static OverlibCommand SetOn {
			get { return setOn; }
		}

		private static OverlibCommand setOff;
		public static OverlibCommand SetOff {
			get { return setOff; }
		}

		#endregion

		#region Anchor PlugIn Commands
		
		/// <summary>
		/// ANCHOR is the parent of the four anchor sub-options below and starts with one value, an
		/// empty string.
		/// </summary>
		private static OverlibCommand anchor;
		public static OverlibCommand Anchor {
			get { return anchor; }
		}	

		private static OverlibCommand anchorAlign;
		public static OverlibCommand AnchorAlign {
			get { return anchorAlign; }
		}

		private static OverlibCommand anchorX;
		public static OverlibCommand AnchorX {
			get { return anchorX; }
		}

		private static OverlibCommand anchorY;
		public static OverlibCommand AnchorY {
			get { return anchorY; }
		}

		private static OverlibCommand noAnchorWarn;
		public static OverlibCommand NoAnchorWarn {
			get { return noAnchorWarn; }
		}

		#endregion

		#region Draggable PlugIn Commands
		
		private static OverlibCommand draggable;
		public static OverlibCommand Draggable {
			get { return draggable; }
		}	

		private static OverlibCommand altCut;
		public static OverlibCommand AltCut {
			get { return altCut; }
		}

		private static OverlibCommand dragImage;
		public static OverlibCommand DragImage {
			get { return dragImage; }
		}

		#endregion
			
		#region OverTwo PlugIn Commands
		
		private static OverlibCommand useOverTwo;
		public static OverlibCommand UseOverTwo {
			get { return useOverTwo; }
		}	

		private static OverlibCommand pUid;
		public static OverlibCommand PUid {
			get { return pUid; }
		}

		private static OverlibCommand idAlert;
		public static OverlibCommand IdAlert {
			get { return idAlert; }
		}

		private static OverlibCommand captionAlign;
		public static OverlibCommand CaptionAlign {
			get { return captionAlign; }
		}

		private static OverlibCommand textAlign;
		public static OverlibCommand TextAlign {
			get { return textAlign; }
		}

		#endregion
		
		#region Shadow PlugIn Commands
		/// <summary>
		/// All six shadow names are in the shadow list, so each reports overlib_shadow.js.
		/// </summary>
		private static OverlibCommand shadow;
		public static OverlibCommand Shadow {
			get { return shadow; }
		}

		private static OverlibCommand shadowColor;
		public static OverlibCommand ShadowColor {
			get { return shadowColor; }
		}

		private static OverlibCommand shadowImage;
		public static OverlibCommand ShadowImage {
			get { return shadowImage; }
		}

		private static OverlibCommand shadowOpacity;
		public static OverlibCommand ShadowOpacity {
			get { return shadowOpacity; }
		}

		private static OverlibCommand shadowX;
		public static OverlibCommand ShadowX {
			get { return shadowX; }
		}

		private static OverlibCommand shadowY;
		public static OverlibCommand ShadowY {
			get { return shadowY; }
		}
		#endregion

		#endregion		

		#region IComparable Members

		/// <summary>
		/// Casts obj straight to OverlibCommand before comparing, so obj must be one.
		/// </summary>
		int IComparable.CompareTo(object obj) {
			return this.CompareTo( (OverlibCommand)obj );
		}

		/// <summary>
		/// Equal commands give 0; otherwise the upper-cased names decide, so HEIGHT compared with
		/// WIDTH gives -1. The same name with a different level or type also gives -1.
		/// </summary>
		public int CompareTo( OverlibCommand cmd ) {
			
			if ( Equals( cmd ) )
				return 0;
			else if ( _cmdName.ToUpper().CompareTo( cmd.CommandName.ToUpper() ) < 0 )
				return -1;
			else if ( _cmdName.ToUpper().CompareTo( cmd.CommandName.ToUpper() ) > 0 )
				return 1;
			else
				return -1;
		}
		#endregion

		/// <summary>
		/// Order matters here. The name lists must exist before any non-core instance runs
		/// FindPlugIn, empty must exist before other instances take it as parent, and each plugin
		/// parent must exist before the children that read it through its property.
		/// </summary>
		static OverlibCommand() {
		//init statics that depend on each other
			
			// plugin statics
			overTwoList= new string[] {"puid", "idalert", "capalign", "textalign"};
			cssStyleList= new string[] {"cssstyle", "padunit", "heightunit", "widthunit", "textsizeunit", "textdecoration", "textstyle", "textweight", "captionsizeunit", "captiondecoration", "captionstyle", "captionweight", "closesizeunit", "closedecoration", "closestyle", "closeweight"};
			shadowList = new string[] {"shadow", "shadowcolor", "shadowimage", "shadowopacity", "shadowx", "shadowy"};
			dragList= new string[] {"draggable", "altcut", "dragimg"};
			exclusList= new string[] {"exclusive", "exclusivestatus", "exclusiveoverride"};
			centerList = new string[] {"centerpopup", "centeroffset"};
			scrollList= new string[] {"followscroll", "followscrollrefresh"};
			crossList= new string[] {"frame"};
			onoffList= new string[] {"seton", "setoff"};
            anchorList = new string[] { "anchor", "anchorx", "anchory", "noanchorwarn", "anchoralign" };

			// init empty now to eliminate compiler warnings
			empty = new OverlibCommand( "", OverlibCommandType.Other , OverlibCommandLevel.Other, null );

			// core command fields
			sticky = new OverlibCommand( "STICKY", OverlibCommandType.Flag );
			left = new OverlibCommand( "LEFT", OverlibCommandType.Flag );
			right = new OverlibCommand( "RIGHT", OverlibCommandType.Flag );
			center = new OverlibCommand( "CENTER", OverlibCommandType.Flag );
			above = new OverlibCommand( "ABOVE", OverlibCommandType.Flag );
			below = new OverlibCommand( "BELOW", OverlibCommandType.Flag );
			autoStatus = new OverlibCommand( "AUTOSTATUS", OverlibCommandType.Flag );
			autoStatusCaption = new OverlibCommand( "AUTOSTATUSCAP", OverlibCommandType.Flag );
			hAuto = new OverlibCommand( "HAUTO", OverlibCommandType.Flag );
			vAuto = new OverlibCommand( "VAUTO", OverlibCommandType.Flag );
			fullHtml = new OverlibCommand( "FULLHTML", OverlibCommandType.Flag );
			cssOff = new OverlibCommand( "CSSOFF", OverlibCommandType.Flag );
            cssClass = new OverlibCommand("CSSCLASS", OverlibCommandType.Flag);
			compatMode = new OverlibCommand( "COMPATMODE", OverlibCommandType.Flag );
			doNothing = new OverlibCommand( "DONOTHING", OverlibCommandType.Flag );
			followMouse = new OverlibCommand( "FOLLOWMOUSE", OverlibCommandType.Flag );
			mouseOff = new OverlibCommand( "MOUSEOFF", OverlibCommandType.Flag );
			noClose = new OverlibCommand( "NOCLOSE", OverlibCommandType.Flag );
			wrap = new OverlibCommand( "WRAP", OverlibCommandType.Flag  );
			// A Number option given an int stores one boxed value, so WIDTH prints as WIDTH,200
			// and HEIGHT as HEIGHT,-1.
			width = new OverlibCommand( "WIDTH", OverlibCommandType.Number, 200 );
			height = new OverlibCommand( "HEIGHT", OverlibCommandType.Number, -1 );
			offsetX = new OverlibCommand( "OFFSETX", OverlibCommandType.Number, 10 );
			offsetY = new OverlibCommand( "OFFSETY", OverlibCommandType.Number, 10 );
			// Passing a level here selects the three-argument constructor, so SNAPX keeps null
			// values instead of storing the level as a value.
			snapX = new OverlibCommand( "SNAPX", OverlibCommandType.Number, OverlibCommandLevel.Core );
			snapY = new OverlibCommand( "SNAPY", OverlibCommandType.Number, OverlibCommandLevel.Core );
			fixX = new OverlibCommand( "FIXX", OverlibCommandType.Number, -1 );
			fixY = new OverlibCommand( "FIXY", OverlibCommandType.Number, -1 );
			// A lone null argument becomes a null params array, so RELX and RELY also have null
			// values and print as the bare name.
			relX = new OverlibCommand( "RELX", OverlibCommandType.Number, null );
			relY = new OverlibCommand( "RELY", OverlibCommandType.Number, null );
			timeOut = new OverlibCommand( "TIMEOUT", OverlibCommandType.Number, OverlibCommandLevel.Core );
			delay = new OverlibCommand( "DELAY", OverlibCommandType.Number, OverlibCommandLevel.Core );
			border = new OverlibCommand( "BORDER", OverlibCommandType.Number, 1 );
			// These five core options use the five-argument constructor only to set the
			// special-case flag, with Empty as parent.
			padX = new OverlibCommand( "PADX", OverlibCommandType.Number, OverlibCommandLevel.Core, Empty, true );
			padY = new OverlibCommand( "PADY", OverlibCommandType.Number, OverlibCommandLevel.Core, Empty, true );
			cellPad = new OverlibCommand( "CELLPAD", OverlibCommandType.Number, OverlibCommandLevel.Core, Empty, true  );
			inArray = new OverlibCommand( "INARRAY", OverlibCommandType.Number, OverlibCommandLevel.Core, Empty, true );
			capArray = new OverlibCommand( "CAPARRAY", OverlibCommandType.Number, OverlibCommandLevel.Core, Empty, true );
			function = new OverlibCommand( "FUNCTION", OverlibCommandType.Text );
			// The Color defaults already carry single quotes; EscapeString strips them and adds
			// them back, so FGCOLOR prints as FGCOLOR,'#CCCCFF'.
			foregroundColor = new OverlibCommand( "FGCOLOR", OverlibCommandType.Color, "'#CCCCFF'" );
			backgroundColor = new OverlibCommand( "BGCOLOR", OverlibCommandType.Color, "'#333399'" );
			textColor = new OverlibCommand( "TEXTCOLOR", OverlibCommandType.Color, "'#000000'" );
			captionColor = new OverlibCommand( "CAPCOLOR", OverlibCommandType.Color, "'#FFFFFF'" );
			closeTextColor = new OverlibCommand( "CLOSECOLOR", OverlibCommandType.Color, "'#9999FF'" );
			textFont = new OverlibCommand( "TEXTFONT", OverlibCommandType.Text, "'Verdana,Arial,Helvetica'" );
			captionFont = new OverlibCommand( "CAPTIONFONT", OverlibCommandType.Text, "'Verdana,Arial,Helvetica'" );
			closeFont = new OverlibCommand( "CLOSEFONT", OverlibCommandType.Text, "'Verdana,Arial,Helvetica'" );
			textSize = new OverlibCommand( "TEXTSIZE", OverlibCommandType.Text, "'1'" );
			captionSize = new OverlibCommand( "CAPTIONSIZE", OverlibCommandType.Text, "'1'" );
			closeSize = new OverlibCommand( "CLOSESIZE", OverlibCommandType.Text, "'1'" );
			backgroundPicture = new OverlibCommand( "FGBACKGROUND", OverlibCommandType.Text, "" );
			borderPicture = new OverlibCommand( "BGBACKGROUND", OverlibCommandType.Text, "" );
			captionIcon = new OverlibCommand( "CAPICON", OverlibCommandType.Text, "" );
			background = new OverlibCommand( "BACKGROUND", OverlibCommandType.Text, "" );
			foregroundClass = new OverlibCommand( "FGCLASS", OverlibCommandType.Text, "" );
			backgroundClass = new OverlibCommand( "BGCLASS", OverlibCommandType.Text, "" );
			textFontClass = new OverlibCommand( "TEXTFONTCLASS", OverlibCommandType.Text, "" );
			captionFontClass = new OverlibCommand( "CAPTIONFONTCLASS", OverlibCommandType.Text, "" );
			closeFontClass = new OverlibCommand( "CLOSEFONTCLASS", OverlibCommandType.Text, "" );
			caption = new OverlibCommand( "CAPTION", OverlibCommandType.Text, "" );
			closeText = new OverlibCommand( "CLOSETEXT", OverlibCommandType.Text, "" );
			closeTitle = new OverlibCommand( "CLOSETITLE", OverlibCommandType.Text, "" );
			status = new OverlibCommand( "STATUS", OverlibCommandType.Text, "" );

			// plugin static fields
			
			// frame
			frame  = new OverlibCommand( "FRAME", OverlibCommandType.Text, OverlibCommandLevel.PlugIn );
			
			// exclusive
			exclusive  =  new OverlibCommand( "EXCLUSIVE", OverlibCommandType.Flag , OverlibCommandLevel.PlugIn, Empty , false );
			// Its parent is read through the Exclusive property, so the line above must run first.
			exclusiveStatus  = new OverlibCommand( "EXCLUSIVESTATUS", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, Exclusive, false );
			// EXCLUSIVEOVERRIDE keeps Empty as parent. All three exclusive names are in the
			// exclusive list, so each maps to overlib_exclusive.js.
			exclusiveOverride  = new OverlibCommand( "EXCLUSIVEOVERRIDE", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn);

			// followscroll
			followScroll = new OverlibCommand( "FOLLOWSCROLL", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, Sticky , true  );
			// FOLLOWSCROLL, on the line above, takes the core STICKY as parent and has the
			// special-case flag. FOLLOWSCROLLREFRESH reads it through FollowScroll, so it must
			// come after it.
			followScrollRefresh = new OverlibCommand( "FOLLOWSCROLLREFRESH", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, FollowScroll, false );

			//center popup
			centerPopup = new OverlibCommand("CENTERPOPUP", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn);
			// CENTEROFFSET reads CenterPopup, built on the line above, as its parent.
			centerOffset = new OverlibCommand("CENTEROFFSET", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, CenterPopup, false );

			// csstyle
			cSSStyle = new OverlibCommand( "CSSSTYLE", OverlibCommandType.Flag , OverlibCommandLevel.PlugIn );
			// Every CSS-style sub-option takes CSSSTYLE as parent and type QText. All these names
			// are in the CSS list, so each maps to overlib_cssstyle.js.
			padUnit = new OverlibCommand( "PADUNIT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle, false );
			heightUnit = new OverlibCommand( "HEIGHTUNIT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			widthUnit = new OverlibCommand( "WIDTHUNIT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			textDecoration = new OverlibCommand( "TEXTDECORATION", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle  , false );
			textStyle = new OverlibCommand( "TEXTSTYLE", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			textWeight = new OverlibCommand( "TEXTWEIGHT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			captionSizeUnit = new OverlibCommand( "CAPTIONSIZEUNIT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			captionDecoration  = new OverlibCommand( "CAPTIONDECORATION", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			captionStyle = new OverlibCommand( "CAPTIONSTYLE", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle, false  );
			captionWeight  = new OverlibCommand( "CAPTIONWEIGHT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			closeSizeUnit = new OverlibCommand( "CLOSESIZEUNIT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			closeDecoration  = new OverlibCommand( "CLOSEDECORATION", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			closeStyle = new OverlibCommand( "CLOSESTYLE", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
			closeWeight  = new OverlibCommand( "CLOSEWEIGHT", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, CSSStyle , false );
		
			// These two are at level PlugIn with type Other and no values array until parsing
			// gives them the flags that follow them.
			setOn = new OverlibCommand( "SETON", OverlibCommandType.Other, OverlibCommandLevel.PlugIn, Empty , false );
			setOff = new OverlibCommand( "SETOFF", OverlibCommandType.Other, OverlibCommandLevel.PlugIn, Empty , false );

			//anchor
			anchor = new OverlibCommand( "ANCHOR", OverlibCommandType.Text, OverlibCommandLevel.PlugIn, "" );
			// The four anchor sub-options read Anchor, built just above, as their parent, and all
			// five anchor names map to overlib_anchor.js.
			anchorAlign = new OverlibCommand( "ANCHORALIGN", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, Anchor, false );
			anchorX = new OverlibCommand( "ANCHORX", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, Anchor, false ); 
			anchorY = new OverlibCommand( "ANCHORY", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, Anchor, false );
			noAnchorWarn = new OverlibCommand( "NOANCHORWARN", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, Anchor, false );

			//draggable
			draggable = new OverlibCommand( "DRAGGABLE", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn );
			// The drag list holds dragimg, not dragimage, matching the DRAGIMG name below, so both
			// sub-options map to overlib_draggable.js.
			altCut = new OverlibCommand( "ALTCUT", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, Draggable, false );
			dragImage = new OverlibCommand( "DRAGIMG", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, Draggable, false );

			// overTwo
			useOverTwo = new OverlibCommand( "USEOVERTWO", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, Empty, true );
			// PUID, IDALERT, CAPALIGN and TEXTALIGN take USEOVERTWO as parent, and their names are
			// in the overTwo list, giving overlib_overtwo.js.
			pUid = new OverlibCommand( "PUID", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, UseOverTwo, false );
			idAlert = new OverlibCommand( "IDALERT", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, UseOverTwo , false );
			captionAlign = new OverlibCommand( "CAPALIGN", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, UseOverTwo , false );
			textAlign = new OverlibCommand( "TEXTALIGN", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn, UseOverTwo , false );

			// shadow
			shadow = new OverlibCommand("SHADOW", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn);
			// The shadow sub-options read Shadow, built on the line above, as their parent.
			shadowColor = new OverlibCommand("SHADOWCOLOR", OverlibCommandType.Color, OverlibCommandLevel.PlugIn, Shadow, false);
			shadowImage = new OverlibCommand("SHADOWIMAGE", OverlibCommandType.QText, OverlibCommandLevel.PlugIn, Shadow, false);
			shadowOpacity = new OverlibCommand("SHADOWOPACITY", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, Shadow, false);
			shadowX = new OverlibCommand("SHADOWX", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, Shadow, false);
			shadowY = new OverlibCommand("SHADOWY", OverlibCommandType.Number, OverlibCommandLevel.PlugIn, Shadow, false);
		}
	}
	#endregion
}
