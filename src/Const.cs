/*
 * Shared character sets: whitespace for word splitting and delimiters for indexes.
 */
namespace HandyOutliner {
	internal class Const {
		public Const() { }
		public static readonly char[] WhiteSpaces = {' ', '\t', '\r', '\u00A0', '\u0085', '\r', '\n'};
		public static readonly char[] IndexDelimiters = {'.', ','};
	}
}
