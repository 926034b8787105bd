/*
 * Chooses an outline reader or writer from the file extension and runs it against an OutlineModel.
 * ReadFromFile and WriteToFile each create a fresh source per call and pass no extra args.
 */
using System;
using System.IO;

namespace HandyOutliner.IO
{
	/// <summary>
	/// Base of the outline readers and writers. The static members pick the reader or writer by
	/// the file's extension.
	/// </summary>
	internal abstract class OutlineSource
	{
		public abstract void ReadOutline(string fileName, OutlineModel model, params object[] args);

		public abstract void WriteOutline(string fileName, OutlineModel model, params object[] args);

		public static void ReadFromFile(string fileName, OutlineModel model)
		{
			Create(fileName).ReadOutline(fileName, model);
		}

		public static void WriteToFile(string fileName, OutlineModel model)
		{
			Create(fileName).WriteOutline(fileName, model);
		}

		private static OutlineSource Create(string fileName)
		{
			string ext = Path.GetExtension(fileName);
			// Matching ignores case, so .PDF and .pdf pick the same source. An extension outside
			// the list, or none at all, throws NotSupportedException naming it.
			switch (ext.ToLowerInvariant())
			{
				case ".txt":
					return new TextSource();
				case ".xml":
					return new StduSource();
				case ".dsed":
					return new DsedSource();
				case ".djvu":
				case ".djv":
					return new DjVuSource();
				case ".pdf":
					return new PdfSource();
				default:
					throw new NotSupportedException(Res.GetString("S_UnknownFormat", ext));
			}
		}
	}
}
