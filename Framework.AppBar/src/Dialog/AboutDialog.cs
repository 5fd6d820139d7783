using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.AppBar.Dialog
{
    /// <summary>
    /// Lists the framework's applications with the versions of their plug-in assemblies.
    /// </summary>
    public class AboutDialog : Form
    {
        private readonly ListView applicationList = new ListView();

        public event EventHandler OnDialogClosed;

        public AboutDialog()
        {
            Text = "About Alririo Empowering Technology";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 240);
            applicationList.Dock = DockStyle.Fill;
            applicationList.View = View.Details;
            applicationList.Columns.Add("Application", 230);
            applicationList.Columns.Add("Version", 110);
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Dock = DockStyle.Bottom;
            okButton.DialogResult = DialogResult.OK;
            AcceptButton = okButton;
            Controls.Add(applicationList);
            Controls.Add(okButton);
        }

        public void AddItem(string name, string version)
        {
            applicationList.Items.Add(new ListViewItem(new string[] { name, version }));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (OnDialogClosed != null)
                OnDialogClosed(this, e);
        }
    }
}
