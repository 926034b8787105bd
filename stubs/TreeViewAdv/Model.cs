// Small stand-in for the tree-view control library that the program was written against, which no
// package registry serves. This file holds the model: nodes whose child lists keep Parent right and
// report every change to the model at their root.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    public class Node
    {
        private readonly NodeCollection nodes;
        private Node parent;
        private string text;
        internal TreeModel model; // set on a model's root only

        public Node() { nodes = new NodeCollection(this); }
        public Node(string text) : this() { this.text = text; }

        public string Text { get => text; set { text = value; Notify(false); } }
        public IList<Node> Nodes => nodes;
        public Node Parent
        {
            get => parent;
            set { if (value != parent) { parent?.nodes.Remove(this); value?.nodes.Add(this); } }
        }
        public int Index => parent == null ? -1 : parent.nodes.IndexOf(this);
        public Node NextNode { get { int i = Index; return i >= 0 && i + 1 < parent.nodes.Count ? parent.nodes[i + 1] : null; } }
        public Node PreviousNode { get { int i = Index; return i > 0 ? parent.nodes[i - 1] : null; } }

        private void Notify(bool structure)
        {
            var n = this;
            while (n.parent != null) n = n.parent;
            n.model?.OnChanged(structure);
        }

        private sealed class NodeCollection : Collection<Node>
        {
            private readonly Node owner;
            public NodeCollection(Node owner) { this.owner = owner; }

            protected override void InsertItem(int index, Node item)
            {
                for (var p = owner; p != null; p = p.parent)
                    if (p == item) throw new InvalidOperationException("A node cannot be placed under itself.");
                if (item.parent == owner)
                {
                    int old = IndexOf(item);
                    base.RemoveItem(old);
                    if (old < index) index--;
                }
                else item.parent?.nodes.Remove(item);
                base.InsertItem(index, item);
                item.parent = owner;
                owner.Notify(true);
            }

            protected override void RemoveItem(int index)
            {
                this[index].parent = null;
                base.RemoveItem(index);
                owner.Notify(true);
            }

            protected override void SetItem(int index, Node item)
            {
                RemoveAt(index);
                Insert(index, item);
            }

            protected override void ClearItems()
            {
                foreach (var n in this) n.parent = null;
                base.ClearItems();
                owner.Notify(true);
            }
        }
    }

    public class TreeModel
    {
        public TreeModel() { Root = new Node { model = this }; }

        public Node Root { get; }
        public IList<Node> Nodes => Root.Nodes;

        // structure == false: only a shown value (Text) changed.
        internal event Action<bool> Changed;
        internal void OnChanged(bool structure) => Changed?.Invoke(structure);
    }
}
