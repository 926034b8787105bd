/*
 * Drives the main form the way a user would and checks the result as a text picture of the model.
 * It covers moving a node up and down, deleting with a confirmation box, and dragging rows onto
 * other rows. Each test opens a form on the fixture outline, picks rows by title through Row and
 * Select, acts through FormDriver or Drag, and compares Shape's output. Drag feeds the tree drag
 * events through reflection, so it depends on rows lying at fixed heights from the top of the
 * tree.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Xunit;

namespace HandyOutliner.Tests
{
    public class OutlineEditingTests
    {
        /// <summary>
        /// Three roots A, B and C: A holds A1 and A2, B holds B1, and C is a leaf, so Shape starts
        /// as "A(A1 A2) B(B1) C". Titles are unique, which Row relies on.
        /// </summary>
        private const string Outline = @"<BookmarkExport>
  <Item ID='1' Name='A' Page='1' Open='0'><Item ID='2' Name='A1' Page='2' Open='0'/><Item ID='3' Name='A2' Page='3' Open='0'/></Item>
  <Item ID='4' Name='B' Page='4' Open='0'><Item ID='5' Name='B1' Page='5' Open='0'/></Item>
  <Item ID='6' Name='C' Page='6' Open='0'/>
</BookmarkExport>";

        private static string Shape(System.Collections.Generic.IEnumerable<Node> nodes)
        {
            // A leaf prints its text; a parent prints its text and its children's shape in
            // parentheses, and siblings are joined by spaces, so B with child B1 becomes "B(B1)".
            return string.Join(" ", nodes.Select(n => n.Nodes.Count == 0 ? n.Text : n.Text + "(" + Shape(n.Nodes) + ")"));
        }

        private static string Shape(MainForm form)
        {
            // Reads the model behind the tree rather than the rows, so assertions see what an edit
            // did to the data.
            return Shape(((OutlineModel)form.tree.Model).Nodes);
        }

        private static TreeNodeAdv Row(MainForm form, string title)
        {
            // Single throws when no row, or more than one row, has the title.
            return form.tree.AllNodes.Single(n => ((Outline)n.Tag).Text == title);
        }

        private static void Select(MainForm form, string title)
        {
            form.tree.SelectedNode = Row(form, title);
        }

        /// <summary>
        /// Drags the row dragged over the row target, at the top edge, the middle or the bottom
        /// edge of that row (or below the last row when target is null), the way the mouse does,
        /// and drops it there when drop is set.
        /// </summary>
        private static DragDropEffects Drag(MainForm form, string dragged, string target, NodePosition position, bool drop = true)
        {
            var tree = form.tree;
            // Row height assumed for hit testing: font height plus 4, but never under 18, so a
            // 13-pixel font gives 18 and a 16-pixel font gives 20.
            int rowHeight = System.Math.Max(18, tree.Font.Height + 4);
            int row = target == null ? tree.AllNodes.Count() : tree.AllNodes.ToList().IndexOf(Row(form, target));
            // With an 18-pixel row and row index 2, Before gives 37 (one pixel under the top),
            // Inside gives 45 and After gives 53 (one pixel above the bottom). A null target uses
            // the row count as index, which lands below the last row.
            int y = row * rowHeight + (position == NodePosition.Before ? 1 : position == NodePosition.Inside ? rowHeight / 2 : rowHeight - 1);
            // DragEventArgs carries screen positions, so the tree point is converted; x 40 is a
            // fixed column inside the row.
            var at = tree.PointToScreen(new System.Drawing.Point(40, y));
            var data = new DataObject(new[] { Row(form, dragged) });
            var e = new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move);
            // OnDragOver and OnDragDrop are protected, so reflection calls them to run the tree's
            // own drag handlers; the effect they leave in e decides whether the drop happens.
            typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
            if (drop && e.Effect == DragDropEffects.Move)
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
            return e.Effect;
        }

        [Fact]
        public void MoveUpAndDownKeepTheNodeSelected()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                Select(form, "B");
                FormDriver.Call(form, "MoveUp");
                Assert.Equal("B(B1) A(A1 A2) C", Shape(form));
                FormDriver.Call(form, "MoveDown");
                FormDriver.Call(form, "MoveDown");
                Assert.Equal("A(A1 A2) C B(B1)", Shape(form));
                Assert.Equal("B", ((Outline)form.tree.SelectedNode.Tag).Text);
            }
        }

        [Fact]
        public void DeleteAsksAndSelectsANeighbour()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                Select(form, "A2");
                // Answering No must leave the outline untouched; answering Yes removes A2 and
                // moves the selection to its sibling A1.
                FormDriver.AnswerMessageBox(() => FormDriver.Call(form, "DeleteNodes"), DialogResult.No);
                Assert.Equal("A(A1 A2) B(B1) C", Shape(form));
                FormDriver.AnswerMessageBox(() => FormDriver.Call(form, "DeleteNodes"), DialogResult.Yes);
                Assert.Equal("A(A1) B(B1) C", Shape(form));
                Assert.Equal("A1", ((Outline)form.tree.SelectedNode.Tag).Text);
            }
        }

        [Fact]
        public void DraggingMovesInsideBeforeAndAfter()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                // Each drag starts from the previous result: C goes under A1, B1 leaves B for a
                // root place before A, and A moves after B.
                Assert.Equal(DragDropEffects.Move, Drag(form, "C", "A1", NodePosition.Inside));
                Assert.Equal("A(A1(C) A2) B(B1)", Shape(form));
                Assert.Equal(DragDropEffects.Move, Drag(form, "B1", "A", NodePosition.Before));
                Assert.Equal("B1 A(A1(C) A2) B", Shape(form));
                Assert.Equal(DragDropEffects.Move, Drag(form, "A", "B", NodePosition.After));
                Assert.Equal("B1 B A(A1(C) A2)", Shape(form));
                // A drop below the last row is refused, so the tree stays as it was.
                Assert.Equal(DragDropEffects.None, Drag(form, "B1", null, NodePosition.Inside));
                Assert.Equal("B1 B A(A1(C) A2)", Shape(form));
            }
        }

        [Fact]
        public void ANodeCannotBeDroppedIntoItsOwnSubtree()
        {
            using (var form = FormDriver.OpenMainForm(Outline))
            {
                // drop is false, so only the drag-over check runs, and it must refuse to put A
                // under its own child.
                Assert.Equal(DragDropEffects.None, Drag(form, "A", "A1", NodePosition.Inside, drop: false));
            }
        }
    }
}
