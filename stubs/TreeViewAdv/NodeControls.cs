// Small stand-in for the tree-view control library that the program was written against, which no
// package registry serves. This file holds the per-row cells that the view draws in order.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public abstract class NodeControl
    {
        public string DataPropertyName { get; set; }
        public int LeftMargin { get; set; }
        public object ParentColumn { get; set; }

        protected object GetValue(TreeNodeAdv node) =>
            node.Tag?.GetType().GetProperty(DataPropertyName ?? "")?.GetValue(node.Tag, null);

        // Draws the cell at the left of bounds and returns the width it used; backBrush marks a selected row.
        internal abstract int Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Font font, Color foreColor, Brush backBrush);
    }

    public class NodeIcon : NodeControl
    {
        public ImageScaleMode ScaleMode { get; set; }

        internal override int Draw(TreeNodeAdv node, Graphics g, Rectangle r, Font font, Color foreColor, Brush backBrush)
        {
            if (!(GetValue(node) is Image img)) return 16;
            int w = Math.Min(img.Width, Math.Max(0, r.Width)), h = Math.Min(img.Height, r.Height);
            if (w > 0 && h > 0)
                g.DrawImage(img, new Rectangle(r.X, r.Y + (r.Height - h) / 2, w, h), new Rectangle(0, 0, w, h), GraphicsUnit.Pixel);
            return img.Width;
        }
    }

    public class NodeTextBox : NodeControl
    {
        private const TextFormatFlags Flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;

        public bool IncrementalSearchEnabled { get; set; }
        public event EventHandler<DrawEventArgs> DrawText;

        internal override int Draw(TreeNodeAdv node, Graphics g, Rectangle r, Font font, Color foreColor, Brush backBrush)
        {
            string s = GetValue(node)?.ToString() ?? "";
            var e = new DrawEventArgs { TextColor = foreColor, BackgroundBrush = backBrush };
            DrawText?.Invoke(this, e);
            int w = TextRenderer.MeasureText(g, s, font, new Size(short.MaxValue, r.Height), Flags).Width;
            var box = new Rectangle(r.X, r.Y, w, r.Height);
            if (e.BackgroundBrush != null) g.FillRectangle(e.BackgroundBrush, box);
            TextRenderer.DrawText(g, s, font, box, e.TextColor, Flags);
            return w;
        }
    }

    public class DrawEventArgs : EventArgs
    {
        public Brush BackgroundBrush { get; set; }
        public Color TextColor { get; set; }
    }
}
