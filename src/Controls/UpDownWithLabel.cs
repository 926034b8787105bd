namespace HandyOutliner.Controls
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A label followed by a NumericUpDown, hosted on a tool strip by ToolStripNumericUpDown.
  /// </summary>
  internal class UpDownWithLabel : UserControl
  {
    private readonly Label label = new Label();
    private readonly NumericUpDown upDown = new NumericUpDown();

    public UpDownWithLabel()
    {
      this.label.AutoSize = true;
      this.label.Dock = DockStyle.Left;
      this.label.TextAlign = ContentAlignment.MiddleLeft;
      this.upDown.Dock = DockStyle.Fill;
      this.Controls.Add(this.upDown);
      this.Controls.Add(this.label);
      this.Size = this.GetPreferredSize(Size.Empty);
    }

    public NumericUpDown UpDown
    {
      get
      {
        return this.upDown;
      }
    }

    public ToolStripNumericUpDown HostControl { get; set; }

    // The tool strip sizes its item by this; the up-down part keeps a fixed width.
    public override Size GetPreferredSize(Size proposedSize)
    {
      return new Size(this.label.PreferredWidth + 50, this.upDown.PreferredHeight);
    }

    public override string Text
    {
      get
      {
        return this.label.Text;
      }
      set
      {
        this.label.Text = value;
        this.Size = this.GetPreferredSize(Size.Empty);
      }
    }
  }
}
