using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace OverLibWrapper.Design.HexColor
{
	/// <summary>
	/// Converts "#RRGGBB" colour text for the command dialog.
	/// </summary>
	public class HexColorUtil
	{
		private HexColorUtil()
		{
		}

		public static bool IsColor(string text)
		{
			return text != null && Regex.IsMatch(text, "^#[0-9A-Fa-f]{6}$");
		}

		/// <summary>
		/// A hex that equals a named colour gives that named Color, so ToKnownColor finds it.
		/// Text that is not a colour gives Color.Empty.
		/// </summary>
		public static Color HexToColor(string hex)
		{
			if(!IsColor(hex))
				return Color.Empty;
			Color color = Color.FromArgb(int.Parse(hex.Substring(1), NumberStyles.HexNumber) | unchecked((int)0xFF000000));
			foreach(string name in ColorComboBox.ColorNames())
				if(Color.FromName(name).ToArgb() == color.ToArgb())
					return Color.FromName(name);
			return color;
		}
	}
}
