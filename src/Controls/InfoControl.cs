using System.Drawing;
using System.Windows.Forms;
namespace HandyOutliner.Controls {
    /// <summary>
    /// Covers the empty outline with a hint. The text is read at every paint, so an Invalidate
    /// after a language change shows it in the new language.
    /// </summary>
    internal class InfoControl : UserControl {
        public InfoControl() {
            InitializeComponent();
        }
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Res.GetString("S_InfoHint"), Font, ClientRectangle, SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
        private void InitializeComponent() {
            SuspendLayout();
            //
            // InfoControl
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            DoubleBuffered = true;
            Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "InfoControl";
            ResizeRedraw = true;
            Size = new Size(570, 223);
            ResumeLayout(false);
        }
    }
} // namespace
