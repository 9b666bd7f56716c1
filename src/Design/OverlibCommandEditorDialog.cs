/*
 * Builds an overlib command string: the user moves commands between an available list and a
 * current list and enters arguments for each one. The current-command list box, the
 * currentCommands collection and the read-only command text box are kept in step. Every add,
 * remove or update edits the collection and the list together, then rewrites the text box from
 * currentCommands.ToString(). The available list shows either the core or the plugin group, chosen
 * by the radio buttons, minus commands that are already current. Setting CommandString loads an
 * existing string, and CommandString and CurrentCommandCollection expose the edited result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Xml.Xsl;
using OverLibWrapper.Design.HexColor;
using OverLibWrapper.Collections;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// Selection in either list box decides which input control is enabled. Index positions in
	/// currentCommandListBox are used directly as indexes into currentCommands, so both must hold
	/// the same commands in the same order.
	/// </summary>
	public class OverlibCommandEditorDialog : System.Windows.Forms.Form
	{
		#region Private Instance Fields
		private System.Windows.Forms.TextBox			commandTextBox;
		private System.Windows.Forms.Button				okButton;
		private System.Windows.Forms.Button				cancelButton;
		private System.Windows.Forms.Label				textBoxLabel;
		private System.Windows.Forms.Button				updateButton;
		private System.Windows.Forms.Label				errorLabel;
		private System.Windows.Forms.TextBox			inputTextBox;
		private System.Windows.Forms.Button				removeButton;
		private System.Windows.Forms.Button				addButton;
		private System.Windows.Forms.Label				currentCommandlabel;
		private System.Windows.Forms.ListBox			currentCommandListBox;
		private System.Windows.Forms.Label				availableCommandsLabel;
		private System.Windows.Forms.ListBox			availableCommandListBox;
		private System.Windows.Forms.RadioButton		coreRadioButton;
		private System.Windows.Forms.RadioButton		pluginRadioButton;
		private System.Windows.Forms.GroupBox			commandGroupBox;
		private ArrayList								availableCommands = new ArrayList(OverlibCommands.CommandCollection);
		private ColorComboBox							ColorComboBox;
		private OverlibCommandCollection				coreCommands = OverlibCommands.CommandList(OverlibCommandLevel.Core);
		private OverlibCommandCollection				pluginCommands = OverlibCommands.CommandList(OverlibCommandLevel.PlugIn);
		/// <summary>
		/// Every lookup in this class passes a lower-cased command name, so entries are found by
		/// that form.
		/// </summary>
		private Hashtable								cmdTable = OverlibCommands.CommandTable("all");
		/// <summary>
		/// Commands chosen so far, in display order; it is the source for the generated command
		/// string.
		/// </summary>
		private OverlibCommandCollection				currentCommands = new OverlibCommandCollection();
		private ArrayList								coreList = new ArrayList();
		private ArrayList								pluginList = new ArrayList();
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The core group is listed first, which matches coreRadioButton starting out checked.
		/// </summary>
		public OverlibCommandEditorDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// initialize availbale commands
			//
			InitializeAvailableCommandsList(OverlibCommandLevel.Core);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the controls are released by the base
			// Form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.commandTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.textBoxLabel = new System.Windows.Forms.Label();
            this.updateButton = new System.Windows.Forms.Button();
            this.errorLabel = new System.Windows.Forms.Label();
            this.inputTextBox = new System.Windows.Forms.TextBox();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.currentCommandlabel = new System.Windows.Forms.Label();
            this.currentCommandListBox = new System.Windows.Forms.ListBox();
            this.availableCommandsLabel = new System.Windows.Forms.Label();
            this.availableCommandListBox = new System.Windows.Forms.ListBox();
            this.coreRadioButton = new System.Windows.Forms.RadioButton();
            this.pluginRadioButton = new System.Windows.Forms.RadioButton();
            this.commandGroupBox = new System.Windows.Forms.GroupBox();
            this.ColorComboBox = new OverLibWrapper.Design.ColorComboBox();
            this.commandGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // commandTextBox
            // 
            this.commandTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.commandTextBox.Location = new System.Drawing.Point(8, 384);
            this.commandTextBox.Multiline = true;
            this.commandTextBox.Name = "commandTextBox";
            this.commandTextBox.ReadOnly = true;
            this.commandTextBox.Size = new System.Drawing.Size(520, 72);
            this.commandTextBox.TabIndex = 1;
            this.commandTextBox.Text = "textBox1";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(152, 464);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(264, 464);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // textBoxLabel
            // 
            this.textBoxLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxLabel.Location = new System.Drawing.Point(160, 352);
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.Size = new System.Drawing.Size(200, 23);
            this.textBoxLabel.TabIndex = 4;
            this.textBoxLabel.Text = "Current Command String";
            this.textBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // updateButton
            // 
            this.updateButton.Enabled = false;
            this.updateButton.Location = new System.Drawing.Point(220, 192);
            this.updateButton.Name = "updateButton";
            this.updateButton.TabIndex = 19;
            this.updateButton.Text = "Update";
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // errorLabel
            // 
            this.errorLabel.ForeColor = System.Drawing.Color.Red;
            this.errorLabel.Location = new System.Drawing.Point(104, 304);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(328, 23);
            this.errorLabel.TabIndex = 18;
            this.errorLabel.Text = "label1";
            this.errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorLabel.Visible = false;
            // 
            // inputTextBox
            // 
            this.inputTextBox.Enabled = false;
            this.inputTextBox.Location = new System.Drawing.Point(184, 224);
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.Size = new System.Drawing.Size(160, 20);
            this.inputTextBox.TabIndex = 17;
            this.inputTextBox.Text = "";
            // 
            // removeButton
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Location = new System.Drawing.Point(220, 160);
            this.removeButton.Name = "removeButton";
            this.removeButton.TabIndex = 16;
            this.removeButton.Text = "<<Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addButton
            // 
            this.addButton.Enabled = false;
            this.addButton.Location = new System.Drawing.Point(220, 128);
            this.addButton.Name = "addButton";
            this.addButton.TabIndex = 15;
            this.addButton.Text = "Add>>";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // currentCommandlabel
            // 
            this.currentCommandlabel.Location = new System.Drawing.Point(372, 24);
            this.currentCommandlabel.Name = "currentCommandlabel";
            this.currentCommandlabel.Size = new System.Drawing.Size(128, 23);
            this.currentCommandlabel.TabIndex = 14;
            this.currentCommandlabel.Text = "Current Commands";
            this.currentCommandlabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // currentCommandListBox
            // 
            this.currentCommandListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentCommandListBox.Location = new System.Drawing.Point(356, 48);
            this.currentCommandListBox.Name = "currentCommandListBox";
            this.currentCommandListBox.Size = new System.Drawing.Size(160, 238);
            this.currentCommandListBox.TabIndex = 13;
            this.currentCommandListBox.SelectedIndexChanged += new System.EventHandler(this.currentCommandListBox_SelectedIndexChanged);
            // 
            // availableCommandsLabel
            // 
            this.availableCommandsLabel.Location = new System.Drawing.Point(36, 24);
            this.availableCommandsLabel.Name = "availableCommandsLabel";
            this.availableCommandsLabel.Size = new System.Drawing.Size(128, 23);
            this.availableCommandsLabel.TabIndex = 11;
            this.availableCommandsLabel.Text = "Available Commands";
            this.availableCommandsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // availableCommandListBox
            // 
            this.availableCommandListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.availableCommandListBox.Location = new System.Drawing.Point(20, 48);
            this.availableCommandListBox.Name = "availableCommandListBox";
            this.availableCommandListBox.Size = new System.Drawing.Size(152, 238);
            this.availableCommandListBox.TabIndex = 10;
            this.availableCommandListBox.DoubleClick += new System.EventHandler(this.availableCommandListBox_DoubleClick);
            this.availableCommandListBox.SelectedIndexChanged += new System.EventHandler(this.availableCommandListBox_SelectedIndexChanged);
            // 
            // coreRadioButton
            // 
            this.coreRadioButton.Checked = true;
            this.coreRadioButton.Location = new System.Drawing.Point(8, 16);
            this.coreRadioButton.Name = "coreRadioButton";
            this.coreRadioButton.TabIndex = 20;
            this.coreRadioButton.TabStop = true;
            this.coreRadioButton.Text = "Core";
            this.coreRadioButton.CheckedChanged += new System.EventHandler(this.coreRadioButton_CheckedChanged);
            // 
            // pluginRadioButton
            // 
            this.pluginRadioButton.Location = new System.Drawing.Point(8, 40);
            this.pluginRadioButton.Name = "pluginRadioButton";
            this.pluginRadioButton.TabIndex = 21;
            this.pluginRadioButton.Text = "Plugin";
            this.pluginRadioButton.CheckedChanged += new System.EventHandler(this.pluginRadioButton_CheckedChanged);
            // 
            // commandGroupBox
            // 
            this.commandGroupBox.Controls.Add(this.coreRadioButton);
            this.commandGroupBox.Controls.Add(this.pluginRadioButton);
            this.commandGroupBox.Location = new System.Drawing.Point(192, 32);
            this.commandGroupBox.Name = "commandGroupBox";
            this.commandGroupBox.Size = new System.Drawing.Size(120, 72);
            this.commandGroupBox.TabIndex = 22;
            this.commandGroupBox.TabStop = false;
            this.commandGroupBox.Text = "Command Groups";
            // 
            // ColorComboBox
            // 
            this.ColorComboBox.Enabled = false;
            this.ColorComboBox.Location = new System.Drawing.Point(184, 248);
            this.ColorComboBox.Name = "ColorComboBox";
            this.ColorComboBox.SelectedIndex = -1;
            this.ColorComboBox.Size = new System.Drawing.Size(160, 24);
            this.ColorComboBox.TabIndex = 23;
            // 
            // OverlibCommandEditorDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(536, 502);
            this.Controls.Add(this.ColorComboBox);
            this.Controls.Add(this.commandGroupBox);
            this.Controls.Add(this.updateButton);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.inputTextBox);
            this.Controls.Add(this.commandTextBox);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.currentCommandlabel);
            this.Controls.Add(this.currentCommandListBox);
            this.Controls.Add(this.availableCommandsLabel);
            this.Controls.Add(this.availableCommandListBox);
            this.Controls.Add(this.textBoxLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverlibCommandEditorDialog";
            this.Text = "Overlib Command Editor";
            this.commandGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Public Properties
		public string CommandString
		{
			get{return commandTextBox.Text;}
			// Writing the text also parses it into currentCommands and the list boxes, so
			// assigning a string is how an existing command is loaded for editing.
			set
			{
				commandTextBox.Text = value;
				InitializeCurrentCommands();
			}
		}

		/// <summary>
		/// Returns the live collection that the handlers edit, not a snapshot.
		/// </summary>
		public OverlibCommandCollection CurrentCommandCollection
		{
			get{return currentCommands;}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// A blank or whitespace-only string leaves both lists untouched. Otherwise the parsed
		/// commands are appended to currentCommands, the current list box is rebuilt from the whole
		/// collection, and each name is taken out of the available list.
		/// </summary>
		private void InitializeCurrentCommands()
		{
			//
			//  if the command string is empty
			//  return
			//
			if(commandTextBox.Text.Trim().Length == 0)
				return; 

			currentCommands.AddRange(OverlibCommands.ParseCommandString(commandTextBox.Text));

			currentCommandListBox.Items.Clear();
			for(int i=0;i<currentCommands.Count;i++)
			{
				currentCommandListBox.Items.Add(currentCommands[i].CommandName);
				availableCommandListBox.Items.Remove(currentCommands[i].CommandName);
			}
		}

		//
		// Available commands
		//
		private void InitializeAvailableCommandsList(OverlibCommandLevel level)
		{
			// These two lists are filled only on the first call, because later calls see a
			// non-zero count.
			if(coreList.Count == 0)
				coreList.AddRange(coreCommands);

			if(pluginList.Count == 0)
				pluginList.AddRange(pluginCommands);

			if(availableCommandListBox.Items.Count > 0)
				availableCommandListBox.Items.Clear();

			// Names are compared in lower case, so INARRAY and CAPARRAY are never offered in the
			// core list whatever their casing.
			if(level == OverlibCommandLevel.Core)
			{
				foreach(OverlibCommand oc in coreCommands)
					if(oc.CommandName.ToLower() != "inarray" && oc.CommandName.ToLower() != "caparray")
						availableCommandListBox.Items.Add(oc.CommandName);
			}
			else
			{
				foreach(OverlibCommand oc in pluginCommands)
					availableCommandListBox.Items.Add(oc.CommandName);
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// CheckedChanged fires for both radio buttons on a switch. Each handler acts only when its
		/// own button is the checked one, so the list is rebuilt once per switch.
		/// </summary>
		private void coreRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(coreRadioButton.Checked) 
			{
				//
				// disable anything that might be enabled from
				// a list selection in a command group
				//
				DisableControls();

				//
				//  if we have items in the current commands, update available commands
				//  else initialize the available list
				//
				if(currentCommandListBox.Items.Count > 0)
				{
					// Rebuilding restores the full group, so names already in the current list
					// must then be filtered back out.
					InitializeAvailableCommandsList(OverlibCommandLevel.Core);
					UpdateAvailableCommands();
				}
				else
					InitializeAvailableCommandsList(OverlibCommandLevel.Core);
			}
		}

		private void pluginRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(pluginRadioButton.Checked) 
			{
				//
				// disable anything that might be enabled from
				// a list selection in a command group
				//
				DisableControls();

				//
				//  if we have items in the current commands, update available commands
				//  else initialize the available list
				//
				if(currentCommandListBox.Items.Count > 0)
				{
					InitializeAvailableCommandsList(OverlibCommandLevel.PlugIn);
					UpdateAvailableCommands();
				}
				else
					InitializeAvailableCommandsList(OverlibCommandLevel.PlugIn);
			}
		}


		/// <summary>
		/// Strips one pair of enclosing single quotes: "'#FF0000'" becomes "#FF0000". A string that
		/// is not wrapped on both ends is returned unchanged.
		/// </summary>
		private string RemoveQuotes(string item)
		{
			if(item.StartsWith("'") && item.EndsWith("'"))
			{
				StringBuilder sb = new StringBuilder(item);
				sb.Remove(0,1);
				sb.Remove(sb.Length-1,1);
				return sb.ToString();
			}
			else
				return item;
		}

		/// <summary>
		/// Returns the input area to its idle state: the colour combo goes back to index 0 and the
		/// text box is emptied, so a stale value can't carry over to the next selected command.
		/// </summary>
		private void DisableControls()
		{
			if(ColorComboBox.Enabled)
			{
				ColorComboBox.Enabled = false;
				ColorComboBox.SelectedIndex = 0;
			}
			if(inputTextBox.Enabled)
			{
				inputTextBox.Enabled = false;
				inputTextBox.Text = "";
			}
			if(addButton.Enabled)
				addButton.Enabled = false;
			if(updateButton.Enabled)
				updateButton.Enabled = false;
			if(removeButton.Enabled)
				removeButton.Enabled = false;
		}

		/// <summary>
		/// Removes every available entry whose text exactly equals the name of a current command.
		/// The test is case-sensitive.
		/// </summary>
		private void UpdateAvailableCommands()
		{
			//
			//  we don't want to update the available items collection during
			//  the iteration of the available command list
			//  therefore we use this to iterate against
			//
			ArrayList items = new ArrayList(this.availableCommandListBox.Items);

			//
			// interate against current commands
			//
			foreach(OverlibCommand oc in currentCommands)
				foreach(string item in items)
					if(oc.CommandName.Equals(item))
						this.availableCommandListBox.Items.Remove(oc.CommandName);
		}

		/// <summary>
		/// Puts a removed command back in the available list when the displayed group offers it.
		/// </summary>
		private void MakeAvailable(OverlibCommand oc)
		{
			// The command goes back only if it belongs to the group now shown. A command from the
			// other group reappears when that group is reloaded and filtered.
			if((coreRadioButton.Checked ? coreCommands : pluginCommands).Contains(oc))
				availableCommandListBox.Items.Add(oc.CommandName);
		}

		private void UpdateCurrentCommands(OverlibCommand oc)
		{
			//
			// add command to command collection
			//
			currentCommands.Add(oc);

			UpdateAvailableCommands();
		}

		/// <summary>
		/// Splits argument text on commas after dropping one trailing comma: "10,20," gives
		/// {"10","20"} and "10,," gives {"10",""}. Blank text gives an empty array.
		/// </summary>
		private object[] ParseText(string text)
		{
			//
			//  if the text is empty
			//  return empty array
			//
			if(text.Trim().Length == 0)
				return new object[]{};

			//
			// detect trailing comma
			//
			if(text.EndsWith(","))
				text = text.Remove(text.Length - 1,1);

			//
			// parse parameter text for multiple arguments
			//  separated by a comma
			//
			object[] oArray = text.Split(',');

			//
			//  if splitting yields nothing, we
			//  have erroneous input
			//
			if(oArray.Length == 0)
				throw new ArgumentException("Usage of incorrect delimiter","text");

			//
			// return object array
			//
			return oArray;
		}

		/// <summary>
		/// Adds the selected available command. Flags need no argument. Text, quoted-text and
		/// number commands need non-blank input, and colours need a combo selection. If the
		/// required input is missing, an error is shown and nothing is added.
		/// </summary>
		private void addButton_Click(object sender, System.EventArgs e)
		{
			//
			// if an item is not selected
			//  return
			//
			if(availableCommandListBox.SelectedIndex < 0)
				return;

			string cmdName = availableCommandListBox.SelectedItem.ToString().ToLower();
			OverlibCommand oc = (OverlibCommand)cmdTable[cmdName];

			//
			//  check for flags
			//
			if(oc.CommandType != OverlibCommandType.Flag)
			{
				//
				//  check for empty values
				//
				switch(oc.CommandType)
				{
					case OverlibCommandType.QText:
					case OverlibCommandType.Text:
					case OverlibCommandType.Number:
						if(inputTextBox.Text.Trim().Length != 0)
						{
							if(oc.IsSpecialCase)
							{
								// Special-case commands take several comma-separated arguments;
								// all others keep the whole input as one value.
								oc.CommandValues = ParseText(inputTextBox.Text);
							}
							else
								oc.CommandValues = new object[]{inputTextBox.Text};
							inputTextBox.Text = "";

						}
						else
						{	
							errorLabel.Text = "You must provide a valid parameter input";
							errorLabel.Visible = true;
							return;
						}
						break;
					case OverlibCommandType.Color:
						if(ColorComboBox.SelectedIndex >= 0) 
						{
							// Colour values are stored wrapped in single quotes; RemoveQuotes
							// strips them again when the command is selected for editing.
							oc.CommandValues = new object[]{"'" + ColorComboBox.HexColorString + "'"};
							ColorComboBox.SelectedIndex = 0;
							ColorComboBox.Enabled = false;
						}
						else
						{
							errorLabel.Text = "You must provide a valid color input";
							errorLabel.Visible = true;
							return;
						}
						break;

				}


			}
				
			//
			//  add command to the collection of current commands
			//
			if(this.currentCommands.Add(oc) != int.MinValue)
			{
				availableCommandListBox.Items.Remove(cmdName.ToUpper());
				currentCommandListBox.Items.Add(oc.CommandName);
			}
			else
			{
				errorLabel.Text = "The command " + oc.CommandName + " is already in the collection";
				errorLabel.Visible = true;
			}


			//
			//  check for commands with parent command dependencies
			//
			if(!oc.ParentCommand.Equals(OverlibCommand.Empty) && oc.CommandLevel == OverlibCommandLevel.PlugIn)
			{
				OverlibCommand parent = oc.ParentCommand;
				if(!currentCommands.Contains(parent))
				{
					int index = currentCommands.IndexOf(oc);
					currentCommands.Insert(index,parent);
					currentCommandListBox.Items.Insert(index, parent.CommandName);
					availableCommandListBox.Items.Remove(parent.CommandName);
				}
			}

			//
			//  update command string text
			//
			commandTextBox.Text = currentCommands.ToString();
		}

		/// <summary>
		/// Removes the selected current command and returns it to the available list when its group
		/// is shown.
		/// </summary>
		private void removeButton_Click(object sender, System.EventArgs e)
		{
			//
			//  if item isn't selected return
			//
			if(currentCommandListBox.SelectedIndex < 0)
				return;

			//
			//  if command is not a core command then determine if the command has 
			//  dependency commands
			//
			OverlibCommand removeCommand = currentCommands[currentCommandListBox.SelectedIndex];

			// If a non-core command's parent is also present and the message box returns OK, the
			// parent and every other command sharing that parent are removed first. The selected
			// command is removed afterwards in either case.
			if(!removeCommand.IsCoreCommand)
			{
				if(!removeCommand.ParentCommand.Equals(OverlibCommand.Empty))
				{
					OverlibCommand parent = removeCommand.ParentCommand;

					//
					//  if current command has a parent command
					//  and we're removing the parent command
					//  we should warn user that any dependencies
					//  they may have will also be removed
					//
					if(currentCommands.Contains(parent))
					{
						//
						//	warn user with MessageBox
						//
						if(MessageBox.Show("Dependent Commands will be removed") == DialogResult.OK)
						{
							currentCommandListBox.Items.Remove(parent.CommandName);
							currentCommands.Remove(parent);
							MakeAvailable(parent);

							// The loop runs over a copy because currentCommands is modified inside
							// it.
							OverlibCommandCollection collection = new OverlibCommandCollection();
							collection.AddRange(currentCommands.ToArray());

							foreach(OverlibCommand oc in collection)
							{
								if(oc.ParentCommand.Equals(parent) && !oc.Equals(removeCommand))
								{
									currentCommandListBox.Items.Remove(oc.CommandName);
									currentCommands.Remove(oc);
									MakeAvailable(oc);
								}
							}
						}
					}
				}
				currentCommands.Remove(removeCommand);

				MakeAvailable(removeCommand);
				currentCommandListBox.Items.Remove(removeCommand.CommandName);
			}
			else
			{
				currentCommands.Remove(removeCommand);

				MakeAvailable(removeCommand);
				currentCommandListBox.Items.Remove(removeCommand.CommandName);
			}

			//
			//  update command string text
			//
			commandTextBox.Text = currentCommands.ToString();

		}

		/// <summary>
		/// Rewrites the arguments of the selected current command from whichever input is enabled.
		/// An enabled colour combo is used first. Next comes the text box for a colour that isn't
		/// in the combo, which is checked as a colour. After that, comma parsing is used for
		/// special cases, and otherwise the raw text.
		/// </summary>
		private void updateButton_Click(object sender, System.EventArgs e)
		{
			if(currentCommandListBox.SelectedIndex < 0)
				return;

			OverlibCommand oc = currentCommands[currentCommandListBox.SelectedIndex];

			// A flag takes no arguments.
			if(oc.CommandType == OverlibCommandType.Flag)
				return;
			
			//
			//  update the command arguments
			//
			if(ColorComboBox.Enabled)
				{
					if(ColorComboBox.SelectedIndex >= 0) 
					{
						oc.CommandValues = new object[]{"'" + ColorComboBox.HexColorString + "'"};
					}
				}
			else if(oc.CommandType == OverlibCommandType.Color && inputTextBox.Enabled)
			{
				if(inputTextBox.Text.Trim().Length != 0)
				{

					// An invalid colour shows the error and keeps the old value; the text box is
					// cleared either way.
					if(!CheckIsColor(inputTextBox.Text.Trim()))
					{
						errorLabel.Text = "You must provide a valid color input";
						errorLabel.Visible = true;
					}
					else
						oc.CommandValues = new object[]{inputTextBox.Text};

					inputTextBox.Text = "";
				}
			}
			else if(oc.IsSpecialCase)
			{
				object[] values = null;
				try
				{
					values = ParseText(inputTextBox.Text.Trim());
				}
				catch(Exception ex)
				{
					throw new ArgumentNullException(ex.Message);
				}
				finally
				{
					oc.CommandValues = values;
				}
			}
			else
				oc.CommandValues = new object[]{inputTextBox.Text};

			//
			//  update command string text
			//
			commandTextBox.Text = currentCommands.ToString();
		}

		/// <summary>
		/// Selecting an available command clears the current-list selection and any error, then
		/// enables the input that its type needs: the colour combo for colours, the text box for
		/// other non-flag types, and nothing for flags.
		/// </summary>
		private void availableCommandListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(availableCommandListBox.SelectedIndex != -1) 
			{
				//
				//  deselect an item in the current command list
				//  if one is selected
				//
				if(currentCommandListBox.SelectedIndex != -1)
					currentCommandListBox.SelectedIndex = -1;
			
				//
				//  disable error control
				//
				if(errorLabel.Visible)
					errorLabel.Visible = false;

				addButton.Enabled = true;

				OverlibCommand oc = (OverlibCommand)cmdTable[availableCommandListBox.SelectedItem.ToString().ToLower()];

				if(oc.CommandType == OverlibCommandType.Color)
					ColorComboBox.Enabled = true;
				else if(oc.CommandType != OverlibCommandType.Flag)
					inputTextBox.Enabled = true;
			}
		}

		/// <summary>
		/// Selecting a current command switches to edit mode, with Update and Remove enabled and
		/// Add disabled. It then fills the matching input with the command's present value.
		/// </summary>
		private void currentCommandListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			if(currentCommandListBox.SelectedIndex != -1)
			{
				//
				//	deselect item in available command list box
				//
				if(availableCommandListBox.SelectedIndex != -1)
					availableCommandListBox.SelectedIndex = -1;

				// Only the input that fits the selected command stays enabled.
				DisableControls();
					
				addButton.Enabled = false;
				updateButton.Enabled = true;
				removeButton.Enabled = true;

				OverlibCommand selectedCommand = (OverlibCommand)cmdTable[currentCommandListBox.SelectedItem.ToString().ToLower()];
				// USEOVERTWO, the flag that PUID, IDALERT, CAPALIGN and TEXTALIGN bring in, is in no
				// table and has no input.
				if(selectedCommand == null)
					return;
				// The table entry only identifies the command. Its argument values are read from
				// the matching instance held in currentCommands.
				selectedCommand = currentCommands[currentCommands.IndexOf(selectedCommand)];

				if(selectedCommand.CommandType != OverlibCommandType.Flag)
				{
					if(selectedCommand.CommandType == OverlibCommandType.Color)
					{
						//
						//  get the color based on the text value
						//
						Color color = HexColorUtil.HexToColor(RemoveQuotes(selectedCommand.CommandTextValue));

						//
						//  get the known color
						//
						KnownColor knColor = color.ToKnownColor();

						//
						//  or index in color combox, this returns -1 if
						//  combobox doesn't contain the color
						//
						int index = ColorComboBox.IndexOfColor(knColor.ToString());

						//
						//  if color is not indexable, set the input text box
						//  to fill with the color information
						//
						if(index == -1)
						{
							//
							//  set text box text value
							//
							inputTextBox.Text = RemoveQuotes(selectedCommand.CommandTextValue);

							//
							//  enable inputbox for validating text
							//
							inputTextBox.Enabled = true;
						}
						else
						{
							ColorComboBox.Enabled = true;
							ColorComboBox.SelectedIndex = index;
						}

					}
					else
					{
						string text = "";
						// Only Text commands have quotes stripped for display; other types show
						// TextString as it is.
						if(selectedCommand.CommandType == OverlibCommandType.Text)
							text = RemoveQuotes(selectedCommand.TextString);
						else
							text = selectedCommand.TextString;

						inputTextBox.Enabled = true;
						inputTextBox.Text = text;
					}
				}
			}
		}

		/// <summary>
		/// A double-click adds a command at once only when it is a flag, since flags need no input.
		/// Add is disabled afterwards because the item has left the available list.
		/// </summary>
		private void availableCommandListBox_DoubleClick(object sender, System.EventArgs e)
		{
			if(availableCommandListBox.SelectedIndex < 0)
				return;

			OverlibCommand oc = (OverlibCommand)cmdTable[availableCommandListBox.SelectedItem.ToString().ToLower()];
			if(oc.CommandType == OverlibCommandType.Flag)
			{
				this.addButton_Click(sender,e);
				addButton.Enabled = false;
			}
		}

		/// <summary>
		/// Validation is delegated to HexColorUtil.IsColor; update uses it for colours that are
		/// typed in.
		/// </summary>
		private bool CheckIsColor(string color)
		{
			return HexColorUtil.IsColor(color);
		}
		#endregion
	}
}
