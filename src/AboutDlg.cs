using System;
using System.Reflection;
using System.Windows.Forms;
using DraftAngleAnalysisPlugin.Properties;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// The About box: the plug-in's title, version and copyright.
    /// </summary>
    public class AboutDlg : System.Windows.Forms.Form
    {
        public AboutDlg()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Both attributes must be present on the assembly. GetCustomAttribute returns null
            // when one is missing, and both are dereferenced below without a check.
            AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
            AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));

            PictureBox picture = new PictureBox();
            picture.Image = Resources.actify_about;
            picture.Location = new System.Drawing.Point(12, 12);
            picture.Size = new System.Drawing.Size(64, 64);

            Label lblInfo = new Label();
            lblInfo.Location = new System.Drawing.Point(88, 12);
            lblInfo.Size = new System.Drawing.Size(240, 64);
            lblInfo.Text = title.Title + "\r\nVersion " + assembly.GetName().Version.ToString() + "\r\n" + copyright.Copyright;

            Button btnOK = new Button();
            // The button's right edge is at 253 + 75 = 328, which matches the label's right edge
            // at 88 + 240 = 328.
            btnOK.Location = new System.Drawing.Point(253, 86);
            btnOK.Size = new System.Drawing.Size(75, 26);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;

            // OK is the only button, so Enter and Esc both close the box with DialogResult.OK.
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new System.Drawing.Size(340, 124);
            Controls.Add(picture);
            Controls.Add(lblInfo);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Resources.about;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // CenterParent only takes effect when the form is shown modally with an owner.
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + title.Title;
        }
    }
}
