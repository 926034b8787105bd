/*
 * Tests the Res language switcher, the bundled Russian strings, the XmlLocalizer fallbacks, and
 * the main window's language menu with its saved setting. Res and Settings are shared, so tests
 * that change the language put English back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HandyOutliner.Properties;
using Xunit;

namespace HandyOutliner.Tests
{
    public class LocalizationTests
    {
        private static XmlLocalizer CreateLocalizer()
        {
            // A Guid-named folder keeps each call's language files apart from other runs.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "en.xml"), @"<language name='English'>
  <string key='S_A'>A</string><string key='S_B'>B {0}</string>
</language>");
            // The Russian file lacks S_B, which lets the test check the fallback to English.
            File.WriteAllText(Path.Combine(dir, "ru.xml"), @"<language name='Русский'>
  <string key='S_A'>А</string>
</language>");
            return new XmlLocalizer(dir);
        }

        [Fact]
        public void ResSwitchesLanguage()
        {
            try
            {
                Assert.Contains("ru", Res.Languages);
                Assert.Equal("Русский", Res.GetNativeName("ru"));
                Res.SetLanguage("ru");
                Assert.Equal("Ошибка", Res.GetString("S_Error"));
                // The arguments 3, 7 and "x" fill the Russian parse-warning template.
                Assert.Equal("Строка 3, позиция 7: x", Res.GetString("S_TextParseWarn", 3, 7, "x"));
                Res.SetLanguage("en");
                Assert.Equal("Error", Res.GetString("S_Error"));
            }
            finally
            {
                Res.SetLanguage("en");
            }
        }

        [Fact]
        public void RussianFileHasEveryEnglishEntry()
        {
            var en = Res.GetLanguageInfo("en").Texts.Keys;
            // Except yields the English keys that Russian lacks, so empty means Russian covers
            // every key.
            Assert.Empty(en.Except(Res.GetLanguageInfo("ru").Texts.Keys));
        }

        [Fact]
        public void MissingKeyFallsBackToEnglishThenToKey()
        {
            var localizer = CreateLocalizer();
            localizer.CurrentLanguage = "ru";
            Assert.Equal(new[] { "en", "ru" }, localizer.Languages);
            Assert.Equal("А", localizer.GetString("S_A"));
            // S_B is absent in Russian, so the English "B {0}" is used and formatted with 5.
            Assert.Equal("B 5", localizer.GetString("S_B", 5));
            // A key found in no language comes back as the key itself.
            Assert.Equal("S_Missing", localizer.GetString("S_Missing"));
        }

        private static string[] Labels(MainForm form)
        {
            return new[] { FormDriver.Field<Label>(form, "bookmarkFileLabel").Text, FormDriver.Field<ToolStripButton>(form, "saveButton").ToolTipText };
        }

        private static void ChooseLanguage(MainForm form, string language)
        {
            FormDriver.Field<ToolStripMenuItem>(form, "languageButton").DropDownItems.Cast<ToolStripItem>()
                .Single(item => (string)item.Tag == language).PerformClick();
        }

        [Fact]
        public void LanguageMenuRelabelsTheWindowAndTheChoiceIsKeptForTheNextStart()
        {
            try
            {
                using (var form = FormDriver.OpenMainForm())
                {
                    ChooseLanguage(form, "ru");
                    Assert.Equal(new[] { "Источник закладок:", "Сохранить закладки" }, Labels(form));
                    form.Close();
                }
                // Reload reads the stored settings again, proving the language was saved and not
                // only held in memory.
                Settings.Default.Reload();
                Assert.Equal("ru", Settings.Default.Language);
                // A second window starts in Russian, taken from the saved setting.
                using (var form = FormDriver.OpenMainForm())
                {
                    Assert.Equal(new[] { "Источник закладок:", "Сохранить закладки" }, Labels(form));
                    ChooseLanguage(form, "en");
                    Assert.Equal(new[] { "Bookmark source:", "Save Bookmarks" }, Labels(form));
                }
            }
            finally
            {
                // Both the live language and the saved setting go back to English so later tests
                // and starts see English labels.
                Res.SetLanguage("en");
                Settings.Default.Language = "en";
                Settings.Default.Save();
            }
        }
    }
}
