using System;
using System.Windows.Forms;
using System.Collections;

using OverLibWrapper.Collections;

namespace OverLibWrapper
{
	#region OverlibCommands Class
	/// <summary>
	/// Summary description for OverlibCommands.
	/// </summary>
	public sealed class OverlibCommands
	{
		private OverlibCommands()
		{
		}
		
		/// <summary>
		/// Shared by all callers and filled lazily on first use, so every lookup sees the same
		/// command instances and the same order.
		/// </summary>
		static OverlibCommandCollection occ = new OverlibCommandCollection();

		/// <summary>
		/// Initializes the private internal collection with the defined commands
		/// </summary>
		private static  void Initialize()
		{
			// The field is initialized inline, so in practice this branch always runs; each call
			// appends the full list again, and callers guard with a Count check to avoid
			// duplicates.
			if(occ!=null)
			{
				occ.Add(OverlibCommand.Sticky);	
				occ.Add(OverlibCommand.Left);
				occ.Add(OverlibCommand.Right);
				occ.Add(OverlibCommand.Center);
				occ.Add(OverlibCommand.Above);
				occ.Add(OverlibCommand.Below);
				occ.Add(OverlibCommand.AutoStatus);
				occ.Add(OverlibCommand.AutoStatusCaption);
				occ.Add(OverlibCommand.HAuto);
				occ.Add(OverlibCommand.VAuto);
				occ.Add(OverlibCommand.FullHtml);
				occ.Add(OverlibCommand.CssOff);
				occ.Add(OverlibCommand.CssClass);
				occ.Add(OverlibCommand.CompatMode);
				occ.Add(OverlibCommand.DoNothing);
				occ.Add(OverlibCommand.FollowMouse);
				occ.Add(OverlibCommand.MouseOff);
				occ.Add(OverlibCommand.NoClose);
				occ.Add(OverlibCommand.Wrap);
				occ.Add(OverlibCommand.ForegroundColor);
				occ.Add(OverlibCommand.BackgroundColor);
				occ.Add(OverlibCommand.TextColor);
				occ.Add(OverlibCommand.CaptionColor);
				occ.Add(OverlibCommand.CloseTextColor);
				occ.Add(OverlibCommand.TextFont);
				occ.Add(OverlibCommand.CaptionFont);
				occ.Add(OverlibCommand.CloseFont);
				occ.Add(OverlibCommand.TextSize);
				occ.Add(OverlibCommand.CaptionSize);
				occ.Add(OverlibCommand.CloseSize);
				occ.Add(OverlibCommand.BackgroundPicture);
				occ.Add(OverlibCommand.BorderPicture);
				occ.Add(OverlibCommand.CaptionIcon);
				occ.Add(OverlibCommand.Background);
				occ.Add(OverlibCommand.ForegroundClass);
				occ.Add(OverlibCommand.BackgroundClass);
				occ.Add(OverlibCommand.TextFontClass);
				occ.Add(OverlibCommand.CaptionFontClass);
				occ.Add(OverlibCommand.CloseFontClass);
				occ.Add(OverlibCommand.Caption);
				occ.Add(OverlibCommand.CloseText);
				occ.Add(OverlibCommand.CloseTitle);
				occ.Add(OverlibCommand.Status);
				occ.Add(OverlibCommand.Function);
				occ.Add(OverlibCommand.Width);
				occ.Add(OverlibCommand.Height);
				occ.Add(OverlibCommand.OffsetX);
				occ.Add(OverlibCommand.OffsetY);
				occ.Add(OverlibCommand.FixX);
				occ.Add(OverlibCommand.FixY);
				occ.Add(OverlibCommand.RelX);
				occ.Add(OverlibCommand.RelY);
				occ.Add(OverlibCommand.TimeOut);
				occ.Add(OverlibCommand.Delay);
				occ.Add(OverlibCommand.Border);
				occ.Add(OverlibCommand.PadX);
				occ.Add(OverlibCommand.PadY);
				occ.Add(OverlibCommand.CellPad);
				occ.Add(OverlibCommand.Frame);
				occ.Add(OverlibCommand.Exclusive);
				occ.Add(OverlibCommand.ExclusiveStatus);
				occ.Add(OverlibCommand.ExclusiveOverride);
				occ.Add(OverlibCommand.FollowScroll);
				occ.Add(OverlibCommand.FollowScrollRefresh);
				occ.Add(OverlibCommand.CenterPopup);
				occ.Add(OverlibCommand.CenterOffset);
				occ.Add(OverlibCommand.CSSStyle);
				occ.Add(OverlibCommand.PadUnit);
				occ.Add(OverlibCommand.HeightUnit);
				occ.Add(OverlibCommand.WidthUnit);
				occ.Add(OverlibCommand.TextDecoration);
				occ.Add(OverlibCommand.TextStyle);
				occ.Add(OverlibCommand.TextWeight);
				occ.Add(OverlibCommand.CaptionSizeUnit);
				occ.Add(OverlibCommand.CaptionDecoration);
				occ.Add(OverlibCommand.CaptionStyle);
				occ.Add(OverlibCommand.CaptionWeight);
				occ.Add(OverlibCommand.CloseSizeUnit);
				occ.Add(OverlibCommand.CloseDecoration);
				occ.Add(OverlibCommand.CloseStyle);
				occ.Add(OverlibCommand.CloseWeight);
				occ.Add(OverlibCommand.SetOn);
				occ.Add(OverlibCommand.SetOff);
				
				occ.Add(OverlibCommand.Anchor);
				occ.Add(OverlibCommand.AnchorAlign);
				occ.Add(OverlibCommand.AnchorX);
				occ.Add(OverlibCommand.AnchorY);
				occ.Add(OverlibCommand.NoAnchorWarn);
				
				occ.Add(OverlibCommand.Draggable);
				occ.Add(OverlibCommand.AltCut);
				occ.Add(OverlibCommand.DragImage);
				occ.Add(OverlibCommand.UseOverTwo);
				occ.Add(OverlibCommand.PUid);
				occ.Add(OverlibCommand.IdAlert);
				
				occ.Add(OverlibCommand.CaptionAlign);
				occ.Add(OverlibCommand.TextAlign);
				
				occ.Add(OverlibCommand.Shadow);
				occ.Add(OverlibCommand.ShadowColor);

				occ.Add(OverlibCommand.ShadowImage);

				occ.Add(OverlibCommand.ShadowOpacity);
				occ.Add(OverlibCommand.ShadowX);
				occ.Add(OverlibCommand.ShadowY);
			}
			else
				throw new ArgumentNullException("occ","internal collection is null");
		}
		
		#region Public Methods

		/// <summary>
		/// Returns an Overlibcommandcollection for all available commands
		/// </summary>
		public static OverlibCommandCollection CommandCollection
		{
			get
			{
				// Initialization is keyed on an empty collection, so if the collection is ever
				// emptied the full list is added again on the next read. The lock keeps a second
				// caller from filling it too, or reading it half filled.
				lock(occ)
					if(occ.Count==0)
						Initialize();

				return occ;
			}
		}
		
		/// <summary>
		/// Any level other than Core, PlugIn or Other yields null, so callers must check the
		/// result.
		/// </summary>
		public static OverlibCommandCollection CommandList(OverlibCommandLevel level)
		{
			if( level == OverlibCommandLevel.Core )
				return CoreCommandList();
			else if ( level == OverlibCommandLevel.PlugIn )
				return PluginCommandList();
			else if ( level == OverlibCommandLevel.Other)
				return OtherCommandList();
			else return null;
		}

		#region Command Levels

		private static OverlibCommandCollection CoreCommandList()
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();

			foreach (OverlibCommand oc in OverlibCommands.CommandCollection)
				if(oc.IsCoreCommand == true)
					occ.Add(oc);
			

			return occ;
		}

		private static OverlibCommandCollection PluginCommandList()
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();
			
			// UseOverTwo is excluded from every filtered view here and in ToHashtable, so it can
			// never be produced by parsing a command string.
			foreach (OverlibCommand oc in OverlibCommands.CommandCollection)
				if(	oc.IsCoreCommand == false && 
					!oc.Equals(OverlibCommand.UseOverTwo))
					occ.Add(oc);

			return occ;
		}

		private static OverlibCommandCollection OtherCommandList()
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();
			
			foreach (OverlibCommand oc in CommandCollection)
				if(oc.CommandLevel == OverlibCommandLevel.Other && !oc.Equals(OverlibCommand.UseOverTwo))
					occ.Add(oc);
			
			return occ;
		}
		#endregion
		#region CommandTable
		/// <summary>
		/// Creates a hashtable of commands with their names as the hashtable keys
		/// </summary>
		public static Hashtable CommandTable(string level)
		{
			return ToHashtable(level);
		}
		#endregion

		#region CommandNames
		/// <summary>
		/// Returns an ArrayList of command names
		/// </summary>
		/// <returns></returns>
		public static ArrayList CommandNames(OverlibCommandLevel level)
		{
			ArrayList names = new ArrayList();
			foreach(OverlibCommand oc in OverlibCommands.CommandCollection)
			{
				// Core returns only core commands; any level other than Core or Other returns the
				// non-core commands; Other returns an empty list.
				if( level == OverlibCommandLevel.Core && oc.IsCoreCommand)
					names.Add(oc.CommandName);
				else if(oc.IsCoreCommand == false && level != OverlibCommandLevel.Other && level != OverlibCommandLevel.Core)
					names.Add(oc.CommandName);
			}

			return names;
		}
		#endregion

		#region Duplicates 

		/// <summary>
		/// Determines if the value is already in the collection
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool IsDuplicate(OverlibCommand value)
		{
			// This reads the shared static collection, not a per-instance one.
			return occ.Contains(value);
		}
		#endregion

		#endregion

		#region Private Methods
		#region Hashtable
		/// <summary>
		/// Returns a hashtable of the collections of commands
		/// </summary>
		/// <param name="level">The type of commands to create the collection from; core's, all, plugin, etc.</param>
		/// <returns></returns>
		private static Hashtable ToHashtable(string level)
		{
			Hashtable ht = new Hashtable();

			try
			{
				foreach(OverlibCommand oc in CommandCollection)
				{
                    // The level match ignores case, and any unrecognised level falls through to
                    // "all" minus UseOverTwo. A null level throws inside the try and ends with a
                    // partial table.
                    switch (level.ToLower())
                    {
                        case "core":	// get only the core commands
                            if( oc.IsCoreCommand )
                                ht.Add(oc.CommandName.ToLower(), oc);
                            break;
                        case "plugin": // get only the plugin commands
                            if(oc.IsCoreCommand == false && !(oc.Equals(OverlibCommand.UseOverTwo)))
                                ht.Add(oc.CommandName.ToLower(), oc);
                            break;
                        case "other":
                            if (oc.CommandLevel == OverlibCommandLevel.Other && !(oc.Equals(OverlibCommand.UseOverTwo)))
                                ht.Add(oc.CommandName.ToLower(), oc);
                            break;
                        default: // default to all the commands
                            if (oc.Equals(OverlibCommand.UseOverTwo) == false)
                                ht.Add(oc.CommandName.ToLower(), oc);
                            break;
                    }
				}
			}
			catch(Exception ex)
			{
				// A failure shows a desktop message box and returns whatever was added so far
				// instead of rethrowing.
				MessageBox.Show(ex.Message + '\n' + ex.StackTrace);
			}
			
			return ht;
		}	
		#endregion
		#region ParseCommandString
		/// <summary>
		/// Breaks apart a command string into its components
		/// </summary>
		/// <param name="cmdList"></param>
		/// <returns></returns>
		public static OverlibCommand[] ParseCommandString(string cmdList)
		{
			// Null or blank input gives a one-element array holding Empty rather than an empty
			// array.
			if( cmdList==null || cmdList.Trim().Length == 0)
				return (new OverlibCommand[] {OverlibCommand.Empty});

			//Let me get the commands from the string
			string[] cmds = cmdList.Split(',');

			// Split always returns at least one element, so this never fires; a string with no
			// comma becomes a single token.
			if(cmds.Length == 0)
				throw new ArgumentException("Cannot process a string that is not delimited by a comma (\",\")","cmdList");

			// put all the available commands into a hashtable for easy command retrieval
			Hashtable commands = ToHashtable("all");

			// destination collection
			OverlibCommandCollection parsed = new OverlibCommandCollection();

			for( int i = 0 ; i < cmds.Length ;)
			{
				// Matching ignores case and surrounding spaces; tokens that are not command names
				// are skipped one at a time.
				string current = cmds[i].ToLower().Trim();
				if(commands.ContainsKey(current))
				{
					// A copy of the shared instance from the static collection, so assigning
					// CommandValues below changes no other holder of that command.
					OverlibCommand ocs = new OverlibCommand((OverlibCommand) commands[current]);

					if(ocs.CommandType != OverlibCommandType.Flag)
					{
						ArrayList values = new ArrayList();
						
						int j  = i + 1;
						if(ocs.CommandType == OverlibCommandType.Other)
						{	
							// SETON and SETOFF take as values the run of flag commands that follow
							// them, for example "SETON,STICKY,LEFT,WIDTH,200" gives SETON the
							// values STICKY and LEFT.
							if( ocs.CommandName.ToLower() == "seton" || ocs.CommandName.ToLower() == "setoff")
							{
								// A trailing SETON or SETOFF takes no values.
								string check = j < cmds.Length ? cmds[j].ToLower().Trim() : "";
								while(commands.Contains(check))
								{
									
									if(((OverlibCommand)commands[check]).CommandType == OverlibCommandType.Flag)
									{
										values.Add(cmds[j++]);
										
										if(j < cmds.Length) check = cmds[j].ToLower().Trim();
										else
											break; 
									}
									else
										break;
								}
							}
						}
						else
						{
							// Other non-flag commands take every following token up to the next
							// known command name, for example "WIDTH,200,STICKY" gives WIDTH the
							// value 200. A trailing value command takes no values.
							string check = j < cmds.Length ? cmds[j].ToLower().Trim() : "";
							while(j < cmds.Length && !commands.Contains(check))
							{
								values.Add(cmds[j++]);
								if( j < cmds.Length)
									check = cmds[j].ToLower().Trim();
								else
									break;
							}
						}
					
						ocs.CommandValues = values.ToArray();
					
						// Skips past the command and the values it consumed so they are not parsed
						// as commands.
						i = i + values.Count + 1;
					}
						
					else i++;
					
					parsed.Add(ocs);
				}
				else
					i++;
			}

			return parsed.ToArray();
		}
		#endregion
		/// <summary>
		/// The loop runs over a snapshot array, so the items inserted into the live collection are
		/// not checked themselves.
		/// </summary>
		public static void CheckForDependencies(OverlibCommandCollection collection)
		{
			OverlibCommand[] occ = collection.ToArray();

			foreach(OverlibCommand oc in occ)
			{
				bool check = false;
				// FOLLOWSCROLL without STICKY, RELX or RELY gets STICKY inserted just before it.
				if(oc.IsSpecialCase && (oc.CommandName.ToLower() == "followscroll" && !collection.Contains(OverlibCommand.Sticky)))
					if(!collection.Contains(OverlibCommand.RelX) && !collection.Contains(OverlibCommand.RelY))
						collection.Insert(collection.IndexOf(oc), OverlibCommand.Sticky);

				OverlibCommand parent = oc.ParentCommand;
				if(parent != OverlibCommand.Empty)
					check = collection.Contains(parent);

				// A command with no parent gets nothing inserted ahead of it.
				if(!check && parent != OverlibCommand.Empty)
				{
					int pos = collection.IndexOf(oc);
					collection.Insert(pos, parent);
				}
			}
		}

		#endregion
	}
	#endregion
}
