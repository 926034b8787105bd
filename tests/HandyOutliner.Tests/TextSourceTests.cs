/*
 * Checks the plain-text table-of-contents importer. TextSource splits each line into a title and a
 * page, skips or warns about some lines, and counts nesting levels. LoadOutline asks for options
 * through TocOptionsDialog before it fills the outline. Parse writes the text to a temporary .txt
 * file and returns the statistic computed from it.
 */
using System.Linq;
using System.Windows.Forms;
using HandyOutliner.IO;
using Xunit;

namespace HandyOutliner.Tests
{
    public class TextSourceTests
    {
        private static TextSource.Statistic Parse(string text)
        {
            return TextSource.ComputeStatistic(FormDriver.TempFile(".txt", text));
        }

        [Fact]
        public void PageNumberIsReadAfterTheLeader()
        {
            // The page is the trailing number; the leader before it is dropped from the title,
            // whether it is dots, a dash, a single space or tabs.
            var lines = Parse("Preface ..... 5\nChapter One - 12\nWhat is it? 30\nTabbed\t\t7\n").Lines;
            Assert.Equal(new[] { "Preface", "Chapter One", "What is it?", "Tabbed" }, lines.Select(l => l.Title));
            Assert.Equal(new[] { 5, 12, 30, 7 }, lines.Select(l => l.Page));
        }

        [Fact]
        public void CommentAndBlankLinesAreSkippedWithoutWarnings()
        {
            // Only "One 1" counts: the "//" line, the blank line and the line ending in "//" are
            // all skipped, and none of them raises a warning.
            var statistic = Parse("// contents\n\nOne 1\nTwo 2 //\n");
            Assert.Single(statistic.Lines);
            Assert.False(statistic.HasWarnings);
        }

        [Fact]
        public void LinesWithoutPageOrLeaderAreWarnedAndLeftOut()
        {
            // "No page here" has no number and "Glued12" has no gap before its number, so both
            // give warnings and only Good stays.
            var statistic = Parse("No page here\nGlued12\nGood 3\n");
            Assert.True(statistic.HasWarnings);
            Assert.Equal("Good", statistic.Lines.Single().Title);
        }

        [Fact]
        public void LevelsAreCountedByTabsAndByIndex()
        {
            // Tab level counts leading tabs; index level counts the dots in the leading number, so
            // 1.1.1 is level 2.
            var statistic = Parse("1 Intro 1\n\t1.1 Basics 2\n\t\t1.1.1 Deep 3\n2 Next 4\n");
            Assert.Equal(new[] { 0, 1, 2, 0 }, statistic.Lines.Select(l => l.TabLevel));
            Assert.Equal(new[] { 0, 1, 2, 0 }, statistic.Lines.Select(l => l.IndexLevel));
            Assert.Equal(2, statistic.MaxTabLevel);
            Assert.Equal(2, statistic.MaxIndexLevel);
        }

        [Fact]
        public void OpeningATableOfContentsAsksForOptions()
        {
            string file = FormDriver.TempFile(".txt", "1 Intro 1\n1.1 Basics 2\n1.1.1 Deep 3\n2 Next 4\n");
            using (var form = FormDriver.OpenMainForm())
            {
                // Cancelling the options dialog loads nothing.
                FormDriver.Answer<TocOptionsDialog>(() => FormDriver.Call(form, "LoadOutline", file), dialog =>
                    FormDriver.Find<Button>(dialog, "cancelButton").PerformClick());
                Assert.Empty(FormDriver.Outlines(form));

                FormDriver.Answer<TocOptionsDialog>(() => FormDriver.Call(form, "LoadOutline", file), dialog =>
                {
                    // The file has no tabs and the index option starts checked; the accepted
                    // titles keep their numbers and take their levels from them.
                    Assert.True(FormDriver.Find<RadioButton>(dialog, "levelByIndexRadioButton").Checked);
                    Assert.Contains("Basics", FormDriver.Find<RichTextBox>(dialog, "sampleTextBox").Text);
                    FormDriver.Find<Button>(dialog, "acceptButton").PerformClick();
                });
                var outlines = FormDriver.Outlines(form);
                Assert.Equal(new[] { "1 Intro", "1.1 Basics", "1.1.1 Deep", "2 Next" }, outlines.Select(o => o.Text));
                Assert.Equal(new[] { 0, 1, 2, 0 }, outlines.Select(o => o.Level));
            }
        }

        [Fact]
        public void EncodingChosenInTheOptionsIsImported()
        {
            string file = FormDriver.TempFile(".txt", "");
            System.IO.File.WriteAllBytes(file, System.Text.Encoding.GetEncoding(1251).GetBytes("Глава ..... 1\n"));
            using (var form = FormDriver.OpenMainForm())
            {
                FormDriver.Answer<TocOptionsDialog>(() => FormDriver.Call(form, "LoadOutline", file), dialog =>
                {
                    var encodings = FormDriver.Find<ComboBox>(dialog, "encodingComboBox");
                    // Picks the combo item whose text ends in "- 1251", the code page the file was
                    // written in; the title only reads correctly when the bytes are decoded with
                    // it.
                    encodings.SelectedIndex = encodings.Items.Cast<object>().ToList().FindIndex(item => item.ToString().EndsWith("- 1251"));
                    FormDriver.Find<Button>(dialog, "acceptButton").PerformClick();
                });
                Assert.Equal("Глава", FormDriver.Outlines(form).Single().Text);
            }
        }
    }
}
