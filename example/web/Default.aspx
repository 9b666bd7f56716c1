<%@ Page Language="C#" %>
<%@ Register TagPrefix="ol" Namespace="OverLibWrapper" Assembly="OverLibWrapper" %>
<html>
<head><title>OverLibWrapper example</title></head>
<body>
<form id="form1" runat="server">
	<ol:OverlibPageControl id="pageControl" runat="server" PageDefaults="WIDTH,250,BGCOLOR,'#333399'">
		<OverlibPopup Text="Popup on the label" Commands="SHADOW,CAPTION,'Label caption'" ControlLink="helloLabel" EventType="OnMouseOver" />
		<OverlibPopup Text="Popup on the text box" Commands="FGCOLOR,'#FFFF99'" ControlLink="nameBox" EventType="OnClick" />
	</ol:OverlibPageControl>
	<p><asp:Label id="helloLabel" runat="server" Text="Hover over this label" /></p>
	<p><asp:TextBox id="nameBox" runat="server" /></p>
	<p><ol:OverlibPopupAnchor id="helpAnchor" runat="server" Title="Anchor with a popup" PopupText="Popup from the anchor" OverlibCommands="CAPTION,'Anchor',WIDTH,150" /></p>
</form>
</body>
</html>
