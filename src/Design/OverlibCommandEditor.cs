/*
 * Opens the command dialog from the property grid with the current command string. The rebuilt
 * string comes back only when the dialog returns OK; Cancel or any other result returns the
 * incoming value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// Opens the command dialog modally from the property grid.
	/// </summary>
	public class OverlibCommandEditor : UITypeEditor
	{
		public OverlibCommandEditor(){}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using(OverlibCommandEditorDialog dialog = new OverlibCommandEditorDialog())
			{
				dialog.CommandString = (string)value;
				if(dialog.ShowDialog() == DialogResult.OK)
					return dialog.CommandString;
				else
					return value;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
