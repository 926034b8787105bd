/*
 * Drives the main window's jobs end to end through FormDriver: opening XML and PDF outlines,
 * writing an outline into a PDF, saving text and XML copies, expanding and collapsing, clearing,
 * the log panel, font and stay-on-top, update checks, About, and dropped text. Trees are compared
 * as OutlineSourceTests.Dump strings, which the expected values show as name#page with children in
 * parentheses, such as A#1(A1#2),B#3. Modal dialogs are answered by callbacks while the handler
 * that opened them is still running, and settings a test changes are reset in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using HandyOutliner.Controls;
using HandyOutliner.Properties;
using Xunit;

namespace HandyOutliner.Tests
{
    /// <summary>The main window's jobs, run through its buttons, menu items and dialogs.</summary>
    public class MainFormJobsTests
    {
        /// <summary>
        /// Two top-level bookmarks, with A holding one child; loaded, it dumps as A#1(A1#2),B#3.
        /// </summary>
        private const string Outline = @"<BookmarkExport>
  <Item ID='1' Name='A' Page='1' Open='0'><Item ID='2' Name='A1' Page='2' Open='0'/></Item>
  <Item ID='3' Name='B' Page='3' Open='0'/>
</BookmarkExport>";

        private static string Dump(MainForm form)
        {
            return OutlineSourceTests.Dump(((OutlineModel)form.tree.Model).Nodes);
        }

        private static string BoxText(MainForm form, string name)
        {
            return FormDriver.Field<TextBox>(form, name).Text;
        }

        /// <summary>
        /// Clicks the browse button and types fileName into the file dialog it opens, so the
        /// loading happens inside the click.
        /// </summary>
        private static void Open(MainForm form, string fileName)
        {
            FormDriver.AnswerFileDialog(() => FormDriver.Field<Button>(form, "bookmarkFileOpenButton").PerformClick(), fileName);
        }

        [Fact]
        public void OpeningAnXmlFileShowsItsTree()
        {
            string xml = FormDriver.TempFile(".xml", Outline);
            using (var form = FormDriver.OpenMainForm())
            {
                Open(form, xml);
                Assert.Equal("A#1(A1#2),B#3", Dump(form));
                Assert.Equal(xml, BoxText(form, "bookmarkFileTextBox"));
                // An XML source leaves the target document empty.
                Assert.Equal("", BoxText(form, "targetDocTextBox"));
            }
        }

        [Fact]
        public void OpeningAPdfSavesAnXmlCopyAndMakesItTheTarget()
        {
            string pdf = OutlineSourceTests.MakePdf(Path.GetTempPath(), 3, document =>
            {
                document.Outlines.Add("A", document.Pages[0]).Outlines.Add("A1", document.Pages[1]);
                document.Outlines.Add("B", document.Pages[2]);
            });
            using (var form = FormDriver.OpenMainForm())
            {
                Open(form, pdf);
                Assert.Equal("A#1(A1#2),B#3", Dump(form));
                // Opening a PDF writes its outline to a file named with .xml appended, shows that
                // file as the source, and makes the PDF the target.
                Assert.Equal(pdf + ".xml", BoxText(form, "bookmarkFileTextBox"));
                Assert.Equal(pdf, BoxText(form, "targetDocTextBox"));
            }
            Assert.Equal("A#1(A1#2),B#3", OutlineSourceTests.ReadBack(pdf + ".xml"));
        }

        [Fact]
        public void WriteOutlinePutsTheTreeIntoThePdf()
        {
            string pdf = OutlineSourceTests.MakePdf(Path.GetTempPath());
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Field<TextBox>(form, "targetDocTextBox").Text = pdf;
                // Success is reported by a message box whose text is S_BookmarksWriten; it is
                // closed with OK.
                Assert.Equal(Res.GetString("S_BookmarksWriten"),
                    FormDriver.AnswerMessageBox(() => FormDriver.Click(form, "writeButton"), DialogResult.OK));
            }
            // Reading the PDF back proves the tree was written into it.
            Assert.Equal("A#1(A1#2),B#3", OutlineSourceTests.ReadBack(pdf));
        }

        [Fact]
        public void SaveWritesTextAndSaveCopyAsWritesXml()
        {
            string txt = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            string xml = Path.ChangeExtension(txt, ".xml");
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Select(form, FormDriver.Outlines(form)[0]);
                // Moving A down gives B#3,A#1(A1#2), so the saved files can be told apart from the
                // loaded order.
                FormDriver.Click(form, "moveDownButton");
                FormDriver.Field<TextBox>(form, "bookmarkFileTextBox").Text = txt;
                // Save writes the .txt path shown in the box and must clear tocModified.
                FormDriver.Click(form, "saveButton");
                Assert.False(FormDriver.Field<bool>(form, "tocModified"));
                FormDriver.AnswerFileDialog(() => FormDriver.Click(form, "saveCopyAsButton"), xml);
                Assert.Equal("B#3,A#1(A1#2)", OutlineSourceTests.ReadBack(xml));

                // Loading the text file back shows TocOptionsDialog; accepting it must restore the
                // moved order.
                FormDriver.Answer<TocOptionsDialog>(() => FormDriver.Call(form, "LoadOutline", txt), dialog =>
                    FormDriver.Find<Button>(dialog, "acceptButton").PerformClick());
                Assert.Equal("B#3,A#1(A1#2)", Dump(form));
            }
        }

        [Fact]
        public void ExpandAllAndCollapseAll()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Click(form, "collapseAllButton");
                // Only the first root child is checked, as A is the one node with a child.
                Assert.False(form.tree.Root.Children[0].IsExpanded);
                FormDriver.Click(form, "expandAllButton");
                Assert.True(form.tree.Root.Children[0].IsExpanded);
            }
        }

        [Fact]
        public void ClearAllEmptiesTreePathsAndLog()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Field<TextBox>(form, "targetDocTextBox").Text = "doc.pdf";
                FormDriver.Click(form, "clearButton");
                Assert.Empty(form.tree.AllNodes);
                Assert.Equal("", BoxText(form, "bookmarkFileTextBox") + BoxText(form, "targetDocTextBox"));
                // The log ListView is emptied as well.
                Assert.Empty(FormDriver.Find<ListView>(form, "listView").Items);
            }
        }

        [Fact]
        public void LogPanelShowsMessagesWithIconsAndCopiesAndClears()
        {
            using (var form = FormDriver.OpenMainForm())
            {
                // A warning written through TraceOutput appears as the log's last row, with image
                // index 3.
                TraceOutput.Warning("Careful");
                var list = FormDriver.Find<ListView>(form, "listView");
                ListViewItem item = list.Items[list.Items.Count - 1];
                Assert.Equal("Careful", item.Text);
                Assert.Equal(3, item.ImageIndex);

                var log = FormDriver.Field<TraceOutputControl>(form, "traceOutputControl2");
                item.Selected = true;
                FormDriver.Field<ToolStripMenuItem>(log, "copyMenuItem").PerformClick();
                // Copy puts the selected row's text on the clipboard, followed by a newline.
                Assert.Equal("Careful" + Environment.NewLine, Clipboard.GetText());
                FormDriver.Field<ToolStripMenuItem>(log, "clearMenuItem").PerformClick();
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void FontIsAppliedAndKeptAndStayOnTopFollowsTheMenu()
        {
            try
            {
                using (var form = FormDriver.OpenMainForm())
                {
                    FormDriver.AnswerCommonDialog(() => FormDriver.Click(form, "fontMenuItem"), dialog =>
                    {
                        // The family list is found by its containing DejaVu Serif, so that font
                        // must be installed.
                        ListBox families = dialog.Controls.OfType<ListBox>().First(l => l.FindStringExact("DejaVu Serif") >= 0);
                        families.SelectedIndex = families.FindStringExact("DejaVu Serif");
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    });
                    Assert.Equal("DejaVu Serif", form.Font.Name);
                    // Reload proves the font was saved, not only applied to the window.
                    Settings.Default.Reload();
                    Assert.Equal("DejaVu Serif", Settings.Default.Font.Name);

                    FormDriver.Click(form, "topMostMenuItem");
                    Assert.True(form.TopMost);
                    // A second click turns TopMost off again, so the item toggles.
                    FormDriver.Click(form, "topMostMenuItem");
                    Assert.False(form.TopMost);
                }
            }
            finally
            {
                // Clearing the saved font keeps later windows on the default font.
                Settings.Default.Font = null;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Runs check while the update server's version file, announcing version, is served on a
        /// free local port set as the proxy of every web request.
        /// </summary>
        private static void ServeVersion(string version, Action check)
        {
            // Port 0 lets the system pick a free port; the probe is stopped at once so
            // HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // One request is served: the callback answers a single context and begins no other.
            listener.BeginGetContext(result =>
            {
                HttpListenerResponse response = listener.EndGetContext(result).Response;
                byte[] body = Encoding.UTF8.GetBytes("<version><value>" + version + "</value>" +
                    "<changes lang='ru'>Исправления</changes><changes lang='en'>Fixes</changes></version>");
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }, null);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Requests that use the default proxy reach the local listener, whatever host they
            // name.
            WebRequest.DefaultWebProxy = new WebProxy(IPAddress.Loopback.ToString(), port);
            try
            {
                check();
            }
            finally
            {
                // The old proxy is restored and the listener closed even when check throws.
                WebRequest.DefaultWebProxy = proxy;
                listener.Close();
            }
        }

        [Fact]
        public void CheckForUpdatesShowsTheNewVersionOrSaysThereIsNone()
        {
            using (var form = FormDriver.OpenMainForm())
            {
                string shown = null;
                ServeVersion("1.1.7.0", () => FormDriver.Answer<UpdatesForm>(() => FormDriver.Click(form, "checkForUpdatesMenuItem"), updates =>
                {
                    shown = FormDriver.Field<Label>(updates, "versionLabel").Text + "|" + FormDriver.Field<TextBox>(updates, "changesTextBox").Text;
                    updates.Close();
                }));
                // The English changes text is shown because the language is English.
                Assert.Equal(Res.GetString("S_HasNewVersion") + " - 1.1.7.0|Fixes", shown);

                // Serving the program's own version yields the no-updates message box instead.
                ServeVersion(VersionInfo.AssemblyVersion, () => Assert.Equal(Res.GetString("S_NoUpdates"),
                    FormDriver.AnswerMessageBox(() => FormDriver.Click(form, "checkForUpdatesMenuItem"), DialogResult.OK)));
            }
        }

        [Fact]
        public void AboutShowsProductVersionAndCopyright()
        {
            using (var form = FormDriver.OpenMainForm())
            {
                string[] shown = null;
                FormDriver.Answer<AboutDialog>(() => FormDriver.Click(form, "aboutButton"), about =>
                {
                    shown = new[] { "productLabel", "versionLabel", "copyrightLabel" }.Select(name => FormDriver.Field<Label>(about, name).Text).ToArray();
                    about.Close();
                });
                Assert.Equal(new[] { "HandyOutliner for DjVu / PDF", "Version 1.1.6.3", VersionInfo.AssemblyCopyright }, shown);
            }
        }

        [Fact]
        public void TextDroppedOnTheEmptyOutlineBecomesABookmark()
        {
            using (var form = FormDriver.OpenMainForm())
            {
                // Leading and trailing space and the line break are expected to be dropped, and
                // the inner run of spaces and tab cut to one space.
                var data = new DataObject(DataFormats.Text, "  Chapter \t One\r\n");
                // The drop handler is called directly with a Copy drag carrying the text.
                FormDriver.Call(form, "OnTocTreeDragDrop", form.tree, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // A bookmark made from dropped text gets page 0.
                Assert.Equal("Chapter One#0", Dump(form));
            }
        }
    }
}
