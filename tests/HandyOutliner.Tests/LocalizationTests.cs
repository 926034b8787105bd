using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HandyOutliner.Tests
{
    public class LocalizationTests
    {
        private class SampleForm : Form
        {
            public readonly Button okButton = new Button { Name = "okButton", Text = "OK" };
            public readonly Label plainLabel = new Label { Name = "plainLabel", Text = "plain" };
            public readonly ToolStripDropDownButton menuItem = new ToolStripDropDownButton { Name = "menuItem", Text = "Menu" };
            public readonly ToolStripMenuItem subItem = new ToolStripMenuItem { Name = "subItem", Text = "Sub" };
            public readonly ToolStripMenuItem copyItem = new ToolStripMenuItem { Name = "copyItem", Text = "Copy" };

            public SampleForm()
            {
                Text = "Sample";
                var panel = new Panel { Name = "panel" };
                panel.Controls.Add(okButton);
                Controls.Add(panel);
                menuItem.DropDownItems.Add(subItem);
                Controls.Add(new ToolStrip(menuItem) { Name = "toolStrip" });
                plainLabel.ContextMenuStrip = new ContextMenuStrip();
                plainLabel.ContextMenuStrip.Items.Add(copyItem);
                Controls.Add(plainLabel);
            }
        }

        private static XmlLocalizer CreateLocalizer()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "en.xml"), @"<language name='English'>
  <string key='S_A'>A</string><string key='S_B'>B {0}</string>
  <form name='SampleForm'>
    <control name='$this' text='Sample'/><control name='okButton' text='OK'/>
    <control name='menuItem' text='Menu' tooltip='Open menu'/><control name='subItem' text='Sub'/><control name='copyItem' text='Copy'/>
  </form>
</language>");
            File.WriteAllText(Path.Combine(dir, "ru.xml"), @"<language name='Русский'>
  <string key='S_A'>А</string>
  <form name='SampleForm'>
    <control name='$this' text='Образец'/><control name='okButton' text='Да'/>
    <control name='menuItem' text='Меню' tooltip='Открыть меню'/><control name='subItem' text='Пункт'/><control name='copyItem' text='Копировать'/>
  </form>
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
            Assert.Empty(en.Except(Res.GetLanguageInfo("ru").Texts.Keys));
        }

        [Fact]
        public void MissingKeyFallsBackToEnglishThenToKey()
        {
            var localizer = CreateLocalizer();
            localizer.CurrentLanguage = "ru";
            Assert.Equal(new[] { "en", "ru" }, localizer.Languages);
            Assert.Equal("А", localizer.GetString("S_A"));
            Assert.Equal("B 5", localizer.GetString("S_B", 5));
            Assert.Equal("S_Missing", localizer.GetString("S_Missing"));
        }

        [Fact]
        public void LocalizeSetsAndRestoresControlTexts()
        {
            var localizer = CreateLocalizer();
            using (var form = new SampleForm())
            {
                localizer.CurrentLanguage = "ru";
                localizer.Localize(form);
                Assert.Equal(new[] { "Образец", "Да", "Меню", "Открыть меню", "Пункт", "Копировать", "plain" },
                    new[] { form.Text, form.okButton.Text, form.menuItem.Text, form.menuItem.ToolTipText, form.subItem.Text, form.copyItem.Text, form.plainLabel.Text });
                localizer.CurrentLanguage = "en";
                localizer.Localize(form);
                Assert.Equal(new[] { "Sample", "OK", "Menu", "Open menu", "Sub", "Copy", "plain" },
                    new[] { form.Text, form.okButton.Text, form.menuItem.Text, form.menuItem.ToolTipText, form.subItem.Text, form.copyItem.Text, form.plainLabel.Text });
            }
        }
    }
}
