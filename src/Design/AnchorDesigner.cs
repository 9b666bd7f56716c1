using System;
using System.Web.UI.Design;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// Base designer of the anchor controls.
	/// </summary>
	public class AnchorDesigner : ControlDesigner
	{
	}
}
