namespace HandyOutliner
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label bookmarkFileLabel;
		private System.Windows.Forms.TextBox bookmarkFileTextBox;
		private System.Windows.Forms.Button bookmarkFileOpenButton;
		private System.Windows.Forms.Label targetDocLabel;
		private System.Windows.Forms.Button targetDocOpenButton;
		private System.Windows.Forms.TextBox targetDocTextBox;
		private System.Windows.Forms.OpenFileDialog bookmarkOpenDialog;
		private System.Windows.Forms.SaveFileDialog targetDocOpenDialog;
		private System.Windows.Forms.Panel filesPanel;
		private System.Windows.Forms.Panel infoPanel;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton writeButton;
		private System.Windows.Forms.ToolStripButton clearButton;
		private System.Windows.Forms.ToolStripButton aboutButton;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolStrip outlineToolStrip;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripLabel toolStripLabel3;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton expandAllButton;
		private System.Windows.Forms.ToolStripButton collapseAllButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		internal Aga.Controls.Tree.TreeViewAdv tree;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripButton moveUpButton;
		private System.Windows.Forms.ToolStripButton moveDownButton;
		private System.Windows.Forms.ToolStripButton saveCopyAsButton;
		private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTitleTextBox;
		private Aga.Controls.Tree.NodeControls.NodeTextBox nodePageTextBox;
		private System.Windows.Forms.SaveFileDialog saveAsDialog;
		private HandyOutliner.Controls.TraceOutputControl traceOutputControl2;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		private HandyOutliner.Controls.InfoControl infoControl;
		private System.Windows.Forms.Timer afterShownTimer;
		private System.Windows.Forms.ToolStripDropDownButton optionsButton;
		private System.Windows.Forms.ToolStripMenuItem topMostMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkForUpdatesMenuItem;
		private System.Windows.Forms.ToolStripMenuItem languageButton;
		private System.Windows.Forms.ToolStripMenuItem integrationMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fontMenuItem;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.ContextMenuStrip outlineContextMenu;
		private System.Windows.Forms.ToolStripButton editButton;
		private System.Windows.Forms.ToolStripButton shiftPageNumbersButton;
		private System.Windows.Forms.ToolStripButton addButton;
		private System.Windows.Forms.ToolStripButton deleteButton;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.infoControl = new HandyOutliner.Controls.InfoControl();
			this.tree = new Aga.Controls.Tree.TreeViewAdv();
			this.outlineContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
			this.nodeTitleTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.nodePageTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.outlineToolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.saveCopyAsButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.expandAllButton = new System.Windows.Forms.ToolStripButton();
			this.collapseAllButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.addButton = new System.Windows.Forms.ToolStripButton();
			this.editButton = new System.Windows.Forms.ToolStripButton();
			this.deleteButton = new System.Windows.Forms.ToolStripButton();
			this.moveDownButton = new System.Windows.Forms.ToolStripButton();
			this.moveUpButton = new System.Windows.Forms.ToolStripButton();
			this.shiftPageNumbersButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.traceOutputControl2 = new HandyOutliner.Controls.TraceOutputControl();
			this.bookmarkFileLabel = new System.Windows.Forms.Label();
			this.bookmarkFileTextBox = new System.Windows.Forms.TextBox();
			this.targetDocLabel = new System.Windows.Forms.Label();
			this.targetDocTextBox = new System.Windows.Forms.TextBox();
			this.bookmarkOpenDialog = new System.Windows.Forms.OpenFileDialog();
			this.targetDocOpenDialog = new System.Windows.Forms.SaveFileDialog();
			this.filesPanel = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.bookmarkFileOpenButton = new System.Windows.Forms.Button();
			this.targetDocOpenButton = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.infoPanel = new System.Windows.Forms.Panel();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.clearButton = new System.Windows.Forms.ToolStripButton();
			this.writeButton = new System.Windows.Forms.ToolStripButton();
			this.aboutButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			this.optionsButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.languageButton = new System.Windows.Forms.ToolStripMenuItem();
			this.topMostMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.integrationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkForUpdatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.saveAsDialog = new System.Windows.Forms.SaveFileDialog();
			this.afterShownTimer = new System.Windows.Forms.Timer(this.components);
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.outlineToolStrip.SuspendLayout();
			this.filesPanel.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.panel1);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.BackColor = System.Drawing.Color.White;
			this.splitContainer.Panel2.Controls.Add(this.traceOutputControl2);
			this.splitContainer.Size = new System.Drawing.Size(699, 359);
			this.splitContainer.SplitterDistance = 253;
			this.splitContainer.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(699, 253);
			this.panel1.TabIndex = 2;
			// 
			// panel3
			// 
			this.panel3.AutoScroll = true;
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.infoControl);
			this.panel3.Controls.Add(this.tree);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 24);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(699, 229);
			this.panel3.TabIndex = 1;
			// 
			// infoControl
			// 
			this.infoControl.AllowDrop = true;
			this.infoControl.BackColor = System.Drawing.Color.White;
			this.infoControl.Location = new System.Drawing.Point(58, 0);
			this.infoControl.Name = "infoControl";
			this.infoControl.Size = new System.Drawing.Size(570, 223);
			this.infoControl.TabIndex = 1;
			this.infoControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragDrop);
			this.infoControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragEnter);
			this.infoControl.DragOver += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragOver);
			// 
			// tree
			// 
			this.tree.AllowDrop = true;
			this.tree.BackColor = System.Drawing.Color.White;
			this.tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tree.ContextMenuStrip = this.outlineContextMenu;
			this.tree.DefaultToolTipProvider = null;
			this.tree.DisplayDraggingNodes = true;
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.DragDropMarkColor = System.Drawing.Color.DeepSkyBlue;
			this.tree.DragDropMarkWidth = 2F;
			this.tree.Font = new System.Drawing.Font("Tahoma", 9F);
			this.tree.LineColor = System.Drawing.SystemColors.ControlDark;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Model = null;
			this.tree.Name = "tree";
			this.tree.NodeControls.Add(this.nodeIcon);
			this.tree.NodeControls.Add(this.nodeTitleTextBox);
			this.tree.NodeControls.Add(this.nodePageTextBox);
			this.tree.SelectedNode = null;
			this.tree.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.MultiSameParent;
			this.tree.Size = new System.Drawing.Size(697, 227);
			this.tree.TabIndex = 0;
			this.tree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnTocTreeItemDrag);
			this.tree.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.OnNodeDoubleClick);
			this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragDrop);
			this.tree.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragEnter);
			this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnTocTreeDragOver);
			this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTocTreeKeyDown);
			// 
			// outlineContextMenu
			// 
			this.outlineContextMenu.Name = "contextMenuStrip1";
			this.outlineContextMenu.Size = new System.Drawing.Size(61, 4);
			this.outlineContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnOutlineContextMenuOpening);
			// 
			// nodeIcon
			// 
			this.nodeIcon.DataPropertyName = "Icon";
			this.nodeIcon.LeftMargin = 1;
			this.nodeIcon.ParentColumn = null;
			this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
			// 
			// nodeTitleTextBox
			// 
			this.nodeTitleTextBox.DataPropertyName = "Text";
			this.nodeTitleTextBox.IncrementalSearchEnabled = true;
			this.nodeTitleTextBox.LeftMargin = 3;
			this.nodeTitleTextBox.ParentColumn = null;
			// 
			// nodePageTextBox
			// 
			this.nodePageTextBox.DataPropertyName = "PageAsText";
			this.nodePageTextBox.IncrementalSearchEnabled = true;
			this.nodePageTextBox.LeftMargin = 3;
			this.nodePageTextBox.ParentColumn = null;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.outlineToolStrip);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(699, 24);
			this.panel2.TabIndex = 1;
			// 
			// outlineToolStrip
			// 
			this.outlineToolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.outlineToolStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.outlineToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.outlineToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripLabel1,
									this.toolStripSeparator4,
									this.saveButton,
									this.saveCopyAsButton,
									this.toolStripSeparator3,
									this.expandAllButton,
									this.collapseAllButton,
									this.toolStripSeparator8,
									this.addButton,
									this.editButton,
									this.deleteButton,
									this.moveDownButton,
									this.moveUpButton,
									this.shiftPageNumbersButton,
									this.toolStripSeparator5});
			this.outlineToolStrip.Location = new System.Drawing.Point(0, 0);
			this.outlineToolStrip.Name = "outlineToolStrip";
			this.outlineToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.outlineToolStrip.Size = new System.Drawing.Size(699, 25);
			this.outlineToolStrip.TabIndex = 0;
			this.outlineToolStrip.Text = "toolStrip1";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(52, 22);
			this.toolStripLabel1.Text = "Outline    ";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// saveButton
			// 
			this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveButton.Image = global::HandyOutliner.Properties.Resources.Save;
			this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(23, 22);
			this.saveButton.ToolTipText = "Save Bookmarks";
			this.saveButton.Click += new System.EventHandler(this.OnSaveButtonClick);
			// 
			// saveCopyAsButton
			// 
			this.saveCopyAsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveCopyAsButton.Image = global::HandyOutliner.Properties.Resources.SaveAs1;
			this.saveCopyAsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveCopyAsButton.Name = "saveCopyAsButton";
			this.saveCopyAsButton.Size = new System.Drawing.Size(23, 22);
			this.saveCopyAsButton.ToolTipText = "Save Copy As...";
			this.saveCopyAsButton.Click += new System.EventHandler(this.OnSaveCopyAsButtonClick);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// expandAllButton
			// 
			this.expandAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.expandAllButton.Image = global::HandyOutliner.Properties.Resources.OutlineExpand;
			this.expandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.expandAllButton.Name = "expandAllButton";
			this.expandAllButton.Size = new System.Drawing.Size(23, 22);
			this.expandAllButton.ToolTipText = "Expand All";
			this.expandAllButton.Click += new System.EventHandler(this.OnExpandAllButtonClick);
			// 
			// collapseAllButton
			// 
			this.collapseAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.collapseAllButton.Image = global::HandyOutliner.Properties.Resources.OutlineCollapse;
			this.collapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.collapseAllButton.Name = "collapseAllButton";
			this.collapseAllButton.Size = new System.Drawing.Size(23, 22);
			this.collapseAllButton.ToolTipText = "Collapse All";
			this.collapseAllButton.Click += new System.EventHandler(this.OnCollapseAllButtonClick);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// addButton
			// 
			this.addButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addButton.Image = global::HandyOutliner.Properties.Resources.BookmarkAdd;
			this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(23, 22);
			this.addButton.ToolTipText = "Add Bookmark";
			this.addButton.Click += new System.EventHandler(this.OnAddButtonClick);
			// 
			// editButton
			// 
			this.editButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editButton.Image = global::HandyOutliner.Properties.Resources.BookmarkEdit;
			this.editButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(23, 22);
			this.editButton.ToolTipText = "Edit Bookmark";
			this.editButton.Click += new System.EventHandler(this.OnEditButtonClick);
			// 
			// deleteButton
			// 
			this.deleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.deleteButton.Image = global::HandyOutliner.Properties.Resources.BookmarkRemove;
			this.deleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(23, 22);
			this.deleteButton.ToolTipText = "Remove selected bookmarks";
			this.deleteButton.Click += new System.EventHandler(this.OnDeleteButtonClick);
			// 
			// moveDownButton
			// 
			this.moveDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveDownButton.Image = global::HandyOutliner.Properties.Resources.MoveDown;
			this.moveDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.Size = new System.Drawing.Size(23, 22);
			this.moveDownButton.ToolTipText = "Move Down ";
			this.moveDownButton.Click += new System.EventHandler(this.OnMoveDownButtonClick);
			// 
			// moveUpButton
			// 
			this.moveUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveUpButton.Image = global::HandyOutliner.Properties.Resources.MoveUp;
			this.moveUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.Size = new System.Drawing.Size(23, 22);
			this.moveUpButton.ToolTipText = "Move Up";
			this.moveUpButton.Click += new System.EventHandler(this.OnMoveUpButtonClick);
			// 
			// shiftPageNumbersButton
			// 
			this.shiftPageNumbersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.shiftPageNumbersButton.Image = global::HandyOutliner.Properties.Resources.PlusMinus;
			this.shiftPageNumbersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.shiftPageNumbersButton.Name = "shiftPageNumbersButton";
			this.shiftPageNumbersButton.Size = new System.Drawing.Size(23, 22);
			this.shiftPageNumbersButton.ToolTipText = "Shift page numbers";
			this.shiftPageNumbersButton.Click += new System.EventHandler(this.OnShiftPageNumbersButtonClick);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// traceOutputControl2
			// 
			this.traceOutputControl2.BackColor = System.Drawing.Color.White;
			this.traceOutputControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.traceOutputControl2.Location = new System.Drawing.Point(0, 0);
			this.traceOutputControl2.Name = "traceOutputControl2";
			this.traceOutputControl2.Size = new System.Drawing.Size(699, 102);
			this.traceOutputControl2.TabIndex = 0;
			// 
			// bookmarkFileLabel
			// 
			this.bookmarkFileLabel.AutoSize = true;
			this.bookmarkFileLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.bookmarkFileLabel.Location = new System.Drawing.Point(1, 13);
			this.bookmarkFileLabel.Name = "bookmarkFileLabel";
			this.bookmarkFileLabel.Size = new System.Drawing.Size(92, 13);
			this.bookmarkFileLabel.TabIndex = 0;
			this.bookmarkFileLabel.Text = "Bookmark source:";
			// 
			// bookmarkFileTextBox
			// 
			this.bookmarkFileTextBox.AllowDrop = true;
			this.bookmarkFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.bookmarkFileTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.bookmarkFileTextBox.Location = new System.Drawing.Point(6, 10);
			this.bookmarkFileTextBox.Name = "bookmarkFileTextBox";
			this.bookmarkFileTextBox.ReadOnly = true;
			this.bookmarkFileTextBox.Size = new System.Drawing.Size(552, 21);
			this.bookmarkFileTextBox.TabIndex = 1;
			this.bookmarkFileTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnBookmarkFileTextBoxDragDrop);
			this.bookmarkFileTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnBookmarkFileTextBoxDragEnter);
			// 
			// targetDocLabel
			// 
			this.targetDocLabel.AutoSize = true;
			this.targetDocLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.targetDocLabel.Location = new System.Drawing.Point(3, 59);
			this.targetDocLabel.Name = "targetDocLabel";
			this.targetDocLabel.Size = new System.Drawing.Size(93, 13);
			this.targetDocLabel.TabIndex = 3;
			this.targetDocLabel.Text = "Target document:";
			// 
			// targetDocTextBox
			// 
			this.targetDocTextBox.AllowDrop = true;
			this.targetDocTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.targetDocTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.targetDocTextBox.Location = new System.Drawing.Point(6, 57);
			this.targetDocTextBox.Name = "targetDocTextBox";
			this.targetDocTextBox.ReadOnly = true;
			this.targetDocTextBox.Size = new System.Drawing.Size(552, 21);
			this.targetDocTextBox.TabIndex = 4;
			this.targetDocTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTargetFileTextBoxDragDrop);
			this.targetDocTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnTargetFileTextBoxDragEnter);
			// 
			// bookmarkOpenDialog
			// 
			this.bookmarkOpenDialog.Filter = "Supported bookmark files|*.pdf;*.djvu;*.djv;*.xml;*.txt;*.dsed|Text Table Of Content Files|*.txt|DjVU Documents|*.djvu;*.djv|PDF Documents|*.pdf|STDU XML Bookmark Files|*.xml|Djvudsed files|*.dsed";
			this.bookmarkOpenDialog.RestoreDirectory = true;
			// 
			// targetDocOpenDialog
			// 
			this.targetDocOpenDialog.Filter = "DjVu Documents|*.djvu;*.djv|PDF Documents|*.pdf";
			this.targetDocOpenDialog.OverwritePrompt = false;
			this.targetDocOpenDialog.RestoreDirectory = true;
			// 
			// filesPanel
			// 
			this.filesPanel.BackColor = System.Drawing.SystemColors.Control;
			this.filesPanel.Controls.Add(this.panel6);
			this.filesPanel.Controls.Add(this.panel5);
			this.filesPanel.Controls.Add(this.panel4);
			this.filesPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.filesPanel.Location = new System.Drawing.Point(5, 30);
			this.filesPanel.Name = "filesPanel";
			this.filesPanel.Size = new System.Drawing.Size(699, 108);
			this.filesPanel.TabIndex = 6;
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.SystemColors.Control;
			this.panel6.Controls.Add(this.label2);
			this.panel6.Controls.Add(this.label3);
			this.panel6.Controls.Add(this.bookmarkFileTextBox);
			this.panel6.Controls.Add(this.targetDocTextBox);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel6.Location = new System.Drawing.Point(98, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(564, 108);
			this.panel6.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.BackColor = System.Drawing.SystemColors.Control;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(3, 81);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(550, 20);
			this.label2.TabIndex = 6;
			this.label2.Text = "Open or drop document file on text box. pdf, djvu";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.label3.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(3, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(552, 18);
			this.label3.TabIndex = 7;
			this.label3.Text = "Open or drop bookmark file on text box. ";
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.SystemColors.Control;
			this.panel5.Controls.Add(this.bookmarkFileOpenButton);
			this.panel5.Controls.Add(this.targetDocOpenButton);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Location = new System.Drawing.Point(662, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(37, 108);
			this.panel5.TabIndex = 9;
			// 
			// bookmarkFileOpenButton
			// 
			this.bookmarkFileOpenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bookmarkFileOpenButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
			this.bookmarkFileOpenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bookmarkFileOpenButton.Image = global::HandyOutliner.Properties.Resources.OpenItem;
			this.bookmarkFileOpenButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.bookmarkFileOpenButton.Location = new System.Drawing.Point(0, 9);
			this.bookmarkFileOpenButton.Name = "bookmarkFileOpenButton";
			this.bookmarkFileOpenButton.Size = new System.Drawing.Size(32, 23);
			this.bookmarkFileOpenButton.TabIndex = 2;
			this.bookmarkFileOpenButton.UseVisualStyleBackColor = true;
			this.bookmarkFileOpenButton.Click += new System.EventHandler(this.OnOpenBookmarkClick);
			// 
			// targetDocOpenButton
			// 
			this.targetDocOpenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.targetDocOpenButton.FlatAppearance.BorderSize = 0;
			this.targetDocOpenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.targetDocOpenButton.Image = global::HandyOutliner.Properties.Resources.OpenItem;
			this.targetDocOpenButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.targetDocOpenButton.Location = new System.Drawing.Point(0, 53);
			this.targetDocOpenButton.Name = "targetDocOpenButton";
			this.targetDocOpenButton.Size = new System.Drawing.Size(32, 23);
			this.targetDocOpenButton.TabIndex = 5;
			this.targetDocOpenButton.Text = "...";
			this.targetDocOpenButton.UseVisualStyleBackColor = true;
			this.targetDocOpenButton.Click += new System.EventHandler(this.OnOpenTargetDocClick);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.Control;
			this.panel4.Controls.Add(this.targetDocLabel);
			this.panel4.Controls.Add(this.bookmarkFileLabel);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(98, 108);
			this.panel4.TabIndex = 8;
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.splitContainer);
			this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.infoPanel.Location = new System.Drawing.Point(5, 138);
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.Size = new System.Drawing.Size(699, 359);
			this.infoPanel.TabIndex = 8;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "bookmark 2.png");
			this.imageList.Images.SetKeyName(1, "Bookmark.png");
			this.imageList.Images.SetKeyName(2, "Bookmark.png");
			this.imageList.Images.SetKeyName(3, "Без имени.png");
			this.imageList.Images.SetKeyName(4, "DocumentHS.png");
			this.imageList.Images.SetKeyName(5, "OpenSelectedItemHS.png");
			// 
			// toolStrip
			// 
			this.toolStrip.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.clearButton,
									this.writeButton,
									this.aboutButton,
									this.toolStripLabel3,
									this.optionsButton});
			this.toolStrip.Location = new System.Drawing.Point(5, 5);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(699, 25);
			this.toolStrip.TabIndex = 9;
			this.toolStrip.Text = "toolStrip1";
			// 
			// clearButton
			// 
			this.clearButton.Image = global::HandyOutliner.Properties.Resources.Clear;
			this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(69, 22);
			this.clearButton.Text = "Clear All";
			this.clearButton.Click += new System.EventHandler(this.OnClearButtonClick);
			// 
			// writeButton
			// 
			this.writeButton.Image = ((System.Drawing.Image)(resources.GetObject("writeButton.Image")));
			this.writeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.writeButton.Name = "writeButton";
			this.writeButton.Size = new System.Drawing.Size(100, 22);
			this.writeButton.Text = "Write Outline";
			this.writeButton.ToolTipText = "Embed outline into target document";
			this.writeButton.Click += new System.EventHandler(this.OnWriteButtonClick);
			// 
			// aboutButton
			// 
			this.aboutButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.aboutButton.Image = global::HandyOutliner.Properties.Resources.About;
			this.aboutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.aboutButton.Name = "aboutButton";
			this.aboutButton.Size = new System.Drawing.Size(61, 22);
			this.aboutButton.Text = "About";
			this.aboutButton.Click += new System.EventHandler(this.OnAboutButtonClick);
			// 
			// toolStripLabel3
			// 
			this.toolStripLabel3.Name = "toolStripLabel3";
			this.toolStripLabel3.Size = new System.Drawing.Size(0, 22);
			// 
			// optionsButton
			// 
			this.optionsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.optionsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.optionsButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.languageButton,
									this.topMostMenuItem,
									this.integrationMenuItem,
									this.fontMenuItem,
									this.checkForUpdatesMenuItem});
			this.optionsButton.Image = ((System.Drawing.Image)(resources.GetObject("optionsButton.Image")));
			this.optionsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.optionsButton.Name = "optionsButton";
			this.optionsButton.Size = new System.Drawing.Size(62, 22);
			this.optionsButton.Text = "Options";
			this.optionsButton.DropDownOpening += new System.EventHandler(this.OnOptionsButtonDropDownOpening);
			// 
			// languageButton
			// 
			this.languageButton.Name = "languageButton";
			this.languageButton.Size = new System.Drawing.Size(249, 22);
			this.languageButton.Text = "Language";
			// 
			// topMostMenuItem
			// 
			this.topMostMenuItem.CheckOnClick = true;
			this.topMostMenuItem.Name = "topMostMenuItem";
			this.topMostMenuItem.Size = new System.Drawing.Size(249, 22);
			this.topMostMenuItem.Text = "Stay On Top of Other Windows";
			this.topMostMenuItem.Click += new System.EventHandler(this.OnStayTopMostClick);
			// 
			// integrationMenuItem
			// 
			this.integrationMenuItem.Name = "integrationMenuItem";
			this.integrationMenuItem.Size = new System.Drawing.Size(249, 22);
			this.integrationMenuItem.Text = "Consolidate With";
			// 
			// fontMenuItem
			// 
			this.fontMenuItem.Name = "fontMenuItem";
			this.fontMenuItem.Size = new System.Drawing.Size(249, 22);
			this.fontMenuItem.Text = "Font..";
			this.fontMenuItem.Click += new System.EventHandler(this.OnFontMenuItemClick);
			// 
			// checkForUpdatesMenuItem
			// 
			this.checkForUpdatesMenuItem.Name = "checkForUpdatesMenuItem";
			this.checkForUpdatesMenuItem.Size = new System.Drawing.Size(249, 22);
			this.checkForUpdatesMenuItem.Text = "Check for Updates";
			this.checkForUpdatesMenuItem.Click += new System.EventHandler(this.OnCheckForUpdatesClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(90, 22);
			this.toolStripButton1.Text = "Write Outline";
			// 
			// saveAsDialog
			// 
			this.saveAsDialog.Filter = "Text Table Of Content Files|*.txt|STDU XML Bookmark Files|*.xml|Djvudsed file format|*.dsed";
			// 
			// afterShownTimer
			// 
			this.afterShownTimer.Interval = 500;
			this.afterShownTimer.Tick += new System.EventHandler(this.OnAfterShownTimer);
			// 
			// fontDialog
			// 
			this.fontDialog.AllowScriptChange = false;
			this.fontDialog.Color = System.Drawing.SystemColors.ControlText;
			this.fontDialog.ShowEffects = false;
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(709, 502);
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.filesPanel);
			this.Controls.Add(this.toolStrip);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(600, 540);
			this.Name = "MainForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HandyOutliner for DjVu / PDF";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Resize += new System.EventHandler(this.OnFormResize);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.outlineToolStrip.ResumeLayout(false);
			this.outlineToolStrip.PerformLayout();
			this.filesPanel.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.infoPanel.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
