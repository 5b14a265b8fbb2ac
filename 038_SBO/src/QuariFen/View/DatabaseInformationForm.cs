/*
 * Windows Forms dialog for the database login used by the add-on. It loads the stored username,
 * password and authentication choice from DatabaseInformationController and lets the user switch
 * between Windows authentication and a username and password. The user can test the entered values
 * against the current company's server and database, and OK saves them. OpenForm shows the dialog
 * modally on its own STA thread, so the caller is not blocked.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using Connection = SBO.DI.Connection;

namespace SBO.QuariFen.View
{
    public class DatabaseInformationForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelUsername;
        private Label labelPassword;
        private Button buttonOk;
        private Button buttonCancel;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private Button buttonTestConnection;
        private RadioButton radioButtonWindowsAuthentication;
        private RadioButton radioButtonUsenameAndPassword;

        public DatabaseInformationForm()
        {
            InitializeComponent();
            var data = DatabaseInformationController.GetDatabaseInformation();
            textBoxUsername.Text = data.DatabaseUsername;
            textBoxPassword.Text = data.DatabasePassword;

            // The radio button records the choice, and the explicit switch call applies the
            // matching text box state.
            if (data.UseIntegratedSecurity)
            {
                radioButtonWindowsAuthentication.Checked = true;
                SwitchToWindowsAuthentication();
            }
            else
            {
                radioButtonUsenameAndPassword.Checked = true;
                SwitchToUsernameAndPassword();
            }
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Saves the text box values together with the Windows authentication flag, whichever
            // mode is chosen.
            DatabaseInformationController.SetDatabaseInformation(textBoxUsername.Text, textBoxPassword.Text, radioButtonWindowsAuthentication.Checked);
            Close();
        }

        private void DatabaseInformationLoad(object sender, EventArgs e)
        {
            // The form is created TopMost so it opens above other windows. Dropping that once it
            // has loaded and then activating it keeps the dialog in front without pinning it
            // there.
            TopMost = false;
            Activate();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        public static void OpenForm()
        {
            // Windows Forms dialogs need a single-threaded apartment, so the thread is set to STA
            // before Start. The method returns as soon as the thread has started.
            var dataviewer = new Thread(DatabaseInformationThreadClass.OpenDatabaseInformationWindow);

            dataviewer.SetApartmentState(ApartmentState.STA);
            dataviewer.Start();
        }

        private void ButtonTestConnectionClick(object sender, EventArgs e)
        {
            // The test uses the entered credentials but takes the server, company database and
            // server type from the open DI connection. It reports the result in a message box
            // without saving anything.
            var testData = new DatabaseInformation(textBoxUsername.Text, textBoxPassword.Text, radioButtonWindowsAuthentication.Checked, Connection.SboCompany.Server, Connection.SboCompany.CompanyDB, Connection.SboCompany.DbServerType);
            DatabaseInformationConnectionResult result = DatabaseInformationController.CanConnect(testData);
            MessageBox.Show(result.CanConnect ? "Connected successfully" : String.Format("Could not connect: {0}", result.ErrorMessage));
        }

        private void RadioButtonWindowsAuthenticationCheckedChanged(object sender, EventArgs e)
        {
            SwitchToWindowsAuthentication();
        }

        private void SwitchToWindowsAuthentication()
        {
            textBoxUsername.Enabled = false;
            textBoxPassword.Enabled = false;
        }

        private void RadioButtonUsenameAndPasswordCheckedChanged(object sender, EventArgs e)
        {
            SwitchToUsernameAndPassword();
        }

        private void SwitchToUsernameAndPassword()
        {
            textBoxUsername.Enabled = true;
            textBoxPassword.Enabled = true;
            textBoxUsername.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseInformationForm));
            this.labelUsername = new Label();
            this.labelPassword = new Label();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.textBoxUsername = new TextBox();
            this.textBoxPassword = new TextBox();
            this.buttonTestConnection = new Button();
            this.radioButtonWindowsAuthentication = new RadioButton();
            this.radioButtonUsenameAndPassword = new RadioButton();
            this.SuspendLayout();

            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(39, 61);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(105, 13);
            this.labelUsername.TabIndex = 2;
            this.labelUsername.Text = "Database username:";

            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(39, 87);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(104, 13);
            this.labelPassword.TabIndex = 4;
            this.labelPassword.Text = "Database password:";

            this.buttonOk.Location = new System.Drawing.Point(12, 127);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 6;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += this.ButtonOkClick;

            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 127);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += this.ButtonCancelClick;

            this.textBoxUsername.Location = new System.Drawing.Point(150, 58);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(207, 20);
            this.textBoxUsername.TabIndex = 3;

            this.textBoxPassword.Location = new System.Drawing.Point(149, 84);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(207, 20);
            this.textBoxPassword.TabIndex = 5;
            this.textBoxPassword.UseSystemPasswordChar = true;

            this.buttonTestConnection.Location = new System.Drawing.Point(255, 127);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(101, 23);
            this.buttonTestConnection.TabIndex = 8;
            this.buttonTestConnection.Text = "Test connection";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            this.buttonTestConnection.Click += this.ButtonTestConnectionClick;

            this.radioButtonWindowsAuthentication.AutoSize = true;
            this.radioButtonWindowsAuthentication.Location = new System.Drawing.Point(12, 12);
            this.radioButtonWindowsAuthentication.Name = "radioButtonWindowsAuthentication";
            this.radioButtonWindowsAuthentication.Size = new System.Drawing.Size(162, 17);
            this.radioButtonWindowsAuthentication.TabIndex = 0;
            this.radioButtonWindowsAuthentication.TabStop = true;
            this.radioButtonWindowsAuthentication.Text = "Use &Windows Authentication";
            this.radioButtonWindowsAuthentication.UseVisualStyleBackColor = true;
            this.radioButtonWindowsAuthentication.CheckedChanged += this.RadioButtonWindowsAuthenticationCheckedChanged;

            this.radioButtonUsenameAndPassword.AutoSize = true;
            this.radioButtonUsenameAndPassword.Location = new System.Drawing.Point(12, 35);
            this.radioButtonUsenameAndPassword.Name = "radioButtonUsenameAndPassword";
            this.radioButtonUsenameAndPassword.Size = new System.Drawing.Size(232, 17);
            this.radioButtonUsenameAndPassword.TabIndex = 1;
            this.radioButtonUsenameAndPassword.TabStop = true;
            this.radioButtonUsenameAndPassword.Text = "Use &the following User Name and Password";
            this.radioButtonUsenameAndPassword.UseVisualStyleBackColor = true;
            this.radioButtonUsenameAndPassword.CheckedChanged += this.RadioButtonUsenameAndPasswordCheckedChanged;

            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 163);
            this.Controls.Add(this.radioButtonUsenameAndPassword);
            this.Controls.Add(this.radioButtonWindowsAuthentication);
            this.Controls.Add(this.buttonTestConnection);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUsername);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseInformationForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Database Information";
            this.Load += this.DatabaseInformationLoad;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static class DatabaseInformationThreadClass
        {
            public static void OpenDatabaseInformationWindow()
            {
                try
                {
                    // Starts hidden, shown in the taskbar and on top. ShowDialog blocks this
                    // worker thread until the dialog closes, and any exception is shown through
                    // Notification instead of ending the thread.
                    var infoForm = new DatabaseInformationForm { Visible = false, ShowInTaskbar = true, TopMost = true };
                    infoForm.ShowDialog();
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(String.Format(SboTranslation.ErrorShowingDatabaseInformation, ex.Message));
                }
            }
        }
    }
}
