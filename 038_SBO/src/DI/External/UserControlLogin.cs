/*
 * Provides a WinForms login panel that gathers server, credentials, company database, license
 * server, port and language, connects through Connection.Connect, and keeps favorite and last-used
 * connections as StoredConnection records. The constructor fills the language and server-type
 * lists, loads the favorites and then shows the last login connection. GetConnectionFromGui and
 * DisplayStoredConnection move values between the controls and a StoredConnection in opposite
 * directions, and the OK and favorites handlers are built on them. Refresh asks the server through
 * SAPbobsCOM for its company databases and binds them to the company box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.DI.External.Control;
using SBO.DI.External.Model;

namespace SBO.DI.External
{

    /// <summary>
    /// Raises LoginOk after a successful connect and save, or LoginCancel from the Cancel button;
    /// the OK and Cancel buttons are public fields, while every other control is private.
    /// </summary>
    public class UserControlLogin : UserControl
    {

        #region Inner types

        internal enum SwitchModeEnum
        {
            Simple,
            Advanced
        }
        public delegate void LoginOkDelegate(object sender, EventArgs e);
        public delegate void LoginCancelDelegate(object sender, EventArgs e);
        public delegate void SwitchedModeDelegate(object sender, ModeEventArgs e);
        #endregion

        #region Instance Data Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.Label labelLicenseServer;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.ComboBox comboBoxCompany;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.TextBox textBoxLicenseserver;
        private System.Windows.Forms.TextBox textBoxServer;
        private System.Windows.Forms.ComboBox comboBoxServerType;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxSavePassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.ComboBox comboBoxFavorites;
        private System.Windows.Forms.Button buttonAddUpdateFavorite;
        private System.Windows.Forms.Button buttonRemovedFavotite;
        private System.Windows.Forms.GroupBox groupBoxServerInformation;
        private System.Windows.Forms.GroupBox groupBoxLogin;
        private System.Windows.Forms.GroupBox groupBoxFavorites;
        private System.Windows.Forms.Label labelFavorite;

        #endregion

        #region Events

        /// <summary>
        /// With no handler attached, the null checks in the click handlers make these buttons do
        /// nothing beyond their own work.
        /// </summary>
        public event LoginCancelDelegate LoginCancel;
        public event LoginOkDelegate LoginOk;

        #endregion

        #region Public methods

        /// <summary>
        /// The language and server-type lists must be filled before DisplayStoredConnection runs,
        /// because it selects entries by looking up items already in those lists by code; with
        /// empty lists those selections would stay unset.
        /// </summary>
        public UserControlLogin()
        {
            InitializeComponent();
            comboBoxLanguage.Items.AddRange(LanguageController.GetSupportedLanguages().ToArray());
            comboBoxServerType.Items.AddRange(ServerTypeController.GetSupportedServerTypes().ToArray());
            ListFavorites();
            DisplayStoredConnection(StoredConnectionController.GetLastLoginConnection());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clears and reloads the favorites from storage so the list reflects saves and deletions;
        /// the items are StoredConnection objects, which the selection handler and
        /// DisplayStoredConnection cast back.
        /// </summary>
        private void ListFavorites()
        {
            comboBoxFavorites.Items.Clear();
            List<StoredConnection> storedConnections = StoredConnectionController.GetStoredConnections();
            comboBoxFavorites.Items.AddRange(storedConnections.ToArray());
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            if (LoginCancel != null)
            {
                LoginCancel(this, e);
            }
            
        }

        /// <summary>
        /// Connects first and saves only after Connect returns, so a failed login leaves the
        /// last-used record unchanged and shows the exception message instead; LoginOk is raised
        /// only after both the connect and the save succeed.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                StoredConnection storedConnection = GetConnectionFromGui();
                BoSuppLangs language = LanguageController.GetSapValueFromCode(storedConnection.Language);
                BoDataServerTypes serverType = ServerTypeController.GetSapValueFromCode(storedConnection.ServerType);
                Connection.Connect(storedConnection.Server, storedConnection.Username, storedConnection.Password, storedConnection.Database, storedConnection.LicenseServerAndPort, language,serverType);
                
                // The password is saved encrypted only when Remember password is ticked; otherwise
                // an empty string is saved, which DisplayStoredConnection reads as a password that
                // was not remembered.
                string encryptedPassword = checkBoxSavePassword.Checked
                                               ? EncryptionController.Encrypt(storedConnection.Password, "<encryption-key>")
                                               : string.Empty;
                // Connect has already used the plain password, so replacing it here changes only
                // what is written to storage.
                storedConnection.Password = encryptedPassword;
                // The last-login file path and the fixed name set this record apart from
                // favorites, which get their own paths and user-typed names.
                storedConnection.Path = MyAddonsFolderController.GetLastLoginFile();
                storedConnection.Name = "Last used connection";
                StoredConnectionController.SaveStoredConnection(storedConnection);
                
                if (LoginOk != null)
                {
                    LoginOk(this, e);
                }
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Reached on both the success and the exception path, because the catch above handles
            // the exception.
            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// Returns a StoredConnection with no name or path, which callers set. The database is the
        /// DbName of the selected Company when Refresh filled the list, or else the typed text, so
        /// a name can be entered without refreshing. With no server type selected, the server type
        /// code is empty.
        /// </summary>
        private StoredConnection GetConnectionFromGui()
        {
            string server = textBoxServer.Text;
            ServerType serverType = (ServerType)comboBoxServerType.SelectedItem;
            string username = textBoxUsername.Text;
            string password = textBoxPassword.Text;
            string licenseServer = textBoxLicenseserver.Text;
            // The port box allows 0 to 9999999, so its decimal value always fits in an int.
            int port = Convert.ToInt32(numericUpDownPort.Value);
            Language language = (Language)comboBoxLanguage.SelectedItem;
            string database = comboBoxCompany.SelectedItem != null ? ((Company)comboBoxCompany.SelectedItem).DbName : comboBoxCompany.Text;
            string serviceType = serverType != null ? serverType.Code : string.Empty;

            StoredConnection storedConnection = new StoredConnection(null, null, server, serviceType, username, password, licenseServer, port, database, language.Code);
            return storedConnection;
        }

        /// <summary>
        /// Copies a stored connection into the controls, the reverse of GetConnectionFromGui; the
        /// password is decrypted with the same key used when it is saved.
        /// </summary>
        private void DisplayStoredConnection(StoredConnection storedConnection)
        {
            textBoxServer.Text = storedConnection.Server;
            textBoxUsername.Text = storedConnection.Username;
            comboBoxCompany.Text = storedConnection.Database;
            // An empty stored password means it was not remembered; the box and checkbox are then
            // cleared.
            if (!string.IsNullOrEmpty(storedConnection.Password))
            {
                textBoxPassword.Text = EncryptionController.Decrypt(storedConnection.Password, "<encryption-key>");
                checkBoxSavePassword.Checked = true;
            }
            else
            {
                textBoxPassword.Text = string.Empty;
                checkBoxSavePassword.Checked = false;
            }
            
            textBoxLicenseserver.Text = storedConnection.LicenseServer;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its 0 to
            // 9999999 range.
            numericUpDownPort.Value = storedConnection.LicenseServerPort;
            // Language and server type are matched by code against the loaded items; an unknown
            // code leaves the current selection as it is.
            Language language = comboBoxLanguage.Items.Cast<Language>().FirstOrDefault(x => x.Code == storedConnection.Language);
            if (language != null)
            {
                comboBoxLanguage.SelectedItem = language;
            }
            ServerType serverType = comboBoxServerType.Items.Cast<ServerType>().FirstOrDefault(x => x.Code == storedConnection.ServerType);
            if (serverType != null)
            {
                comboBoxServerType.SelectedItem = serverType;
            }
           
            // Compares every field except name, server type and path, using the still-encrypted
            // password, to find the favorite this connection matches.
            IEnumerable<StoredConnection> connections = comboBoxFavorites.Items.Cast<StoredConnection>();
            List<StoredConnection> foundConnections = connections.Where(x => 
                x.Database == storedConnection.Database && 
                x.Language == storedConnection.Language && 
                x.LicenseServer == storedConnection.LicenseServer &&
                x.LicenseServerPort == storedConnection.LicenseServerPort &&
                x.Password == storedConnection.Password &&
                x.Server == storedConnection.Server &&
                x.Username == storedConnection.Username).ToList();
            // Exactly one match shows that favorite's name. None or several fall back to the
            // connection's own name, for example the fixed name set in ButtonOkClick.
            if (foundConnections.Count == 1)
            {
                comboBoxFavorites.Text = foundConnections.First().Name;
            }
            else
            {
                comboBoxFavorites.Text = storedConnection.Name;
            }

        }

        /// <summary>
        /// Binds the company list of the typed server, using the selected server type and language,
        /// as the company box's DataSource; any failure shows its message with a hint to enter the
        /// server data.
        /// </summary>
        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string server = textBoxServer.Text;
            if (server == string.Empty)
            {
                MessageBox.Show("You need to type in a server in order to get the company list.");
                return;
            }
            try
            {
                // Both casts need a selection in their combo box; with none, the resulting
                // exception is caught below.
                BoDataServerTypes boDataServerTypes = ((ServerType)comboBoxServerType.SelectedItem).DataServerType;
                BoSuppLangs language = ((Language)comboBoxLanguage.SelectedItem).SuppLanguage;
                List<Company> companies = GetDatabasesForServer(server, boDataServerTypes, language);
                comboBoxCompany.DataSource = companies;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " (Please make sure to enter server-data)");
            }
            Cursor.Current = Cursors.Arrow;
            
        }

        /// <summary>
        /// Holds one row of the company list; the combo box shows ToString, while
        /// GetConnectionFromGui reads only DbName.
        /// </summary>
        private class Company
        {
            public Company(string dbName, string humanName, string version)
            {
                DbName = dbName;
                HumanName = humanName;
                Version = version;
            }

            private string HumanName { get; set; }
            public string DbName { get; set; }

            private string Version { get; set; }

            /// <summary>
            /// Joins the parts that are present; for example, DB1, Main and 7 give "DB1 - Main
            /// (7)", DB1, Main and an empty version give "DB1 - Main", and an empty display name
            /// gives "DB1".
            /// </summary>
            public override string ToString()
            {
                if (HumanName != string.Empty)
                {
                    if (Version != string.Empty)
                    {
                        return DbName + " - " + HumanName + " (" + Version + ")";
                    }
                    if (HumanName != string.Empty)
                    {
                        return DbName + " - " + HumanName;
                    }
                    return DbName;
                }
                return DbName;
            }
        }

        /// <summary>
        /// Sets server, database type and language on a new SAPbobsCOM Company and calls
        /// GetCompanyList without logging in. The first three fields of each row become the
        /// database name, display name and version. The loop runs MoveNext until EoF, so a server
        /// with no databases gives an empty list.
        /// </summary>
        private List<Company> GetDatabasesForServer(string server, BoDataServerTypes serverType, BoSuppLangs language)
        {
            List<Company> databases = new List<Company>();
            
            SAPbobsCOM.Company diConnection = new SAPbobsCOM.Company();
            diConnection.Server = server;
            diConnection.DbServerType = serverType;
            diConnection.language = language;
            Recordset recordset = diConnection.GetCompanyList();
            
            while (!recordset.EoF)
            {
                string dbName = ((object)recordset.Fields.Item(0).Value).ToString();
                string humanName = ((object)recordset.Fields.Item(1).Value).ToString();
                string version = ((object)recordset.Fields.Item(2).Value).ToString();
                databases.Add(new Company(dbName, humanName, version));
                recordset.MoveNext();
            }
            return databases;
        }

        /// <summary>
        /// Saves the current form values as a favorite named by the text in the favorites box.
        /// </summary>
        private void buttonAddUpdateFavorite_Click(object sender, EventArgs e)
        {
            string name = comboBoxFavorites.Text;
            if (string.IsNullOrEmpty(name))
            {
                comboBoxFavorites.Focus();
                MessageBox.Show("Please provide a name");
                return;
            }
            List<StoredConnection> storedConnections = StoredConnectionController.GetStoredConnections();
            // Names match case-insensitively, so "Main" and "MAIN" are the same favorite, and
            // saving overwrites it.
            StoredConnection storedConnectionToEdit = storedConnections.FirstOrDefault(x => x.Name.ToUpperInvariant() == name.ToUpperInvariant());
            
            StoredConnection storedConnection = GetConnectionFromGui();
            storedConnection.Name = name;
            
            string encryptedPassword = checkBoxSavePassword.Checked
                                           ? EncryptionController.Encrypt(storedConnection.Password, "<encryption-key>")
                                           : string.Empty;
            storedConnection.Password = encryptedPassword;
            
            // An existing favorite keeps its file path, so its file is overwritten; a new one gets
            // a file named by a fresh GUID in the stored-connection folder.
            if (storedConnectionToEdit != null)
            {
                storedConnection.Path = storedConnectionToEdit.Path;
            }
            else
            {
                string guid = Guid.NewGuid().ToString();
                storedConnection.Path = MyAddonsFolderController.GetStoredConnectionFolder() + "\\" + guid + ".xml";
            }
            
            StoredConnectionController.SaveStoredConnection(storedConnection);
            // Reloads the list so a newly added favorite appears.
            ListFavorites();
            MessageBox.Show("Saved");
        }

        /// <summary>
        /// The as-cast lets only a chosen StoredConnection fill the form.
        /// </summary>
        private void comboBoxFavorites_SelectedIndexChanged(object sender, EventArgs e)
        {
            StoredConnection storedConnection = comboBoxFavorites.SelectedItem as StoredConnection;
            if (storedConnection != null)
            {
                DisplayStoredConnection(storedConnection);
            }
        }

        /// <summary>
        /// After a Yes confirmation, deletes the selected favorite's file, then clears the text and
        /// reloads the list.
        /// </summary>
        private void buttonRemovedFavotite_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboBoxFavorites.Text))
            {
                MessageBox.Show("None selected");
                return;
            }
            DialogResult userSelection = MessageBox.Show("Are you sure you wish to remove the selected favorite?", "Confirm", MessageBoxButtons.YesNo);
            if (userSelection == DialogResult.Yes)
            {
                // The file is found through SelectedItem, not through the typed text.
                StoredConnection storedConnection = comboBoxFavorites.SelectedItem as StoredConnection;
                if (storedConnection != null)
                {
                    System.IO.File.Delete(storedConnection.Path);
                }
                comboBoxFavorites.Text = string.Empty;
                ListFavorites();
                MessageBox.Show("Removed");
            }
        }

        #endregion


        /// <summary>
        /// When focus leaves the server box, copies the server into an empty license server box;
        /// for example, server sql01 fills license server sql01, while a license server that is
        /// already filled is kept.
        /// </summary>
        private void textBoxServer_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxLicenseserver.Text) && !string.IsNullOrEmpty(textBoxServer.Text))
                textBoxLicenseserver.Text = textBoxServer.Text;
        }

        #region Component Designer generated code

        /// <summary>
        /// The components container is disposed only when disposing is true, that is when Dispose
        /// is called directly and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. The port box defaults to 30000 with a range
        /// of 0 to 9999999, and the server type and language boxes are drop-down lists, so only
        /// items loaded by the constructor can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            checkBoxSavePassword = new System.Windows.Forms.CheckBox();
            labelUsername = new System.Windows.Forms.Label();
            labelPassword = new System.Windows.Forms.Label();
            comboBoxCompany = new System.Windows.Forms.ComboBox();
            labelCompany = new System.Windows.Forms.Label();
            textBoxUsername = new System.Windows.Forms.TextBox();
            textBoxPassword = new System.Windows.Forms.TextBox();
            numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            comboBoxServerType = new System.Windows.Forms.ComboBox();
            labelLanguage = new System.Windows.Forms.Label();
            labelLicenseServer = new System.Windows.Forms.Label();
            labelServer = new System.Windows.Forms.Label();
            comboBoxLanguage = new System.Windows.Forms.ComboBox();
            textBoxLicenseserver = new System.Windows.Forms.TextBox();
            textBoxServer = new System.Windows.Forms.TextBox();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            comboBoxFavorites = new System.Windows.Forms.ComboBox();
            groupBoxServerInformation = new System.Windows.Forms.GroupBox();
            buttonRemovedFavotite = new System.Windows.Forms.Button();
            buttonAddUpdateFavorite = new System.Windows.Forms.Button();
            buttonRefresh = new System.Windows.Forms.Button();
            groupBoxLogin = new System.Windows.Forms.GroupBox();
            groupBoxFavorites = new System.Windows.Forms.GroupBox();
            labelFavorite = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownPort)).BeginInit();
            groupBoxServerInformation.SuspendLayout();
            groupBoxLogin.SuspendLayout();
            groupBoxFavorites.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxSavePassword
            // 
            checkBoxSavePassword.AutoSize = true;
            checkBoxSavePassword.Location = new System.Drawing.Point(90, 62);
            checkBoxSavePassword.Name = "checkBoxSavePassword";
            checkBoxSavePassword.Size = new System.Drawing.Size(125, 17);
            checkBoxSavePassword.TabIndex = 4;
            checkBoxSavePassword.Text = "Remember password";
            checkBoxSavePassword.UseVisualStyleBackColor = true;
            // 
            // labelUsername
            // 
            labelUsername.AutoSize = true;
            labelUsername.Location = new System.Drawing.Point(10, 17);
            labelUsername.Name = "labelUsername";
            labelUsername.Size = new System.Drawing.Size(58, 13);
            labelUsername.TabIndex = 0;
            labelUsername.Text = "&Username:";
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new System.Drawing.Point(10, 43);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new System.Drawing.Size(56, 13);
            labelPassword.TabIndex = 2;
            labelPassword.Text = "&Password:";
            // 
            // comboBoxCompany
            // 
            comboBoxCompany.FormattingEnabled = true;
            comboBoxCompany.Location = new System.Drawing.Point(90, 79);
            comboBoxCompany.Name = "comboBoxCompany";
            comboBoxCompany.Size = new System.Drawing.Size(181, 21);
            comboBoxCompany.TabIndex = 6;
            // 
            // labelCompany
            // 
            labelCompany.AutoSize = true;
            labelCompany.Location = new System.Drawing.Point(10, 82);
            labelCompany.Name = "labelCompany";
            labelCompany.Size = new System.Drawing.Size(54, 13);
            labelCompany.TabIndex = 5;
            labelCompany.Text = "&Company:";
            // 
            // textBoxUsername
            // 
            textBoxUsername.Location = new System.Drawing.Point(90, 14);
            textBoxUsername.Name = "textBoxUsername";
            textBoxUsername.Size = new System.Drawing.Size(181, 20);
            textBoxUsername.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new System.Drawing.Point(90, 40);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.Size = new System.Drawing.Size(181, 20);
            textBoxPassword.TabIndex = 3;
            textBoxPassword.UseSystemPasswordChar = true;
            // 
            // numericUpDownPort
            // 
            numericUpDownPort.Location = new System.Drawing.Point(277, 45);
            numericUpDownPort.Maximum = new decimal(new int[] { 9999999, 0, 0, 0 });
            numericUpDownPort.Name = "numericUpDownPort";
            numericUpDownPort.Size = new System.Drawing.Size(96, 20);
            numericUpDownPort.TabIndex = 5;
            numericUpDownPort.Value = new decimal(new int[] { 30000, 0, 0, 0 });
            // 
            // comboBoxServerType
            // 
            comboBoxServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxServerType.FormattingEnabled = true;
            comboBoxServerType.Location = new System.Drawing.Point(277, 19);
            comboBoxServerType.Name = "comboBoxServerType";
            comboBoxServerType.Size = new System.Drawing.Size(96, 21);
            comboBoxServerType.TabIndex = 2;
            // 
            // labelLanguage
            // 
            labelLanguage.AutoSize = true;
            labelLanguage.Location = new System.Drawing.Point(6, 74);
            labelLanguage.Name = "labelLanguage";
            labelLanguage.Size = new System.Drawing.Size(58, 13);
            labelLanguage.TabIndex = 6;
            labelLanguage.Text = "L&anguage:";
            // 
            // labelLicenseServer
            // 
            labelLicenseServer.AutoSize = true;
            labelLicenseServer.Location = new System.Drawing.Point(6, 47);
            labelLicenseServer.Name = "labelLicenseServer";
            labelLicenseServer.Size = new System.Drawing.Size(79, 13);
            labelLicenseServer.TabIndex = 3;
            labelLicenseServer.Text = "&License server:";
            // 
            // labelServer
            // 
            labelServer.AutoSize = true;
            labelServer.Location = new System.Drawing.Point(6, 22);
            labelServer.Name = "labelServer";
            labelServer.Size = new System.Drawing.Size(41, 13);
            labelServer.TabIndex = 0;
            labelServer.Text = "&Server:";
            // 
            // comboBoxLanguage
            // 
            comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLanguage.FormattingEnabled = true;
            comboBoxLanguage.Location = new System.Drawing.Point(90, 71);
            comboBoxLanguage.Name = "comboBoxLanguage";
            comboBoxLanguage.Size = new System.Drawing.Size(181, 21);
            comboBoxLanguage.TabIndex = 7;
            // 
            // textBoxLicenseserver
            // 
            textBoxLicenseserver.Location = new System.Drawing.Point(91, 45);
            textBoxLicenseserver.Name = "textBoxLicenseserver";
            textBoxLicenseserver.Size = new System.Drawing.Size(180, 20);
            textBoxLicenseserver.TabIndex = 4;
            // 
            // textBoxServer
            // 
            textBoxServer.Location = new System.Drawing.Point(91, 19);
            textBoxServer.Name = "textBoxServer";
            textBoxServer.Size = new System.Drawing.Size(180, 20);
            textBoxServer.TabIndex = 1;
            textBoxServer.Validating += new System.ComponentModel.CancelEventHandler(textBoxServer_Validating);
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(388, 8);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(ButtonOkClick);
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(388, 37);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(ButtonCancelClick);
            // 
            // comboBoxFavorites
            // 
            comboBoxFavorites.FormattingEnabled = true;
            comboBoxFavorites.Location = new System.Drawing.Point(90, 13);
            comboBoxFavorites.Name = "comboBoxFavorites";
            comboBoxFavorites.Size = new System.Drawing.Size(181, 21);
            comboBoxFavorites.TabIndex = 1;
            comboBoxFavorites.SelectedIndexChanged += new System.EventHandler(comboBoxFavorites_SelectedIndexChanged);
            // 
            // groupBoxServerInformation
            // 
            groupBoxServerInformation.Controls.Add(numericUpDownPort);
            groupBoxServerInformation.Controls.Add(comboBoxServerType);
            groupBoxServerInformation.Controls.Add(labelLanguage);
            groupBoxServerInformation.Controls.Add(labelServer);
            groupBoxServerInformation.Controls.Add(textBoxServer);
            groupBoxServerInformation.Controls.Add(labelLicenseServer);
            groupBoxServerInformation.Controls.Add(comboBoxLanguage);
            groupBoxServerInformation.Controls.Add(textBoxLicenseserver);
            groupBoxServerInformation.Location = new System.Drawing.Point(3, 148);
            groupBoxServerInformation.Name = "groupBoxServerInformation";
            groupBoxServerInformation.Size = new System.Drawing.Size(379, 101);
            groupBoxServerInformation.TabIndex = 2;
            groupBoxServerInformation.TabStop = false;
            // 
            // buttonRemovedFavotite
            // 
            buttonRemovedFavotite.Image = global::SBO.Properties.Resources.delete;
            buttonRemovedFavotite.Location = new System.Drawing.Point(327, 11);
            buttonRemovedFavotite.Name = "buttonRemovedFavotite";
            buttonRemovedFavotite.Size = new System.Drawing.Size(45, 23);
            buttonRemovedFavotite.TabIndex = 3;
            buttonRemovedFavotite.UseVisualStyleBackColor = true;
            buttonRemovedFavotite.Click += new System.EventHandler(buttonRemovedFavotite_Click);
            // 
            // buttonAddUpdateFavorite
            // 
            buttonAddUpdateFavorite.Image = global::SBO.Properties.Resources.save;
            buttonAddUpdateFavorite.Location = new System.Drawing.Point(277, 11);
            buttonAddUpdateFavorite.Name = "buttonAddUpdateFavorite";
            buttonAddUpdateFavorite.Size = new System.Drawing.Size(45, 23);
            buttonAddUpdateFavorite.TabIndex = 2;
            buttonAddUpdateFavorite.UseVisualStyleBackColor = true;
            buttonAddUpdateFavorite.Click += new System.EventHandler(buttonAddUpdateFavorite_Click);
            // 
            // buttonRefresh
            // 
            buttonRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonRefresh.Location = new System.Drawing.Point(277, 78);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new System.Drawing.Size(95, 23);
            buttonRefresh.TabIndex = 7;
            buttonRefresh.Text = "Refresh";
            buttonRefresh.UseVisualStyleBackColor = true;
            buttonRefresh.Click += new System.EventHandler(ButtonRefreshClick);
            // 
            // groupBoxLogin
            // 
            groupBoxLogin.Controls.Add(checkBoxSavePassword);
            groupBoxLogin.Controls.Add(buttonRefresh);
            groupBoxLogin.Controls.Add(labelUsername);
            groupBoxLogin.Controls.Add(textBoxPassword);
            groupBoxLogin.Controls.Add(textBoxUsername);
            groupBoxLogin.Controls.Add(labelCompany);
            groupBoxLogin.Controls.Add(labelPassword);
            groupBoxLogin.Controls.Add(comboBoxCompany);
            groupBoxLogin.Location = new System.Drawing.Point(3, 45);
            groupBoxLogin.Name = "groupBoxLogin";
            groupBoxLogin.Size = new System.Drawing.Size(379, 105);
            groupBoxLogin.TabIndex = 1;
            groupBoxLogin.TabStop = false;
            // 
            // groupBoxFavorites
            // 
            groupBoxFavorites.Controls.Add(labelFavorite);
            groupBoxFavorites.Controls.Add(comboBoxFavorites);
            groupBoxFavorites.Controls.Add(buttonRemovedFavotite);
            groupBoxFavorites.Controls.Add(buttonAddUpdateFavorite);
            groupBoxFavorites.Location = new System.Drawing.Point(3, 3);
            groupBoxFavorites.Name = "groupBoxFavorites";
            groupBoxFavorites.Size = new System.Drawing.Size(379, 44);
            groupBoxFavorites.TabIndex = 0;
            groupBoxFavorites.TabStop = false;
            // 
            // labelFavorite
            // 
            labelFavorite.AutoSize = true;
            labelFavorite.Location = new System.Drawing.Point(10, 16);
            labelFavorite.Name = "labelFavorite";
            labelFavorite.Size = new System.Drawing.Size(53, 13);
            labelFavorite.TabIndex = 0;
            labelFavorite.Text = "Favorites:";
            // 
            // UserControlLogin
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupBoxFavorites);
            Controls.Add(groupBoxLogin);
            Controls.Add(groupBoxServerInformation);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Name = "UserControlLogin";
            Size = new System.Drawing.Size(473, 255);
            ((System.ComponentModel.ISupportInitialize)(numericUpDownPort)).EndInit();
            groupBoxServerInformation.ResumeLayout(false);
            groupBoxServerInformation.PerformLayout();
            groupBoxLogin.ResumeLayout(false);
            groupBoxLogin.PerformLayout();
            groupBoxFavorites.ResumeLayout(false);
            groupBoxFavorites.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
