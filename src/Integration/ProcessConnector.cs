/*
 * Create builds one connector on first call, a Win32Connector on Windows or DefaultConnector
 * elsewhere, and returns that instance afterwards. The lifecycle hooks do nothing unless a
 * subclass overrides them.
 */
namespace HandyOutliner.Integration
{
	internal abstract class ProcessConnector
	{
		/// For a weak-coupling between platforms
		public static ProcessConnector Create()
		{
			if (connector == null)
			{
				if (PlatformUtils.IsWindowsOS)
					connector = new Win32.Win32Connector();
				else
					connector = new DefaultConnector();
			}

			return connector;
		}

		public abstract bool AcceptDrag();
		public abstract int GetCurrentPage();
		public abstract void GotoPage(int page);

		public abstract ProcessAdapter[] GetAdapters();

		public ProcessAdapter ActiveAdapter { get; set; }

		public virtual void Initialize()
		{

		}
		public virtual void Start()
		{

		}
		public virtual void Stop()
		{

		}
		public virtual void Consolidate(ProcessAdapter processAdapter)
		{
			
		}

		private static ProcessConnector connector;
	}
}
