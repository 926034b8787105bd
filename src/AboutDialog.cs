using System.Drawing;
using System.Windows.Forms;
namespace HandyOutliner {
    internal class AboutDialog : BaseForm {
        public AboutDialog() {
            InitializeComponent();
            productLabel.Text = VersionInfo.ProductTitle;
            // S_Version is a resource format string that receives the assembly version as its
            // argument.
            versionLabel.Text = Res.GetString("S_Version", VersionInfo.AssemblyVersion);
            copyrightLabel.Text = VersionInfo.AssemblyCopyright;
        }
        private void InitializeComponent() {
            productLabel = new Label();
            versionLabel = new Label();
            copyrightLabel = new Label();
            closeButton = new Button();
            SuspendLayout();
            //
            // productLabel
            //
            productLabel.Dock = DockStyle.Top;
            productLabel.Font = new Font("Tahoma", 11f, FontStyle.Bold, GraphicsUnit.Point, 204);
            productLabel.Name = "productLabel";
            productLabel.Size = new Size(360, 44);
            productLabel.TabIndex = 0;
            productLabel.TextAlign = ContentAlignment.BottomCenter;
            //
            // versionLabel
            //
            versionLabel.Dock = DockStyle.Top;
            versionLabel.Name = "versionLabel";
            versionLabel.Size = new Size(360, 28);
            versionLabel.TabIndex = 1;
            versionLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // copyrightLabel
            //
            copyrightLabel.Dock = DockStyle.Top;
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Size = new Size(360, 20);
            copyrightLabel.TabIndex = 2;
            copyrightLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // closeButton
            //
            closeButton.Anchor = AnchorStyles.Bottom;
            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.Location = new Point(142, 117);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(75, 23);
            closeButton.TabIndex = 3;
            closeButton.Text = "Close";
            closeButton.UseVisualStyleBackColor = true;
            //
            // AboutDialog
            //
            AcceptButton = closeButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = closeButton;
            ClientSize = new Size(360, 152);
            // The last control added is docked first, so the labels stack from the top down.
            Controls.Add(closeButton);
            Controls.Add(copyrightLabel);
            Controls.Add(versionLabel);
            Controls.Add(productLabel);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About";
            ResumeLayout(false);
        }
        private Label productLabel;
        private Label versionLabel;
        private Label copyrightLabel;
        private Button closeButton;
    }
} // namespace
