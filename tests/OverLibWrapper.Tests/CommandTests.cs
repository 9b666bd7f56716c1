using System;
using OverLibWrapper;
using OverLibWrapper.Collections;
using Xunit;

namespace OverLibWrapper.Tests
{
	public class CommandTests
	{
		[Fact]
		public void ParsesAndWritesBack()
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();
			occ.AddRange(OverlibCommands.ParseCommandString("STICKY,WIDTH,200,CAPTION,'Hi'"));
			Assert.Equal("STICKY,WIDTH,200,CAPTION,'Hi'", occ.ToString());
		}
	}
}
