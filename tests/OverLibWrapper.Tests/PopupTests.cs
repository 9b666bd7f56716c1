/*
 * xUnit tests pin how OverlibPopup turns its text and command list into overlib script calls, how
 * commands are normalised, added and removed, and how popups compare for equality. They also check
 * round trips through BinaryFormatter and through the InstanceDescriptor that the popup and
 * collection type converters return. Each test builds its own objects, so no state is shared
 * between tests.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using OverLibWrapper;
using OverLibWrapper.Collections;
using Xunit;

namespace OverLibWrapper.Tests
{
	public class PopupTests
	{
		[Fact]
		public void BuildsTheScriptCallsFromNormalisedCommands()
		{
			OverlibPopup popup = new OverlibPopup();
			popup.Text = "Hi";
			// The leading space and the spaces after commas are dropped and each name is
			// upper-cased, so " sticky, width,200" reads back as "STICKY,WIDTH,200".
			popup.Commands = " sticky, width,200";
			Assert.Equal("STICKY,WIDTH,200", popup.Commands);
			// PopupString puts the text in single quotes, follows it with the commands and wraps
			// the whole in overlib(...);. ToString returns only the argument list.
			Assert.Equal("overlib('Hi',STICKY,WIDTH,200);", popup.PopupString());
			Assert.Equal("nd();", popup.CloseString());
			Assert.Equal("'Hi',STICKY,WIDTH,200", popup.ToString());

			// Setting InnerPopup switches the calls to overlib2 and nd2.
			popup.InnerPopup = true;
			Assert.Equal("overlib2('Hi',STICKY,WIDTH,200);", popup.PopupString());
			Assert.Equal("nd2();", popup.CloseString());
		}

		[Fact]
		public void TextOrCommandsMayStandAlone()
		{
			// When the text or the commands are empty, that argument and its comma are left out.
			Assert.Equal("overlib('Hi');", new OverlibPopup("Hi", "").PopupString());
			Assert.Equal("'Hi'", new OverlibPopup("Hi", "").ToString());
			Assert.Equal("overlib(STICKY);", new OverlibPopup("", "STICKY").PopupString());
			Assert.Equal("STICKY", new OverlibPopup("", "STICKY").ToString());
			Assert.True(new OverlibPopup().IsEmpty);
			Assert.Equal("", new OverlibPopup().ToString());
		}

		[Fact]
		public void AddsAndRemovesCommands()
		{
			OverlibPopup popup = new OverlibPopup("Hi", "");
			popup.AddCommand(OverlibCommand.Sticky);
			// A command with a value adds the name and then the value, giving "BORDER,3".
			popup.AddCommand(OverlibCommand.Border, 3);
			// Adding Sticky a second time leaves a single STICKY, as the next assertion shows.
			popup.AddCommand(OverlibCommand.Sticky);
			Assert.Equal("STICKY,BORDER,3", popup.Commands);

			popup.RemoveCommand(OverlibCommand.Sticky);
			Assert.False(popup.TipCommandCollection.Contains(OverlibCommand.Sticky));
			Assert.Equal("BORDER,3", popup.Commands);

			// The constructor's commands, and those of a deserialized copy, stay.
			popup = new OverlibPopup("Hi", "STICKY");
			popup.AddCommand(OverlibCommand.Left);
			Assert.Equal("STICKY,LEFT", popup.Commands);
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, popup);
			stream.Position = 0;
			// After deserialization the copy still holds STICKY,LEFT, so AddCommand appends RIGHT
			// instead of starting a new list.
			popup = (OverlibPopup)formatter.Deserialize(stream);
			popup.AddCommand(OverlibCommand.Right);
			Assert.Equal("STICKY,LEFT,RIGHT", popup.Commands);
		}

		[Fact]
		public void EqualsIgnoresCase()
		{
			// Text and commands are compared without regard to case, while different commands make
			// two popups unequal.
			Assert.Equal(new OverlibPopup("hi", "STICKY"), new OverlibPopup("HI", "sticky"));
			Assert.NotEqual(new OverlibPopup("hi", "STICKY"), new OverlibPopup("hi", "LEFT"));
			Assert.False(new OverlibPopup().Equals(null));
			// A ControlLink made only of whitespace is rejected with ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => new OverlibPopup().ControlLink = " ");
		}

		[Fact]
		public void ConverterGivesTheLinkAndADescriptor()
		{
			OverlibPopupConverter converter = new OverlibPopupConverter();
			OverlibPopup popup = new OverlibPopup("Hi", "STICKY", "lbl", ControlEventType.OnClick);
			// Conversion to string joins ControlLink and EventType with a hyphen, and an empty
			// popup gives "".
			Assert.Equal("lbl-OnClick", converter.ConvertTo(null, null, popup, typeof(string)));
			Assert.Equal("", converter.ConvertTo(null, null, new OverlibPopup(), typeof(string)));

			InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(null, null, popup, typeof(InstanceDescriptor));
			OverlibPopup copy = (OverlibPopup)descriptor.Invoke();
			Assert.Equal(popup, copy);
			Assert.Equal("lbl", copy.ControlLink);
			Assert.Equal(ControlEventType.OnClick, copy.EventType);
		}

		[Fact]
		public void CollectionConverterRebuildsAnEqualCollection()
		{
			OverlibPopup first = new OverlibPopup("A", "STICKY");
			OverlibPopup second = new OverlibPopup("B", "");
			OverlibPopupCollection popups = new OverlibPopupCollection();
			popups.Add(second);
			// Inserting at index 0 puts first before second, and the rebuilt copy keeps that
			// order.
			popups.Insert(0, first);
			Assert.True(popups.Contains(second));

			TypeConverter converter = TypeDescriptor.GetConverter(popups);
			Assert.True(converter.CanConvertFrom(null, typeof(string)));
			Assert.True(converter.CanConvertTo(null, typeof(InstanceDescriptor)));
			InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(null, null, popups, typeof(InstanceDescriptor));
			OverlibPopupCollection copy = (OverlibPopupCollection)descriptor.Invoke();
			Assert.Equal(2, copy.Count);
			Assert.Equal(first, copy[0]);
			Assert.Equal(second, copy[1]);

			// Removing the first item moves second down to index 0.
			copy.Remove(first);
			Assert.Equal(second, copy[0]);
		}
	}
}
