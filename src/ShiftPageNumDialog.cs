/*
 * Runs a modal dialog that shifts the page numbers in the main form's outline tree, either by a
 * whole offset or by a typed expression, over a scope chosen from the current tree selection.
 * Execute keeps one static instance, wires it to the owner's tree and model, and shows it. In
 * offset mode each change of the number or scope is applied at once through the owner as a
 * preview, and the modified flag records that a preview is pending. Cancel, closing, or switching
 * to expression mode reverts it through the owner, while Accept commits it by calling ApplyChanges
 * on every outline. Expression mode changes nothing until Accept, when the owner applies the text.
 */
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
namespace HandyOutliner {
    internal class ShiftPageNumDialog : BaseForm {
        public ShiftPageNumDialog() {
            InitializeComponent();
        }
        /// <summary>
        /// If a dialog is already open, it is only brought to the front. Otherwise the fields are
        /// set before ShowDialog, because the Load and Shown handlers read owner, tocTree and
        /// model.
        /// </summary>
        internal static void Execute(MainForm owner) {
            if (instance == null) {
                instance = new ShiftPageNumDialog();
                instance.owner = owner;
                instance.tocTree = owner.tree;
                instance.model = (OutlineModel)instance.tocTree.Model;
                // The using takes the dialog itself, since closing it clears instance.
                using (instance)
                    instance.ShowDialog(owner);
            }
            else {
                instance.BringToFront();
            }
        }
        private void OnFormLoad(object sender, System.EventArgs e) {
            SetFormLocation();
            // Enabling is recomputed on each idle pass rather than on each control event.
            // OnFormClosing unsubscribes, since the static Idle event would otherwise keep calling
            // into the closed form.
            Application.Idle += OnApplicationIdle;
        }
        private void OnFormShown(object sender, System.EventArgs e) {
            scopeComboBox.Items.Clear();
            // The scope list depends on how many nodes are selected. For example, 3 selected nodes
            // give AllNodes and AllSelectedNodes, and no selection gives AllNodes alone.
            int selectionCount = tocTree.SelectedNodes.Count;
            if (selectionCount == 1) {
                scopeComboBox.Items.AddRange(ScopeItem.ItemsForSingleSelection);
            }
            else if (selectionCount > 1) {
                scopeComboBox.Items.AddRange(ScopeItem.ItemsForMultiSelection);
            }
            else {
                scopeComboBox.Items.AddRange(ScopeItem.ItemsForNoSelection);
            }
            // This raises SelectedIndexChanged, but modified is still false here, so no preview is
            // applied yet.
            scopeComboBox.SelectedIndex = 0;
            UpdatePanelWidth(panel4);
            UpdatePanelWidth(panel7);
        }
        private void OnFormClosing(object sender, FormClosingEventArgs e) {
            Application.Idle -= OnApplicationIdle;
            // This reverts an offset preview that is still pending. After Accept, modified is
            // already false, so the committed changes stay.
            CancelChanges();
            // The next Execute then builds a fresh dialog.
            instance = null;
        }
        private void OnApplicationIdle(object sender, System.EventArgs e) {
            bool nodesExist = model.Nodes.Count > 0;
            scopeComboBox.Enabled = nodesExist;
            offsetUpdown.Enabled = nodesExist && offsetRadioButton.Checked;
            // Accept needs nodes, a selected scope, and either a nonzero offset or a non-empty
            // expression. For example, an offset of 0 in offset mode disables it.
            acceptButton.Enabled = (nodesExist &&
                (offsetRadioButton.Checked && offsetUpdown.Value != 0 || exprRadioButton.Checked && exprRichTextBox.Text.Length > 0) &&
                scopeComboBox.SelectedIndex >= 0);
        }
        private void OnOffsetUpdownValueChanged(object sender, System.EventArgs e) {
            // Offset mode previews live: each value change shifts the pages of the chosen scope by
            // the full offset at once. A change of scope redoes the preview through
            // OnScopeComboBoxSelectedIndexChanged.
            owner.ShiftPageNumbers((int)offsetUpdown.Value, ((ScopeItem)scopeComboBox.SelectedItem).Scope);
            // This flag tells CancelChanges that the owner holds a preview that must be reverted.
            SetModified(true);
        }
        private void OnScopeComboBoxSelectedIndexChanged(object sender, System.EventArgs e) {
            // The previewed offset is taken off the old scope and put on the new one.
            if (modified) {
                CancelChanges();
                OnOffsetUpdownValueChanged(sender, e);
            }
        }
        /// <summary>
        /// In offset mode the shift is already on the outlines, so Accept only commits it. In
        /// expression mode the owner applies the expression now. Any exception from either path
        /// shows its message and leaves the dialog open.
        /// </summary>
        private void OnAcceptButtonClick(object sender, System.EventArgs e) {
            try {
                if (exprRadioButton.Checked) {
                    owner.ShiftPageNumbers(this.exprRichTextBox.Text, ((ScopeItem)scopeComboBox.SelectedItem).Scope);
                } else {
                    foreach (Outline outline in model.AllOutlines) {
                        outline.ApplyChanges();
                    }
                }
                owner.SetModified(true);
                // The flag is cleared before the dialog closes so that OnFormClosing's
                // CancelChanges does not revert what was just committed.
                SetModified(false);
                DialogResult = DialogResult.OK;
            }
            catch (System.Exception exception) {
                MessageBox.Show(this, exception.Message, Res.GetString("S_Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void SetModified(bool value) {
            modified = value;
        }
        private void OnCancelButtonClick(object sender, System.EventArgs e) {
            CancelChanges();
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Reverting only when a preview is pending means Cancel followed by FormClosing reverts
        /// once, not twice.
        /// </summary>
        private void CancelChanges() {
            if (modified) {
                owner.RevertPageNumbers();
                SetModified(false);
            }
        }
        private void SetFormLocation() {
            Point point = tocTree.PointToScreen(Point.Empty);
            // The dialog is placed near the owner's right edge. For example, with owner Left 100,
            // owner Width 800 and dialog Width 466, x = 100 + 800 - 233 - 80 = 587. The y position
            // is 50 pixels below the top of the tree.
            int xCoord = owner.Left + owner.Width - Width/2 - 80;
            int yCoord = point.Y + 50;
            Location = new Point(xCoord, yCoord);
        }
        private void OnExprHelpButtonClick(object sender, System.EventArgs e) {
            MessageBox.Show(Res.GetString("S_ExprHelp"), Res.GetString("S_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Called when one of the radio buttons is clicked.
        /// </summary>
        private void OnRadioButtonClick(object sender, System.EventArgs e) {
            // The two radio buttons sit in different containers (panel7 and groupBox1), so
            // WinForms does not uncheck one when the other is checked. This handler does it and
            // swaps which input is enabled.
            if (sender == offsetRadioButton) {
                exprRadioButton.Checked = false;
                offsetUpdown.Enabled = true;
                offsetUpdown.BackColor = SystemColors.Window;
                exprRichTextBox.Enabled = false;
                exprRichTextBox.BackColor = SystemColors.Control;
            }
            else {
                offsetRadioButton.Checked = false;
                offsetUpdown.Enabled = false;
                offsetUpdown.BackColor = SystemColors.Control;
                // Leaving offset mode reverts any offset preview and resets the offset to 0 before
                // the expression box takes over.
                CancelChanges();
                offsetUpdown.Value = 0;
                exprRichTextBox.Enabled = true;
                exprRichTextBox.BackColor = SystemColors.Window;
            }
        }
        private void OnOffsetUpdownEnter(object sender, System.EventArgs e) {
            // Selecting all the text on entry lets typing replace the current value.
            offsetUpdown.Select(0, offsetUpdown.Text.Length);
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The designer layout sets the offset range to -10000..10000 and the default expression
        /// text. The combo box items added here are replaced in OnFormShown.
        /// </summary>
        private void InitializeComponent() {
            offsetUpdown = new NumericUpDown();
            acceptButton = new Button();
            cancelButton = new Button();
            scopeComboBox = new ComboBox();
            label1 = new Label();
            groupBox1 = new GroupBox();
            panel6 = new Panel();
            panel8 = new Panel();
            panel7 = new Panel();
            offsetRadioButton = new RadioButton();
            exprHelpButton = new Button();
            label2 = new Label();
            exprRichTextBox = new RichTextBox();
            exprRadioButton = new RadioButton();
            panel1 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel2 = new Panel();
            panel5 = new Panel();
            panel4 = new Panel();
            panel3 = new Panel();
            ((System.ComponentModel.ISupportInitialize)offsetUpdown).BeginInit();
            groupBox1.SuspendLayout();
            panel6.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            panel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            panel2.SuspendLayout();
            panel5.SuspendLayout();
            panel4.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            //
            // offsetUpdown
            //
            offsetUpdown.Location = new Point(16, 6);
            offsetUpdown.Maximum = 10000;
            offsetUpdown.Minimum = -10000;
            offsetUpdown.Name = "offsetUpdown";
            offsetUpdown.Size = new Size(120, 21);
            offsetUpdown.TabIndex = 1;
            offsetUpdown.ValueChanged += OnOffsetUpdownValueChanged;
            offsetUpdown.Enter += OnOffsetUpdownEnter;
            //
            // acceptButton
            //
            acceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            acceptButton.AutoSize = true;
            acceptButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            acceptButton.Location = new Point(310, 3);
            acceptButton.Name = "acceptButton";
            acceptButton.Padding = new Padding(8, 0, 8, 0);
            acceptButton.Size = new Size(66, 23);
            acceptButton.TabIndex = 3;
            acceptButton.Text = "Accept";
            acceptButton.UseVisualStyleBackColor = true;
            acceptButton.Click += OnAcceptButtonClick;
            //
            // cancelButton
            //
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.AutoSize = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(382, 3);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += OnCancelButtonClick;
            //
            // scopeComboBox
            //
            scopeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            scopeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            scopeComboBox.FormattingEnabled = true;
            scopeComboBox.Items.AddRange(new object[] {
                "Selected node only",
                "All nodes in outline",
                "Selected node and all nodes below",
                "Selected node and all nodes above",
                "All child nodes"});
            scopeComboBox.Location = new Point(6, 12);
            scopeComboBox.Name = "scopeComboBox";
            scopeComboBox.Size = new Size(386, 21);
            scopeComboBox.TabIndex = 5;
            scopeComboBox.SelectedIndexChanged += OnScopeComboBoxSelectedIndexChanged;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(11, 15);
            label1.Name = "label1";
            label1.Size = new Size(40, 13);
            label1.TabIndex = 6;
            label1.Text = "Scope:";
            //
            // groupBox1
            //
            groupBox1.BackColor = SystemColors.Control;
            groupBox1.Controls.Add(panel6);
            groupBox1.Controls.Add(exprHelpButton);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(exprRichTextBox);
            groupBox1.Controls.Add(exprRadioButton);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(5, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(450, 194);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            //
            // panel6
            //
            panel6.BackColor = SystemColors.Control;
            panel6.Controls.Add(panel8);
            panel6.Controls.Add(panel7);
            panel6.Dock = DockStyle.Top;
            panel6.Location = new Point(3, 17);
            panel6.Name = "panel6";
            panel6.Size = new Size(444, 31);
            panel6.TabIndex = 7;
            //
            // panel8
            //
            panel8.BackColor = SystemColors.Control;
            panel8.Controls.Add(offsetUpdown);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(100, 0);
            panel8.Name = "panel8";
            panel8.Size = new Size(344, 31);
            panel8.TabIndex = 1;
            //
            // panel7
            //
            panel7.BackColor = SystemColors.Control;
            panel7.Controls.Add(offsetRadioButton);
            panel7.Dock = DockStyle.Left;
            panel7.Location = new Point(0, 0);
            panel7.Name = "panel7";
            panel7.Size = new Size(100, 31);
            panel7.TabIndex = 0;
            //
            // offsetRadioButton
            //
            offsetRadioButton.AutoSize = true;
            offsetRadioButton.BackColor = SystemColors.Control;
            offsetRadioButton.Checked = true;
            offsetRadioButton.Location = new Point(9, 6);
            offsetRadioButton.Name = "offsetRadioButton";
            offsetRadioButton.Size = new Size(87, 17);
            offsetRadioButton.TabIndex = 2;
            offsetRadioButton.TabStop = true;
            offsetRadioButton.Text = "Offset (+/-):";
            offsetRadioButton.UseVisualStyleBackColor = false;
            offsetRadioButton.Click += OnRadioButtonClick;
            //
            // exprHelpButton
            //
            exprHelpButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            exprHelpButton.Image = HandyOutliner.Properties.Resources.Help;
            exprHelpButton.Location = new Point(410, 75);
            exprHelpButton.Name = "exprHelpButton";
            exprHelpButton.Size = new Size(28, 23);
            exprHelpButton.TabIndex = 6;
            exprHelpButton.UseVisualStyleBackColor = true;
            exprHelpButton.Click += OnExprHelpButtonClick;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            label2.Location = new Point(9, 85);
            label2.Name = "label2";
            label2.Size = new Size(94, 13);
            label2.TabIndex = 5;
            label2.Text = "PageNumber = ";
            //
            // exprRichTextBox
            //
            exprRichTextBox.BackColor = SystemColors.Control;
            exprRichTextBox.Enabled = false;
            exprRichTextBox.ForeColor = SystemColors.WindowText;
            exprRichTextBox.Location = new Point(12, 104);
            exprRichTextBox.Name = "exprRichTextBox";
            exprRichTextBox.Size = new Size(431, 58);
            exprRichTextBox.TabIndex = 4;
            exprRichTextBox.Text = "PageNumber + 0";
            //
            // exprRadioButton
            //
            exprRadioButton.AutoSize = true;
            exprRadioButton.Location = new Point(12, 48);
            exprRadioButton.Name = "exprRadioButton";
            exprRadioButton.Size = new Size(116, 17);
            exprRadioButton.TabIndex = 3;
            exprRadioButton.Text = "Custom expression";
            exprRadioButton.UseVisualStyleBackColor = true;
            exprRadioButton.Click += OnRadioButtonClick;
            //
            // panel1
            //
            panel1.BackColor = SystemColors.Control;
            panel1.Controls.Add(flowLayoutPanel1);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 248);
            panel1.Name = "panel1";
            panel1.Size = new Size(460, 32);
            panel1.TabIndex = 8;
            //
            // flowLayoutPanel1
            //
            flowLayoutPanel1.Controls.Add(cancelButton);
            flowLayoutPanel1.Controls.Add(acceptButton);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(460, 32);
            flowLayoutPanel1.TabIndex = 5;
            //
            // panel2
            //
            panel2.BackColor = SystemColors.Control;
            panel2.Controls.Add(panel5);
            panel2.Controls.Add(panel4);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(460, 44);
            panel2.TabIndex = 9;
            //
            // panel5
            //
            panel5.Controls.Add(scopeComboBox);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(56, 0);
            panel5.Name = "panel5";
            panel5.Size = new Size(404, 44);
            panel5.TabIndex = 8;
            //
            // panel4
            //
            panel4.BackColor = SystemColors.Control;
            panel4.Controls.Add(label1);
            panel4.Dock = DockStyle.Left;
            panel4.Location = new Point(0, 0);
            panel4.Name = "panel4";
            panel4.Size = new Size(56, 44);
            panel4.TabIndex = 7;
            //
            // panel3
            //
            panel3.Controls.Add(groupBox1);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(0, 44);
            panel3.Name = "panel3";
            panel3.Padding = new Padding(5);
            panel3.Size = new Size(460, 204);
            panel3.TabIndex = 7;
            //
            // ShiftPageNumDialog
            //
            AcceptButton = acceptButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(460, 280);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ShiftPageNumDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Shift page numbers";
            FormClosing += OnFormClosing;
            Load += OnFormLoad;
            Shown += OnFormShown;
            ((System.ComponentModel.ISupportInitialize)offsetUpdown).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panel6.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel3.ResumeLayout(false);
            ResumeLayout(false);
        }
        /// <summary>
        /// True while an offset preview is applied to the outlines and has been neither committed
        /// nor reverted.
        /// </summary>
        private bool modified;
        private MainForm owner;
        private TreeViewAdv tocTree;
        private OutlineModel model;
        /// <summary>
        /// Non-null only while a dialog is open: Execute sets it and OnFormClosing clears it.
        /// </summary>
        private static ShiftPageNumDialog instance;
        private System.ComponentModel.IContainer components;
        private NumericUpDown offsetUpdown;
        private Button acceptButton;
        private Button cancelButton;
        private ComboBox scopeComboBox;
        private Label label1;
        private GroupBox groupBox1;
        private RadioButton offsetRadioButton;
        private RadioButton exprRadioButton;
        private RichTextBox exprRichTextBox;
        private Label label2;
        private Button exprHelpButton;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private Panel panel8;
        private Panel panel7;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Pairs a scope value with its display text. The combo box shows ToString, while
        /// SelectedItem returns the scope.
        /// </summary>
        private class ScopeItem {
            private readonly ShiftPageNumScope scope;
            public static readonly ScopeItem[] ItemsForSingleSelection;
            public static readonly ScopeItem[] ItemsForMultiSelection;
            public static readonly ScopeItem[] ItemsForNoSelection;
            /// <summary>
            /// Each list starts with AllNodes, so index 0, which OnFormShown selects, is always a
            /// valid default.
            /// </summary>
            static ScopeItem() {
                ItemsForSingleSelection = new ScopeItem[] {
                    new ScopeItem(ShiftPageNumScope.AllNodes),
                    new ScopeItem(ShiftPageNumScope.SelectedNodeOnly),
                    new ScopeItem(ShiftPageNumScope.AllChildOfSelectedNode),
                    new ScopeItem(ShiftPageNumScope.SelectedNodeAndAllBelow),
                    new ScopeItem(ShiftPageNumScope.SelectedNodeAndAllAbove),
                };
                ItemsForMultiSelection = new ScopeItem[] {
                    new ScopeItem(ShiftPageNumScope.AllNodes),
                    new ScopeItem(ShiftPageNumScope.AllSelectedNodes),
                };
                ItemsForNoSelection = new ScopeItem[] {
                    new ScopeItem(ShiftPageNumScope.AllNodes),
                };
            }
            private ScopeItem(ShiftPageNumScope scope) {
                this.scope = scope;
            }
            public ShiftPageNumScope Scope {
                get { return scope; }
            }
            public override string ToString() {
                switch (scope) {
                    case ShiftPageNumScope.AllNodes: return Res.GetString("S_SpnAllNodes");
                    case ShiftPageNumScope.AllSelectedNodes: return Res.GetString("S_SpnAllSelectedNodes");
                    case ShiftPageNumScope.SelectedNodeOnly: return Res.GetString("S_SpnSelectedNodeOnly");
                    case ShiftPageNumScope.AllChildOfSelectedNode: return Res.GetString("S_SpnAllChildOfSelectedNode");
                    case ShiftPageNumScope.SelectedNodeAndAllBelow: return Res.GetString("S_SpnSelectedNodeAndAllBelow");
                    case ShiftPageNumScope.SelectedNodeAndAllAbove: return Res.GetString("S_SpnSelectedNodeAndAllAbove");
                    // Scopes with no resource key here display as an empty entry.
                    default: return string.Empty;
                }
            }
        }
    }
} // namespace
