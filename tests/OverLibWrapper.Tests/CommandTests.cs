/*
 * Checks how command strings parse into an OverlibCommandCollection and write back, how commands
 * are looked up by level, and how missing parents are inserted. It also checks plug-in script
 * listing, value escaping and reading, and the collection's duplicate rule. Expected strings show
 * the upper-case form the code writes back.
 */
using System;
using System.Collections;
using OverLibWrapper;
using OverLibWrapper.Collections;
using Xunit;

// The dialogs share one message loop, and OverlibPopup.AddCommand and the command dialog store
// values on the shared command instances.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OverLibWrapper.Tests
{
	public class CommandTests
	{
		/// <summary>
		/// Going through AddRange, and so through Add, drops any command that Equals one already in
		/// the collection.
		/// </summary>
		static OverlibCommandCollection Parse(string commands)
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();
			occ.AddRange(OverlibCommands.ParseCommandString(commands));
			return occ;
		}

		[Fact]
		public void ParsesAndWritesBack()
		{
			Assert.Equal("STICKY,WIDTH,200,CAPTION,'Hi'", Parse("STICKY,WIDTH,200,CAPTION,'Hi'").ToString());

			// Each result keeps its own values.
			OverlibCommandCollection first = Parse("WIDTH,100");
			// The second WIDTH counts as equal to the first even with another value, so Add drops
			// it and only 100 is kept.
			Assert.Equal("WIDTH,100", Parse("WIDTH,100,WIDTH,200").ToString());
			// A later parse must not change the values held by an earlier result.
			Parse("WIDTH,300");
			Assert.Equal("WIDTH,100", first.ToString());
		}

		[Fact]
		public void SetOnTakesTheFlagsAfterIt()
		{
			OverlibCommandCollection occ = Parse("SETON,STICKY,LEFT,WIDTH,200");
			// SETON takes the flags after it as its values, so the five tokens give two commands:
			// SETON holding STICKY and LEFT, then WIDTH with 200.
			Assert.Equal(2, occ.Count);
			Assert.Equal(new object[]{"STICKY", "LEFT"}, occ[0].CommandValues);
			Assert.Equal("SETON,STICKY,LEFT,WIDTH,200", occ.ToString());
			// A SETON with nothing after it is written back as a bare name.
			Assert.Equal("STICKY,SETON", Parse("STICKY,SETON").ToString());
		}

		[Fact]
		public void ValueCommandTakesTokensUpToTheNextCommand()
		{
			// PADX takes tokens as values until a command name appears. Lower-case "sticky" still
			// matches STICKY, "unknown" is dropped, and the final STICKY is dropped as a
			// duplicate, leaving three commands.
			OverlibCommandCollection occ = Parse("PADX,1,2,sticky,unknown,LEFT,STICKY");
			Assert.Equal(3, occ.Count);
			Assert.Equal(new object[]{"1", "2"}, occ[0].CommandValues);
			Assert.Equal("PADX,1,2,STICKY,LEFT", occ.ToString());
			// A value command with nothing after it is written back as just its name.
			Assert.Equal("STICKY,WIDTH", Parse("STICKY,WIDTH").ToString());
		}

		[Fact]
		public void BlankStringGivesEmpty()
		{
			// Blank text parses to a single Empty command, and ToString leaves Empty out; null
			// likewise writes back as "".
			OverlibCommand[] commands = OverlibCommands.ParseCommandString("  ");
			Assert.Single(commands);
			Assert.True(commands[0].IsEmpty);
			Assert.Equal("", Parse(null).ToString());
		}

		[Fact]
		public void ListsCommandsByLevel()
		{
			// WIDTH is core level and SHADOW is plug-in level, while UseOverTwo is in neither
			// list; the Other level gives an empty list.
			OverlibCommandCollection core = OverlibCommands.CommandList(OverlibCommandLevel.Core);
			OverlibCommandCollection plugin = OverlibCommands.CommandList(OverlibCommandLevel.PlugIn);
			Assert.True(core.Contains(OverlibCommand.Width) && !core.Contains(OverlibCommand.Shadow));
			Assert.True(plugin.Contains(OverlibCommand.Shadow) && !plugin.Contains(OverlibCommand.UseOverTwo));
			Assert.DoesNotContain(OverlibCommand.Width, plugin.ToArray());
			Assert.Empty(OverlibCommands.CommandList(OverlibCommandLevel.Other));

			// CommandTable takes the level as text in any case ("Core", "plugin", "all") and keys
			// commands by lower-case name; even "all" lacks useovertwo.
			Hashtable coreTable = OverlibCommands.CommandTable("Core");
			Assert.True(coreTable.ContainsKey("width") && !coreTable.ContainsKey("shadow"));
			Assert.True(OverlibCommands.CommandTable("plugin").ContainsKey("shadow"));
			Assert.False(OverlibCommands.CommandTable("all").ContainsKey("useovertwo"));

			// CommandNames gives the names in upper case.
			ArrayList coreNames = OverlibCommands.CommandNames(OverlibCommandLevel.Core);
			Assert.True(coreNames.Contains("WIDTH") && !coreNames.Contains("SHADOW"));
			Assert.True(OverlibCommands.CommandNames(OverlibCommandLevel.PlugIn).Contains("SHADOW"));
			Assert.Empty(OverlibCommands.CommandNames(OverlibCommandLevel.Other));
		}

		[Fact]
		public void DependenciesComeBeforeTheirCommands()
		{
			// CheckForDependencies puts each missing parent just before its child: SHADOW goes
			// before SHADOWX and STICKY before FOLLOWSCROLL.
			OverlibCommandCollection occ = Parse("SHADOWX,5,FOLLOWSCROLL");
			OverlibCommands.CheckForDependencies(occ);
			Assert.Equal("SHADOW,SHADOWX,5,STICKY,FOLLOWSCROLL", occ.ToString());

			// Commands with no parent get nothing in front.
			occ = Parse("WIDTH,100,LEFT");
			OverlibCommands.CheckForDependencies(occ);
			Assert.Equal(2, occ.Count);
			Assert.Equal("WIDTH,100,LEFT", occ.ToString());
		}

		[Fact]
		public void PluginFilesAreListedOnce()
		{
			// Scripts are listed once each, in the order first seen: SHADOW and SHADOWX share one
			// file, FRAME adds another, and WIDTH adds none because its file name is empty.
			OverlibCommandCollection occ = Parse("SHADOW,SHADOWX,3,FRAME,'f',WIDTH,10");
			Assert.Equal(new object[]{"overlib_shadow.js", "overlib_crossframe.js"}, occ.PluginFiles.ToArray());
			Assert.True(occ.ContainsPlugins);
			Assert.False(Parse("WIDTH,10").ContainsPlugins);
			Assert.Equal("overlib_draggable.js", OverlibCommand.DragImage.PlugInFileName);
			Assert.Equal("", OverlibCommand.Width.PlugInFileName);
		}

		[Fact]
		public void EscapesTextValues()
		{
			// Text values are single-quoted with parentheses and quotes backslash-escaped. Quotes
			// around the input are removed first, so 'it's' becomes 'it\'s'. Colours are quoted
			// too; numbers are not.
			Assert.Equal("CAPTION,''", new OverlibCommand("CAPTION", OverlibCommandType.Text, "").ToString());
			Assert.Equal(@"CAPTION,'a\(b\)'", new OverlibCommand("CAPTION", OverlibCommandType.Text, "a(b)").ToString());
			Assert.Equal(@"CAPTION,'it\'s'", new OverlibCommand("CAPTION", OverlibCommandType.Text, "'it's'").ToString());
			Assert.Equal("FGCOLOR,'#FF0000'", new OverlibCommand("FGCOLOR", OverlibCommandType.Color, "#FF0000").ToString());
			Assert.Equal("WIDTH,5", new OverlibCommand("WIDTH", OverlibCommandType.Number, 5).ToString());
			// UnEscapeString undoes the escaping, and a doubled backslash becomes one.
			Assert.Equal(@"a(b)'c\", OverlibCommand.UnEscapeString(@"a\(b\)\'c\\"));
			// A flag built without values gives just its name.
			Assert.Equal("SHADOW", new OverlibCommand("SHADOW", OverlibCommandType.Flag, OverlibCommandLevel.PlugIn).ToString());
		}

		[Fact]
		public void ImportConstructorTakesTheRegisteredCommand()
		{
			// The two-string constructor looks up a registered command by name in any case, as
			// "shadowx" shows, and takes its type and plug-in file. An unknown name throws
			// ArgumentException.
			OverlibCommand oc = new OverlibCommand("WIDTH", "200");
			Assert.Equal("WIDTH,200", oc.ToString());
			Assert.Equal(OverlibCommandType.Number, oc.CommandType);
			Assert.Equal("overlib_shadow.js", new OverlibCommand("shadowx", "4").PlugInFileName);
			Assert.Throws<ArgumentException>(() => new OverlibCommand("NOPE", "1"));
		}

		[Fact]
		public void ReadsValuesAsTextAndNumbers()
		{
			// Values read back as ints or as text, and TextString joins them with commas. A colour
			// value reads back with its quotes.
			OverlibCommand pad = new OverlibCommand("PADX", OverlibCommandType.Number, OverlibCommandLevel.Core, "1", "2");
			Assert.Equal(new int[]{1, 2}, pad.CommandIntValues);
			Assert.Equal(new string[]{"1", "2"}, pad.CommandTextValues);
			Assert.Equal("1,2", pad.TextString);

			OverlibCommand color = new OverlibCommand("FGCOLOR", OverlibCommandType.Color, "#FFF");
			Assert.Equal("'#FFF'", color.CommandTextValue);
			Assert.Equal(new string[]{"'#FFF'"}, color.CommandTextValues);

			Assert.Equal(200, new OverlibCommand("WIDTH", OverlibCommandType.Number, 200).CommandIntValue);
			// A value that is not a number reads as int.MinValue. A command with no values gives
			// an empty int array, and CommandIntValue returns int.MinValue for it.
			Assert.Equal(new int[]{int.MinValue}, new OverlibCommand("WIDTH", OverlibCommandType.Number, "x").CommandIntValues);
			OverlibCommand snap = new OverlibCommand("SNAPX", OverlibCommandType.Number, OverlibCommandLevel.Core);
			Assert.Empty(snap.CommandIntValues);
			Assert.Equal(int.MinValue, snap.CommandIntValue);
		}

		[Fact]
		public void AddRefusesAnEqualCommandAndInsertDoesNot()
		{
			OverlibCommandCollection occ = new OverlibCommandCollection();
			// A copy built from Sticky Equals it, so Add refuses the copy, while Insert adds a
			// second Sticky anyway.
			Assert.Equal(0, occ.Add(OverlibCommand.Sticky));
			Assert.Equal(int.MinValue, occ.Add(new OverlibCommand(OverlibCommand.Sticky)));
			Assert.True(occ.IsDuplicate(OverlibCommand.Sticky));
			occ.Insert(0, OverlibCommand.Sticky);
			Assert.Equal(2, occ.Count);
		}
	}
}
