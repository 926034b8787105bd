namespace HandyOutliner
{
    internal enum Platform
    {
        Windows,
        Mac,
        Linux
    }
}
