/*
 * Hosts an UpDownWithLabel control on a tool strip and forwards its numeric settings and text to
 * the inner UpDown, so callers configure it like a plain numeric up-down. The constructor hands
 * the host back to the inner control. The inner control's ValueChanged event is relayed through
 * this item's own ValueChanged event.
 */
namespace HandyOutliner.Controls
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  internal class ToolStripNumericUpDown : ToolStripControlHost
  {
    /// <summary>
    /// The inner control is given a reference back to this host item right after construction.
    /// </summary>
    public ToolStripNumericUpDown() : base(new UpDownWithLabel())
    {
      ((UpDownWithLabel)this.Control).HostControl = this;
    }

    public UpDownWithLabel NumericUpDownControl
    {
      get
      {
        return this.Control as UpDownWithLabel;
      }
    }

    [DefaultValue(0)]
    public int DecimalPlaces
    {
      get
      {
        return this.NumericUpDownControl.UpDown.DecimalPlaces;
      }
      set
      {
        this.NumericUpDownControl.UpDown.DecimalPlaces = value;
      }
    }

    public Decimal Increment
    {
      get
      {
        return this.NumericUpDownControl.UpDown.Increment;
      }
      set
      {
        this.NumericUpDownControl.UpDown.Increment = value;
      }
    }

    [DefaultValue(100)]
    public Decimal Maximum
    {
      get
      {
        return this.NumericUpDownControl.UpDown.Maximum;
      }
      set
      {
        this.NumericUpDownControl.UpDown.Maximum = value;
      }
    }

    [DefaultValue(0)]
    public Decimal Minimum
    {
      get
      {
        return this.NumericUpDownControl.UpDown.Minimum;
      }
      set
      {
        this.NumericUpDownControl.UpDown.Minimum = value;
      }
    }

    [DefaultValue(0)]
    public Decimal Value
    {
      get
      {
        return this.NumericUpDownControl.UpDown.Value;
      }
      set
      {
        this.NumericUpDownControl.UpDown.Value = value;
      }
    }

    /// <summary>
    /// ToolStripControlHost calls this when the hosted control is attached; hooking
    /// UpDown.ValueChanged here routes every value change to OnValueChanged.
    /// </summary>
    protected override void OnSubscribeControlEvents(Control control)
    {
      base.OnSubscribeControlEvents(control);
      ((UpDownWithLabel)control).UpDown.ValueChanged += new EventHandler(this.OnValueChanged);
    }

    public override string Text
    {
      get
      {
        return this.NumericUpDownControl.Text;
      }
      set
      {
        this.NumericUpDownControl.Text = value;
      }
    }

    public event EventHandler ValueChanged;

    /// <summary>
    /// Raises ValueChanged with this tool strip item as sender rather than the inner control, and
    /// does nothing when nobody is subscribed.
    /// </summary>
    private void OnValueChanged(object sender, EventArgs e)
    {
      if (this.ValueChanged != null)
      {
        this.ValueChanged(this, e);
      }
    }
  }
}
