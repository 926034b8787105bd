using System;
using System.IO;
using System.Linq;
using System.Text;
using HandyOutliner.Multilang;
using Xunit;

namespace HandyOutliner.Tests
{
	public class EncodingUtilityTests : IDisposable
	{
		private readonly string fileName = Path.GetTempFileName();

		public void Dispose()
		{
			File.Delete(fileName);
		}

		private Encoding AssertOpens(byte[] bytes, Encoding encoding, string text)
		{
			File.WriteAllBytes(fileName, bytes);
			using (StreamReader reader = EncodingUtility.OpenTextFile(fileName))
			{
				Assert.Equal(encoding.CodePage, reader.CurrentEncoding.CodePage);
				Assert.Equal(text, reader.ReadToEnd());
				return reader.CurrentEncoding;
			}
		}

		[Fact]
		public void ByteOrderMarkWins()
		{
			var encoding = new UnicodeEncoding(false, true);
			AssertOpens(encoding.GetPreamble().Concat(encoding.GetBytes("Привет")).ToArray(), encoding, "Привет");
		}

		[Fact]
		public void ValidUtf8IsUtf8()
		{
			AssertOpens(Encoding.UTF8.GetBytes("Привет"), Encoding.UTF8, "Привет");
		}

		[Fact]
		public void InvalidUtf8IsAnsi()
		{
			// "Привет!" in Windows-1251, not valid UTF-8. Under Mono the ANSI code page is UTF-8 too,
			// so the fallback is told from the UTF-8 choice by the encoding object itself.
			byte[] bytes = { 0xCF, 0xF0, 0xE8, 0xE2, 0xE5, 0xF2, 0x21 };
			Assert.Same(Encoding.Default, AssertOpens(bytes, Encoding.Default, Encoding.Default.GetString(bytes)));
		}
	}
}
