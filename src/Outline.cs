/*
 * Defines the bookmark nodes of an outline tree, each holding a text, an optional id and a page
 * number that can be shifted by an offset and then either committed or reverted. The committed
 * page lives in srcpage and the displayed one in page, so a shift is always measured from the
 * committed value. The nodes can be moved among their siblings, can find a neighbour to stand in
 * for them, and can report their depth and their ancestors. BottomNode supplies the step that the
 * model's depth-first walk takes after a subtree ends.
 */
using System.Drawing;
using Aga.Controls.Tree;
using HandyOutliner.Properties;

namespace HandyOutliner
{
    internal class Outline : Node
    {
        /// <summary>
        /// Nullable, but the constructors that take no id pass 0 rather than null.
        /// </summary>
        private int? id;
        private int page;
        private int srcpage;

        public Outline()
        {
        }

        public Outline(string text)
            : this(0, 0, text)
        {
        }

        public Outline(int page, string text)
            : this(0, page, text)
        {
        }

        public Outline(int? id, int page, string text)
            : base(text)
        {
            this.id = id;

            // Starting page and committed page both begin equal, so no shift is pending.
            srcpage = page;
            this.page = page;
        }

        public Outline(Outline node)
            : this(node.Id, node.Page, node.Text)
        {
            // Replaces the srcpage that the chained constructor set from node.Page, so a copy
            // keeps any uncommitted shift of the source.
            srcpage = node.srcpage;
        }


        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        public int Page
        {
            get { return page; }
            // Setting Page directly also commits it, which discards any pending shift.
            set
            {
                page = value;
                srcpage = value;
            }
        }

        public int SrcPage
        {
            get { return srcpage; }
            set { srcpage = value; }
        }

        /// <summary>
        /// Computed from srcpage rather than page, so shifts never add up: with srcpage 5,
        /// ShiftPage(2) gives 7 and then ShiftPage(3) gives 8, not 10.
        /// </summary>
        public void ShiftPage(int offset)
        {
            page = srcpage + offset;
        }

        public void RevertPage()
        {
            page = srcpage;
        }

        public void ApplyChanges()
        {
            srcpage = page;
        }

        public bool AllowMoveUp
        {
            get { return PreviousNode != null; }
        }

        public bool AllowMoveDown
        {
            get { return NextNode != null; }
        }

        /// <summary>
        /// AllowMoveUp ensures a previous sibling exists, so idx - 1 is never negative.
        /// </summary>
        public void MoveUp()
        {
            if (AllowMoveUp && Parent != null)
            {
                var idx = Index;
                var node = Parent.Nodes;
                node.RemoveAt(idx);
                node.Insert(idx - 1, this);
            }
        }

        public void MoveDown()
        {
            if (AllowMoveDown && Parent != null)
            {
                // Inserting at idx + 1 after the removal lands one place lower, which stays in
                // range because a next sibling existed.
                var idx = Index;
                var node = Parent.Nodes;
                node.RemoveAt(idx);
                node.Insert(idx + 1, this);
            }
        }

        /// <summary>
        /// Picks the previous sibling, then the next one, then the parent, and is null when the
        /// parent is not an Outline; a sibling that is not an Outline makes the cast throw.
        /// </summary>
        public Outline InsteadNode
        {
            get
            {
                if (PreviousNode != null)
                {
                    return (Outline)PreviousNode;
                }
                if (NextNode != null)
                {
                    return (Outline)NextNode;
                }

                return Parent as Outline;
            }
        }

        public int Level
        {
            get
            {
                // Counts this node and every ancestor including the tree root; for a child of the
                // root the loop reaches 1, so top-level nodes get level 0.
                var level = -1;
                for (Node n = this; n != null; n = n.Parent)
                    level++;
                return level - 1;
            }
        }

        /// <summary>
        /// Climbs ancestors until one has a next sibling and returns that sibling, or null once a
        /// parent is not an Outline.
        /// </summary>
        internal Outline BottomNode
        {
            get
            {
                var parent = Parent as Outline;
                if (parent != null)
                {
                    return parent.NextNode != null
                                      ? (Outline)parent.NextNode
                                      : parent.BottomNode;
                }

                return null;
            }
        }



        public bool IsParentOf(Outline node)
        {
            if (node == null)
                return false;

            // Starts at the node's parent, so a node is never its own parent.
            var parent = node.Parent as Outline;
            while (parent != null)
            {
                if (parent == this)
                    return true;
                parent = parent.Parent as Outline;
            }
            return false;
        }

        public bool IsChildOf(Outline node)
        {
            return node != null && node.IsParentOf( this );
        }



        public Image Icon
        {
            get { return Resources.Bookmark; }
        }

        public string PageAsText
        {
            get { return string.Concat( Res.GetString("S_Page"), Page ); }
        }

        public override string ToString()
        {
            return $"{ Text } (Page { page })";
        }
    }
}
