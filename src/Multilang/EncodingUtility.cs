using System.IO;
using System.Text;

namespace HandyOutliner.Multilang
{
	internal static class EncodingUtility
	{
		/// <summary>
		/// Opens a text file in its encoding: the one its byte-order mark names, else UTF-8 when
		/// all its bytes are valid UTF-8, else the system's ANSI code page.
		/// </summary>
		public static StreamReader OpenTextFile(string fileName)
		{
			byte[] bytes = File.ReadAllBytes(fileName);
			Encoding encoding = Encoding.Default;
			try
			{
				new UTF8Encoding(false, true).GetCharCount(bytes);
				encoding = new UTF8Encoding(false);
			}
			catch (DecoderFallbackException)
			{
			}
			// With detection on, a byte-order mark overrides the encoding chosen above. Peek reads
			// the mark, so CurrentEncoding names the file's encoding before the caller reads.
			var reader = new StreamReader(new MemoryStream(bytes), encoding, true);
			reader.Peek();
			return reader;
		}
	}
}
