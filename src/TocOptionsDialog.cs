/*
 * Lets the user confirm how a table-of-contents text file is read: its encoding and how outline
 * levels are detected, with a live preview. Execute passes in a statistic and read options. Load
 * fills the encoding list and runs Init, which picks suggestions from the statistic and renders
 * the preview. Choosing another encoding rereads the file through TextSource.ComputeStatistic and
 * reruns Init, replacing the statistic. Accepting writes only the level-detection choice into the
 * options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using HandyOutliner.IO;
using HandyOutliner.Properties;

namespace HandyOutliner
{
    class TocOptionsDialog : BaseForm
    {
        /// <summary>
        /// Replaced by OnEncodingChanged whenever the file is reread in another encoding.
        /// </summary>
        private TextSource.Statistic statistic;
        private TextSource.ReadOptions options;
        /// <summary>
        /// Set only after Load has filled and preselected the list, so the SelectedIndexChanged
        /// events raised during that setup do not trigger a reread.
        /// </summary>
        private bool loaded = false;

        private IContainer components;
        private Button acceptButton;
        private Button cancelButton;
        private GroupBox groupBox1;
        private PictureBox thumbnail;
        private RadioButton levelByTabRadioButton;
        private RadioButton levelByIndexRadioButton;
        private Label label1;
        private ComboBox encodingComboBox;
        private RadioButton nodetectRadioButton;
        private RichTextBox sampleTextBox;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel5;
        private Panel panel4;
        private FlowLayoutPanel flowLayoutPanel1;

        public TocOptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both arguments are passed by ref and get the dialog's statistic and options when it
        /// closes, so a file read again in another encoding reaches the caller.
        /// </summary>
        public static bool Execute(ref TextSource.Statistic statistic, ref TextSource.ReadOptions options)
        {
            using (TocOptionsDialog dlg = new TocOptionsDialog())
            {
                dlg.statistic = statistic;
                dlg.options = options;
                bool accepted = dlg.ShowDialog(Application.OpenForms[0]) == DialogResult.OK;
                // This copy-back happens on cancel as well, not only on OK.
                statistic = dlg.statistic;
                options = dlg.options;
                return accepted;
            }   
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            List<EncodingItem> items = new List<EncodingItem>();
            foreach (EncodingInfo ei in Encoding.GetEncodings())
            {
                items.Add(new EncodingItem(ei));
            }
            // Sort orders items by display name through EncodingItem.CompareTo. The combo box also
            // has Sorted set, which orders entries by their ToString text.
            items.Sort();
            encodingComboBox.Items.AddRange(items.ToArray());
            Init();
            loaded = true;
        }

        /// <summary>
        /// Order matters: a radio button must be checked before the thumbnail and sample read which
        /// one is checked.
        /// </summary>
        private void Init()
        {
            SuggestEncoding();
            SuggestLevelDetection();
            UpdateThumbnail();
            BuildSample();
        }

        /// <summary>
        /// Selects the first entry whose code page matches the detected encoding. If none matches,
        /// the current selection is left as it was.
        /// </summary>
        private void SuggestEncoding()
        {
            for (int i = 0; i < encodingComboBox.Items.Count; i++)
            {
                EncodingItem ei = (EncodingItem)encodingComboBox.Items[i];
                if (ei.CodePage == statistic.DetectedEncoding.CodePage)
                {
                    encodingComboBox.SelectedIndex = i;
                    break;
                }
            }
        }

        private void SuggestLevelDetection()
        {
            // Tab-based levels take priority over index-based ones when both are present. With
            // neither, no level detection is suggested.
            if (statistic.MaxTabLevel > 0)
                levelByTabRadioButton.Checked = true;
            else if (statistic.MaxIndexLevel > 0)
                levelByIndexRadioButton.Checked = true;
            else
                nodetectRadioButton.Checked = true;
        }

        private void UpdateThumbnail()
        {
            if (levelByIndexRadioButton.Checked)
            {
                thumbnail.Image = Resources.LevelByIndex;
                thumbnail.Visible = true;
            }
            else if (levelByTabRadioButton.Checked)
            {
                thumbnail.Image = Resources.LevelByTab;
                thumbnail.Visible = true;
            }
            else
            {
                thumbnail.Image = null;
                thumbnail.Visible = false;
            }
        }

        private void BuildSample()
        {
            StringBuilder sb = new StringBuilder();
            // Width of the widest page number, so pages right-align in one column; for example,
            // MaxPageNum 125 gives 3.
            int pnumLen = statistic.MaxPageNum.ToString().Length;
            foreach (TextSource.TocLine line in statistic.Lines)
            {
                // With no detection selected, level and maxLevel stay 0, so every line is flush
                // left.
                int level = 0;
                int maxLevel = 0;

                if (levelByIndexRadioButton.Checked)
                {
                    level = line.IndexLevel;
                    maxLevel = statistic.MaxIndexLevel;
                }
                else if (levelByTabRadioButton.Checked)
                {
                    level = line.TabLevel;
                    maxLevel = statistic.MaxTabLevel;
                }

                int indent = level * 4;
                // Pads each line so that indent plus title plus dots is the same length on every
                // line, which makes the page numbers start in one column. Example: maxLevel 2,
                // MaxTitleLength 20, a 10-character title at level 1 gives 8 + 20 + 2 - 10 - 4 =
                // 16 dots.
                int dots = maxLevel * 4 + statistic.MaxTitleLength + 2 - line.Title.Length - indent;
                sb.Append(new string(' ', indent));
                sb.Append(line.Title);
                sb.Append(' ');
                sb.Append(new string('.', dots));
                sb.Append(' ');
                sb.Append(line.Page.ToString().PadLeft(pnumLen));
                sb.Append(Environment.NewLine);
            }
            sampleTextBox.Text = sb.ToString();
            // An empty preview, meaning the statistic has no lines, disables OK.
            acceptButton.Enabled = !string.IsNullOrEmpty(sampleTextBox.Text);
        }

        private void OnRadioButtonClick(object sender, EventArgs e)
        {
            UpdateThumbnail();
            BuildSample();
        }

        private void OnEncodingChanged(object sender, EventArgs e)
        {
            if (!loaded)
                return;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                EncodingItem item = (EncodingItem)encodingComboBox.SelectedItem;
                // Recomputes the statistic from the file on disk with the chosen encoding, then
                // Init refreshes the suggestions and the preview. The finally block restores the
                // cursor even if reading throws.
                Encoding enc = Encoding.GetEncoding(item.CodePage);
                statistic = TextSource.ComputeStatistic(statistic.FileName, enc);
                Init();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void OnAcceptButtonClick(object sender, EventArgs e)
        {
            // Only LevelsDetection is written here. The encoding choice reaches the caller only
            // through the recomputed statistic.
            if (levelByIndexRadioButton.Checked)
                options.LevelsDetection = TextSource.DetectLevelBy.Index;
            else if (levelByTabRadioButton.Checked)
                options.LevelsDetection = TextSource.DetectLevelBy.Tab;
            else
                options.LevelsDetection = TextSource.DetectLevelBy.NoDetect;

            this.DialogResult = DialogResult.OK;
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            TraceOutput.Info(Res.GetString("S_OperationCanceled"));
            this.DialogResult = DialogResult.Cancel;
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            UpdatePanelWidth(panel4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TocOptionsDialog));
            this.acceptButton = new Button();
            this.cancelButton = new Button();
            this.panel3 = new Panel();
            this.panel5 = new Panel();
            this.encodingComboBox = new ComboBox();
            this.panel4 = new Panel();
            this.label1 = new Label();
            this.panel2 = new Panel();
            this.sampleTextBox = new RichTextBox();
            this.panel1 = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.groupBox1 = new GroupBox();
            this.nodetectRadioButton = new RadioButton();
            this.levelByIndexRadioButton = new RadioButton();
            this.levelByTabRadioButton = new RadioButton();
            this.thumbnail = new PictureBox();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.thumbnail).BeginInit();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new EventHandler(this.OnAcceptButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.OnCancelButtonClick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.encodingComboBox);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // encodingComboBox
            // 
            this.encodingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.encodingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.encodingComboBox, "encodingComboBox");
            this.encodingComboBox.Name = "encodingComboBox";
            this.encodingComboBox.Sorted = true;
            this.encodingComboBox.SelectedIndexChanged += new EventHandler(this.OnEncodingChanged);
            // 
            // panel4
            // 
            this.panel4.BackColor = SystemColors.Control;
            this.panel4.Controls.Add(this.label1);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.sampleTextBox);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // sampleTextBox
            // 
            this.sampleTextBox.AutoWordSelection = true;
            this.sampleTextBox.BackColor = SystemColors.Window;
            resources.ApplyResources(this.sampleTextBox, "sampleTextBox");
            this.sampleTextBox.Name = "sampleTextBox";
            this.sampleTextBox.ReadOnly = true;
            this.sampleTextBox.Tag = "-1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.acceptButton);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nodetectRadioButton);
            this.groupBox1.Controls.Add(this.levelByIndexRadioButton);
            this.groupBox1.Controls.Add(this.levelByTabRadioButton);
            this.groupBox1.Controls.Add(this.thumbnail);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // nodetectRadioButton
            // 
            resources.ApplyResources(this.nodetectRadioButton, "nodetectRadioButton");
            this.nodetectRadioButton.Name = "nodetectRadioButton";
            this.nodetectRadioButton.TabStop = true;
            this.nodetectRadioButton.UseVisualStyleBackColor = true;
            this.nodetectRadioButton.Click += new EventHandler(this.OnRadioButtonClick);
            // 
            // levelByIndexRadioButton
            // 
            resources.ApplyResources(this.levelByIndexRadioButton, "levelByIndexRadioButton");
            this.levelByIndexRadioButton.Name = "levelByIndexRadioButton";
            this.levelByIndexRadioButton.TabStop = true;
            this.levelByIndexRadioButton.UseVisualStyleBackColor = true;
            this.levelByIndexRadioButton.Click += new EventHandler(this.OnRadioButtonClick);
            // 
            // levelByTabRadioButton
            // 
            resources.ApplyResources(this.levelByTabRadioButton, "levelByTabRadioButton");
            this.levelByTabRadioButton.Name = "levelByTabRadioButton";
            this.levelByTabRadioButton.TabStop = true;
            this.levelByTabRadioButton.UseVisualStyleBackColor = true;
            this.levelByTabRadioButton.Click += new EventHandler(this.OnRadioButtonClick);
            // 
            // thumbnail
            // 
            this.thumbnail.BorderStyle = BorderStyle.Fixed3D;
            this.thumbnail.Image = Resources.LevelByTab;
            resources.ApplyResources(this.thumbnail, "thumbnail");
            this.thumbnail.Name = "thumbnail";
            this.thumbnail.TabStop = false;
            // 
            // TocOptionsDialog
            // 
            this.AcceptButton = this.acceptButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TocOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.OnDialogLoad);
            this.Shown += new EventHandler(this.OnFormShown);
            this.panel3.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.thumbnail).EndInit();
            this.ResumeLayout(false);
        }

        private class EncodingItem : IComparable
        {
            private int codePage;
            private string name;

            public EncodingItem(EncodingInfo info)
            {
                codePage = info.CodePage;
                name = info.DisplayName;
            }

            public int CodePage
            {
                get { return codePage; }
            }

            public override string ToString()
            {
                // Shows the display name, " - ", then the code page; the combo box displays and
                // sorts by this text.
                return string.Format("{0} - {1}", name, CodePage);
            }

            public int CompareTo(object obj)
            {
                // Returns -1 for any other object type, so this item sorts before it; names are
                // compared with culture-sensitive string.Compare.
                if (!(obj is EncodingItem))
                    return -1;
                return string.Compare(name, ((EncodingItem)obj).name);
            }
        }
    }
}
