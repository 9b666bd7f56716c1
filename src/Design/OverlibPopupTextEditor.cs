/*
 * Edits popup text from a property grid in a modal dialog: EditValue fills an
 * OverlibPopupTextEditorDialog with the current string and returns the dialog's text on OK, or the
 * value unchanged otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;

namespace OverLibWrapper.Design
{
	public class OverlibPopupTextEditor : UITypeEditor
	{
		public OverlibPopupTextEditor(){}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using(OverlibPopupTextEditorDialog dialog = new OverlibPopupTextEditorDialog())
			{
				dialog.PopupText = (string)value;
				if(dialog.ShowDialog() == DialogResult.OK)
				{
					return dialog.PopupText;
				}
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
