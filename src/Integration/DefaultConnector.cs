/*
 * Answers every request with nothing: no drag, page 0, no adapters, and page jumps are ignored.
 */
namespace HandyOutliner.Integration
{
	/// <summary>Stub-коннектор для неподдерживаемых систем</summary>
	internal class DefaultConnector : ProcessConnector
	{
		public override bool AcceptDrag()
		{
			return false;
		}

		public override int GetCurrentPage()
		{
			return 0;
		}

		public override void GotoPage(int page)
		{
			
		}

		public override ProcessAdapter[] GetAdapters()
		{
			return new ProcessAdapter[0];
		}
	}
}
