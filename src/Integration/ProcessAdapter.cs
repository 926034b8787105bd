/*
 * Base for a link to one application that reads and sets its current page and names the
 * application and document. Setting Active raises Activated for true or Deactivated for false on
 * every assignment, even when the value is unchanged.
 */
using System;
using System.Drawing;

namespace HandyOutliner.Integration
{
	internal abstract class ProcessAdapter
	{
		public abstract int GetCurrentPage();
		public abstract void GotoPage(int page);
		public abstract string GetAppName();
		public abstract string GetDocumentName();

		public event EventHandler Activated;
		public event EventHandler Deactivated;

		public virtual Icon AppIcon => null;


		public bool Active
		{
			get => active;
			protected set
			{
				active = value;
				if (active && Activated != null)
					Activated(this, EventArgs.Empty);
				if (!active && Deactivated != null)
					Deactivated(this, EventArgs.Empty);
			}
		}

		private bool active;
	}
}
