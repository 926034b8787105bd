/*
 * Holds the product metadata constants. The title is looked up through Res, so it follows the
 * current UI language.
 */
namespace HandyOutliner
{
    class VersionInfo
    {
        public static string ProductTitle
        {
            get { return Res.GetString("S_AppTitle"); }
        }

        public const string AssemblyVersion = "1.1.6.3";
        public const string AssemblyProduct = "HandyOutliner";
        public const string AssemblyCopyright = "Copyright © 2010 Sample Author";
    }
}
