/*
 * String, COM and font helpers: case-insensitive comparisons, whitespace normalization, and
 * choosing a default font then pushing its family through a control or tool strip tree.
 * GetDefaultFont prefers the saved setting and falls back per platform; UpdateFont walks children
 * recursively, changing only the family so each element keeps its size and style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HandyOutliner {

	internal static class Utils {

		private static readonly Font defaultWindowsFont = new Font("Tahoma", 9);
		private static readonly Font defaultLinuxFont = new Font("Ubuntu", 9);
		private static readonly Font defaultMacFont = new Font("Geneva", 9);

		/// <summary>
		/// Ordinal, case-insensitive equality, so "ABC".Same("abc") is true without culture rules.
		/// </summary>
		public static bool Same(this string str1, string str2) {
			return String.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Returns null when the ProgID is not registered or the created object is not a T.
		/// </summary>
		public static T CreateComObject<T>(string progId) where T : class {
			Type type = Type.GetTypeFromProgID(progId);
			if (type != null) {
				return Activator.CreateInstance(type) as T;
			}
			return null;
		}

		/// <summary>
		/// True if text matches any argument ignoring case; an empty list gives false.
		/// </summary>
		public static bool InRange(this string text, params string[] strings) {
			foreach (string str in strings) {
				if (Same(text, str)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Collapses each run of whitespace into one space and drops leading and trailing
		/// whitespace, so "  a\t\tb\n" becomes "a b"; null gives an empty string.
		/// </summary>
		public static string NormalizeText(string str) {
			if (str == null) {
				return string.Empty;
			}
			string[] words = str.Split(Const.WhiteSpaces, StringSplitOptions.RemoveEmptyEntries);
			return string.Join(" ", words);
		}

		public static Font GetDefaultFont() {
			if (Properties.Settings.Default.Font != null) {
				return Properties.Settings.Default.Font;
			}
			switch (PlatformUtils.Platform) {
			case Platform.Windows:
				return defaultWindowsFont;
			case Platform.Mac:
				return defaultMacFont;
			// Any platform other than Windows and Mac gets the Linux font.
			default:
				return defaultLinuxFont;
			}
		}

		public static void UpdateFont(Component control, Font prototype) {
			if (control is ToolStrip) {
				foreach (ToolStripItem item in ((ToolStrip)control).Items) {
					item.Font = new Font(prototype.Name, item.Font.Size, item.Font.Style);
					if (item is ToolStripDropDownItem) {
						foreach (ToolStripItem it in ((ToolStripDropDownItem)item).DropDownItems) {
							UpdateFont(it, prototype);
						}
					}
				}
			}
			if (control is ToolStripItem && !(control is ToolStripDropDownItem)) {
				var item = (ToolStripItem)control;
				item.Font = new Font(prototype.Name, item.Font.Size, item.Font.Style);
			}
			if (control is ToolStripDropDownItem) {
				var dropdown = control as ToolStripDropDownItem;
				dropdown.Font = new Font(prototype.Name, dropdown.Font.Size, dropdown.Font.Style);
				foreach (ToolStripItem it in dropdown.DropDownItems) {
					UpdateFont(it, prototype);
				}
			}
			if (control is Control) {
				var c = control as Control;
				int forceFont;
				// A Tag that parses to -1 forces a monospace family; any other Tag gets the
				// prototype family.
				if ((c.Tag != null) && int.TryParse(c.Tag.ToString(), out forceFont) && (forceFont == -1)) {
					c.Font = new Font(FontFamily.GenericMonospace, c.Font.Size, c.Font.Style); // special case for text box with ANSI inside
				} else {
					c.Font = new Font(prototype.Name, c.Font.Size, c.Font.Style);
				}
				foreach (Control it in c.Controls) {
					UpdateFont(it, prototype);
				}
			}
		}
	}
}
