/*
 * Checks page-number shifting by a fixed offset or a C# expression, over a scope chosen relative
 * to the selected node. It drives this through ShiftPageNumDialog and through the form's
 * ShiftPageNumbers and RevertPageNumbers. Pages lists every outline in the order A, A1, A2, B, B1,
 * C. The dialog tests expect the dialog to change the model while it is open, accepting to keep
 * those pages, and closing to restore the pages from before it opened.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HandyOutliner.Tests
{
    public class ShiftPageNumbersTests
    {
        // A(10) > A1(11), A2(12); B(20) > B1(21); C(30)
        private const string Outline = @"<BookmarkExport>
  <Item ID='1' Name='A' Page='10' Open='0'><Item ID='2' Name='A1' Page='11' Open='0'/><Item ID='3' Name='A2' Page='12' Open='0'/></Item>
  <Item ID='4' Name='B' Page='20' Open='0'><Item ID='5' Name='B1' Page='21' Open='0'/></Item>
  <Item ID='6' Name='C' Page='30' Open='0'/>
</BookmarkExport>";

        private static int[] Pages(MainForm form)
        {
            // Order A, A1, A2, B, B1, C, matching the fixture pages 10, 11, 12, 20, 21, 30.
            return FormDriver.Outlines(form).Select(o => o.Page).ToArray();
        }

        private static Outline Named(MainForm form, string title)
        {
            return FormDriver.Outlines(form).Single(o => o.Text == title);
        }

        [Fact]
        public void OffsetPreviewIsKeptOnAcceptAndRevertedOnClose()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                int[] preview = null;
                FormDriver.Select(form, Named(form, "B"));
                // Answer runs Execute and hands the open dialog to the callback.
                FormDriver.Answer<ShiftPageNumDialog>(() => ShiftPageNumDialog.Execute(form), dialog =>
                {
                    // Setting the offset already changes the model: with the default scope, all
                    // six pages go up by 2.
                    FormDriver.Find<NumericUpDown>(dialog, "offsetUpdown").Value = 2;
                    Assert.Equal(new[] { 12, 13, 14, 22, 23, 32 }, Pages(form));
                    // A new scope moves the preview onto the selected node alone.
                    FormDriver.Find<ComboBox>(dialog, "scopeComboBox").SelectedIndex = 1;
                    preview = Pages(form);
                    FormDriver.Find<Button>(dialog, "acceptButton").PerformClick();
                });
                // With the scope on the selected node, only B keeps the +2 (20 to 22), and the
                // rest fall back to their original pages.
                Assert.Equal(new[] { 10, 11, 12, 22, 21, 30 }, preview);
                Assert.Equal(preview, Pages(form));

                // With nothing selected the offset still shifts all nodes.
                form.tree.SelectedNode = null;
                FormDriver.Answer<ShiftPageNumDialog>(() => ShiftPageNumDialog.Execute(form), dialog =>
                {
                    // -5 on all nodes moves A from 10 to 5 while the dialog is open; Close undoes
                    // it and leaves the accepted pages.
                    FormDriver.Find<NumericUpDown>(dialog, "offsetUpdown").Value = -5;
                    Assert.Equal(5, Named(form, "A").Page);
                    dialog.Close();
                });
                Assert.Equal(new[] { 10, 11, 12, 22, 21, 30 }, Pages(form));
            }
        }

        [Fact]
        public void OffsetScopesFollowTheSelection()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Select(form, Named(form, "B"));
                // The expected values show that offsets don't stack: each call gives its scope the
                // page from before shifting, plus 1. So B goes from 20 to 21, then B1 from 21 to
                // 22. The node-and-below scope then leaves B at 21 and B1 at 22 and moves C to 31,
                // and the node-and-above scope moves A, A1 and A2.
                form.ShiftPageNumbers(1, ShiftPageNumScope.SelectedNodeOnly);
                Assert.Equal(new[] { 10, 11, 12, 21, 21, 30 }, Pages(form));
                form.ShiftPageNumbers(1, ShiftPageNumScope.AllChildOfSelectedNode);
                Assert.Equal(new[] { 10, 11, 12, 21, 22, 30 }, Pages(form));
                form.ShiftPageNumbers(1, ShiftPageNumScope.SelectedNodeAndAllBelow);
                Assert.Equal(new[] { 10, 11, 12, 21, 22, 31 }, Pages(form));
                form.ShiftPageNumbers(1, ShiftPageNumScope.SelectedNodeAndAllAbove);
                Assert.Equal(new[] { 11, 12, 13, 21, 22, 31 }, Pages(form));
                // Reverting restores every page, B's included.
                form.RevertPageNumbers();
                Assert.Equal(new[] { 10, 11, 12, 20, 21, 30 }, Pages(form));
            }
        }

        [Fact]
        public void ExpressionIsAppliedToTheScope()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                FormDriver.Select(form, Named(form, "A"));
                // Applied only to A's children: A1 becomes 11*2-1 = 21 and A2 becomes 12*2-1 = 23,
                // while A stays 10.
                form.ShiftPageNumbers("PageNumber * 2 - 1", ShiftPageNumScope.AllChildOfSelectedNode);
                Assert.Equal(new[] { 10, 21, 23, 20, 21, 30 }, Pages(form));

                FormDriver.Answer<ShiftPageNumDialog>(() => ShiftPageNumDialog.Execute(form), dialog =>
                {
                    FormDriver.Find<RadioButton>(dialog, "exprRadioButton").PerformClick();
                    // Calls the idle handler directly so the controls reflect expression mode
                    // before the check.
                    FormDriver.Call(dialog, "OnApplicationIdle", null, System.EventArgs.Empty);
                    Assert.False(FormDriver.Find<NumericUpDown>(dialog, "offsetUpdown").Enabled);
                    FormDriver.Find<RichTextBox>(dialog, "exprRichTextBox").Text = "PageNumber + 100";
                    FormDriver.Find<Button>(dialog, "acceptButton").PerformClick();
                });
                // 100 is added to the pages the previous expression left, so A1 goes from 21 to
                // 121 and B from 20 to 120.
                Assert.Equal(new[] { 110, 121, 123, 120, 121, 130 }, Pages(form));
            }
        }

        [Fact]
        public void WrongExpressionGivesTheCompilerMessage()
        {
            // A compile failure surfaces as the exception message, which carries C# diagnostic
            // codes such as "error CS".
            var error = Assert.ThrowsAny<System.Exception>(() => new Expression.ExprCompiler().Compile("PageNumber +* x"));
            Assert.Contains("error CS", error.Message);
        }
    }
}
