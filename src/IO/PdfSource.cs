using System;
using System.Collections.Generic;
using System.IO;
using Aga.Controls.Tree;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace HandyOutliner.IO
{
	/// <summary>Reads and writes a PDF document's outline with PDFsharp.</summary>
	internal class PdfSource : OutlineSource
	{
		public override void ReadOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartImporting", "PDF"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			using (PdfDocument document = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
				ReadOutlines(document, document.Outlines, model.Nodes);
			TraceOutput.Info(Res.GetString("S_BookmarksImported"));
		}

		private static void ReadOutlines(PdfDocument document, PdfOutlineCollection items, IList<Node> nodes)
		{
			foreach (PdfOutline item in items)
			{
				// The page is the 1-based number of the destination page, 0 when there is none.
				int page = 0;
				PdfReference destination = item.DestinationPage?.Reference ?? NamedPage(document, item);
				for (int i = 0; page == 0 && destination != null && i < document.PageCount; i++)
					if (document.Pages[i].Reference == destination)
						page = i + 1;
				var outline = new Outline(page, item.Title);
				ReadOutlines(document, item.Outlines, outline.Nodes);
				nodes.Add(outline);
			}
		}

		/// <summary>
		/// Returns the page of item's named destination, a /Dest name or string or a GoTo action's
		/// /D name, through the catalog's /Dests or its /Names tree; null when there is none.
		/// PDFsharp itself fills DestinationPage only for a GoTo action's /D string.
		/// </summary>
		private static PdfReference NamedPage(PdfDocument document, PdfOutline item)
		{
			PdfDictionary action = item.Elements.GetDictionary("/A");
			PdfItem dest = item.Elements.GetValue("/Dest")
				?? (action?.Elements.GetName("/S") == "/GoTo" ? action.Elements.GetValue("/D") : null);
			string name = (dest as PdfName)?.Value.Substring(1) ?? (dest as PdfString)?.Value;
			if (name == null)
				return null;
			PdfCatalog catalog = document.Internals.Catalog;
			PdfItem value = catalog.Destinations.Contains(name) ? catalog.Destinations.GetDestination(name)
				: catalog.Names.NameTree?.GetValue(name, true);
			// A name tree value is the destination array or a dictionary whose /D is the array.
			PdfArray array = (value as PdfDictionary)?.Elements.GetArray("/D") ?? value as PdfArray;
			return array != null && array.Elements.Count > 0 ? array.Elements[0] as PdfReference : null;
		}

		public override void WriteOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartWriting", "PDF"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);
			// The document is read from and saved to memory, so the file is neither held open nor
			// touched until the whole new document is ready.
			using (PdfDocument document = PdfReader.Open(new MemoryStream(File.ReadAllBytes(fileName)), PdfDocumentOpenMode.Modify))
			{
				// Page 0 writes an entry with no destination, as reading gives it.
				foreach (Outline o in model.AllOutlines)
					if (o.Page < 0 || o.Page > document.PageCount)
						throw new Exception(Res.GetString("S_PageOutOfRange", o.Text, o.Page, document.PageCount));
				document.Outlines.Clear();
				WriteOutlines(document, model.Nodes, document.Outlines);
				var output = new MemoryStream();
				document.Save(output, false);
				File.WriteAllBytes(fileName, output.ToArray());
			}
			TraceOutput.Info(Res.GetString("S_BookmarksWriten"));
		}

		private static void WriteOutlines(PdfDocument document, IList<Node> nodes, PdfOutlineCollection items)
		{
			foreach (Outline o in nodes)
				WriteOutlines(document, o.Nodes, items.Add(o.Text, o.Page > 0 ? document.Pages[o.Page - 1] : null).Outlines);
		}
	}
}
