/*
 * Shows trace messages in a list with an icon per severity, registering itself with
 * TraceOutput.Handlers on construction and unregistering in Dispose and in the finalizer.
 * TraceEvent appends a row and scrolls to it, and a context menu clears all rows or copies the
 * selected ones to the clipboard.
 */
namespace HandyOutliner.Controls
{
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Text;
  using System.Windows.Forms;

  internal class TraceOutputControl : UserControl, ITraceOutputHandler
  {
    private IContainer components;
    private ListView listView;
    private ColumnHeader columnMessage;
    private ImageList imageList;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem clearMenuItem;
    private ToolStripMenuItem copyMenuItem;

    public TraceOutputControl()
    {
      this.InitializeComponent();

      TraceOutput.Handlers.Add(this);
    }

    /// <summary>
    /// Also unregisters when the control is finalized without having been disposed.
    /// </summary>
    ~TraceOutputControl()
    {
      TraceOutput.Handlers.Remove(this);
    }

    private void OnListViewResize(object sender, System.EventArgs e)
    {
      try
      {
        // A width of -2 sizes the only column to fill the list view; any exception from the resize
        // is swallowed.
        this.columnMessage.Width = -2;
      }
      catch
      {
      }
    }

    private void OnCopyMenuItemClick(object sender, System.EventArgs e)
    {
      StringBuilder buffer = new StringBuilder();

      foreach (ListViewItem item in this.listView.SelectedItems)
      {
        buffer.AppendLine(item.Text);
      }

      Clipboard.SetText(buffer.ToString());
    }

    private void OnClearMenuItemClick(object sender, System.EventArgs e)
    {
      this.Clear();
    }

    internal void Clear()
    {
      this.listView.Items.Clear();
    }

    private void OnContextMenuOpening(object sender, CancelEventArgs e)
    {
      // Clear needs at least one row; Copy also needs a selection.
      this.clearMenuItem.Enabled = (this.listView.Items.Count > 0);
      this.copyMenuItem.Enabled = (this.listView.Items.Count > 0) && (this.listView.SelectedItems.Count > 0);
    }

    public void TraceEvent(TraceEventType eventType, string message)
    {
      ListViewItem item = new ListViewItem(message.Trim());

      // Image indices follow the order set in InitializeComponent: 0 critical, 1 error, 2
      // information, 3 warning. Verbose messages are dropped, and any other event type is added
      // without an assigned image.
      switch (eventType)
      {
        case TraceEventType.Critical:
          item.ImageIndex = 0;
          break;
        case TraceEventType.Error:
          item.ImageIndex = 1;
          break;
        case TraceEventType.Information:
          item.ImageIndex = 2;
          break;
        case TraceEventType.Warning:
          item.ImageIndex = 3;
          break;
        case TraceEventType.Verbose:
          return; // ignore
      }

      this.listView.Items.Add(item);
      this.listView.EnsureVisible(item.Index);
    }

    protected override void Dispose(bool disposing)
    {
      TraceOutput.Handlers.Remove(this);
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceOutputControl));
      this.listView = new System.Windows.Forms.ListView();
      this.columnMessage = new System.Windows.Forms.ColumnHeader();
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // listView
      // 
      resources.ApplyResources(this.listView, "listView");
      this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnMessage});
      this.listView.ContextMenuStrip = this.contextMenu;
      this.listView.FullRowSelect = true;
      this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.listView.LargeImageList = this.imageList;
      this.listView.Name = "listView";
      this.listView.ShowItemToolTips = true;
      this.listView.SmallImageList = this.imageList;
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = System.Windows.Forms.View.Details;
      this.listView.Resize += new System.EventHandler(this.OnListViewResize);
      // 
      // columnMessage
      // 
      resources.ApplyResources(this.columnMessage, "columnMessage");
      // 
      // contextMenu
      // 
      resources.ApplyResources(this.contextMenu, "contextMenu");
      this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearMenuItem,
            this.copyMenuItem});
      this.contextMenu.Name = "contextMenu";
      this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
      // 
      // clearMenuItem
      // 
      resources.ApplyResources(this.clearMenuItem, "clearMenuItem");
      this.clearMenuItem.Image = global::HandyOutliner.Properties.Resources.ClearItems;
      this.clearMenuItem.Name = "clearMenuItem";
      this.clearMenuItem.Click += new System.EventHandler(this.OnClearMenuItemClick);
      // 
      // copyMenuItem
      // 
      resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
      this.copyMenuItem.Image = global::HandyOutliner.Properties.Resources.Copy;
      this.copyMenuItem.Name = "copyMenuItem";
      this.copyMenuItem.Click += new System.EventHandler(this.OnCopyMenuItemClick);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "CriticalError.png");
      this.imageList.Images.SetKeyName(1, "Error.png");
      this.imageList.Images.SetKeyName(2, "Information.png");
      this.imageList.Images.SetKeyName(3, "Warning.png");
      this.imageList.Images.SetKeyName(4, "Verbose.png");
      // 
      // TraceOutputControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listView);
      this.Name = "TraceOutputControl";
      this.contextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
