/*
 * Checks reading and writing outlines through OutlineSource for djvused scripts, DjVu files and
 * PDF files, and the error for an unknown extension. Each test gets its own temporary directory,
 * made in the constructor and deleted with its contents in Dispose. Results are compared as Dump
 * strings, built by reading a file back into a fresh OutlineModel. DjVu fixtures come from running
 * cjb2, djvm and djvused in that directory, so those tools must start and exit with 0; PDF
 * fixtures come from PDFsharp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Aga.Controls.Tree;
using HandyOutliner.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using Xunit;

namespace HandyOutliner.Tests
{
	public class OutlineSourceTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID per instance; xUnit builds a new instance for each test, so tests never
		/// share files.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "ho-os-" + Guid.NewGuid().ToString("N"));

		// Titles carry djvused's escapes: quote, backslash, a control char and non-ASCII text.
		private const string Expected = "Chapter \"1\" \\ one#1(Sub\ttab é Глава#2(Deep#3)),Second#3";

		public OutlineSourceTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Chapter (page 1) holds Sub (page 2), which holds Deep (page 3), followed by Second on
		/// page 3: the tree that Expected describes.
		/// </summary>
		private static OutlineModel MakeModel()
		{
			var model = new OutlineModel();
			var chapter = new Outline(1, "Chapter \"1\" \\ one");
			var sub = new Outline(2, "Sub\ttab é Глава");
			sub.Nodes.Add(new Outline(3, "Deep"));
			chapter.Nodes.Add(sub);
			model.Nodes.Add(chapter);
			model.Nodes.Add(new Outline(3, "Second"));
			return model;
		}

		internal static string Dump(IEnumerable<Node> nodes)
		{
			// Writes Text#Page, then any children in parentheses, with siblings joined by commas;
			// a leaf titled Deep on page 3 gives "Deep#3".
			return string.Join(",", nodes.Cast<Outline>().Select(o =>
				o.Text + "#" + o.Page + (o.Nodes.Count > 0 ? "(" + Dump(o.Nodes) + ")" : "")));
		}

		internal static string ReadBack(string fileName)
		{
			var model = new OutlineModel();
			OutlineSource.ReadFromFile(fileName, model);
			return Dump(model.Nodes);
		}

		private void Run(string exe, string args)
		{
			// The process runs in the test directory so the relative file names in args resolve
			// there; a non-zero exit code fails the test.
			var info = new ProcessStartInfo(exe, args) { UseShellExecute = false, WorkingDirectory = dir };
			using (var process = Process.Start(info))
			{
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
			}
		}

		private string MakeDjvu()
		{
			// A plain PBM image, 8 by 8 with all pixels 0, used as every page.
			File.WriteAllText(Path.Combine(dir, "p.pbm"), "P1\n8 8\n" + string.Join(" ", Enumerable.Repeat("0", 64)) + "\n");
			// The pages' ids are p1.djvu to p3.djvu.
			for (int i = 1; i <= 3; i++)
				Run("cjb2", "p.pbm p" + i + ".djvu");
			// Bundles the three one-page files into doc.djvu.
			Run("djvm", "-c doc.djvu p1.djvu p2.djvu p3.djvu");
			return Path.Combine(dir, "doc.djvu");
		}

		/// <summary>
		/// Saves a blank document with the given page count under a GUID name; build may change the
		/// document before it is saved.
		/// </summary>
		internal static string MakePdf(string dir, int pages = 3, Action<PdfDocument> build = null)
		{
			string fileName = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".pdf");
			using (var document = new PdfDocument())
			{
				for (int i = 0; i < pages; i++)
					document.AddPage();
				build?.Invoke(document);
				document.Save(fileName);
			}
			return fileName;
		}

		[Fact]
		public void Dsed_ReadsBookmarksInsideScriptAndDecodesEscapes()
		{
			string fileName = Path.Combine(dir, "script.dsed");
			// Other script commands surround the bookmarks block. \101 and \320\223 are octal byte
			// escapes, read as UTF-8 as the expected "Г" shows. The "#p0001.djvu" link names a
			// page id that the script alone can't resolve, and the test expects it as page 0.
			File.WriteAllBytes(fileName, Encoding.UTF8.GetBytes("select; remove-ant\nset-outline\n" +
				"(bookmarks\n (\"A\\101\\t\\\"q\\\" \\\\ \\320\\223 Д\" \"#2\"\n  (\"child\" \"#3\"))\n (\"named\" \"#p0001.djvu\"))\n.\n"));

			Assert.Equal("AA\t\"q\" \\ Г Д#2(child#3),named#0", ReadBack(fileName));
		}

		[Fact]
		public void Dsed_WritesScriptThatDjvusedApplies()
		{
			string djvu = MakeDjvu();
			string dsed = Path.Combine(dir, "out.DSED");
			OutlineSource.WriteToFile(dsed, MakeModel());

			string script = File.ReadAllText(dsed);
			// The writer escapes quotes and backslashes, writes the tab as octal \011, keeps
			// non-ASCII text as it is, and ends with a lone dot.
			Assert.StartsWith("set-outline\n(bookmarks", script);
			Assert.Contains("(\"Chapter \\\"1\\\" \\\\ one\" \"#1\"", script);
			Assert.Contains("Sub\\011tab é Глава", script);
			Assert.EndsWith("\n.\n", script);
			Assert.Equal(Expected, ReadBack(dsed));

			// djvused applies the script to doc.djvu and saves it, so reading the DjVu file back
			// must give the same tree.
			Run("djvused", "doc.djvu -f out.DSED -s");
			Assert.Equal(Expected, ReadBack(djvu));
		}

		[Fact]
		public void DjVu_WritesAndReadsDocumentOutline()
		{
			string djvu = MakeDjvu();
			OutlineSource.WriteToFile(djvu, MakeModel());
			Assert.Equal(Expected, ReadBack(djvu));
			// Writing an empty model clears the outline.
			OutlineSource.WriteToFile(djvu, new OutlineModel());
			Assert.Equal("", ReadBack(djvu));

			string broken = Path.Combine(dir, "broken.djv");
			File.WriteAllText(broken, "not a djvu");
			// A file with the .djv extension but no DjVu content must fail with a non-empty
			// message.
			Assert.NotEmpty(Assert.ThrowsAny<Exception>(() => ReadBack(broken)).Message);
		}

		[Fact]
		public void DjVu_ReadsLinkToPageId()
		{
			string djvu = MakeDjvu();
			File.WriteAllText(Path.Combine(dir, "script"), "set-outline\n(bookmarks\n (\"Two\" \"#p2.djvu\"))\n.\n");
			Run("djvused", "doc.djvu -f script -s");
			// The page ids p1.djvu to p3.djvu map to pages 1 to 3, so p2.djvu reads as page 2.
			Assert.Equal("Two#2", ReadBack(djvu));
		}

		[Fact]
		public void Pdf_ReadsNamedDestinations()
		{
			// "two" stands in the catalog's /Dests, "four" in its /Names tree.
			string pdf = MakePdf(dir, 4, document =>
			{
				var dests = new PdfDictionary(document);
				// Pages[1] is the second page, which Two must read back as page 2.
				dests.Elements["/two"] = new PdfArray(document, document.Pages[1].Reference, new PdfName("/Fit"));
				document.Internals.Catalog.Elements["/Dests"] = dests;
				document.AddNamedDestination("four", 4, PdfNamedDestinationParameters.CreateFit());
				// Under the PDF format, a name /Dest is looked up in the catalog's /Dests and a
				// string /Dest in the /Names tree.
				document.Outlines.Add("Two", null).Elements["/Dest"] = new PdfName("/two");
				document.Outlines.Add("Four", null).Elements["/Dest"] = new PdfString("four");
			});
			Assert.Equal("Two#2,Four#4", ReadBack(pdf));
		}

		[Fact]
		public void Pdf_WritesAndReadsDocumentOutline()
		{
			string pdf = MakePdf(dir);
			OutlineSource.WriteToFile(pdf, MakeModel());
			Assert.Equal(Expected, ReadBack(pdf));
		}

		[Fact]
		public void Pdf_PageOutsideDocumentFailsAndLeavesFile()
		{
			string pdf = MakePdf(dir);
			byte[] before = File.ReadAllBytes(pdf);
			var model = MakeModel();
			model.Nodes.Add(new Outline(4, "Beyond"));

			// Page 4 in a three-page document must fail with the resource message naming the
			// title, the page and the page count, and the file's bytes must stay unchanged.
			Assert.Equal(Res.GetString("S_PageOutOfRange", "Beyond", 4, 3),
				Assert.ThrowsAny<Exception>(() => OutlineSource.WriteToFile(pdf, model)).Message);
			Assert.Equal(before, File.ReadAllBytes(pdf));
		}

		[Fact]
		public void UnknownExtensionFails()
		{
			string fileName = Path.Combine(dir, "outline.doc");
			File.WriteAllText(fileName, "");
			string message = Res.GetString("S_UnknownFormat", ".doc");
			// Reading and writing both reject the extension with the same NotSupportedException
			// message.
			Assert.Equal(message, Assert.Throws<NotSupportedException>(() => OutlineSource.ReadFromFile(fileName, new OutlineModel())).Message);
			Assert.Equal(message, Assert.Throws<NotSupportedException>(() => OutlineSource.WriteToFile(fileName, MakeModel())).Message);
		}
	}
}
