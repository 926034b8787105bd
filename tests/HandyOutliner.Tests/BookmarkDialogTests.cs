/*
 * Checks that the main form's AddNode and EditNode handlers open BookmarkDetailsDialog, fill it
 * from the selected outline, and apply its title and page only when it is accepted. Each test
 * queues an answer that runs while the modal dialog is up, then inspects the outline model and
 * tree after the handler returns.
 */
using System.Windows.Forms;
using Xunit;

namespace HandyOutliner.Tests
{
    public class BookmarkDialogTests
    {
        /// <summary>
        /// Types the title and page as text, as a user would, then clicks accept so the handler
        /// sees an accepted dialog.
        /// </summary>
        private static void Fill(BookmarkDetailsDialog dialog, string title, int page)
        {
            FormDriver.Find<TextBox>(dialog, "titleTextBox").Text = title;
            FormDriver.Find<NumericUpDown>(dialog, "pageUpDown").Text = page.ToString();
            FormDriver.Find<Button>(dialog, "acceptButton").PerformClick();
        }

        [Fact]
        public void AddNodeAppendsTheNewBookmark()
        {
            using (var form = FormDriver.OpenMainForm())
            {
                string shownTitle = null;
                FormDriver.Answer<BookmarkDetailsDialog>(() => FormDriver.Call(form, "AddNode"), dialog =>
                {
                    shownTitle = FormDriver.Find<TextBox>(dialog, "titleTextBox").Text;
                    Fill(dialog, "Preface", 7);
                });
                // An empty title box shows that AddNode opens the dialog blank, not prefilled.
                Assert.Equal("", shownTitle);
                var added = Assert.Single(FormDriver.Outlines(form));
                Assert.Equal("Preface", added.Text);
                Assert.Equal(7, added.Page);
                // The new bookmark also becomes the tree's selected node.
                Assert.Same(added, form.tree.SelectedNode.Tag);
            }
        }

        [Fact]
        public void EditNodeChangesTitleAndPageOnlyOnOk()
        {
            using (var form = FormDriver.OpenMainForm("<BookmarkExport><Item ID='1' Name='Intro' Page='3' Open='0'/></BookmarkExport>"))
            {
                Outline outline = FormDriver.Outlines(form)[0];
                FormDriver.Select(form, outline);
                FormDriver.Answer<BookmarkDetailsDialog>(() => FormDriver.Call(form, "EditNode"), dialog =>
                {
                    FormDriver.Find<TextBox>(dialog, "titleTextBox").Text = "Changed";
                    // Cancelling after changing the title must leave the outline untouched.
                    dialog.CancelButton.PerformClick();
                });
                Assert.Equal("Intro", outline.Text);

                string shown = null;
                FormDriver.Answer<BookmarkDetailsDialog>(() => FormDriver.Call(form, "EditNode"), dialog =>
                {
                    shown = FormDriver.Find<TextBox>(dialog, "titleTextBox").Text + "/" + FormDriver.Find<NumericUpDown>(dialog, "pageUpDown").Value;
                    Fill(dialog, "Introduction", 5);
                });
                // The dialog opened with the current title and page, Intro and 3, joined as
                // Intro/3.
                Assert.Equal("Intro/3", shown);
                // Single also proves that editing replaced the node in place and added none.
                Outline edited = (Outline)Assert.Single(form.tree.AllNodes).Tag;
                Assert.Equal("Introduction", edited.Text);
                Assert.Equal(5, edited.Page);
            }
        }
    }
}
