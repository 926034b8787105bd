using System;
using System.IO;

namespace HandyOutliner.IO
{
	internal static class SourceFormat
	{
		/// <summary>The extensions that the bookmark open dialog accepts, lower case with the dot.</summary>
		public static readonly string[] BookmarkFormats = { ".pdf", ".djvu", ".djv", ".xml", ".txt", ".dsed" };

		private static readonly string[] documentFormats = { ".pdf", ".djvu", ".djv" };

		public static bool IsDocumentFormat(string fileName)
		{
			return Array.IndexOf(documentFormats, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
		}
	}
}
