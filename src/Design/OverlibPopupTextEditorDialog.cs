/*
 * A modal form for editing popup text. Setting PopupText parses the text with an
 * OverlibPopupTextBuilder and shows the result in a rich text box. Reading PopupText back strips
 * line breaks and tabs. Add Table and Add Row change the builder's table and refill the box from
 * the builder, so text typed in the box since then is replaced. OK and Cancel close the form
 * through their DialogResult values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OverLibWrapper.Design
{
	public class OverlibPopupTextEditorDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// One builder per dialog, so the table found when PopupText is set is the one the buttons
		/// add to.
		/// </summary>
		private OverlibPopupTextBuilder optb = new OverlibPopupTextBuilder();
		private System.Windows.Forms.RichTextBox PopupRichTextBox;
		private System.Windows.Forms.Panel objectsPanel;
		private System.Windows.Forms.Button addRowButton;
		private System.Windows.Forms.Button addTableButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OverlibPopupTextEditorDialog()
		{
			//
			// Required for designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.PopupRichTextBox = new System.Windows.Forms.RichTextBox();
			this.objectsPanel = new System.Windows.Forms.Panel();
			this.addRowButton = new System.Windows.Forms.Button();
			this.addTableButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.objectsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// PopupRichTextBox
			// 
			this.PopupRichTextBox.AutoSize = true;
			this.PopupRichTextBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.PopupRichTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PopupRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.PopupRichTextBox.Name = "PopupRichTextBox";
			this.PopupRichTextBox.Size = new System.Drawing.Size(296, 168);
			this.PopupRichTextBox.TabIndex = 0;
			this.PopupRichTextBox.Text = "";
			// 
			// objectsPanel
			// 
			this.objectsPanel.Controls.Add(this.addRowButton);
			this.objectsPanel.Controls.Add(this.addTableButton);
			this.objectsPanel.Location = new System.Drawing.Point(8, 176);
			this.objectsPanel.Name = "objectsPanel";
			this.objectsPanel.Size = new System.Drawing.Size(280, 40);
			this.objectsPanel.TabIndex = 1;
			// 
			// addRowButton
			// 
			this.addRowButton.Location = new System.Drawing.Point(152, 8);
			this.addRowButton.Name = "addRowButton";
			this.addRowButton.TabIndex = 1;
			this.addRowButton.Text = "Add Row";
			this.addRowButton.Click += new System.EventHandler(this.addRowButton_Click);
			// 
			// addTableButton
			// 
			this.addTableButton.Location = new System.Drawing.Point(40, 8);
			this.addTableButton.Name = "addTableButton";
			this.addTableButton.TabIndex = 0;
			this.addTableButton.Text = "Add Table";
			this.addTableButton.Click += new System.EventHandler(this.addTableButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(56, 232);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(160, 232);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// OverlibPopupTextEditorDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(296, 270);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.objectsPanel);
			this.Controls.Add(this.PopupRichTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OverlibPopupTextEditorDialog";
			this.Text = "OverlibPopup Text Editor";
			this.objectsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public string PopupText
		{
			get
			{
				// Flattens the text to one line; quotes are kept, since both controls escape the
				// text for the page's script.
				return FormatText(PopupRichTextBox.Text);
			}
			set
			{
				// Once parsing has found a table, Add Table is disabled because the builder keeps
				// only one table. Add Row needs a table.
				this.PopupRichTextBox.Text = optb.ParseText(value);
				if(optb.HasHTML)
					this.addTableButton.Enabled = false;
				this.addRowButton.Enabled = optb.HasHTML;
			}
		}
		
		#endregion

		#region Private Methods
		/// <summary>
		/// "a\r\n\tb" becomes "ab"; spaces are kept.
		/// </summary>
		private string FormatText(string text)
		{
			text = text.Replace("\n", "");
			text = text.Replace("\t", "");
			text = text.Replace("\r", "");
			return text;
		}
		#endregion

		#region Event Handlers
		private void addTableButton_Click(object sender, System.EventArgs e)
		{
			optb.AddTable();
			PopupRichTextBox.Text = "";
			// The box shows the leading text, a newline and the rendered table.
			PopupRichTextBox.Text = optb.PopupText();
			this.addTableButton.Enabled = false;
			this.addRowButton.Enabled = true;
		}

		private void addRowButton_Click(object sender, System.EventArgs e)
		{
			// Enabled only once Add Table or the parsed text has given a table.
			optb.AddTableRow();
			PopupRichTextBox.Text = "";
			PopupRichTextBox.Text = optb.PopupText();
		}
		#endregion
	}
}
