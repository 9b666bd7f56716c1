/*
 * Lists the named colours; HexColorUtil reuses ColorNames, and HexColorString turns the chosen
 * name into hex text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace OverLibWrapper.Design
{
	/// <summary>
	/// Drop-down list of the named (non-system) colours.
	/// </summary>
	public class ColorComboBox : ComboBox
	{
		public ColorComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Items.AddRange(ColorNames());
		}

		internal static string[] ColorNames()
		{
			ArrayList names = new ArrayList();
			foreach(KnownColor kc in Enum.GetValues(typeof(KnownColor)))
			{
				Color color = Color.FromKnownColor(kc);
				// System colours and any known colour with alpha below 255, such as Transparent,
				// are skipped, so every listed name is opaque.
				if(!color.IsSystemColor && color.A == 255)
					names.Add(color.Name);
			}
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// The selected colour as "#RRGGBB".
		/// </summary>
		public string HexColorString
		{
			get
			{
				Color color = Color.FromName(this.SelectedItem.ToString());
				// Each channel becomes two upper-case hex digits, so Red gives "#FF0000".
				return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
			}
		}

		public int IndexOfColor(string name)
		{
			return this.Items.IndexOf(name);
		}
	}
}
