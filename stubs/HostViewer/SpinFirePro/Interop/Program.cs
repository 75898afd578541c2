// Stand-in for the host program: entry point, and plug-in registration and loading as COM setup and activation do.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Actify.SpinFirePro.Interop.DispatchInterfaces;
using Actify.XView3D;
using Actify.XView3D.Interop;
using Microsoft.Win32;

namespace Actify.SpinFirePro.Interop
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: HostViewer.exe MODEL.obj");
                return;
            }
            XView xview = new XView(ObjLoader.Load(args[0]));
            IPlugIn plugIn = null;
            try
            {
                plugIn = PlugInLoader.Create(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("The plug-in was not loaded: " + ex.Message);
            }
            Application.EnableVisualStyles();
            Application.Run(new HostWindow(xview, plugIn));
        }
    }

    public static class PlugInLoader
    {
        public const string PlugInGuid = "{43E4A097-9B39-4BE1-8F07-0CAD54C6EAD7}";
        public const string PlugInFileName = "DraftAngleAnalysisPlugin.dll";

        /// <summary>
        /// Registers the plug-in of the folder as setup does, then creates its class as COM does.
        /// </summary>
        public static IPlugIn Create(string folder)
        {
            string path = Path.GetFullPath(Path.Combine(folder, PlugInFileName));
            // Real COM registration also writes the InprocServer32 default value and the Class and
            // Assembly values, which activation reads. Here only CodeBase is written, and the
            // class is created by reflection, so this key is never read.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + PlugInGuid + @"\InprocServer32"))
            {
                key.SetValue("CodeBase", "file:///" + path);
            }
            Assembly assembly = Assembly.LoadFrom(path);
            foreach (Type type in assembly.GetTypes())
            {
                GuidAttribute guid = (GuidAttribute)Attribute.GetCustomAttribute(type, typeof(GuidAttribute));
                if (guid != null && new Guid(guid.Value) == new Guid(PlugInGuid))
                {
                    return (IPlugIn)Activator.CreateInstance(type);
                }
            }
            throw new TypeLoadException("No class with GUID " + PlugInGuid + " in " + path);
        }
    }
}
