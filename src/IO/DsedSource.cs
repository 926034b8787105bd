using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aga.Controls.Tree;

namespace HandyOutliner.IO
{
	/// <summary>
	/// Reads and writes the djvused outline, (bookmarks ("title" "#page" children...) ...). A file
	/// is written as a djvused script that sets the outline, for djvused doc.djvu -f file.dsed -s.
	/// </summary>
	internal class DsedSource : OutlineSource
	{
		// Latin-1 maps every byte to one char, so the parser walks the UTF-8 bytes as a string.
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		public override void ReadOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartImporting", "DSED"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			Parse(File.ReadAllBytes(fileName), model.Nodes);
			TraceOutput.Info(Res.GetString("S_BookmarksImported"));
		}

		public override void WriteOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartWriting", "DSED"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			File.WriteAllText(fileName, "set-outline\n" + Format(model.Nodes) + ".\n", new UTF8Encoding(false));
			TraceOutput.Info(Res.GetString("S_BookmarksWriten"));
		}

		/// <summary>
		/// Adds the entries of the first (bookmarks expression in data, UTF-8 text, to nodes. Data
		/// with no such expression adds nothing. pages, when given, maps the page ids and titles that
		/// "#name" links give to page numbers.
		/// </summary>
		internal static void Parse(byte[] data, IList<Node> nodes, IDictionary<string, int> pages = null)
		{
			string text = Latin1.GetString(data);
			int pos = text.IndexOf("(bookmarks", StringComparison.Ordinal);
			if (pos >= 0)
			{
				pos += "(bookmarks".Length;
				ReadEntries(text, ref pos, nodes, pages);
			}
		}

		private static void ReadEntries(string text, ref int pos, IList<Node> nodes, IDictionary<string, int> pages)
		{
			while (true)
			{
				switch (SkipBlanks(text, ref pos))
				{
					case ')':
						pos++;
						return;
					case '(':
						pos++;
						string title = ReadString(text, ref pos);
						string url = ReadString(text, ref pos);
						// "#<number>" names a page, and so does "#<name>" found in pages; any other
						// reference gives page 0.
						var outline = new Outline(url.StartsWith("#") && (int.TryParse(url.Substring(1), out int page)
							|| pages != null && pages.TryGetValue(url.Substring(1), out page)) ? page : 0, title);
						ReadEntries(text, ref pos, outline.Nodes, pages);
						nodes.Add(outline);
						break;
					case '"':
						ReadString(text, ref pos);
						break;
					case '\0':
						throw new Exception(Res.GetString("S_WrongDsedFormat"));
					default:
						// Other atoms are skipped.
						while (pos < text.Length && text[pos] > ' ' && "()\"".IndexOf(text[pos]) < 0)
							pos++;
						break;
				}
			}
		}

		/// <summary>Moves pos to the next non-blank char and returns it, or '\0' at the end.</summary>
		private static char SkipBlanks(string text, ref int pos)
		{
			while (pos < text.Length && text[pos] <= ' ')
				pos++;
			return pos < text.Length ? text[pos] : '\0';
		}

		private static string ReadString(string text, ref int pos)
		{
			if (SkipBlanks(text, ref pos) != '"')
				throw new Exception(Res.GetString("S_WrongDsedFormat"));
			var bytes = new StringBuilder();
			pos++;
			while (true)
			{
				if (pos >= text.Length)
					throw new Exception(Res.GetString("S_WrongDsedFormat"));
				char c = text[pos++];
				if (c == '"')
					return Encoding.UTF8.GetString(Latin1.GetBytes(bytes.ToString()));
				if (c == '\\' && pos < text.Length)
				{
					// \a \b \t \n \v \f \r stand for control chars, one to three octal digits for a
					// byte; any other escaped char, such as \\ and \", stands for itself.
					c = text[pos++];
					int i = "abtnvfr".IndexOf(c);
					if (i >= 0)
						c = "\a\b\t\n\v\f\r"[i];
					else if (c >= '0' && c <= '7')
					{
						int code = c - '0';
						for (int n = 1; n < 3 && pos < text.Length && text[pos] >= '0' && text[pos] <= '7'; n++)
							code = code * 8 + text[pos++] - '0';
						c = (char)(code & 0xFF);
					}
				}
				bytes.Append(c);
			}
		}

		/// <summary>
		/// Returns the (bookmarks ...) expression of nodes, ending with a new line. The closing
		/// parenthesis stands on its own line: djvused reads "(bookmarks)" as the symbol
		/// "bookmarks)" and refuses it.
		/// </summary>
		internal static string Format(IList<Node> nodes)
		{
			var sb = new StringBuilder("(bookmarks");
			FormatEntries(sb, nodes, "\n ");
			return sb.Append("\n)\n").ToString();
		}

		private static void FormatEntries(StringBuilder sb, IList<Node> nodes, string indent)
		{
			foreach (Outline o in nodes)
			{
				sb.Append(indent).Append("(\"");
				foreach (char c in o.Text ?? "")
				{
					if (c == '\\' || c == '"')
						sb.Append('\\').Append(c);
					else if (c < ' ' || c == '\x7F')
						sb.Append('\\').Append(Convert.ToString(c, 8).PadLeft(3, '0'));
					else
						sb.Append(c);
				}
				sb.Append("\" \"#").Append(o.Page).Append('"');
				FormatEntries(sb, o.Nodes, indent + " ");
				sb.Append(')');
			}
		}
	}
}
