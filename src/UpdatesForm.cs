/*
 * Reads a remote version file and, when it names a newer release, shows that version and its
 * change notes in a dialog with a download button. CheckForUpdates downloads and parses the XML
 * and picks the change notes for the current UI language, or else the first changes element. It
 * then compares versions and reports either "no update" or any failure in a message box. The form
 * itself only displays the text it is constructed with.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using HandyOutliner.Properties;

namespace HandyOutliner
{
    class UpdatesForm : BaseForm
    {
        private IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Button downloadButton;
        private Label historyLabel;
        private Label versionLabel;
        private TextBox changesTextBox;

        public UpdatesForm()
        {
            InitializeComponent();
        }

        public UpdatesForm(string version, string changes)
            : this()
        {
            versionLabel.Text = Res.GetString("S_HasNewVersion") + " - " + version;
            changesTextBox.Text = changes;
        }

        public static void CheckForUpdates()
        {
            WebClient client = new WebClient();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The download blocks the calling thread. The wait cursor shows this, and the
                // catch block resets the cursor if the download fails.
                byte[] data = client.DownloadData("http://updates.example/version.xml");
                Cursor.Current = Cursors.Default;
                string newver;
                string changes;
                using (MemoryStream ms = new MemoryStream(data))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    doc.Load(ms);
                    XmlNode node = doc.SelectSingleNode("/version/value");
                    if (node == null)
                        throw new Exception("Invalid version file format.");
                    newver = node.InnerText;
                    string lang = Res.GetLocalizer().CurrentLanguage;
                    // The language code is inserted into the XPath as is; for example, "de" gives
                    // /version/changes[@lang='de'].
                    string xpath = string.Format("/version/changes[@lang='{0}']", lang);
                    node = doc.SelectSingleNode(xpath);
                    if (node == null)
                        node = doc.SelectSingleNode("/version/changes");
                    changes = node == null ? "" : node.InnerText;
                }
                Version newVersion;
                Version currentVersion;
                // Compares numerically when both strings parse as Version, so 1.10 ranks above
                // 1.9. Otherwise it falls back to a culture-sensitive string comparison.
                int cmp = Version.TryParse(newver, out newVersion) && Version.TryParse(VersionInfo.AssemblyVersion, out currentVersion)
                    ? newVersion.CompareTo(currentVersion)
                    : string.Compare(newver, VersionInfo.AssemblyVersion);
                // An equal or older remote version counts as no update.
                if (cmp <= 0)
                {
                    MessageBox.Show(Res.GetString("S_NoUpdates"), Res.GetString("S_Information"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                using (var form = new UpdatesForm(newver, changes))
                    form.ShowDialog(Application.OpenForms[0]);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, Res.GetString("S_Error"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                client.Dispose();
            }
        }

        private void OnDownloadClick(object sender, EventArgs e)
        {
            string lang = Res.GetLocalizer().CurrentLanguage;
            // A Russian UI gets its own page; every other language goes to the default site.
            string url = lang == "ru" ? "http://updates.example/index_ru.htm" : "http://updates.example";
            Process.Start(url);
        }

        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.versionLabel = new Label();
            this.historyLabel = new Label();
            this.downloadButton = new Button();
            this.panel2 = new Panel();
            this.changesTextBox = new TextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.versionLabel);
            this.panel1.Controls.Add(this.historyLabel);
            this.panel1.Controls.Add(this.downloadButton);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(545, 60);
            this.panel1.TabIndex = 0;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.versionLabel.ForeColor = Color.Black;
            this.versionLabel.Location = new Point(9, 10);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new Size(196, 14);
            this.versionLabel.TabIndex = 3;
            this.versionLabel.Text = "Available new version - 1.1.5.0";
            // 
            // historyLabel
            // 
            this.historyLabel.AutoSize = true;
            this.historyLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.historyLabel.ForeColor = Color.Navy;
            this.historyLabel.Location = new Point(9, 43);
            this.historyLabel.Name = "historyLabel";
            this.historyLabel.Size = new Size(51, 13);
            this.historyLabel.TabIndex = 2;
            this.historyLabel.Text = "History:";
            // 
            // downloadButton
            // 
            this.downloadButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.downloadButton.BackgroundImageLayout = ImageLayout.Center;
            this.downloadButton.Cursor = Cursors.Hand;
            this.downloadButton.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.downloadButton.Image = Resources.Download2;
            this.downloadButton.Location = new Point(461, 3);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new Size(75, 57);
            this.downloadButton.TabIndex = 1;
            this.downloadButton.Text = "Download";
            this.downloadButton.TextImageRelation = TextImageRelation.ImageAboveText;
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new EventHandler(this.OnDownloadClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.changesTextBox);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 60);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(8);
            this.panel2.Size = new Size(545, 222);
            this.panel2.TabIndex = 1;
            // 
            // changesTextBox
            // 
            this.changesTextBox.BackColor = SystemColors.Window;
            this.changesTextBox.Dock = DockStyle.Fill;
            this.changesTextBox.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.changesTextBox.Location = new Point(8, 8);
            this.changesTextBox.Margin = new Padding(10, 3, 3, 3);
            this.changesTextBox.Multiline = true;
            this.changesTextBox.Name = "changesTextBox";
            this.changesTextBox.ReadOnly = true;
            this.changesTextBox.ScrollBars = ScrollBars.Both;
            this.changesTextBox.Size = new Size(529, 206);
            this.changesTextBox.TabIndex = 0;
            this.changesTextBox.TabStop = false;
            this.changesTextBox.Tag = "-1";
            // 
            // UpdatesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(545, 282);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdatesForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Updates";
            this.KeyDown += new KeyEventHandler(this.OnFormKeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
