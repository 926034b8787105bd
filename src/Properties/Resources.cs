using System.Drawing;
using System.Resources;

namespace HandyOutliner.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("HandyOutliner.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static Bitmap About
        {
            get { return (Bitmap)ResourceManager.GetObject("About"); }
        }

        internal static Bitmap Bookmark
        {
            get { return (Bitmap)ResourceManager.GetObject("Bookmark"); }
        }

        internal static Bitmap BookmarkAdd
        {
            get { return (Bitmap)ResourceManager.GetObject("BookmarkAdd"); }
        }

        internal static Bitmap BookmarkEdit
        {
            get { return (Bitmap)ResourceManager.GetObject("BookmarkEdit"); }
        }

        internal static Bitmap BookmarkRemove
        {
            get { return (Bitmap)ResourceManager.GetObject("BookmarkRemove"); }
        }

        internal static Bitmap Clear
        {
            get { return (Bitmap)ResourceManager.GetObject("Clear"); }
        }

        internal static Bitmap ClearItems
        {
            get { return (Bitmap)ResourceManager.GetObject("ClearItems"); }
        }

        internal static Bitmap Copy
        {
            get { return (Bitmap)ResourceManager.GetObject("Copy"); }
        }

        internal static Bitmap Download2
        {
            get { return (Bitmap)ResourceManager.GetObject("Download2"); }
        }

        internal static Bitmap Help
        {
            get { return (Bitmap)ResourceManager.GetObject("Help"); }
        }

        internal static Bitmap LevelByIndex
        {
            get { return (Bitmap)ResourceManager.GetObject("LevelByIndex"); }
        }

        internal static Bitmap LevelByTab
        {
            get { return (Bitmap)ResourceManager.GetObject("LevelByTab"); }
        }

        internal static Bitmap MoveDown
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveDown"); }
        }

        internal static Bitmap MoveUp
        {
            get { return (Bitmap)ResourceManager.GetObject("MoveUp"); }
        }

        internal static Bitmap OpenItem
        {
            get { return (Bitmap)ResourceManager.GetObject("OpenItem"); }
        }

        internal static Bitmap OutlineCollapse
        {
            get { return (Bitmap)ResourceManager.GetObject("OutlineCollapse"); }
        }

        internal static Bitmap OutlineExpand
        {
            get { return (Bitmap)ResourceManager.GetObject("OutlineExpand"); }
        }

        internal static Bitmap PlusMinus
        {
            get { return (Bitmap)ResourceManager.GetObject("PlusMinus"); }
        }

        internal static Bitmap Save
        {
            get { return (Bitmap)ResourceManager.GetObject("Save"); }
        }

        internal static Bitmap SaveAs1
        {
            get { return (Bitmap)ResourceManager.GetObject("SaveAs1"); }
        }
    }
}
