/*
 * Hosts a standard check box on a tool strip and exposes its checked state as a property.
 */
namespace HandyOutliner.Controls
{
  using System.Windows.Forms;

  internal class ToolStripCheckBox : ToolStripControlHost
  {
    public ToolStripCheckBox() : base(new CheckBox())
    {
    }

    public bool Checked
    {
      get
      {
        return ((CheckBox)Control).Checked;
      }
      set
      {
        ((CheckBox)Control).Checked = value;
      }
    }
  }
}
