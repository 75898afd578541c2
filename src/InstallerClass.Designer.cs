using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;


namespace DraftAngleAnalysisPlugin
{
    [RunInstaller(true)]
    public class InstallerClass : Installer
    {
        private System.ComponentModel.IContainer components = null;

        // OVERRIDE
        protected override void Dispose(bool disposing)
        {
            //
            // Clean up any resources being used.
            //
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        // OVERRIDE
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public InstallerClass()
        {
            InitializeComponent();
        }

        // OVERRIDE: runs at the end of Uninstall; Mono's installutil /u calls this step alone.
        protected override void OnAfterUninstall(System.Collections.IDictionary savedState)
        {
            //
	        // Delete uninstalling files
	        //
	        base.OnAfterUninstall(savedState);

	        //
	        // DELETE ADDED FILES
	        //
	        System.String	strModulePath = StartupPath.ModulePath;
	        System.Collections.ArrayList	addedFiles = new System.Collections.ArrayList();

	        GetAddedFiles(addedFiles);

	        foreach( System.String fileName in addedFiles)
	        {
		        try
		        {
			        System.IO.File.Delete( strModulePath + '\\' + fileName);
		        }
		        catch( System.Exception )
		        {}
	        }
        }

        void GetAddedFiles(ArrayList _addedFiles)
        {
            _addedFiles.Add("Draft Angle Analysis.chm");
            _addedFiles.Add("Actify.SpinFirePro.Interop.dll");
            _addedFiles.Add("Actify.XView3D.Interop.dll");
            _addedFiles.Add("Interop.SG3Lib.dll");
            _addedFiles.Add("DraftAngleAnalysisPlugin.dll");
            _addedFiles.Add("DraftAngleAnalysisPlugin.InstallState");
            _addedFiles.Add("License.txt");
            _addedFiles.Add("Release Notes.txt");
            _addedFiles.Add("SFP_DraftAngleAnalysis_Profile.xml");
        }
    }
}
