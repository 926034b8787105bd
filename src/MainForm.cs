/*
 * Loads a bookmark outline into an OutlineModel shown in the tree, lets the user edit, reorder and
 * renumber its pages, and writes it to a bookmark file or into a PDF or DjVu target document.
 * OnFormLoad creates the model and the process connector. LoadOutline can replace the model later,
 * and ClearAll only empties it. Every structural edit ends in SetModified, which renumbers the Id
 * of every outline in tree order through UpdateIds; the "above" and "below" page-shift scopes
 * depend on those Ids. OnApplicationIdle recomputes the toolbar's enabled states, and the key
 * handler and the context menu reuse those states.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Collections.Generic;
using System.ComponentModel;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using HandyOutliner.IO;
using HandyOutliner.Expression;
using HandyOutliner.Integration;
using HandyOutliner.Controls;
using HandyOutliner.Properties;

namespace HandyOutliner
{
	internal partial class MainForm : BaseForm
	{
		/// <summary>
		/// Set through SetModified; the save button is enabled only while this is true and the
		/// outline has nodes.
		/// </summary>
		private bool tocModified   = false;
		/// <summary>
		/// Number of tree nodes counted by the last UpdateIds; AddNode gives a new outline maxId +
		/// 1 before SetModified renumbers everything.
		/// </summary>
		private int  maxId         = 0;
		/// <summary>
		/// Null until OnFormLoad. LoadOutline replaces it only when the file yields at least one
		/// node.
		/// </summary>
		private OutlineModel model = null;
		/// <summary>
		/// Created and started in OnFormLoad and stopped in OnFormClosing; supplies the current
		/// page, accepts text drags, navigates to pages and lists adapters.
		/// </summary>
		private ProcessConnector processConnector;

		/// <summary>
		/// Context menu items are built after InitializeComponent because they take their images
		/// from the toolbar buttons; their text is filled in each time the menu opens.
		/// </summary>
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

            // Fix some problems with style on macosx
            if (PlatformUtils.IsMacOS)
            {
                this.MaximizeBox = true;
                this.MinimizeBox = true;
            }
            // Sets the context menu order: edit, add, delete, up, down, shift, which differs from
            // the toolbar order.
            AddContextMenuItem(editButton, OnEditButtonClick);
			AddContextMenuItem(addButton, OnAddButtonClick);
			AddContextMenuItem(deleteButton, OnDeleteButtonClick);
			AddContextMenuItem(moveUpButton, OnMoveUpButtonClick);
			AddContextMenuItem(moveDownButton, OnMoveDownButtonClick);
			AddContextMenuItem(shiftPageNumbersButton, OnShiftPageNumbersButtonClick);
		}

		/// <summary>
		/// Order matters here: the model is bound to the tree before the Idle handler is attached,
		/// because OnApplicationIdle reads this.model.Nodes without a null check.
		/// </summary>
		void OnFormLoad(object sender, EventArgs e)
		{
			Utils.UpdateFont(this, Utils.GetDefaultFont());
			InitLanguage();
			TextSource.OptionsHandler = new TextSource.OptionsHandlerCallback(TocOptionsDialog.Execute);
			processConnector = ProcessConnector.Create();
			processConnector.Start();
			// Derived from the form font after UpdateFont, so the bold button follows the chosen
			// default font.
			this.writeButton.Font = new Font(this.Font, FontStyle.Bold);
			model = new OutlineModel();
			this.tree.Model = this.model;
			this.nodePageTextBox.DrawText += new EventHandler<DrawEventArgs>(OnNodePageTextBoxDrawText);
			this.processConnector.Initialize();
			Application.Idle += new EventHandler(OnApplicationIdle);
		}

		/// <summary>
		/// Reads into a fresh model first, so a failed read or a file that yields no nodes leaves
		/// the current outline and text boxes untouched. An empty result is dropped without any
		/// message.
		/// </summary>
		private void LoadOutline(string fileName)
		{
			try
			{
				BeginUpdate();
                OutlineModel model = new OutlineModel();
				OutlineSource.ReadFromFile(fileName, model);
				if (model.Nodes.Count > 0)
				{
				    this.model = model;
					this.tree.Model = this.model;
					bookmarkFileTextBox.Text = fileName;
					UpdateIds();
					ExpandAll();
					// A document source, such as "book.pdf", is also exported to "book.pdf.xml".
					// The document becomes the target and the xml file becomes the bookmark file,
					// so a later Save writes the xml, not the document.
					if (SourceFormat.IsDocumentFormat(fileName))
					{
						OutlineSource.WriteToFile(fileName + ".xml", this.model);
						this.targetDocTextBox.Text = fileName;
						this.bookmarkFileTextBox.Text = fileName + ".xml";
					}
					else
					{
						// A plain bookmark file has no associated document, so any earlier target
						// is cleared.
						this.targetDocTextBox.Clear();
					}
				}
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Default;
				TraceOutput.Error(ex.Message);
				MessageBox.Show(ex.Message, Res.GetString("S_Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				// Runs on success and on error, so the tree always resumes updating and the cursor
				// is restored.
				EndUpdate();
			}
		}

		/// <summary>
		/// Selects the first top-level node; LoadOutline calls this only after checking that the
		/// model has nodes.
		/// </summary>
		private void ExpandAll()
		{
			this.tree.ExpandAll();
			this.tree.SelectedNode = this.tree.Root.Children[0];
		}

		/// <summary>
		/// Clearing FileName stops the dialog from preselecting the last chosen file.
		/// </summary>
		void OnOpenBookmarkClick(object sender, EventArgs e)
		{
			bookmarkOpenDialog.FileName = null;
			if (bookmarkOpenDialog.ShowDialog() == DialogResult.OK)
			{
				LoadOutline(bookmarkOpenDialog.FileName);
			}
		}

		/// <summary>
		/// The designer sets up targetDocOpenDialog as a save dialog with OverwritePrompt off, so
		/// an existing document can be picked without an overwrite warning.
		/// </summary>
		void OnOpenTargetDocClick(object sender, EventArgs e)
		{
			targetDocOpenDialog.FileName = null;
			if (targetDocOpenDialog.ShowDialog() == DialogResult.OK)
			{
				this.targetDocTextBox.Text = targetDocOpenDialog.FileName;
			}
		}
		
		void OnClearButtonClick(object sender, EventArgs e)
		{
			ClearAll();
		}
		
		/// <summary>
		/// Keeps the same model object and only empties its nodes, so the tree stays bound to it.
		/// It also resets the modified flag.
		/// </summary>
		private void ClearAll()
		{
			try
			{
				BeginUpdate();
				this.targetDocTextBox.Clear();
				this.bookmarkFileTextBox.Clear();
				if (this.model != null)
				{
    				this.model.Nodes.Clear();
				}
				this.traceOutputControl2.Clear();
				SetModified(false);
			}
			finally
			{
				EndUpdate();
			}
		}
		
		/// <summary>
		/// Runs on every idle pass and is the single place that sets these buttons' Enabled values.
		/// The context menu and the Delete, Insert and F2 keys follow these same states.
		/// </summary>
		void OnApplicationIdle(object sender, EventArgs e)
		{
			int nodesCount = this.model.Nodes.Count;
			int selectedCount = this.tree.SelectedNodes.Count;

			Outline current = this.tree.SelectedNode == null ? null
				: this.tree.SelectedNode.Tag as Outline;
			// Writing needs both a target path and at least one node.
			this.writeButton.Enabled = this.targetDocTextBox.Text.Length > 0 && nodesCount > 0;
			this.editButton.Enabled = selectedCount == 1 && current != null;
			this.saveButton.Enabled = tocModified && nodesCount > 0;
			this.saveCopyAsButton.Enabled = nodesCount > 0;
			this.expandAllButton.Enabled = nodesCount > 0;
			this.collapseAllButton.Enabled = nodesCount > 0;
			this.deleteButton.Enabled = selectedCount > 0;
			this.moveUpButton.Enabled = selectedCount == 1 && current != null && current.AllowMoveUp;
			this.moveDownButton.Enabled = selectedCount == 1 && current != null && current.AllowMoveDown;
			this.shiftPageNumbersButton.Enabled = nodesCount > 0;
			// The info control, which sits over the tree, is shown whenever the outline is empty.
			infoControl.Visible = this.model == null || this.model.IsEmpty;

			Application.DoEvents();
		}
		
		/// <summary>
		/// Embeds the whole model into the document named in the target box. Any failure is logged
		/// and shown; the model is not changed.
		/// </summary>
		void OnWriteButtonClick(object sender, EventArgs e)
		{
			try
			{
				OutlineSource.WriteToFile(this.targetDocTextBox.Text, this.model);
				MessageBox.Show(Res.GetString("S_BookmarksWriten"), Res.GetString("S_Information"),
				                MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				TraceOutput.Error(ex.Message);
				MessageBox.Show(ex.Message, Res.GetString("S_Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		void OnTargetFileTextBoxDragEnter(object sender, DragEventArgs e)
		{
			HandleDragEnter(e, ".djvu", ".djv", ".pdf");
		}

		/// <summary>
		/// Checks only the first dropped file. Its extension is lowercased before lookup, so
		/// "Book.PDF" gives ".pdf" and is accepted; the list entries must be lowercase and include
		/// the dot. Anything else gets DragDropEffects.None.
		/// </summary>
		private void HandleDragEnter(DragEventArgs e, params string[] extensions)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				String[] sourceFiles = (String[])e.Data.GetData(DataFormats.FileDrop);
				if (sourceFiles.Length != 0)
				{
					string ext = Path.GetExtension(sourceFiles[0]);
					if (ext != null && Array.IndexOf(extensions, ext.ToLower()) >= 0)
					{
						e.Effect = DragDropEffects.Copy;
						return;
					}
				}
			}
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// No extension check is done here; the drop only reaches this handler after DragEnter has
		/// set an effect other than None.
		/// </summary>
		void OnTargetFileTextBoxDragDrop(object sender, DragEventArgs e)
		{
			String[] sourceFiles = (String[])e.Data.GetData(DataFormats.FileDrop);
			this.targetDocTextBox.Text = sourceFiles[0];
		}

		void OnBookmarkFileTextBoxDragEnter(object sender, DragEventArgs e)
		{
			HandleDragEnter(e, SourceFormat.BookmarkFormats);
		}

		/// <summary>
		/// Dropping a bookmark file loads it at once, with the same rules as the open button.
		/// </summary>
		void OnBookmarkFileTextBoxDragDrop(object sender, DragEventArgs e)
		{
			String[] sourceFiles = (String[])e.Data.GetData(DataFormats.FileDrop);
			LoadOutline(sourceFiles[0]);
		}

		/// <summary>
		/// Draws the page column in gray on the window background.
		/// </summary>
		void OnNodePageTextBoxDrawText(object sender, DrawEventArgs e)
		{
			e.BackgroundBrush = SystemBrushes.Window;
			e.TextColor = Color.Gray;
		}
		
		void OnEditButtonClick(object sender, EventArgs e)
		{
			EditNode();
		}

		/// <summary>
		/// Marks the outline modified only when the details dialog reports a change.
		/// </summary>
		private void EditNode()
		{
			if (BookmarkDetailsDialog.Execute(this, this.tree.SelectedNode.Tag as Outline))
			{
				SetModified(true);
			}
		}
		
		void OnExpandAllButtonClick(object sender, EventArgs e)
		{
			try
			{
				BeginUpdate();
				this.tree.ExpandAll();
				this.tree.SelectedNode = this.tree.Root.Children[0];
			}
			finally
			{
				EndUpdate();
			}
		}
		
		void OnCollapseAllButtonClick(object sender, EventArgs e)
		{
			try
			{
				BeginUpdate();
				this.tree.CollapseAll();
				this.tree.SelectedNode = this.tree.Root.Children[0];
			}
			finally
			{
				EndUpdate();
			}
		}
		
		/// <summary>
		/// Saves to the path in the bookmark box. When that box is empty, it asks for a path and
		/// returns without saving if the dialog is cancelled. The chosen path then becomes the
		/// bookmark file.
		/// </summary>
		void OnSaveButtonClick(object sender, EventArgs e)
		{
			string fileName = bookmarkFileTextBox.Text;
			if (string.IsNullOrEmpty(fileName))
			{
				if (saveAsDialog.ShowDialog(this) == DialogResult.OK)
				{
					fileName = saveAsDialog.FileName;
				}
				else
				{
					return;
				}
			}
			
			SaveBookmarks(fileName);
			this.bookmarkFileTextBox.Text = fileName;
		}
		
		/// <summary>
		/// Unlike Save, this leaves the bookmark box unchanged, so a later Save still goes to the
		/// original file.
		/// </summary>
		void OnSaveCopyAsButtonClick(object sender, EventArgs e)
		{
			if (saveAsDialog.ShowDialog(this) == DialogResult.OK)
			{
				SaveBookmarks(saveAsDialog.FileName);
			}
		}
		
		/// <summary>
		/// Exceptions from WriteToFile are not caught here. After a successful write, every
		/// outline's pending changes are applied and the modified flag is cleared.
		/// </summary>
		private void SaveBookmarks(string fileName)
		{
			OutlineSource.WriteToFile(fileName, this.model);
			ApplyChanges();
		    TraceOutput.Info(Res.GetString("S_BookmarksSaved"));
		}
		
		/// <summary>
		/// Renumbers the Ids on every call, so Ids keep following tree order after adds, moves and
		/// deletes.
		/// </summary>
		internal void SetModified(bool value)
		{
			UpdateIds();
		    tocModified = value;
		}
		
		/// <summary>
		/// Walks every tree node and skips tags that are not Outline instances.
		/// </summary>
		internal void ApplyChanges()
		{
			foreach (var node in this.tree.AllNodes)
			{
				var outline = node.Tag as Outline;
				if (outline != null)
				{
					outline.ApplyChanges();
				}
			}
			SetModified(false);
		}
		
		/// <summary>
		/// Any exception is swallowed so that the form still closes.
		/// </summary>
		void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				this.processConnector.Stop();
				ClearAll();
				Settings.Default.Save();
			}
			catch
			{}
		}
		
		void OnShiftPageNumbersButtonClick(object sender, EventArgs e)
		{
			ShiftPageNumDialog.Execute(this);
		}
		
		/// <summary>
		/// The selected node is read before the switch; it is null when nothing is selected, when
		/// the dialog offers the AllNodes scope alone.
		/// </summary>
		internal void ShiftPageNumbers(int offset, ShiftPageNumScope scope)
		{
			Outline selected = (Outline)this.tree.SelectedNode?.Tag;
			switch (scope)
			{
					case ShiftPageNumScope.AllNodes:
						foreach (Outline node in this.model.AllOutlines)
						{
							node.ShiftPage(offset);
						}
						break;
					case ShiftPageNumScope.SelectedNodeOnly:
						selected.ShiftPage(offset);
						break;
					// Only the outlines in the selected one's Nodes collection are shifted; the
					// selected outline keeps its page.
					case ShiftPageNumScope.AllChildOfSelectedNode:
						foreach (Outline node in selected.Nodes)
						{
							node.ShiftPage(offset);
						}
						break;
					case ShiftPageNumScope.AllSelectedNodes:
						foreach (TreeNodeAdv node in this.tree.SelectedNodes)
						{
							((Outline)node.Tag).ShiftPage(offset);
						}
						break;
					// Ids come from UpdateIds in tree order. For example, with 8 nodes and the
					// selected node at Id 5, nodes 5 through 8 are shifted.
					case ShiftPageNumScope.SelectedNodeAndAllBelow:
						foreach (Outline node in model.AllOutlines)
						{
							if (node.Id >= selected.Id)
								node.ShiftPage(offset);
						}
						break;
					case ShiftPageNumScope.SelectedNodeAndAllAbove:
						foreach (Outline node in model.AllOutlines)
						{
							if (node.Id <= selected.Id)
								node.ShiftPage(offset);
						}
						break;
			}
			RepaintTree();
		}
		
		/// <summary>
		/// Compiles the expression once and replaces each affected page with expr.Evaluate of its
		/// old page. Scopes that need a selection do nothing when no node is selected.
		/// </summary>
		internal void ShiftPageNumbers(string expression, ShiftPageNumScope scope)
		{
			var compiler = new ExprCompiler();
			var expr = compiler.Compile(expression);
			switch (scope)
			{
					case ShiftPageNumScope.AllNodes:
						foreach (Outline node in this.model.AllOutlines)
						{
							node.Page = expr.Evaluate(node.Page);
						}
						break;
					case ShiftPageNumScope.SelectedNodeOnly:
						if (this.tree.SelectedNode != null)
						{
    						Outline node = (Outline)this.tree.SelectedNode.Tag;
    						node.Page = expr.Evaluate(node.Page);
						}
						break;
					case ShiftPageNumScope.AllChildOfSelectedNode:
						if (this.tree.SelectedNode != null)
						{
							Outline parent = (Outline)this.tree.SelectedNode.Tag;
							foreach (Outline node in parent.Nodes)
							{
								node.Page = expr.Evaluate(node.Page);
							}
						}
						break;
					case ShiftPageNumScope.AllSelectedNodes:
						foreach (TreeNodeAdv nodeAdv in this.tree.SelectedNodes)
						{
							Outline node = (Outline)nodeAdv.Tag;
							node.Page = expr.Evaluate(node.Page);
						}
						break;
					case ShiftPageNumScope.SelectedNodeAndAllBelow:
						if (this.tree.SelectedNode != null)
						{
							foreach (Outline node in model.AllOutlines)
							{
								Outline selected = (Outline)this.tree.SelectedNode.Tag;
								if (node.Id >= selected.Id)
									node.Page = expr.Evaluate(node.Page);
							}
						}
						break;
					case ShiftPageNumScope.SelectedNodeAndAllAbove:
						if (this.tree.SelectedNode != null)
						{
   						    Outline selected = (Outline)this.tree.SelectedNode.Tag;
    						foreach (Outline node in model.AllOutlines)
    						{
    							if (node.Id <= selected.Id)
    								node.Page = expr.Evaluate(node.Page);
    						}
						}
						break;
			}
			RepaintTree();
		}

		
		/// <summary>
		/// Restores every outline's page through RevertPage and clears the modified flag.
		/// </summary>
		internal void RevertPageNumbers()
		{
			foreach (Outline node in this.model.AllOutlines)
			{
				node.RevertPage();
			}
			SetModified(false);
			RepaintTree();
		}
		
		/// <summary>
		/// Page edits are followed by this call so the page column redraws with the new values.
		/// </summary>
		void RepaintTree()
		{
			this.tree.Invalidate(this.tree.Bounds);
		}
		
		void OnMoveUpButtonClick(object sender, EventArgs e)
		{
			MoveUp();
		}
		
		/// <summary>
		/// Reselects the moved item so the selection follows it. The button is enabled only for a
		/// single selection whose outline reports AllowMoveUp.
		/// </summary>
		private void MoveUp()
		{
			var item = (Outline)this.tree.SelectedNode.Tag;
			item.MoveUp();
			SelectNode(item);
			SetModified(true);
		}
		
		void OnMoveDownButtonClick(object sender, EventArgs e)
		{
			MoveDown();
		}
		
		private void MoveDown()
		{
			var item = (Outline)this.tree.SelectedNode.Tag;
			item.MoveDown();
			SelectNode(item);
			SetModified(true);
		}
		
		void OnAddButtonClick(object sender, EventArgs e)
		{
			AddNode();
		}
		
		/// <summary>
		/// The dialog starts with the connector's current page. The new outline goes right after
		/// the selected one as its sibling; for example, a current node at index 2 under an Outline
		/// parent gives index 3. With no selection, or with a selected node whose Parent is not an
		/// Outline, it is appended to model.Nodes.
		/// </summary>
		private void AddNode()
		{
			Outline node;
			if (BookmarkDetailsDialog.ExecuteNew(this, processConnector.GetCurrentPage(), out node))
			{
				node.Id = maxId + 1;
				Outline current = this.tree.SelectedNode == null ? null : this.tree.SelectedNode.Tag as Outline;
				Outline parent = current == null ? null : current.Parent as Outline;
				if (parent == null)
				{
					this.model.Nodes.Add(node);
				}
				else
				{
					parent.Nodes.Insert(current.Index + 1, node);
				}
				SelectNode(node);
				SetModified(true);
			}
		}
		
		void OnDeleteButtonClick(object sender, EventArgs e)
		{
			DeleteNodes();
		}
		
		/// <summary>
		/// Selected outlines are collected before any removal, because removing nodes changes
		/// tree.SelectedNodes. The reselect target is the InsteadNode of the last selected node
		/// that is visited first.
		/// </summary>
		private void DeleteNodes()
		{
			DialogResult res = MessageBox.Show(Res.GetString("S_ConfirmDeleteNodes"), Res.GetString("S_Confirmation"),
			                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res == DialogResult.Yes)
			{
				Outline instead = null;
				var removing = new List<Outline>();
				for (int i = this.tree.SelectedNodes.Count - 1; i >= 0; i--)
				{
					Outline current = (Outline)this.tree.SelectedNodes[i].Tag;
					if (instead == null)
					{
						instead = current.InsteadNode;
					}
					removing.Add(current);
				}
				foreach (Outline node in removing)
				{
					node.Parent.Nodes.Remove(node);
				}
				if (instead != null)
				{
					SelectNode(instead);
				}
				SetModified(true);
			}
		}
		
		/// <summary>
		/// Does nothing when the outline has no tree node.
		/// </summary>
		private void SelectNode(Outline node)
		{
			var treeNode = this.tree.FindNodeByTag(node);
			if (treeNode != null)
			{
				this.tree.SelectedNode = treeNode;
				this.tree.EnsureVisible(treeNode);
			}
		}
		
		/// <summary>
		/// Numbers the tree nodes from 1 in tree.AllNodes order; with three nodes the Ids become 1,
		/// 2 and 3 and maxId becomes 3. Every tag is cast to Outline.
		/// </summary>
		void UpdateIds()
		{
			maxId = 0;
			foreach (TreeNodeAdv node in this.tree.AllNodes)
			{
				maxId++;
				((Outline)node.Tag).Id = maxId;
			}
		}
		
		void BeginUpdate()
		{
			this.Cursor = Cursors.WaitCursor;
			this.tree.BeginUpdate();
		}

		void EndUpdate()
		{
			this.tree.EndUpdate();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Each key acts only while its toolbar button is enabled, so the keys follow the rules set
		/// in OnApplicationIdle.
		/// </summary>
		void OnTocTreeKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && this.deleteButton.Enabled)
			{
				DeleteNodes();
			}
			if (e.KeyCode == Keys.Insert && this.addButton.Enabled)
			{
				AddNode();
			}
			if (e.KeyCode == Keys.F2&& this.editButton.Enabled)
			{
				EditNode();
			}
		}

		/// <summary>
		/// Starts the drag with the selected nodes; DragEnter, DragOver and DragDrop read them back
		/// as a TreeNodeAdv[] array.
		/// </summary>
		void OnTocTreeItemDrag(object sender, ItemDragEventArgs e)
		{
			this.tree.DoDragDropSelectedNodes(DragDropEffects.Move);
		}

		/// <summary>
		/// The new parent is the drop node for Inside and the drop node's parent for Before or
		/// After. The drop is refused when any dragged node is that parent or one of its ancestors,
		/// because that would move a node into its own subtree. Text drags keep the effect set by
		/// DragEnter.
		/// </summary>
		void OnTocTreeDragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])) && this.tree.DropPosition.Node != null)
			{
				var dragAdvNodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
				TreeNodeAdv parent = this.tree.DropPosition.Node;
				if (this.tree.DropPosition.Position != NodePosition.Inside)
					parent = parent.Parent;
				bool denyDrop = false;
				foreach (TreeNodeAdv node in dragAdvNodes)
				{
					if (!CheckNodeParent(parent, node))
					{
						denyDrop = true;
						break;
					}
				}
				if (denyDrop)
				{
					e.Effect = DragDropEffects.None;
				}
				else
				{
					e.Effect = e.AllowedEffect;
				}
			}
			else if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
			{
				// Below the last row there is no node to drop the bookmarks next to.
				e.Effect = DragDropEffects.None;
			}
		}
		
		/// <summary>
		/// Walks from parent up to the root and returns false as soon as node is found on that
		/// path.
		/// </summary>
		private bool CheckNodeParent(TreeNodeAdv parent, TreeNodeAdv node)
		{
			while (parent != null)
			{
				if (node == parent)
					return false;
				else
					parent = parent.Parent;
			}
			return true;
		}

		/// <summary>
		/// Internal node drags are moves; text is accepted as a copy only when the connector
		/// accepts the drag.
		/// </summary>
		void OnTocTreeDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			var dragAdvNodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
			if (dragAdvNodes != null)
			{
				e.Effect = DragDropEffects.Move;
			}
			else if (e.Data.GetDataPresent(DataFormats.Text) && processConnector.AcceptDrag())
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Dropped text becomes a new outline at the connector's current page. A drop on an empty
		/// area adds the outline only when the model is empty and is otherwise ignored. That early
		/// return needs its own EndUpdate, and it skips the SetModified at the end.
		/// </summary>
		void OnTocTreeDragDrop(object sender, DragEventArgs e)
		{
			if (this.infoControl.Visible)
			{
				this.infoControl.Visible = false;
			}
			this.tree.BeginUpdate();
			var dragAdvNodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
			if (dragAdvNodes != null)
			{
				MoveNodes(dragAdvNodes);
			}
			else if (e.Data.GetDataPresent(DataFormats.Text))
			{
				string title = Utils.NormalizeText(e.Data.GetData(DataFormats.Text).ToString());
				int page = processConnector.GetCurrentPage();
				if (this.tree.DropPosition.Node == null)
				{
					if (this.model.IsEmpty)
					{
						Outline outline = new Outline(page, title);
						this.model.Root.Nodes.Add(outline);
						SelectNode(outline);
						SetModified(true);
						RepaintTree();
					}
					this.tree.EndUpdate();
					return;
				}
				else
				{
    				// Inside appends a child and expands the target; Before and After insert a
    				// sibling at the target's index or one past it.
    				Node target = this.tree.DropPosition.Node.Tag as Node;
    				Outline node = new Outline(page, title);
    				switch (this.tree.DropPosition.Position)
    				{
    						case NodePosition.Inside:
    							target.Nodes.Add(node);
    							this.tree.DropPosition.Node.IsExpanded = true;
    							break;
    						case NodePosition.After:
    							target.Parent.Nodes.Insert(target.Index + 1, node);
    							break;
    						case NodePosition.Before:
    							target.Parent.Nodes.Insert(target.Index, node);
    							break;
    				}
				} 
			}
			// Moves and text drops both end here, which renumbers the Ids.
			this.tree.EndUpdate();
			SetModified(true);
		}

		/// <summary>
		/// Inside reattaches each dragged node under the target. Otherwise nextNode is found before
		/// the dragged nodes are detached, and its index is looked up afterwards. For example, with
		/// siblings A, B, C, D, dragging B after C gives nextNode D; detaching B leaves A, C, D; D
		/// is at index 2, so the result is A, C, B, D. A -1 index, as when the target is last,
		/// appends instead.
		/// </summary>
		void MoveNodes(TreeNodeAdv[] nodes)
		{
			Node target = this.tree.DropPosition.Node?.Tag as Node;
			if (target == null)
				return;

			if (this.tree.DropPosition.Position == NodePosition.Inside)
			{
				foreach (TreeNodeAdv node in nodes)
					((Node)node.Tag).Parent = target;
				this.tree.DropPosition.Node.IsExpanded = true;
			}
			else
			{
				Node parent = target.Parent;
				Node nextNode = target;
				if (this.tree.DropPosition.Position == NodePosition.After)
					nextNode = target.NextNode;
				foreach (TreeNodeAdv node in nodes)
 					((Node)node.Tag).Parent = null;
				int index = parent.Nodes.IndexOf(nextNode);
				foreach (TreeNodeAdv node in nodes)
				{
					Node n = node.Tag as Node;
					if (index == -1)
						parent.Nodes.Add(n);
					else
					{
						parent.Nodes.Insert(index, n);
						index++;
					}
				}
			}
		}

		void OnAboutButtonClick(object sender, EventArgs e)
		{
			var form = new AboutDialog();
			form.ShowDialog(this);
		}
		
		/// <summary>
		/// Adds one menu item per supported language, tagged with its code. "en" is used when the
		/// saved language is empty or not supported.
		/// </summary>
		private void InitLanguage()
		{
			string currentLang = Settings.Default.Language;
			bool isSupported = false;
			foreach (string lang in Res.Languages)
			{
				if (currentLang == lang)
					isSupported = true;
				var item = new ToolStripMenuItem() { Text = Res.GetNativeName(lang) };
				item.Click += new EventHandler(OnLanguageMenuItemClick);
				item.Tag = lang;
				this.languageButton.DropDownItems.Add(item);
			}
			SetCurrentLang(string.IsNullOrEmpty(currentLang) || !isSupported ? "en" : currentLang);
		}
		
		/// <summary>
		/// Updates the check marks, saves the choice and localizes the form. UpdateFormTitle runs
		/// after Res.Localize, so the title always shows the product and version.
		/// </summary>
		private void SetCurrentLang(string lang)
		{
			foreach (ToolStripMenuItem item in this.languageButton.DropDownItems)
			{
				item.Checked = item.Tag.ToString() == lang;
			}
			Settings.Default.Language = lang;
            Res.SetLanguage(lang);
			Res.Localize(this);
			UpdateFormTitle();
			UpdatePanelWidth(this.panel4);
			this.tree.FullUpdate();
			UpdateInfoControl();
		}
		
		/// <summary>
		/// Only on non-Windows systems: pumps pending messages, then invalidates the info control
		/// and its children.
		/// </summary>
		private void UpdateInfoControl()
		{
			if (!PlatformUtils.IsWindowsOS)
			{
				Application.DoEvents();
				infoControl.Invalidate(true);
			}
		}

		void OnLanguageMenuItemClick(object sender, EventArgs e)
		{
			var item = (ToolStripMenuItem)sender;
			SetCurrentLang(item.Tag.ToString());
		}
		
		void UpdateFormTitle()
		{
			Text = String.Format("{0} {1}", VersionInfo.ProductTitle, VersionInfo.AssemblyVersion);
		}
		
		/// <summary>
		/// Centers the info control in panel3; with a panel of 699x229 and a control of 570x223,
		/// its location becomes (64, 3).
		/// </summary>
		void OnFormResize(object sender, EventArgs e)
		{
		    int x = (panel3.Width - infoControl.Width) / 2;
		    int y = (panel3.Height - infoControl.Height) / 2;
		    infoControl.Location = new Point(x, y);
		}

		/// <summary>
		/// Centers the info control once the form is shown and starts the timer, whose interval the
		/// designer sets to 500 ms.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			OnFormResize(this, e);
			UpdateInfoControl();
			this.afterShownTimer.Enabled = true;
		}
		
		/// <summary>
		/// Disables the timer first so the DjVu check runs once; a failure is logged as a warning
		/// and shown as information.
		/// </summary>
		void OnAfterShownTimer(object sender, EventArgs e)
		{
			this.afterShownTimer.Enabled = false;
			try
			{
                DjVuSource.CheckDjvuInstalled();
			}
			catch (Exception ex)
			{
                TraceOutput.Warning(ex.Message);
                MessageBox.Show(this, ex.Message, Res.GetString("S_Information"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		
		void OnStayTopMostClick(object sender, EventArgs e)
		{
			this.TopMost = this.topMostMenuItem.Checked;
		}
		
		void OnCheckForUpdatesClick(object sender, EventArgs e)
		{
			UpdatesForm.CheckForUpdates();
		}
		
		/// <summary>
		/// Asks the connector to go to the double-clicked outline's page.
		/// </summary>
		void OnNodeDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			var outline = e.Node.Tag as Outline;
			if (outline != null)
			{
				processConnector.GotoPage(outline.Page);
			}
		}

		/// <summary>
		/// Rebuilds the Consolidate submenu each time the menu opens, listing only active adapters.
		/// The entry whose app name matches the active adapter is bold, and the submenu is hidden
		/// when no adapter is active.
		/// </summary>
		void OnOptionsButtonDropDownOpening(object sender, EventArgs e)
		{
			this.integrationMenuItem.DropDownItems.Clear();
			bool hasAdapter = false;
			if (this.processConnector == null)
				return;
			if (processConnector.GetAdapters() == null)
				return;
			foreach (ProcessAdapter adapter in this.processConnector.GetAdapters())
			{
				if (adapter.Active)
				{
					hasAdapter = true;
					string docName = adapter.GetDocumentName();
					string text = adapter.GetAppName() + (string.IsNullOrEmpty(docName) ? string.Empty : " - " + docName);
					ProcessAdapter active = processConnector.ActiveAdapter;
					var item = new ToolStripMenuItem(text) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
					if (adapter.AppIcon != null)
					{
						item.Image = adapter.AppIcon.ToBitmap();
					}
					if (active != null && adapter.GetAppName() == active.GetAppName())
					{
						item.Font = new Font(item.Font, FontStyle.Bold);
					}
					item.Tag = adapter;
					// The click reads the adapter back from Tag and passes it to Consolidate.
					item.Click += delegate {
						processConnector.Consolidate(item.Tag as ProcessAdapter);
					};
					this.integrationMenuItem.DropDownItems.Add(item);
				}
			}
			this.integrationMenuItem.Visible = hasAdapter;
		}

		/// <summary>
		/// The chosen font is applied at once and saved to settings.
		/// </summary>
		void OnFontMenuItemClick(object sender, EventArgs e)
		{
			this.fontDialog.Font = this.Font;
			if (this.fontDialog.ShowDialog() == DialogResult.OK)
			{
				Utils.UpdateFont(this, this.fontDialog.Font);
				Settings.Default.Font = this.fontDialog.Font;
				Settings.Default.Save();
			}
		}
		
		/// <summary>
		/// The new item keeps its source button in Tag; its text and Enabled state are copied from
		/// that button when the menu opens.
		/// </summary>
		void AddContextMenuItem(ToolStripButton fromItem, EventHandler clickHandler)
		{
			var item = new ToolStripMenuItem { Tag = fromItem, Image = fromItem.Image };
			item.Click += clickHandler;
			outlineContextMenu.Items.Add(item);
		}
		
		/// <summary>
		/// The menu is cancelled while the info control is shown. Otherwise each item copies its
		/// button's tooltip as text and its Enabled state.
		/// </summary>
		void OnOutlineContextMenuOpening(object sender, CancelEventArgs e)
		{
			e.Cancel = infoControl.Visible;
			if(!e.Cancel)
			{
			    foreach (ToolStripItem item in outlineContextMenu.Items)
			    {
				    var sourceItem = (ToolStripItem)item.Tag;
				    item.Text = sourceItem.ToolTipText;
				    item.Enabled = sourceItem.Enabled;
			    } 
			}
		}
	}

}
