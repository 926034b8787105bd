namespace HandyOutliner.IO
{
	/// <summary>Base of the options that a source's reader takes.</summary>
	internal class SourceOptions
	{
	}
}
