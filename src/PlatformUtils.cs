/*
 * Detects the host operating system and runtime, and finds a file by name in the executable's
 * folder, the current directory and the PATH folders, in that order.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace HandyOutliner
{
    internal class PlatformUtils
    {
        public static Platform Platform
        {
            get
            {
                if (IsWindowsOS)
                    return Platform.Windows;

                // Anything that is not Windows and lacks the Mac marker file counts as Linux,
                // including other Unix systems.
                return IsMacOS ? Platform.Mac : Platform.Linux;
            }
        }

        public static bool IsWindowsOS
        {
            get { return Environment.OSVersion.VersionString.Contains( "Windows" ); }
        }

        public static bool IsUnixOS
        {
            get { return Environment.OSVersion.VersionString.Contains("Unix"); }
        }

        public static bool IsMacOS
        {
            get { return IsUnixOS && File.Exists( "/Library/Preferences/SystemConfiguration/com.apple.Boot.plist" ); }
        }

        public static bool IsMonoRuntime
        {
            get { return Type.GetType("Mono.Runtime") != null; }
        }

        public static string FindFile(string fileName)
        {
            string path = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
            var paths = new List<string>();
            string ev = Environment.GetEnvironmentVariable( "PATH" );
            if( ev == null )
                ev = string.Empty;
            // PATH entries are separated by ';' on Windows and ':' elsewhere; empty entries are
            // dropped.
            char separator = IsWindowsOS ? ';' : ':';
            var envPaths = ev.Split( new[] { separator }, StringSplitOptions.RemoveEmptyEntries );
            paths.Add( path );
            // The current directory is skipped when it equals the executable's folder, but
            // repeated PATH entries are not removed.
            if( !paths.Contains( Environment.CurrentDirectory ) )
                paths.Add( Environment.CurrentDirectory );
            foreach( var p in envPaths )
                paths.Add( p );
            foreach( var p in paths )
            {
                // A malformed PATH entry that makes Path.Combine throw is logged as a warning and
                // skipped rather than ending the search.
                try
                {
                    var file = Path.Combine( p, fileName );
                    if( File.Exists( file ) )
                        return file;
                }
                catch( Exception ex )
                {
                    Trace.TraceWarning( ex.Message );
                }
            }
            // Null when no searched folder holds the file.
            return null;
        }

        public static string GetFullPath(string fileName)
        {
            // A relative name is resolved against the current directory.
            return new FileInfo( fileName ).FullName;
        }
    }
}
