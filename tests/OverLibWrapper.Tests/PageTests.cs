/*
 * Renders real .aspx pages through the ASP.NET runtime and checks the HTML that the overlib
 * controls write. Site builds a temp folder with both assemblies in bin and a web.config that may
 * hold overLIBLocation, then starts an application host in a separate domain. PageHost is
 * marshalled by reference into that domain, runs one request and returns the response text. Render
 * writes a new, uniquely named page for each call, and most tests share one site whose scripts
 * live under /ol.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using OverLibWrapper;
using Xunit;

namespace OverLibWrapper.Tests
{
	/// <summary>
	/// Runs inside the ASP.NET application domain of a site folder that the test writes.
	/// </summary>
	public class PageHost : MarshalByRefObject
	{
		public string Process(string page)
		{
			StringWriter writer = new StringWriter();
			// The page path is relative to the application root, the query string is empty, and
			// the response goes into the writer.
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", writer));
			return writer.ToString();
		}
	}

	public class Site
	{
		/// <summary>
		/// A new folder for each Site keeps sites apart.
		/// </summary>
		string dir = Path.Combine(Path.GetTempPath(), "olsite-" + Guid.NewGuid().ToString("N"));
		PageHost host;

		public Site(string location)
		{
			Directory.CreateDirectory(Path.Combine(dir, "bin"));
			// The hosted domain loads assemblies from bin, so both the host type's assembly and
			// the control library are copied there.
			foreach(string dll in new string[]{typeof(PageHost).Assembly.Location, typeof(OverlibPopup).Assembly.Location})
				File.Copy(dll, Path.Combine(dir, "bin", Path.GetFileName(dll)));
			// A null location leaves the key out; any other value, blank text included, is written
			// as given.
			File.WriteAllText(Path.Combine(dir, "web.config"), "<?xml version=\"1.0\"?><configuration><appSettings>" +
				(location == null ? "" : "<add key=\"overLIBLocation\" value=\"" + location + "\" />") +
				"</appSettings><system.web><compilation debug=\"true\" /></system.web></configuration>");
			// Returns a proxy to a PageHost living in the new application domain.
			host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", dir);
		}

		/// <summary>
		/// Writes a page with the given form content and returns its HTML.
		/// </summary>
		public string Render(string form)
		{
			// A new file name on every call means each render compiles its own page.
			string name = "P" + Guid.NewGuid().ToString("N") + ".aspx";
			File.WriteAllText(Path.Combine(dir, name), "<%@ Page Language=\"C#\" %>\n" +
				"<%@ Register TagPrefix=\"ol\" Namespace=\"OverLibWrapper\" Assembly=\"OverLibWrapper\" %>\n" +
				"<html><body><form id=\"f\" runat=\"server\">" + form + "</form></body></html>");
			return host.Process(name);
		}
	}

	public class PageTests
	{
		/// <summary>
		/// Shared by all tests except the blank-location one.
		/// </summary>
		static Site site = new Site("/ol");

		static string Render(Site on, string form)
		{
			// Entities are decoded so that expected strings can hold quotes and apostrophes as
			// typed.
			return HttpUtility.HtmlDecode(on.Render(form));
		}

		static void InOrder(string html, params string[] parts)
		{
			int at = 0;
			foreach(string part in parts)
			{
				// Each search starts where the previous part was found, so the parts must appear
				// in the given order.
				at = html.IndexOf(part, at);
				Assert.True(at >= 0, part + " missing or out of order in " + html);
			}
		}

		[Fact]
		public void PageControlLinksPopupsAndWritesScripts()
		{
			string html = Render(site,
				"<ol:OverlibPageControl id=\"pc\" runat=\"server\" PageDefaults=\"WIDTH,250\">" +
				"<OverlibPopup Text=\"It's here\" Commands=\"SHADOW,CAPTION,'Hi'\" ControlLink=\"lbl\" EventType=\"OnMouseOver\" />" +
				"</ol:OverlibPageControl><asp:Label id=\"lbl\" runat=\"server\" Text=\"L\" />");
			// Expected order: the overDiv element, the core script, the page defaults call, the
			// hideform and plug-in scripts, then the label's handlers with the apostrophe escaped
			// and nd() on mouse out.
			InOrder(html, "<div id=\"overDiv\"", "src=\"/ol/overlib.js\"", "overlib_pagedefaults(WIDTH,250);",
				"src=\"/ol/overlib_hideform.js\"", "src=\"/ol/overlib_shadow.js\"",
				"<span id=\"lbl\" onmouseover=\"overlib('It\\'s here',SHADOW,CAPTION,'Hi');\" onmouseout=\"nd();\"");
			// The mouse-over link gets this style; the OnClick test below expects no
			// text-decoration at all.
			Assert.Contains("background-color:Beige;color:Blue;text-decoration:underline;", html);

			// A control made in code joins the page it is given.
			html = Render(site, "<script runat=\"server\">void Page_Load(object s, EventArgs e) { new OverlibPageControl(this).Tips.Add(" +
				"new OverlibPopup(\"Coded\", \"\", \"tb\", ControlEventType.OnMouseOver)); }</script><asp:TextBox id=\"tb\" runat=\"server\" />");
			// Page_Load builds a page control in code and adds a popup linked to tb, which is then
			// rendered like a declared one.
			Assert.Contains("onmouseover=\"overlib('Coded');\"", html);
		}

		[Fact]
		public void AnchorRendersAPopupLink()
		{
			string html = Render(site, "<ol:OverlibPopupAnchor id=\"a0\" runat=\"server\" Title=\"First\" OverlibCommands=\"STICKY\" />" +
				"<ol:OverlibPopupAnchor id=\"a1\" runat=\"server\" Title=\"Help\" Href=\"help.htm\" " +
				"PopupText=\"It's here\" OverlibCommands=\"DRAGGABLE,CAPTION,'A'\" />");
			// DRAGGABLE pulls in its plug-in script, and the anchor with Href keeps it and carries
			// the popup handlers.
			InOrder(html, "<div id=\"overDiv\"", "src=\"/ol/overlib.js\"", "src=\"/ol/overlib_hideform.js\"",
				"src=\"/ol/overlib_draggable.js\"",
				"<a href=\"help.htm\" onmouseover=\"overlib('It\\'s here',DRAGGABLE,CAPTION,'A');\" onmouseout=\"nd();\">Help</a>");
		}

		[Fact]
		public void PluginScriptsOfDefaultsAndPopupsAreListedOnce()
		{
			string html = Render(site, "<ol:OverlibPopupAnchor id=\"a\" runat=\"server\" Title=\"A\" OverlibCommands=\"SHADOW\" />" +
				"<ol:OverlibPageControl id=\"pc\" runat=\"server\" PageDefaults=\"SHADOW,DRAGGABLE\">" +
				"<OverlibPopup Text=\"A\" Commands=\"SHADOWX,2\" ControlLink=\"tb1\" />" +
				"<OverlibPopup Text=\"B\" Commands=\"FRAME,'top'\" ControlLink=\"tb2\" />" +
				"</ol:OverlibPageControl><asp:TextBox id=\"tb1\" runat=\"server\" /><asp:TextBox id=\"tb2\" runat=\"server\" />");
			// Equal first and last positions mean the shadow script is written once, although an
			// anchor, the page defaults and a popup all need it.
			Assert.Equal(html.IndexOf("overlib_shadow.js"), html.LastIndexOf("overlib_shadow.js"));
			Assert.Contains("src=\"/ol/overlib_draggable.js\"", html);
			Assert.Contains("src=\"/ol/overlib_crossframe.js\"", html);
		}

		[Fact]
		public void OnClickPopupsAndExistingHandlers()
		{
			string html = Render(site,
				"<ol:OverlibPageControl id=\"pc\" runat=\"server\">" +
				"<OverlibPopup Text=\"T\" ControlLink=\"tb1\" EventType=\"OnClick\" />" +
				"<OverlibPopup Text=\"U\" ControlLink=\"tb2\" EventType=\"OnClick\" />" +
				"</ol:OverlibPageControl><asp:TextBox id=\"tb1\" runat=\"server\" /><asp:TextBox id=\"tb2\" runat=\"server\" onclick=\"keep();\" />");
			// tb1 gets the popup on click and nd() on mouse out. tb2 already has an onclick, which
			// is kept with no popup added.
			Assert.Contains("id=\"tb1\" onclick=\"overlib('T');\" onmouseout=\"nd();\" />", html);
			Assert.Contains("id=\"tb2\" onclick=\"keep();\" />", html);
			Assert.DoesNotContain("text-decoration", html);
		}

		[Fact]
		public void InnerAnchorAndAnchorWithoutTitle()
		{
			string html = Render(site,
				"<ol:OverlibPopupAnchor id=\"in\" runat=\"server\" Title=\"In\" PopupText=\"P\" OverlibCommands=\"STICKY\" " +
				"EventType=\"OnClick\" IsInnerPopupAnchor=\"true\" /><ol:OverlibPopupAnchor id=\"plain\" runat=\"server\" />");
			// The inner anchor calls overlib2 and nd2. An anchor with no title shows its ID and
			// gets no handlers, and both use a javascript:void(0) href.
			Assert.Contains("<a href=\"javascript:void(0);\" onclick=\"overlib2('P',STICKY);\" onmouseout=\"nd2();\">In</a>", html);
			Assert.Contains("<a href=\"javascript:void(0);\">plain</a>", html);
		}

		[Fact]
		public void BlankLocationStopsThePage()
		{
			// The blank location is written into web.config, and each control stops the page with
			// the message.
			Site blank = new Site(" ");
			string message = "The web.config setting for overLIBLocation is missing";
			Assert.Contains(message, Render(blank, "<ol:OverlibPageControl id=\"pc\" runat=\"server\">" +
				"<OverlibPopup Text=\"T\" ControlLink=\"tb\" /></ol:OverlibPageControl><asp:TextBox id=\"tb\" runat=\"server\" />"));
			Assert.Contains(message, Render(blank, "<ol:OverlibPopupAnchor id=\"a\" runat=\"server\" />"));
		}

		[Fact]
		public void UnknownControlLinkStopsThePage()
		{
			// A ControlLink that names no control on the page stops the page with this message.
			Assert.Contains("The control doesn't exist or the value that should be a control on the page is invalid", Render(site,
				"<ol:OverlibPageControl id=\"pc\" runat=\"server\"><OverlibPopup Text=\"T\" ControlLink=\"nothere\" /></ol:OverlibPageControl>"));
		}
	}
}
