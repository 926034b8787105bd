/*
 * Imports a plain-text table of contents, one entry per line with the page number at the line's
 * end, and exports an outline in the same layout. ComputeStatistic streams the file through
 * TocParser, which splits each line into title, page, tab indent and leading index, and gathers
 * the parsed lines and file-wide maxima in a Statistic. ReadOutline passes that Statistic to the
 * static OptionsHandler, which may cancel or pick a level-detection mode, then hangs each line
 * under the newest node one level up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Aga.Controls.Tree;
using HandyOutliner.Multilang;

namespace HandyOutliner.IO
{
	internal class TextSource : OutlineSource
	{
		/// <summary>Вызывается перед чтением файла оглавления. В этот момент можно позволить пользователю выбрать
		/// расширенные опции чтения файла - переопределить автоопределенную кодировку, порядок (лево-право/право-лево),
		/// проанализировав собранные данные о файле. Возвращаемое булево значение определеет дальнейшее поведение -прерывание
		/// или продолжение процесса чтения.</summary>
		public static OptionsHandlerCallback OptionsHandler;

		internal enum DetectLevelBy
		{
			Tab,		//по отступам в начале строки
			Index,		//по уровню номера в индексе x.x.x.	
			NoDetect,	//не определять (уровень 0)
			Auto		//автоматика (по отступам или индексам или мы сами, в зависимости от того, что найдено первым)
		}

		internal class WriteOptions
		{
			public char PlaceHolder { get; set; }
		}

		internal class ReadOptions : SourceOptions
		{
			public DetectLevelBy LevelsDetection { get; set; }
		}

		#region Nested classes
		/// <summary>
		/// Owns its reader and keeps a per-line cursor, charPos: CheckLine must load a line before
		/// ParseLine reads the page from the line's end and the indent and index from its start.
		/// Each ParseLine resets the per-line fields, so Title, Page and Level describe only the
		/// last line.
		/// </summary>
		private class TocParser : IDisposable
		{
			private bool rightToLeft;
			private DetectLevelBy levelDetect;
			private int lineNum;
			private bool atEnd;
			private string errorMessage;
			private int level;
			private int page;
			private string title;
			private int tabIndents;
			private string index;
			private int indexLevel;
			private string line;

			private TocParser(StreamReader reader)
			{
				lineNum = 0;
				atEnd = false;
				errorMessage = "";
				level = 0;
				page = 0;
				title = "";

				levelDetect = DetectLevelBy.Tab;

				this.reader = reader;
			}


			public static TocParser Create(String fileName)
			{
				return Create(new StreamReader(fileName, true));
			}
			public static TocParser Create(StreamReader reader)
			{
				if (reader == null)
					throw new ArgumentNullException("reader");

				return new TocParser(reader);
			}


			/// <summary>
			/// With RightToLeft the offset is mirrored, so it counts from the string's end, the
			/// side ParseLevel starts on.
			/// </summary>
			public int CharPos
			{
				get
				{
					return rightToLeft ? line.Length - charPos : charPos;
				}
			}

			public bool CheckLine()
			{
				line = reader.ReadLine();
				if (line == null)
				{
					atEnd = true;
					return false;
				}
				
				lineNum++;
				string test = line.Trim();
				// Blank lines and lines starting or ending with // count toward LineNum but return
				// false without setting AtEnd, so the caller just reads on.
				if (test.Length == 0 || test.StartsWith("//") || test.EndsWith("//"))
				{
					return false;
				}

				// Only the page side is trimmed, so leading tabs that encode the level survive.
				line = rightToLeft ? line.TrimStart() : line.TrimEnd();
				return true;
			}


			private void ResetLine()
			{
				errorMessage = string.Empty;
				page = 0;
				title = "";
				level = 0;
				charPos = 0;
			}

			public bool ParseLine(out TocLine tocLine)
			{
				ResetLine();
				
				int posStart = 0;
				string page = "";
				tocLine = null;

				//page numbers. First read all numbers in page num
				//After read space place holders
				int state = 0;
				bool titleReached = false;
				// State 0 skips whitespace up to the first digit, state 1 collects digits up to a
				// placeholder, state 2 skips placeholders up to the first title character. For
				// "Intro .... 12" the scan meets 2, 1, a space, the dots, and stops on the "o"
				// with page 12.
				SeekToEnd();
				while (!titleReached && NextChar(false, out var ch))
					switch (state)
					{
						case 0:
							if (char.IsDigit(ch))
							{
								state = 1;
								// Digits are prepended when they are read from right to left, and appended
								// when RightToLeft reads them from left to right.
								page = rightToLeft ? page + ch : ch + page;
							}
							else if (!char.IsWhiteSpace(ch))
							{
								errorMessage = Res.GetString("S_ParsePageNumberExpected");
								return false;
							}
							break;
						case 1:
							if (char.IsDigit(ch))
								page = rightToLeft ? page + ch : ch + page;
							else if (IsPlaceHolder(ch))
								state = 2;
							else
							{
								// Digits run straight into text, as in "Chapter12", fail here
								// because no placeholder separates them.
								errorMessage = Res.GetString("S_ParseEmptySpaceExpected");
								return false;
							}
							break;
						case 2:
							if (!IsPlaceHolder(ch))
								titleReached = true;
							break;
					}

				// The line ran out before any title character, as in "12 ....": false comes back
				// with an empty message, and the caller still counts a warning.
				if (!titleReached)
					return false;

				posStart = charPos;

				// A digit run too long for an int is a warning for this line only.
				if (!int.TryParse(page, out this.page))
				{
					errorMessage = Res.GetString("S_ParsePageNumberExpected");
					return false;
				}
				level = ParseLevel();
				// posStart is saved before ParseLevel moves the cursor. In left-to-right mode it
				// is the title's last character, hence the +1: for "Intro .... 12" it is 4 and the
				// title is "Intro". Tabs become spaces before trimming, so indent tabs drop out of
				// the title.
				title = rightToLeft ? line.Substring(posStart).Replace("\t", " ").Trim() : line.Substring(0, posStart + 1).Replace("\t", " ").Trim();

				tocLine = new TocLine
				{
					Index = index,
					IndexLevel = indexLevel,
					Level = level,
					TabLevel = tabIndents,
					Title = title,
					Page = this.page
				};

				return true;
			}

			/// <summary>
			/// Leading spaces are skipped, every tab adds one indent, and the first run of
			/// non-whitespace is taken as the index, but only if whitespace follows it. indexLevel
			/// is that run's part count after splitting by Const.IndexDelimiters, minus one.
			/// </summary>
			private int ParseLevel()
			{
				bool hasIndex = false;
				bool isIndexBreak = false;
				bool isTabs = false;
				bool isTabBreak = false;
				tabIndents = 0;
				index = "";
				indexLevel = 0;
				level = -1;

				string indexText = "";
				SeekToBegin();
				while (NextChar(true, out var ch))
				{
					if (char.IsWhiteSpace(ch)) //space, '\t' or other
						if (hasIndex)
						{
							isIndexBreak = true;
							break; //end of index reached
						}
						else if (ch != '\t' && !isTabBreak)
						{
							continue;
						}

					switch (ch)
					{
						case '\t':
							isTabs = true;
							level++;
							tabIndents++;
							continue;

						default:
							if (isTabs)
							{
								if (ch != '\t')
								{
									isTabBreak = true;
								}

								if (char.IsWhiteSpace(ch))
									continue;
							}
							hasIndex = true;
							indexText += ch;
							break;
					}
				}

				if (isIndexBreak)
				{
					index = indexText;
					string[] parts = indexText.Split(Const.IndexDelimiters, StringSplitOptions.RemoveEmptyEntries);
					indexLevel = parts.Length - 1;
				}

				// Tab mode returns the tab count only when a tab was seen; the other modes return
				// indexLevel when an index was found; otherwise 0.
				if (level >= 0 && levelDetect == DetectLevelBy.Tab)
					return level + 1;
				if (levelDetect == DetectLevelBy.Index && isIndexBreak)
					return indexLevel;
				if (levelDetect != DetectLevelBy.Tab && isIndexBreak)
					return indexLevel;
				return 0;
			}

			/// <summary>
			/// The cursor moves before it reads; forward heads from the line's start toward the
			/// page side, reversed by RightToLeft. Leaving the string returns false with ch set to
			/// '\0'.
			/// </summary>
			private bool NextChar(bool forward, out char ch)
			{
				ch = '\0';

				if (forward != rightToLeft)
				{
					if (charPos >= line.Length)
						return false;
					charPos++;
				}
				else
				{
					if (charPos <= 0)
						return false;
					charPos--;
				}

				if (line.Length <= 0 || charPos < 0 || charPos >= line.Length)
					return false;
				ch = line[charPos];
				return true;
			}

			/// <summary>
			/// Both seeks park the cursor one step outside the line because NextChar moves before
			/// reading.
			/// </summary>
			private void SeekToEnd()
			{
				charPos = rightToLeft ? -1 : line.Length;
			}

			private void SeekToBegin()
			{
				charPos = rightToLeft ? line.Length : -1;
			}

			/// <summary>
			/// Whitespace, control characters and connector, dash and other punctuation act as
			/// leader. '?' and '!' are excluded, so a title ending in one keeps it.
			/// </summary>
			private bool IsPlaceHolder(char ch)
			{
				if (ch == '?' || ch == '!')
					return false;

				var category = CharUnicodeInfo.GetUnicodeCategory(ch);
				if (category >= UnicodeCategory.SpaceSeparator && category <= UnicodeCategory.Control)
					return true;
				if (category == UnicodeCategory.ConnectorPunctuation || category == UnicodeCategory.DashPunctuation)
					return true;
				return category == UnicodeCategory.OtherPunctuation;
			}

			void IDisposable.Dispose()
			{
				reader.Dispose();
			}

			private readonly StreamReader reader;
			private int charPos;

			public bool RightToLeft { get => rightToLeft;
				set => rightToLeft = value;
			}
			
			public DetectLevelBy LevelDetect { get => levelDetect;
				set => levelDetect = value;
			}
			
			public int LineNum => lineNum;

			public bool AtEnd => atEnd;

			public string ErrorMessage => errorMessage;

			public int Level => level;

			public int Page => page;

			public string Title => title;

		}

		internal class TocLine
		{
			public int Level { get; set; }
			public string Title { get; set; }
			public int TabLevel { get; set; } //из-за неизбежных ошибок точный уровень следует использовать только в
			public string Index { get; set; } //случае автоопределения при котором удачно найден
			public int IndexLevel { get; set; } //либо табуляция либо номера в индексе 
			public int Page { get; set; }
		}

		/// <summary>
		/// Holds every accepted line with maxima over them, so the options handler can judge the
		/// file before any outline is built.
		/// </summary>
		internal class Statistic
		{
			public Statistic()
			{
				MaxTabLevel = 0;
				MaxIndexLevel = 0;
				Lines = new List<TocLine>();
			}

			public List<TocLine> Lines { get; private set; }
			public Encoding DetectedEncoding { get; set; }
			public int MaxTabLevel { get; set; }
			public int MaxIndexLevel { get; set; }
			public int MaxTitleLength { get; set; }
			public int MaxPageNum { get; set; }
			public String FileName { get; set; }
			public bool HasWarnings { get; set; }
		}

		/// <summary>
		/// Both arguments go by ref so a handler can replace them; returning false cancels the
		/// import.
		/// </summary>
		public delegate bool OptionsHandlerCallback(ref Statistic statistic, ref ReadOptions options);
		#endregion Nested classes

		public override void ReadOutline(String fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartImporting", "TXT"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);

			Statistic statistic;
			if (args.Length != 0 && (args[0] is Encoding))
			{
				statistic = ComputeStatistic(fileName, (Encoding)args[0]);
			}
			else
			{
				statistic = ComputeStatistic(fileName);
			}

			var options = new ReadOptions();
			// Without a handler, or when it declines, the model is left untouched.
			if (OptionsHandler == null || !OptionsHandler(ref statistic, ref options))
				return;

			TraceOutput.Debug("\tLevels detection: {0}", options.LevelsDetection.ToString().ToLower());
			TraceOutput.Debug("\tText encoding: {0} ", statistic.DetectedEncoding.WebName);

			// построение оглавления
			int i = 0;
			foreach (TocLine item in statistic.Lines)
			{
				i++;

				int level = 0;
				// NoDetect has no case and stays at level 0. Auto prefers tabs if any line had
				// one, then indexes, else 2.
				switch (options.LevelsDetection)
				{
					case DetectLevelBy.Index:
						level = item.IndexLevel; 
						break;
					case DetectLevelBy.Tab:
						level = item.TabLevel;
						break;
					case DetectLevelBy.Auto: 
						if (statistic.MaxTabLevel > 0)
							level = item.TabLevel;
						else if (statistic.MaxIndexLevel > 0)
							level = item.IndexLevel;
						else
							level = 2;
						break;
				}

				var outline = new Outline(i, item.Page, item.Title);
				// Level 0, or no node at level - 1, puts the line at the top.
				Outline lastOutline = GetLastNodeAtLevel(model, level - 1);
				if (lastOutline == null)
					model.Nodes.Add(outline);
				else
					lastOutline.Nodes.Add(outline);
			}

			TraceOutput.Info(statistic.HasWarnings ? Res.GetString("S_ImportedWithWarnings") : Res.GetString("S_BookmarksImported"));

		}

		private static Outline GetLastNodeAtLevel(TreeModel model, int level)
		{
			if (level < 0)
				return null;

			return GetLastNodeAtLevel(model.Nodes, level);
		}
		/// <summary>
		/// Only the last child at each depth is followed, so a line can attach only to the newest
		/// branch.
		/// </summary>
		private static Outline GetLastNodeAtLevel(IList<Node> nodes, int level)
		{
			if (nodes.Count == 0)
				return null;

			Outline outline = (Outline)nodes[nodes.Count - 1];
			if (outline.Level == level)
				return outline;
			return GetLastNodeAtLevel(outline.Nodes, level);
		}

		internal static Statistic ComputeStatistic(String fileName)
		{
			return ComputeStatistic(fileName, null);
		}

		public static Statistic ComputeStatistic(String fileName, Encoding encoding)
		{
			var statistic = new Statistic();

			using (StreamReader r = (encoding == null) ? OpenTextFile(fileName) : new StreamReader(fileName, encoding, false))
			{
				statistic.FileName = fileName;
				// The byte-order mark is detected on the first read, so one character is peeked first.
				r.Peek();
				statistic.DetectedEncoding = r.CurrentEncoding;
				using (var tocParser = TocParser.Create(r))
				{
					while (!tocParser.AtEnd)
					{

						if (tocParser.CheckLine())
						{
							TocLine tocLine;
							if (tocParser.ParseLine(out tocLine))
							{
								statistic.MaxIndexLevel = Math.Max(tocLine.IndexLevel, statistic.MaxIndexLevel);
								statistic.MaxTabLevel = Math.Max(tocLine.TabLevel, statistic.MaxTabLevel);
								statistic.MaxTitleLength = Math.Max(tocLine.Title.Length, statistic.MaxTitleLength);
								statistic.MaxPageNum = Math.Max(tocLine.Page, statistic.MaxPageNum);
								statistic.Lines.Add(tocLine);
							}
							else
							{
								// A rejected line stays out of Lines and is logged with its line
								// number and cursor position; parsing goes on.
								statistic.HasWarnings = true;
								TraceOutput.Warning(Res.GetString("S_TextParseWarn", tocParser.LineNum, tocParser.CharPos, tocParser.ErrorMessage));
							}
						}
					}
				}
			}

			return statistic;
		}

		private static StreamReader OpenTextFile(string fileName)
		{
			return PlatformUtils.IsWindowsOS ? EncodingUtility.OpenTextFile(fileName) : new StreamReader(fileName, true);
		}

		public override void WriteOutline(String fileName, OutlineModel model, params object[] args)
		{
			int maxLevel = 0;
			int maxPage = 0;
			int maxLength = 0;
			int tabSize = Properties.Settings.Default.TabSize;

			TraceOutput.Info(Res.GetString("S_StartWriting", "TXT"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);

			foreach (Outline node in model.AllOutlines)
			{
				int level = node.Level;
				maxLength = Math.Max(node.Text.Length + level * tabSize, maxLength);
				// Only the digit count of the largest page number is used below.
				maxPage = Math.Max(node.Page, maxPage);
				maxLevel = Math.Max(level, maxLevel);
			}

			StringBuilder sb = new StringBuilder();
			foreach (Outline node in model.AllOutlines)
			{
				int level = node.Level;
				string pageStr = node.Page.ToString().PadLeft(maxPage.ToString().Length);
				// A line is level tabs, the title, dots up to maxLength plus four, and the page
				// padded to the largest page's digit count. With tabSize 4, maxLength 20 and pages
				// up to 120, a level-1 "Intro" on page 7 gets 20 - 5 - 4 + 4 = 15 dots and page "
				// 7".
				string line = (level > 0 ? new String('\t', level) : "") + node.Text + new String('.', maxLength - node.Text.Length - level * tabSize + 4) + pageStr;

				sb.AppendLine(line);
			}

			File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
			TraceOutput.Info(Res.GetString("S_BookmarksWriten"));
		}

	}
}
