/*
 * Writes a minimal web.config to a temp file and takes one appSettings key through lookup, set,
 * overwrite and remove, checking the file text along the way.
 */
using System;
using System.IO;
using OverLibWrapper.Design;
using Xunit;

namespace OverLibWrapper.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void SetsReadsAndRemovesAppSettings()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "<configuration><system.web /></configuration>");
			AppConfig config = new AppConfig(ConfigFileType.WebConfig, path);
			// Before any lookup the file has no appSettings, and GetValue throws instead of
			// returning "".
			Assert.Throws<InvalidOperationException>(() => config.GetValue("k"));

			// The lookup adds the missing appSettings in front of system.web.
			Assert.False(config.HasValue("k"));
			Assert.Equal("", config.GetValue("k"));

			Assert.True(config.SetValue("k", "v1", "first comment"));
			Assert.True(config.SetValue("k", "v2", "second comment"));
			Assert.True(config.HasValue("k"));
			Assert.Equal("v2", config.GetValue("k"));
			string xml = File.ReadAllText(path);
			// The comment passed to the first SetValue stays in the file; overwriting the value
			// does not write the second comment.
			Assert.Contains("<!--first comment-->", xml);
			Assert.DoesNotContain("second comment", xml);
			Assert.True(xml.IndexOf("<appSettings") < xml.IndexOf("<system.web"));

			Assert.True(config.RemoveElement("k"));
			Assert.False(config.HasValue("k"));
			Assert.False(config.RemoveElement("k"));
		}
	}
}
