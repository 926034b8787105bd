/*
 * Parses the command line before any window exists, then runs the main form on the UI message
 * loop. The only recognized switch turns on debug tracing.
 */
using System;
using System.Windows.Forms;

namespace HandyOutliner
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ParseArgs(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        private static void ParseArgs(string[] args)
        {
            foreach (var arg in args)
            {
                // Stops at the first match, since no other argument is acted on.
                if (Utils.Same(arg, "--verbose"))
                {
                    TraceOutput.IsDebugEnabled = true;
                    break;
                }
            }   
        }
    }
}
