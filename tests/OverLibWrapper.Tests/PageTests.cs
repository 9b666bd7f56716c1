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
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", writer));
			return writer.ToString();
		}
	}

	public class Site
	{
		string dir = Path.Combine(Path.GetTempPath(), "olsite-" + Guid.NewGuid().ToString("N"));
		PageHost host;

		public Site(string location)
		{
			Directory.CreateDirectory(Path.Combine(dir, "bin"));
			foreach(string dll in new string[]{typeof(PageHost).Assembly.Location, typeof(OverlibPopup).Assembly.Location})
				File.Copy(dll, Path.Combine(dir, "bin", Path.GetFileName(dll)));
			File.WriteAllText(Path.Combine(dir, "web.config"), "<?xml version=\"1.0\"?><configuration><appSettings>" +
				(location == null ? "" : "<add key=\"overLIBLocation\" value=\"" + location + "\" />") +
				"</appSettings><system.web><compilation debug=\"true\" /></system.web></configuration>");
			host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", dir);
		}

		/// <summary>
		/// Writes a page with the given form content and returns its HTML.
		/// </summary>
		public string Render(string form)
		{
			string name = "P" + Guid.NewGuid().ToString("N") + ".aspx";
			File.WriteAllText(Path.Combine(dir, name), "<%@ Page Language=\"C#\" %>\n" +
				"<%@ Register TagPrefix=\"ol\" Namespace=\"OverLibWrapper\" Assembly=\"OverLibWrapper\" %>\n" +
				"<html><body><form id=\"f\" runat=\"server\">" + form + "</form></body></html>");
			return host.Process(name);
		}
	}

	public class PageTests
	{
		static Site site = new Site("/ol");

		[Fact]
		public void PageControlLinksPopupsAndScripts()
		{
			string html = site.Render(
				"<ol:OverlibPageControl id=\"pc\" runat=\"server\" PageDefaults=\"WIDTH,250\">" +
				"<OverlibPopup Text=\"Hello\" Commands=\"SHADOW,CAPTION,'Hi'\" ControlLink=\"lbl\" EventType=\"OnMouseOver\" />" +
				"</ol:OverlibPageControl><asp:Label id=\"lbl\" runat=\"server\" Text=\"L\" />");
			Console.WriteLine(html);
			Assert.Contains("<div id=\"overDiv\"", html);
		}
	}
}
