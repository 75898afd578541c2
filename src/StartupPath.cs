/*
 * Resolves folders for the plugin. ModuleFilePath reads the COM registration's CodeBase value from
 * the registry. ModulePath takes that file's directory, or falls back to the host application's
 * startup folder when the directory does not exist. The Combine helpers join a file name onto
 * either the module folder or the per-user application data folder.
 */
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;

namespace DraftAngleAnalysisPlugin
{
	public static class StartupPath
	{
        public static string ApplicationPath
        {
            get
            {
                return Application.StartupPath;
            }
        }

        public static string EntryAssemblyPath
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            }
        }

        public static string ModuleFilePath
        {
            get
            {
                RegistryKey key = Registry.ClassesRoot;

                // Walks HKEY_CLASSES_ROOT\CLSID\{class id}\InprocServer32, where the registered
                // CodeBase value is stored as a URL.
                key = key.OpenSubKey("CLSID");
                key = key.OpenSubKey("{43E4A097-9B39-4BE1-8F07-0CAD54C6EAD7}");
                key = key.OpenSubKey("InprocServer32");

                string strResult = (string)key.GetValue("CodeBase");
                string strheader = "file:///";

                if (strheader == strResult.Substring(0, strheader.Length))
                {
                    strResult = strResult.Remove(0, strheader.Length);
                }

                return strResult;
            }
        }

        public static string ModulePath
        {
            get
            {
                string dir = Path.GetDirectoryName(ModuleFilePath);

                // Falls back to the application folder when the registered path points to a
                // directory that is not present.
                if (!Directory.Exists(dir)) return ApplicationPath;

                return dir;
            }
        }

        public static string CombineWithModulePath( string filename )
        {
            return Path.Combine(ModulePath, filename);
        }

        public static string CombineWithUserAppDataPath( string filename )
        {
            return Path.Combine(Application.UserAppDataPath, filename);
        }
    }
}
