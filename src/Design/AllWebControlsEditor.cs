/*
 * Lets the property grid fill a control-link property by picking, from a drop-down, the ID of a
 * WebControl on the page being designed. EditValue takes the container from the context, or else
 * from the designer host, gets the drop-down service from the provider, lists the IDs in a
 * ListBox, and returns the picked ID.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// Drop-down list of the IDs of the WebControls on the page being designed.
	/// </summary>
	public class AllWebControlsEditor : UITypeEditor
	{
		public AllWebControlsEditor(){}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IContainer container = (context == null) ? null : context.Container;
			if(container == null && provider != null)
			{
				IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
				if(host != null)
					container = host.Container;
			}
			IWindowsFormsEditorService service = (provider == null) ? null :
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// With no container or no drop-down service there is nothing to list or show, so the
			// value stays as it was.
			if(container == null || service == null)
				return value;

			ListBox list = new ListBox();
			foreach(IComponent component in container.Components)
			{
				System.Web.UI.WebControls.WebControl wc = component as System.Web.UI.WebControls.WebControl;
				// Components that are not WebControls, or that have no ID, are not offered.
				if(wc != null && wc.ID != null)
					list.Items.Add(wc.ID);
			}
			// A pick closes the drop-down.
			list.Click += delegate { service.CloseDropDown(); };
			service.DropDownControl(list);

			// DropDownControl returns once the drop-down closes; if nothing was picked, the old
			// value is kept.
			if(list.SelectedItem == null)
				return value;
			return list.SelectedItem.ToString();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
