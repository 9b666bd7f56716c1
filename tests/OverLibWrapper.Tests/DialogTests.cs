/*
 * Drives the command dialog, the popup text editor, the command editor and the control-link picker
 * by finding their controls by name. Before a call that shows a modal form, OnNextForm arms a
 * one-shot handler that acts on the newest open form. Open shows the command dialog modelessly, so
 * a test can work on it directly. After each change, AssertInStep checks the dialog's lists
 * against its command collection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using OverLibWrapper.Design;
using Xunit;

namespace OverLibWrapper.Tests
{
	/// <summary>
	/// Drives the dialogs through their own controls under Xvfb. A modal window is handled by a
	/// timer that ticks inside its message loop, so no test waits on one.
	/// </summary>
	public class DialogTests
	{
		/// <summary>
		/// Searches nested controls too and takes the first match; a name that is not found throws
		/// IndexOutOfRangeException.
		/// </summary>
		static T Get<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		static void OnNextForm(Action<Form> act)
		{
			// This is the Windows Forms timer, whose Tick is raised through the message loop on
			// the UI thread, so it also fires while a modal form runs its own loop.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// Disposing on the first tick makes the callback run only once.
				timer.Dispose();
				// The newest open form is taken to be the modal form that was just shown.
				Form form = Application.OpenForms[Application.OpenForms.Count - 1];
				try
				{
					act(form);
				}
				catch
				{
					// If the callback throws, closing the form ends the modal loop, so the test's
					// call returns and its assertion fails instead of waiting forever.
					form.Close();
				}
			};
			timer.Start();
		}

		static OverlibCommandEditorDialog Open(string commands)
		{
			OverlibCommandEditorDialog dialog = new OverlibCommandEditorDialog();
			dialog.CommandString = commands;
			// Show returns at once, unlike ShowDialog, so no timer is needed for this dialog.
			dialog.Show();
			return dialog;
		}

		static void Add(Form dialog, string name, string input)
		{
			// A null input leaves the text box as it is, for flags or when a colour comes from the
			// combo.
			Get<ListBox>(dialog, "availableCommandListBox").SelectedItem = name;
			if(input != null)
				Get<TextBox>(dialog, "inputTextBox").Text = input;
			Get<Button>(dialog, "addButton").PerformClick();
		}

		static void Select(Form dialog, string name)
		{
			Get<ListBox>(dialog, "currentCommandListBox").SelectedItem = name;
		}

		/// <summary>
		/// Removes a child whose parent is in use, answering OK to the warning.
		/// </summary>
		static void RemoveFamily(Form dialog, string name)
		{
			Select(dialog, name);
			// Removing such a child brings up a confirmation box, so the handler is armed before
			// the click.
			OnNextForm(delegate(Form box)
			{
				foreach(Control button in box.Controls)
					if(button.Text == "OK")
						((Button)button).PerformClick();
			});
			Get<Button>(dialog, "removeButton").PerformClick();
		}

		static int Count(ListBox list, string name)
		{
			int count = 0;
			foreach(string item in list.Items)
				if(item == name)
					count++;
			return count;
		}

		/// <summary>
		/// Current Commands shows the commands of the string in order, and no name is in both lists.
		/// </summary>
		static void AssertInStep(OverlibCommandEditorDialog dialog)
		{
			ListBox current = Get<ListBox>(dialog, "currentCommandListBox");
			ArrayList names = new ArrayList();
			foreach(OverlibCommand oc in dialog.CurrentCommandCollection)
				names.Add(oc.CommandName);
			// Compares the command names, in order, with the items in Current Commands.
			Assert.Equal(names, new ArrayList(current.Items));
			foreach(string name in current.Items)
				Assert.Equal(0, Count(Get<ListBox>(dialog, "availableCommandListBox"), name));
		}

		[Fact]
		public void CommandEditorReturnsTheBuiltString()
		{
			OnNextForm(delegate(Form form)
			{
				Add(form, "WIDTH", "250");
				Get<Button>(form, "okButton").PerformClick();
			});
			// The editor opens on "STICKY", the handler adds WIDTH 250 and clicks OK, and the new
			// string comes back. With Cancel, the original string comes back even though LEFT was
			// added.
			Assert.Equal("STICKY,WIDTH,250", new OverlibCommandEditor().EditValue(null, null, "STICKY"));

			OnNextForm(delegate(Form form)
			{
				Add(form, "LEFT", null);
				Get<Button>(form, "cancelButton").PerformClick();
			});
			Assert.Equal("STICKY", new OverlibCommandEditor().EditValue(null, null, "STICKY"));
		}

		[Fact]
		public void GroupsOfferUnusedCommandsAndDoubleClickAddsAFlag()
		{
			using(OverlibCommandEditorDialog dialog = Open("STICKY"))
			{
				ListBox available = Get<ListBox>(dialog, "availableCommandListBox");
				Assert.True(available.Items.Contains("LEFT") && !available.Items.Contains("STICKY"));
				// Not every command is offered: INARRAY does not appear in the list.
				Assert.False(available.Items.Contains("INARRAY"));

				// Checking the plug-in radio button refills Available Commands with plug-in
				// commands.
				Get<RadioButton>(dialog, "pluginRadioButton").Checked = true;
				Assert.True(available.Items.Contains("SHADOW") && !available.Items.Contains("LEFT"));
				available.SelectedItem = "SHADOW";
				// OnDoubleClick is protected, so reflection raises DoubleClick as a user would;
				// the double-clicked flag is added without input.
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(available, new object[]{EventArgs.Empty});
				Assert.Equal("STICKY,SHADOW", dialog.CommandString);
				AssertInStep(dialog);
			}
		}

		[Fact]
		public void SelectUpdateAndRemoveAValue()
		{
			using(OverlibCommandEditorDialog dialog = Open("WIDTH,200,LEFT"))
			{
				Select(dialog, "WIDTH");
				TextBox input = Get<TextBox>(dialog, "inputTextBox");
				// Selecting a current command loads its value into the input box, and Update
				// writes the edited value back in place.
				Assert.Equal("200", input.Text);
				input.Text = "300";
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("WIDTH,300,LEFT", dialog.CommandString);

				// A flag keeps no value.
				Select(dialog, "LEFT");
				// Update on a flag leaves the string unchanged.
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("WIDTH,300,LEFT", dialog.CommandString);

				Select(dialog, "WIDTH");
				Get<Button>(dialog, "removeButton").PerformClick();
				Assert.Equal("LEFT", dialog.CommandString);
				// A removed command goes back into Available Commands exactly once.
				Assert.Equal(1, Count(Get<ListBox>(dialog, "availableCommandListBox"), "WIDTH"));
				AssertInStep(dialog);
			}
		}

		[Fact]
		public void EmptyInputIsReported()
		{
			using(OverlibCommandEditorDialog dialog = Open(""))
			{
				// Empty input for a value command shows the error label and adds nothing.
				Add(dialog, "WIDTH", "");
				Label error = Get<Label>(dialog, "errorLabel");
				Assert.True(error.Visible);
				Assert.Equal("You must provide a valid parameter input", error.Text);

				// Nor is a colour command added without a colour.
				Add(dialog, "FGCOLOR", null);
				Assert.Equal("You must provide a valid color input", error.Text);
				Assert.Equal("", dialog.CommandString);
				AssertInStep(dialog);
			}
		}

		[Fact]
		public void ColourComesFromTheCombo()
		{
			using(OverlibCommandEditorDialog dialog = Open(""))
			{
				// Choosing a colour command enables the combo, and Add takes the chosen named
				// colour as hex.
				ColorComboBox colors = Get<ColorComboBox>(dialog, "ColorComboBox");
				Get<ListBox>(dialog, "availableCommandListBox").SelectedItem = "FGCOLOR";
				Assert.True(colors.Enabled);
				colors.SelectedIndex = colors.IndexOfColor("Red");
				Get<Button>(dialog, "addButton").PerformClick();
				Assert.Equal("FGCOLOR,'#FF0000'", dialog.CommandString);

				Select(dialog, "FGCOLOR");
				// Selecting the command again maps '#FF0000' back to the name Red in the combo.
				Assert.Equal("Red", colors.SelectedItem);
				colors.SelectedIndex = colors.IndexOfColor("Blue");
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("FGCOLOR,'#0000FF'", dialog.CommandString);

				// A text command selected next takes the typed text.
				Add(dialog, "CAPTION", "x");
				Select(dialog, "FGCOLOR");
				Select(dialog, "CAPTION");
				// Selecting a text command disables the combo, so Update takes its value from the
				// text box.
				Assert.False(colors.Enabled);
				Get<TextBox>(dialog, "inputTextBox").Text = "y";
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("FGCOLOR,'#0000FF',CAPTION,'y'", dialog.CommandString);
			}
		}

		[Fact]
		public void ColourWithoutANameComesFromText()
		{
			// #123456 matches no named colour, so the value shows in the text box. Invalid text
			// there is refused and the old value is kept.
			using(OverlibCommandEditorDialog dialog = Open("FGCOLOR,'#123456'"))
			{
				Select(dialog, "FGCOLOR");
				TextBox input = Get<TextBox>(dialog, "inputTextBox");
				Assert.Equal("#123456", input.Text);
				input.Text = "notacolour";
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("You must provide a valid color input", Get<Label>(dialog, "errorLabel").Text);
				Assert.Equal("FGCOLOR,'#123456'", dialog.CommandString);

				input.Text = "#654321";
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("FGCOLOR,'#654321'", dialog.CommandString);
			}
		}

		[Fact]
		public void PluginCommandBringsItsParent()
		{
			using(OverlibCommandEditorDialog dialog = Open("WIDTH,100"))
			{
				Get<RadioButton>(dialog, "pluginRadioButton").Checked = true;
				// Adding SHADOWX also adds its parent SHADOW just before it, after the existing
				// WIDTH.
				Add(dialog, "SHADOWX", "5");
				Assert.Equal("WIDTH,100,SHADOW,SHADOWX,5", dialog.CommandString);
				AssertInStep(dialog);

				Select(dialog, "SHADOWX");
				Get<TextBox>(dialog, "inputTextBox").Text = "7";
				Get<Button>(dialog, "updateButton").PerformClick();
				Assert.Equal("WIDTH,100,SHADOW,SHADOWX,7", dialog.CommandString);

				Add(dialog, "PUID", null);
				// PUID brings in USEOVERTWO just before it, and Current Commands lists it.
				Select(dialog, "USEOVERTWO");
				Assert.Equal("WIDTH,100,SHADOW,SHADOWX,7,USEOVERTWO,PUID", dialog.CommandString);
				AssertInStep(dialog);
			}
		}

		[Fact]
		public void RemovingAChildOfAParentInUseRemovesTheFamily()
		{
			using(OverlibCommandEditorDialog dialog = Open("SHADOW,SHADOWX,5,SHADOWY,6,WIDTH,100"))
			{
				Get<RadioButton>(dialog, "pluginRadioButton").Checked = true;
				// After OK on the warning, removing SHADOWX while SHADOW is in use also removes
				// SHADOW and SHADOWY, and each returns to the plug-in list once.
				RemoveFamily(dialog, "SHADOWX");
				Assert.Equal("WIDTH,100", dialog.CommandString);
				AssertInStep(dialog);
				ListBox available = Get<ListBox>(dialog, "availableCommandListBox");
				foreach(string name in new string[]{"SHADOW", "SHADOWX", "SHADOWY"})
					Assert.Equal(1, Count(available, name));
			}
			// The family is removed the same way with the core group showing and another command
			// in front of it.
			using(OverlibCommandEditorDialog dialog = Open("WIDTH,150,SHADOW,SHADOWX,6"))
			{
				RemoveFamily(dialog, "SHADOWX");
				Assert.Equal("WIDTH,150", dialog.CommandString);
				AssertInStep(dialog);
			}
		}

		[Fact]
		public void TextEditorBuildsATableAfterTheText()
		{
			// Starting at true means a callback that never runs cannot pass the final check.
			bool addRow = true;
			OnNextForm(delegate(Form form)
			{
				// With no table in the text, Add Row starts disabled. Add Table appends an empty
				// table, Add Row adds a row to it, and OK returns the result.
				addRow = Get<Button>(form, "addRowButton").Enabled;
				Get<Button>(form, "addTableButton").PerformClick();
				Get<Button>(form, "addRowButton").PerformClick();
				Get<Button>(form, "okButton").PerformClick();
			});
			Assert.Equal("Intro<table><tr></tr></table>", new OverlibPopupTextEditor().EditValue(null, null, "Intro"));
			Assert.False(addRow);
		}

		[Fact]
		public void TextEditorParsesATableAndCancelKeepsTheText()
		{
			bool addTable = true;
			OnNextForm(delegate(Form form)
			{
				// Text that already holds a table disables Add Table. The parsed table is written
				// back with its attribute quoted and the new row after the existing one.
				addTable = Get<Button>(form, "addTableButton").Enabled;
				Get<Button>(form, "addRowButton").PerformClick();
				Get<Button>(form, "okButton").PerformClick();
			});
			Assert.Equal("Hi<table width=\"100\"><tr><td>A</td></tr><tr></tr></table>",
				new OverlibPopupTextEditor().EditValue(null, null, "Hi<table width=100><tr><td>A</td></tr></table>"));
			Assert.False(addTable);

			// Cancel returns the incoming text.
			OnNextForm(delegate(Form form) { Get<Button>(form, "cancelButton").PerformClick(); });
			Assert.Equal("Hi", new OverlibPopupTextEditor().EditValue(null, null, "Hi"));
		}

		/// <summary>
		/// The property grid's side of the control link picker: the page's components and the drop-down.
		/// </summary>
		class PickerHost : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			/// <summary>
			/// The page's components, which Container hands to the editor through the context.
			/// </summary>
			public Container Page = new Container();
			public string Pick;
			public ArrayList Offered = new ArrayList();

			public IContainer Container { get { return Page; } }
			public object Instance { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() {}
			/// <summary>
			/// Only the drop-down service is provided, so the editor gets its container from the
			/// context rather than from a designer host.
			/// </summary>
			public object GetService(Type type) { return type == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() {}
			public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }

			/// <summary>
			/// Plays the user's part: records the offered IDs, then selects Pick (nothing when Pick
			/// is null) before returning.
			/// </summary>
			public void DropDownControl(Control control)
			{
				ListBox list = (ListBox)control;
				Offered.AddRange(list.Items);
				list.SelectedItem = Pick;
			}
		}

		[Fact]
		public void ControlLinkPickerOffersThePageControls()
		{
			PickerHost host = new PickerHost();
			System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
			label.ID = "lbl";
			System.Web.UI.WebControls.TextBox box = new System.Web.UI.WebControls.TextBox();
			box.ID = "tb";
			host.Page.Add(label);
			host.Page.Add(box);
			// A plain Component is not a WebControl and so is not offered.
			host.Page.Add(new Component());
			host.Pick = "tb";
			Assert.Equal("tb", new AllWebControlsEditor().EditValue(host, host, "old"));
			Assert.Equal(new ArrayList{"lbl", "tb"}, host.Offered);

			// With nothing picked, the editor returns the old value.
			host.Pick = null;
			Assert.Equal("old", new AllWebControlsEditor().EditValue(host, host, "old"));
		}
	}
}
