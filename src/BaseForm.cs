/*
 * Base form that, when shown at run time, applies the default font across its control tree and
 * localizes it, and offers subclasses a helper that sizes a panel to its captions.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HandyOutliner {

	internal class BaseForm : Form {

		public BaseForm() {
			InitializeComponent();
		}

		protected override void OnShown(System.EventArgs e) {
			// Skipped in the designer so design-time layouts keep their own fonts.
			if (!DesignMode) {
				Utils.UpdateFont(this, Utils.GetDefaultFont());
				Res.Localize(this);
			}
			base.OnShown(e);
		}

		/// <summary>
		/// Widens the panel to the rightmost measured caption end plus 3, with 12 more pixels for
		/// radio buttons and check boxes; a label at Left 10 measuring 80.6 wide gives width 93.
		/// </summary>
		protected void UpdatePanelWidth(Panel panel) {
			using (Graphics graphics = Graphics.FromHwnd(Handle)) {
				int max = 0;
				int left = 0;
				SizeF textSize;
				foreach (Control control in panel.Controls) {
					if (control is Label) {
						Label lbl = (Label)control;
						textSize = graphics.MeasureString(lbl.Text, lbl.Font);
						left = lbl.Left + (int)textSize.Width;
						max = System.Math.Max(left, max);
					} else if (control is RadioButton) {
						RadioButton rdb = (RadioButton)control;
						textSize = graphics.MeasureString(rdb.Text, rdb.Font);
						left = rdb.Left + (int)textSize.Width + 12;
					} else if (control is CheckBox) {
						CheckBox chk = (CheckBox)control;
						textSize = graphics.MeasureString(chk.Text, chk.Font);
						left = chk.Left + (int)textSize.Width + 12;
					}
					max = System.Math.Max(left, max);
				}
				panel.Width = max + 3;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;

		private void InitializeComponent() {
			this.SuspendLayout();
			// BaseForm
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(774, 381);
			this.Name = "BaseForm";
			this.Text = "BaseForm";
			this.ResumeLayout(false);
		}
	}
}
