/*
 * A modal dialog for editing one bookmark's title and page. Execute copies an existing Outline's
 * values in and writes them back only on OK. ExecuteNew starts from an empty title and builds a
 * new Outline on OK. Both go through Run, which creates and disposes its own dialog instance and
 * returns the edited values through its ref parameters.
 */
using System.Drawing;
using System.Windows.Forms;
namespace HandyOutliner {
    internal class BookmarkDetailsDialog : BaseForm {
        public BookmarkDetailsDialog() {
            InitializeComponent();
        }
        /// <summary>
        /// OK writes the title and page back into the outline; Cancel leaves it untouched.
        /// </summary>
        internal static bool Execute(IWin32Window owner, Outline outline) {
            string title = outline.Text;
            int page = outline.Page;
            if (!Run(owner, ref title, ref page)) {
                return false;
            }
            outline.Text = title;
            outline.Page = page;
            return true;
        }
        /// <summary>
        /// Starts with an empty title at the given page; node is null when cancelled.
        /// </summary>
        internal static bool ExecuteNew(IWin32Window owner, int page, out Outline node) {
            string title = string.Empty;
            // The page passed in is only the start value; on OK, Run replaces it with the edited
            // one before the Outline is built.
            node = Run(owner, ref title, ref page) ? new Outline(page, title) : null;
            return node != null;
        }
        private static bool Run(IWin32Window owner, ref string title, ref int page) {
            using (BookmarkDetailsDialog dialog = new BookmarkDetailsDialog()) {
                dialog.titleTextBox.Text = title;
                // A page below the minimum, such as one shifted below zero, is shown as 0.
                dialog.pageUpDown.Value = System.Math.Max(page, 0);
                // Any result but OK, including closing the window, returns without changing title
                // or page.
                if (dialog.ShowDialog(owner) != DialogResult.OK) {
                    return false;
                }
                title = dialog.titleTextBox.Text;
                // Mono takes a typed number into Value only when the box loses focus, which
                // Enter does not do, so the text is read here.
                decimal typed;
                // Typed text outside the range is clamped to it, so "-5" becomes 0, the default
                // Minimum. Text that does not parse leaves Value as it was.
                if (decimal.TryParse(dialog.pageUpDown.Text, out typed))
                    dialog.pageUpDown.Value = System.Math.Min(System.Math.Max(typed, dialog.pageUpDown.Minimum), dialog.pageUpDown.Maximum);
                // The cast cannot overflow, since Maximum is int.MaxValue.
                page = (int)dialog.pageUpDown.Value;
                return true;
            }
        }
        private void InitializeComponent() {
            tableLayoutPanel1 = new TableLayoutPanel();
            titleLabel = new Label();
            titleTextBox = new TextBox();
            pageLabel = new Label();
            pageUpDown = new NumericUpDown();
            flowLayoutPanel1 = new FlowLayoutPanel();
            acceptButton = new Button();
            cancelButton = new Button();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pageUpDown).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.Controls.Add(titleLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(titleTextBox, 1, 0);
            tableLayoutPanel1.Controls.Add(pageLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(pageUpDown, 1, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new Padding(6, 8, 6, 0);
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            tableLayoutPanel1.TabIndex = 0;
            //
            // titleLabel
            //
            titleLabel.Anchor = AnchorStyles.Left;
            titleLabel.AutoSize = true;
            titleLabel.Name = "titleLabel";
            titleLabel.TabIndex = 0;
            titleLabel.Text = "Title:";
            //
            // titleTextBox
            //
            titleTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            titleTextBox.Name = "titleTextBox";
            titleTextBox.TabIndex = 1;
            //
            // pageLabel
            //
            pageLabel.Anchor = AnchorStyles.Left;
            pageLabel.AutoSize = true;
            pageLabel.Name = "pageLabel";
            pageLabel.TabIndex = 2;
            pageLabel.Text = "Page:";
            //
            // pageUpDown
            //
            pageUpDown.Anchor = AnchorStyles.Left;
            pageUpDown.Maximum = int.MaxValue;
            pageUpDown.Name = "pageUpDown";
            pageUpDown.Size = new Size(100, 21);
            pageUpDown.TabIndex = 3;
            //
            // flowLayoutPanel1
            //
            flowLayoutPanel1.Controls.Add(cancelButton);
            flowLayoutPanel1.Controls.Add(acceptButton);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(420, 34);
            flowLayoutPanel1.TabIndex = 1;
            //
            // acceptButton
            //
            acceptButton.AutoSize = true;
            acceptButton.DialogResult = DialogResult.OK;
            acceptButton.Name = "acceptButton";
            acceptButton.Size = new Size(75, 23);
            acceptButton.TabIndex = 0;
            acceptButton.Text = "OK";
            acceptButton.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            cancelButton.AutoSize = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            //
            // BookmarkDetailsDialog
            //
            AcceptButton = acceptButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(420, 102);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BookmarkDetailsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bookmark";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pageUpDown).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
        private TableLayoutPanel tableLayoutPanel1;
        private Label titleLabel;
        private TextBox titleTextBox;
        private Label pageLabel;
        private NumericUpDown pageUpDown;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button acceptButton;
        private Button cancelButton;
    }
} // namespace
