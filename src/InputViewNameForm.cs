/*
 * A fixed dialog that asks for one line of text. OK and Cancel each set the DialogResult that
 * closes it. ViewName reads the text box, and UserChoice reports whether OK closed the dialog.
 */
using System;
using System.Windows.Forms;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// Asks for the name of a new view. UserChoice is true only when the user pressed OK.
    /// </summary>
    public class InputViewNameForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox edViewName;
        private System.Windows.Forms.Button  btnOK;
        private System.Windows.Forms.Button  btnCancel;

        public InputViewNameForm()
        {
            edViewName = new TextBox();
            edViewName.Location = new System.Drawing.Point(12, 12);
            edViewName.Size = new System.Drawing.Size(226, 20);

            btnOK = new Button();
            btnOK.Location = new System.Drawing.Point(82, 42);
            btnOK.Size = new System.Drawing.Size(75, 26);
            btnOK.Text = "OK";
            // Setting DialogResult on the button makes a click close the modal dialog with that
            // result, so no click handler is needed.
            btnOK.DialogResult = DialogResult.OK;

            btnCancel = new Button();
            btnCancel.Location = new System.Drawing.Point(163, 42);
            btnCancel.Size = new System.Drawing.Size(75, 26);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            // Enter presses OK and Esc presses Cancel, even while the caret is in the text box.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(250, 80);
            Controls.Add(edViewName);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // With Manual, the form opens at its Location property, which stays at the screen
            // origin unless the caller sets it.
            StartPosition = FormStartPosition.Manual;
            Text = "View Name";
        }

        public string ViewName
        {
            // The text is returned as typed, untrimmed and possibly empty. It is still there after
            // Cancel, so check UserChoice first.
            get { return edViewName.Text; }
        }

        public bool UserChoice
        {
            // Closing with the title-bar button gives DialogResult.Cancel, so this is false in
            // that case as well.
            get { return DialogResult == DialogResult.OK; }
        }
    }
}
