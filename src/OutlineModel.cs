/*
 * Holds the outline tree and yields its nodes in depth-first pre-order by descending into first
 * children, moving to next siblings, and using Outline.BottomNode to climb out of a finished
 * subtree until it returns null.
 */
using System.Collections.Generic;
using Aga.Controls.Tree;

namespace HandyOutliner
{
    internal class OutlineModel : TreeModel
    {
        public IEnumerable<Node> AllOutlines
        {
            get
            {
                if (Root.Nodes.Count > 0)
                {
                    // Every node below the root is cast to Outline, so another node type here
                    // would throw during enumeration.
                    var node = (Outline)Root.Nodes[0];
                    while (node != null)
                    {
                        yield return node;

                        if (node.Nodes.Count > 0)
                            node = (Outline) node.Nodes[0];
                        else
                            if (node.NextNode != null)
                                node = (Outline)node.NextNode;
                            else
                                node = node.BottomNode;
                    }
                }
            }
        }

        public bool IsEmpty
        {
            get { return Root == null || Root.Nodes.Count == 0; }
        }
    }
}
