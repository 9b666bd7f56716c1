using System;
using System.ComponentModel;
using System.Web.UI.Design;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// OverlibPageControl renders nothing, so the designer shows a placeholder. Placing the control
	/// prepares the web project as OverlibPopupAnchor.OnInit does in design mode.
	/// </summary>
	public class OverlibPageAnchorDesigner : ControlDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			OverlibPopupAnchor.PrepareProject(this);
		}

		public override string GetDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml();
		}
	}
}
