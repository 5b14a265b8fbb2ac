/*
 * Edits a list of FTP transfer configurations in a Windows Forms dialog and saves them only when
 * OK is pressed. The list box holds the FtpConfiguration objects themselves, so selecting one
 * copies its fields into the editing controls. Each change handler then writes straight back into
 * whatever GetSelectedFtpConfiguration returns. When nothing is selected, that property hands out
 * a new object that is never added to the list, so edits made then are discarded. OK passes the
 * whole list to ConfigurationController.SaveConfigurations, and Cancel closes without persisting
 * anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoFtp;
using AutoFtp.Control;
using AutoFtp.Model;
using Elderix.Ftp;

namespace AutoFtp {
    /// <summary>
    /// The controls are the only state; there is no separate edit buffer, so the in-memory objects
    /// change as the user types, even if the form is later cancelled.
    /// </summary>
    public class ConfigurationForm : Form {

        /// <summary>
        /// Owns the tool tip component, which Dispose releases through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Items are the live configuration objects, not strings; every save, id calculation and
        /// edit goes through this collection and its current selection.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxSelectConfiguration;
        private System.Windows.Forms.Label labelSelectConfiguration;
        private System.Windows.Forms.Button buttonNewConfiguration;
        private System.Windows.Forms.Button buttonRemoveConfiguration;
        private System.Windows.Forms.Button buttonCopyConfiguration;
        /// <summary>
        /// Parent of all editing controls; ShowToolTip adds its location to turn child coordinates
        /// into form coordinates.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Read-only; it only displays the Id of the selected configuration.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxConfigurationId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonConfigurationIdHelp;
        private System.Windows.Forms.ToolTip toolTipHelp;
        private System.Windows.Forms.TextBox textBoxHost;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// The designer limits this to 0..65535, and setting Value outside that range throws, which
        /// matters when a loaded Port is copied in.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonHelpRemoteFolder;
        private System.Windows.Forms.Button buttonSelectLocalFolder;
        private System.Windows.Forms.TextBox textBoxRemoteFolder;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxLocalFolder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonHelpFileFilter;
        private System.Windows.Forms.TextBox textBoxFileFilter;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Item order is tied to the operation enum: an item's index is the enum's numeric value
        /// minus one, in both directions.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxOperation;
        private System.Windows.Forms.Button buttonTestConnection;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBoxLogEnabled;
        private System.Windows.Forms.Button buttonSelectErrorFolder;
        private System.Windows.Forms.TextBox textBoxErrorFolder;
        private System.Windows.Forms.Label labelErrorFolder;
        private System.Windows.Forms.Button buttonSelectArchiveFolder;
        private System.Windows.Forms.TextBox textBoxArchiveFolder;
        private System.Windows.Forms.Label labelArchiveFolder;
        private System.Windows.Forms.Button buttonRunConfiguration;
        private System.Windows.Forms.LinkLabel linkLabelWebsite;

        /// <summary>Initializes a new instance of the <see cref="AutoFtp.ConfigurationForm"/> class.</summary>
        public ConfigurationForm() {

            // The InitializeComponent() call is required for Windows Forms designer support.
            this.InitializeComponent();

            // Disable all other controls. Enable later when user clicks in the selectconfiguration listbox.
            this.DisableAllControls();

            // Hide the visibillity of these controls until the user selects a operation type that supports it.
            this.SetVisibleStatusForAdditionalFolderSettings(false);
        }

        /// <summary>
        /// Buttons the configuration Id help click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void buttonConfigurationIdHelp_Click(Object sender, EventArgs e) {
            // Passes the Id box as the anchor so the tip appears over the field it explains.
            TextBox control = this.textBoxConfigurationId;
            ShowToolTip(control, @"The configuration id needs to be send as a commandline argument. This will make Auto FTP run the configuration.");
        }

        /// <summary>
        /// Shows a tooltiphelp control next to the given control.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <param name="text">Text.</param>
        private void ShowToolTip(TextBox control, String text) {
            // Also sets a hover text of "Help" on the control, which persists after the balloon
            // closes.
            this.toolTipHelp.SetToolTip(control, "Help");
            // The control's Location is relative to groupBox1, so the group's offset is added; for
            // example textBoxRemoteFolder at (88,166) inside a group at (203,25) gives (291,191)
            // on the form. Every caller passes a child of groupBox1.
            Point coord = new Point(control.Location.X + this.groupBox1.Location.X, control.Location.Y + this.groupBox1.Location.Y);
            // The balloon stays up for 5000 milliseconds.
            this.toolTipHelp.Show(text, this, coord, 5000);
        }

        /// <summary>
        /// Enables all controls.
        /// </summary>
        private void enableAllControls() {
            // Called after the fields of a selection have been filled in, so the user never edits
            // empty controls.
            this.SetControlsEnabledStatus(true);
        }

        /// <summary>
        /// Disables all controls.
        /// </summary>
        private void DisableAllControls() {
            // Used at construction and after removal, so nothing can be edited until a
            // configuration is selected.
            this.SetControlsEnabledStatus(false);
        }

        /// <summary>
        /// Sets all controls to enabled if the selected status is true.
        /// </summary>
        /// <param name="enabled">If set to <c>true</c> enabled.</param>
        private void SetControlsEnabledStatus(Boolean enabled) {
            // The Id box, the help buttons and the error and archive folder pickers are not in
            // this set, so they stay clickable while everything else is disabled.
            this.textBoxName.Enabled = enabled;
            this.textBoxHost.Enabled = enabled;
            this.numericUpDownPort.Enabled = enabled;
            this.textBoxUsername.Enabled = enabled;
            this.textBoxPassword.Enabled = enabled;
            this.textBoxLocalFolder.Enabled = enabled;
            this.textBoxRemoteFolder.Enabled = enabled;
            this.textBoxFileFilter.Enabled = enabled;
            this.buttonTestConnection.Enabled = enabled;
            this.buttonSelectLocalFolder.Enabled = enabled;
            this.checkBoxLogEnabled.Enabled = enabled;
            this.comboBoxOperation.Enabled = enabled;
            this.textBoxArchiveFolder.Enabled = enabled;
            this.textBoxErrorFolder.Enabled = enabled;
            this.buttonRunConfiguration.Enabled = enabled;
        }

        /// <summary>
        /// Buttons the test connection click. Tests the connection to the ftp and gives the user feedback in a messagebox.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void buttonTestConnection_Click(Object sender, EventArgs e) {
            // The client is built from the current control values rather than the stored object,
            // so unsaved edits are what get tested.
            try {
                // The decimal from the numeric box is cast to int; its range keeps the result
                // inside 0..65535.
                FtpClient ftp = new FtpClient(this.textBoxHost.Text, this.textBoxUsername.Text, this.textBoxPassword.Text, false) { Port = (int)this.numericUpDownPort.Value };
                ftp.CurrentDirectory = this.textBoxRemoteFolder.Text;

                // A false result is turned into an exception carrying LastError, so a refused
                // connection and a thrown error both end in the same catch block.
                if (!ftp.TestConnection()) {
                    throw new Exception(ftp.LastError);
                }

                MessageBox.Show("Connection OK");
            }
            catch (Exception exc) {
                // The full exception, including the stack trace, goes to the log, while the user
                // only sees the message.
                LogController.WriteDefaultLogEntry("Test connection error: " + exc.ToString());
                MessageBox.Show("Could not connect: " + exc.Message);
            }
        }

        /// <summary>
        /// Buttons the new configuration click. Creates a new configuration in the form. This isn't persisted until the user
        /// clicks the ok button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonNewConfiguration_Click(Object sender, EventArgs e) {
            // The next Id is computed from the configurations currently in the list, including
            // unsaved ones, so two new entries in a row get distinct ids.
            Int32 configId = ConfigurationController.GetNextConfigurationId(this.GetConfigurationsFromListBox());
            FtpConfiguration config = new FtpConfiguration(configId);
            // Only added to the in-memory list; it reaches storage when OK is pressed.
            this.listBoxSelectConfiguration.Items.Add(config);
            // Selecting it raises SelectedIndexChanged, which loads its default values into the
            // controls and enables them.
            this.listBoxSelectConfiguration.SelectedItem = config;
        }

        /// <summary>
        /// Buttons the copy configuration click. Takes existing configuration and copies the values into a new configuration.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonCopyConfiguration_Click(Object sender, EventArgs e) {
            // Does nothing when there is no selection or the selected item is not an
            // FtpConfiguration.
            if (this.listBoxSelectConfiguration.SelectedItem is FtpConfiguration) {
                FtpConfiguration oldConfig = this.listBoxSelectConfiguration.SelectedItem as FtpConfiguration;
                // The copy gets a fresh Id; every other field is copied from the original.
                FtpConfiguration newConfig = new FtpConfiguration(ConfigurationController.GetNextConfigurationId(this.GetConfigurationsFromListBox()));
                newConfig.Type = oldConfig.Type;
                newConfig.Server = oldConfig.Server;
                newConfig.Port = oldConfig.Port;
                newConfig.Username = oldConfig.Username;
                newConfig.Password = oldConfig.Password;
                newConfig.RemoteFolder = oldConfig.RemoteFolder;
                newConfig.LocalFolder = oldConfig.LocalFolder;
                newConfig.UploadArchiveFolder = oldConfig.UploadArchiveFolder;
                newConfig.UploadErrorFolder = oldConfig.UploadErrorFolder;
                newConfig.Filter = oldConfig.Filter;
                newConfig.LogEnabled = oldConfig.LogEnabled;
                newConfig.Operation = oldConfig.Operation;
                // A marker is appended without a space, e.g. "Backup" becomes "Backup(Copy)".
                newConfig.Name = oldConfig.Name + "(Copy)";

                // The copy is not selected, so the editor stays on the original until the user
                // clicks the new entry.
                this.listBoxSelectConfiguration.Items.Add(newConfig);
            }
        }

        /// <summary>
        /// Buttons the remove configuration click. Removes the configuration from the selected listbox.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonRemoveConfiguration_Click(Object sender, EventArgs e) {
            ListBox selectConfigurationListBox = this.listBoxSelectConfiguration;

            // The null check is covered by the type test; both guard against an empty selection.
            if (selectConfigurationListBox.SelectedItem != null && selectConfigurationListBox.SelectedItem is FtpConfiguration) {
                // The selection is known to be an FtpConfiguration here, so the property returns
                // the selected item and not a fallback object.
                DialogResult result = MessageBox.Show(String.Format("Are you sure you want to remove configuration: {0}?", this.GetSelectedFtpConfiguration.Name), "Confirm", MessageBoxButtons.OKCancel);

                switch (result) {
                    case DialogResult.OK:
                        // Removing the selected item clears the selection, and the selection
                        // handler then ignores the null item.
                        selectConfigurationListBox.Items.Remove(selectConfigurationListBox.SelectedItem);
                        // Disable before clearing so the cleared controls cannot be edited while
                        // nothing is selected.
                        SetControlsEnabledStatus(false);
                        // The clearing raises the change handlers, but with no selection they
                        // write into throwaway objects and leave the list untouched.
                        this.ClearAllValues();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Listboxes the select configuration selected index changed. Populate with selected items.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void listBoxSelectConfiguration_SelectedIndexChanged(Object sender, EventArgs e) {
            // The handler fires on every selection change, including when the selection becomes
            // empty.
            if (sender is ListBox) {
                ListBox senderListBox = sender as ListBox;

                Object selectedItem = senderListBox.SelectedItem;

                // An empty selection leaves the controls showing the old values; the remove path
                // clears them itself.
                if (selectedItem != null && selectedItem is FtpConfiguration) {
                    FtpConfiguration config = selectedItem as FtpConfiguration;
                    // The invariant culture keeps the displayed Id free of culture-specific
                    // formatting.
                    this.textBoxConfigurationId.Text = config.Id.ToString(CultureInfo.InvariantCulture);
                    // Each assignment raises that control's change handler, which writes the same
                    // value back into this now-selected configuration, so loading does not alter
                    // other fields.
                    this.textBoxName.Text = config.Name;
                    this.textBoxHost.Text = config.Server;
                    // Throws if the stored Port lies outside the numeric box's 0..65535 range.
                    this.numericUpDownPort.Value = config.Port;
                    this.textBoxUsername.Text = config.Username;
                    this.textBoxPassword.Text = config.Password;
                    this.textBoxLocalFolder.Text = config.LocalFolder;
                    this.textBoxRemoteFolder.Text = config.RemoteFolder;
                    this.textBoxArchiveFolder.Text = config.UploadArchiveFolder;
                    this.textBoxErrorFolder.Text = config.UploadErrorFolder;
                    this.textBoxFileFilter.Text = config.Filter;
                    this.checkBoxLogEnabled.Checked = config.LogEnabled;
                    // The enum value minus one gives the combo index; for example a value of 3
                    // selects the third item, "Upload". This also raises
                    // comboBoxOperation_SelectedIndexChanged, which sets the visibility of the
                    // folder fields.
                    this.comboBoxOperation.SelectedIndex = Convert.ToInt32(config.Operation) - 1;
                    // Enabled only after all fields are filled in.
                    this.enableAllControls();
                }
            }
        }

        /// <summary>
        /// Clears all values.
        /// </summary>
        private void ClearAllValues() {
            // Called after removal, when nothing is selected, so the change handlers triggered
            // here write into discarded objects.
            this.textBoxConfigurationId.Text = String.Empty;
            this.textBoxName.Text = String.Empty;
            this.textBoxHost.Text = String.Empty;
            // Zero is the numeric box's minimum.
            this.numericUpDownPort.Value = 0;
            this.textBoxUsername.Text = String.Empty;
            this.textBoxPassword.Text = String.Empty;
            this.textBoxLocalFolder.Text = String.Empty;
            this.textBoxRemoteFolder.Text = String.Empty;
            this.textBoxArchiveFolder.Text = String.Empty;
            this.textBoxErrorFolder.Text = String.Empty;
            this.textBoxFileFilter.Text = String.Empty;
            // Unchecking raises the handler only if the box was checked.
            this.checkBoxLogEnabled.Checked = false;
            // Resets the combo to the Download item (index enum value minus one), which hides the
            // error and archive folder fields through the combo handler if the index changes.
            this.comboBoxOperation.SelectedIndex = Convert.ToInt32(OperationType.Download) - 1;
        }

        /// <summary>
        /// Buttons the select archive folder click. Opens a folder browser dialog for the user.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonSelectArchiveFolder_Click(Object sender, EventArgs e) {
            // Setting the text box raises its change handler, which stores the path on the
            // selected configuration.
            FolderBrowserDialog browseDialog = new FolderBrowserDialog();
            // Cancelling the dialog leaves the current path unchanged.
            if (browseDialog.ShowDialog() == DialogResult.OK) {
                this.textBoxArchiveFolder.Text = browseDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Buttons the select error folder click. Opens a folder browser dialog for the user.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonSelectErrorFolder_Click(Object sender, EventArgs e) {
            // Same flow as the archive picker: a confirmed path goes into the text box, and its
            // change handler stores it.
            FolderBrowserDialog browseDialog = new FolderBrowserDialog();
            if (browseDialog.ShowDialog() == DialogResult.OK) {
                this.textBoxErrorFolder.Text = browseDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Forms the load. Populates the configurations list box with configurations from the configuration file.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void ConfigurationForm_Load(Object sender, EventArgs e) {
            // Runs once when the form loads, filling the list box before the user can select
            // anything.
            try {
                // The controller returns IConfiguration items; only the FtpConfiguration ones are
                // seen later by GetConfigurationsFromListBox, so other kinds would be listed but
                // neither saved nor counted for ids.
                List<IConfiguration> configurations = ConfigurationController.GetConfigurations();

                foreach (IConfiguration config in configurations) {
                    this.listBoxSelectConfiguration.Items.Add(config);
                }
            }
            catch (Exception exc) {
                // A load failure leaves the list empty and the form usable; the full exception is
                // logged.
                LogController.WriteDefaultLogEntry("Error in FormLoad: " + exc.ToString());
                MessageBox.Show("Could not load configurations: " + exc.Message);
            }
        }

        /// <summary>
        /// Buttons the cancel click. Close the form without saving.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonCancel_Click(Object sender, EventArgs e) {
            // Nothing is saved, but the list objects already hold the edits made in this session.
            this.Close();
        }

        /// <summary>
        /// Buttons the ok click. Saves the configurations.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void buttonOk_Click(Object sender, EventArgs e) {
            try {
                // Every FtpConfiguration in the list is saved, including ones never selected, in
                // list order.
                List<FtpConfiguration> configurations = this.GetConfigurationsFromListBox();
                ConfigurationController.SaveConfigurations(configurations);
                // Reached only if saving succeeded; on failure the form stays open so nothing
                // typed is lost.
                this.Close();
            }
            catch (Exception exc) {
                // The whole exception text is shown to the user.
                MessageBox.Show("Could not save: " + exc.ToString());
            }
        }

        /// <summary>
        /// Gets the configurations from list box.
        /// </summary>
        /// <returns>Configurations from listbox.</returns>
        private List<FtpConfiguration> GetConfigurationsFromListBox() {
            var itemsCollection = this.listBoxSelectConfiguration.Items;
            // OfType skips items that are not FtpConfiguration; the Select is an identity
            // projection. The result is a new list, but its elements are the same objects the list
            // box shows.
            var list = itemsCollection.OfType<FtpConfiguration>().Select(item => item).ToList();
            return list;
        }

        /// <summary>
        /// Gets the selected FTP configuration.
        /// </summary>
        /// <value>The get selected FTP configuration.</value>
        private FtpConfiguration GetSelectedFtpConfiguration {
            // Every change handler reads through this property, so the selected object is the
            // single place edits land.
            get {
                FtpConfiguration selectedConfig = this.listBoxSelectConfiguration.SelectedItem as FtpConfiguration;

                // With no selection, a new object with the next Id is built on each access and
                // never added to the list, so anything written to it is lost.
                if (selectedConfig == null) {
                    selectedConfig = new FtpConfiguration(ConfigurationController.GetNextConfigurationId(this.GetConfigurationsFromListBox()));
                }

                return selectedConfig;
            }
        }

        /// <summary>
        /// Combos the box operation selected index changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void comboBoxOperation_SelectedIndexChanged(Object sender, EventArgs e) {
            // The combo index plus one gives the enum value, the inverse of the mapping used when
            // loading; index 0 becomes value 1.
            var newItem = (OperationType)(this.comboBoxOperation.SelectedIndex + 1);
            // Stores the operation on the selected configuration before changing any visibility.
            this.GetSelectedFtpConfiguration.Operation = newItem;

            // An index of -1 (no item) casts to 0, which matches no case and leaves visibility as
            // it was.
            switch (newItem) {
                case OperationType.Download:
                case OperationType.DownloadWithDelete:
                    // Download operations need neither the error folder nor the archive folder.
                    this.SetVisibleStatusForAdditionalFolderSettings(false);
                    break;
                case OperationType.Upload:
                case OperationType.UploadWithDelete:
                    // Upload operations show the error folder; the helper keeps the archive folder
                    // hidden.
                    this.SetVisibleStatusForAdditionalFolderSettings(true);
                    break;
                case OperationType.UploadAndArchive:
                    // The helper hides the archive fields every time, so they must be shown after
                    // it is called; swapping these lines would leave them hidden.
                    this.SetVisibleStatusForAdditionalFolderSettings(true);
                    this.labelArchiveFolder.Visible = true;
                    this.textBoxArchiveFolder.Visible = true;
                    this.buttonSelectArchiveFolder.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Sets the visible status for additional folder settings.
        /// </summary>
        /// <param name="visible">If set to <c>true</c> visible.</param>
        private void SetVisibleStatusForAdditionalFolderSettings(Boolean visible) {
            // The argument only controls the error folder label, box and picker.
            this.textBoxErrorFolder.Visible = visible;
            this.labelErrorFolder.Visible = visible;
            this.buttonSelectErrorFolder.Visible = visible;
            // The archive label, box and picker are hidden regardless of the argument; only the
            // UploadAndArchive case turns them back on.
            this.labelArchiveFolder.Visible = false;
            this.textBoxArchiveFolder.Visible = false;
            this.buttonSelectArchiveFolder.Visible = false;
        }

        /// <summary>
        /// Name of the text box changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void textBoxName_TextChanged(Object sender, EventArgs e) {
            String text = this.textBoxName.Text;

            // Empty text is ignored, so clearing the box keeps the previous name on the
            // configuration.
            if (!String.IsNullOrEmpty(text)) {
                this.GetSelectedFtpConfiguration.Name = text;

                // Refresh the listbox in order to update the name.
                try {
                    // Calls the non-public ListBox.RefreshItems method through reflection so the
                    // list redraws the entry with its new name. Any failure, such as the method
                    // not being found, is swallowed; the name is still stored but the list keeps
                    // the old display.
                    typeof(ListBox).InvokeMember("RefreshItems", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, this.listBoxSelectConfiguration, new Object[] { });
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Texts the box host text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxHost_TextChanged(Object sender, EventArgs e) {
            // Writes every keystroke into the selected configuration; empty text is stored as is.
            this.GetSelectedFtpConfiguration.Server = this.textBoxHost.Text;
        }

        /// <summary>
        /// Numerics the up down port value changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void numericUpDownPort_ValueChanged(Object sender, EventArgs e) {
            // The decimal Value is cast to int; the control keeps it between 0 and 65535.
            this.GetSelectedFtpConfiguration.Port = (int)this.numericUpDownPort.Value;
        }

        /// <summary>
        /// Texts the box username text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxUsername_TextChanged(Object sender, EventArgs e) {
            // Stored on every change, with no trimming or validation.
            this.GetSelectedFtpConfiguration.Username = this.textBoxUsername.Text;
        }

        /// <summary>
        /// Texts the box password text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxPassword_TextChanged(Object sender, EventArgs e) {
            // Stored as typed on the in-memory object; the box only masks it with '*'.
            this.GetSelectedFtpConfiguration.Password = this.textBoxPassword.Text;
        }

        /// <summary>
        /// Texts the box local folder text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxLocalFolder_TextChanged(Object sender, EventArgs e) {
            // Also fires when the local folder picker fills the box.
            this.GetSelectedFtpConfiguration.LocalFolder = this.textBoxLocalFolder.Text;
        }

        /// <summary>
        /// Texts the box remote folder text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxRemoteFolder_TextChanged(Object sender, EventArgs e) {
            // Stored as typed; the help text describes "/" as the root path.
            this.GetSelectedFtpConfiguration.RemoteFolder = this.textBoxRemoteFolder.Text;
        }

        /// <summary>
        /// Texts the box file filter text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxFileFilter_TextChanged(Object sender, EventArgs e) {
            // Stored as typed; any interpretation of the pattern is left to other code.
            this.GetSelectedFtpConfiguration.Filter = this.textBoxFileFilter.Text;
        }

        /// <summary>
        /// Texts the box archive folder text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxArchiveFolder_TextChanged(Object sender, EventArgs e) {
            // Stored even while the archive fields are hidden, so a value persists when the
            // operation changes.
            this.GetSelectedFtpConfiguration.UploadArchiveFolder = this.textBoxArchiveFolder.Text;
        }

        /// <summary>
        /// Texts the box error folder text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void textBoxErrorFolder_TextChanged(Object sender, EventArgs e) {
            // Like the archive folder, this keeps its value while hidden.
            this.GetSelectedFtpConfiguration.UploadErrorFolder = this.textBoxErrorFolder.Text;
        }

        /// <summary>
        /// Checks the box log enabled checked changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void checkBoxLogEnabled_CheckedChanged(Object sender, EventArgs e) {
            // Stored immediately on each check or uncheck.
            this.GetSelectedFtpConfiguration.LogEnabled = this.checkBoxLogEnabled.Checked;
        }

        /// <summary>
        /// Buttons the select local folder click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonSelectLocalFolder_Click(Object sender, EventArgs e) {
            // A confirmed path goes into the box, and its change handler stores it on the selected
            // configuration.
            FolderBrowserDialog browseDialog = new FolderBrowserDialog();
            if (browseDialog.ShowDialog() == DialogResult.OK) {
                this.textBoxLocalFolder.Text = browseDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Buttons the help remote folder click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonHelpRemoteFolder_Click(Object sender, EventArgs e) {
            // The tip is anchored to the remote folder box.
            this.ShowToolTip(this.textBoxRemoteFolder, "Path on the FTP that Auto FTP should look in. Root folder is: /");
        }

        /// <summary>
        /// Buttons the file filter help click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void buttonHelpFileFilter_Click(Object sender, EventArgs e) {
            // The tip is anchored to the file filter box.
            this.ShowToolTip(this.textBoxFileFilter, "Files to handle (*.* = everything). File filter is a C# style filter.");
        }

        /// <summary>
        /// Buttons the run configuration click. Tests if the configuration runs correctly.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void buttonRunConfiguration_Click(Object sender, EventArgs e) {
            // Asks first because the run performs real transfers.
            if (MessageBox.Show("This will upload/download files. Continue?", "Warning", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                try {
                    // Runs with the in-memory values of the selected configuration, which may
                    // include edits not yet saved to storage.
                    FtpController.Execute(this.GetSelectedFtpConfiguration);
                    MessageBox.Show("Done");
                }
                catch (Exception exc) {
                    // The full exception is logged and only its message is shown, so the form
                    // stays open after a failed run.
                    LogController.WriteDefaultLogEntry("Error during run configuration: " + exc.ToString());
                    MessageBox.Show("Error: " + exc.Message);
                }
            }
        }

        /// <summary>
        /// Links the label website link clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void linkLabelWebsite_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
            // Opens the website through the shell, which uses the system's default handler for the
            // address.
            Process.Start("http://www.elderix-it.example");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing) {
            // Only on explicit disposal; the container then disposes the tool tip it owns.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            // The base Form releases the window and its child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.listBoxSelectConfiguration = new System.Windows.Forms.ListBox();
            this.labelSelectConfiguration = new System.Windows.Forms.Label();
            this.buttonNewConfiguration = new System.Windows.Forms.Button();
            this.buttonRemoveConfiguration = new System.Windows.Forms.Button();
            this.buttonCopyConfiguration = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSelectErrorFolder = new System.Windows.Forms.Button();
            this.textBoxErrorFolder = new System.Windows.Forms.TextBox();
            this.labelErrorFolder = new System.Windows.Forms.Label();
            this.buttonSelectArchiveFolder = new System.Windows.Forms.Button();
            this.textBoxArchiveFolder = new System.Windows.Forms.TextBox();
            this.labelArchiveFolder = new System.Windows.Forms.Label();
            this.checkBoxLogEnabled = new System.Windows.Forms.CheckBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.comboBoxOperation = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonHelpFileFilter = new System.Windows.Forms.Button();
            this.textBoxFileFilter = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonHelpRemoteFolder = new System.Windows.Forms.Button();
            this.buttonSelectLocalFolder = new System.Windows.Forms.Button();
            this.textBoxRemoteFolder = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxLocalFolder = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.textBoxHost = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonConfigurationIdHelp = new System.Windows.Forms.Button();
            this.textBoxConfigurationId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTipHelp = new System.Windows.Forms.ToolTip(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonRunConfiguration = new System.Windows.Forms.Button();
            this.linkLabelWebsite = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxSelectConfiguration
            // 
            this.listBoxSelectConfiguration.FormattingEnabled = true;
            this.listBoxSelectConfiguration.Location = new System.Drawing.Point(12, 25);
            this.listBoxSelectConfiguration.Name = "listBoxSelectConfiguration";
            this.listBoxSelectConfiguration.Size = new System.Drawing.Size(185, 225);
            this.listBoxSelectConfiguration.TabIndex = 1;
            this.listBoxSelectConfiguration.SelectedIndexChanged += new System.EventHandler(this.listBoxSelectConfiguration_SelectedIndexChanged);
            // 
            // labelSelectConfiguration
            // 
            this.labelSelectConfiguration.AutoSize = true;
            this.labelSelectConfiguration.Location = new System.Drawing.Point(9, 9);
            this.labelSelectConfiguration.Name = "labelSelectConfiguration";
            this.labelSelectConfiguration.Size = new System.Drawing.Size(101, 13);
            this.labelSelectConfiguration.TabIndex = 2;
            this.labelSelectConfiguration.Text = "Select configuration";
            // 
            // buttonNewConfiguration
            // 
            this.buttonNewConfiguration.Location = new System.Drawing.Point(12, 256);
            this.buttonNewConfiguration.Name = "buttonNewConfiguration";
            this.buttonNewConfiguration.Size = new System.Drawing.Size(185, 23);
            this.buttonNewConfiguration.TabIndex = 3;
            this.buttonNewConfiguration.Text = "New configuration";
            this.buttonNewConfiguration.UseVisualStyleBackColor = true;
            this.buttonNewConfiguration.Click += new System.EventHandler(this.buttonNewConfiguration_Click);
            // 
            // buttonRemoveConfiguration
            // 
            this.buttonRemoveConfiguration.Location = new System.Drawing.Point(12, 314);
            this.buttonRemoveConfiguration.Name = "buttonRemoveConfiguration";
            this.buttonRemoveConfiguration.Size = new System.Drawing.Size(185, 23);
            this.buttonRemoveConfiguration.TabIndex = 4;
            this.buttonRemoveConfiguration.Text = "Remove configuration";
            this.buttonRemoveConfiguration.UseVisualStyleBackColor = true;
            this.buttonRemoveConfiguration.Click += new System.EventHandler(this.buttonRemoveConfiguration_Click);
            // 
            // buttonCopyConfiguration
            // 
            this.buttonCopyConfiguration.Location = new System.Drawing.Point(12, 285);
            this.buttonCopyConfiguration.Name = "buttonCopyConfiguration";
            this.buttonCopyConfiguration.Size = new System.Drawing.Size(185, 23);
            this.buttonCopyConfiguration.TabIndex = 5;
            this.buttonCopyConfiguration.Text = "Copy configuration";
            this.buttonCopyConfiguration.UseVisualStyleBackColor = true;
            this.buttonCopyConfiguration.Click += new System.EventHandler(this.buttonCopyConfiguration_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonRunConfiguration);
            this.groupBox1.Controls.Add(this.buttonSelectErrorFolder);
            this.groupBox1.Controls.Add(this.textBoxErrorFolder);
            this.groupBox1.Controls.Add(this.labelErrorFolder);
            this.groupBox1.Controls.Add(this.buttonSelectArchiveFolder);
            this.groupBox1.Controls.Add(this.textBoxArchiveFolder);
            this.groupBox1.Controls.Add(this.labelArchiveFolder);
            this.groupBox1.Controls.Add(this.checkBoxLogEnabled);
            this.groupBox1.Controls.Add(this.textBoxName);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.buttonTestConnection);
            this.groupBox1.Controls.Add(this.comboBoxOperation);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.buttonHelpFileFilter);
            this.groupBox1.Controls.Add(this.textBoxFileFilter);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.buttonHelpRemoteFolder);
            this.groupBox1.Controls.Add(this.buttonSelectLocalFolder);
            this.groupBox1.Controls.Add(this.textBoxRemoteFolder);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textBoxLocalFolder);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textBoxPassword);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.textBoxUsername);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.numericUpDownPort);
            this.groupBox1.Controls.Add(this.textBoxHost);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.buttonConfigurationIdHelp);
            this.groupBox1.Controls.Add(this.textBoxConfigurationId);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(203, 25);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(426, 312);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection data";
            // 
            // buttonSelectErrorFolder
            // 
            this.buttonSelectErrorFolder.Location = new System.Drawing.Point(396, 218);
            this.buttonSelectErrorFolder.Name = "buttonSelectErrorFolder";
            this.buttonSelectErrorFolder.Size = new System.Drawing.Size(24, 23);
            this.buttonSelectErrorFolder.TabIndex = 32;
            this.buttonSelectErrorFolder.Text = "...";
            this.buttonSelectErrorFolder.UseVisualStyleBackColor = true;
            this.buttonSelectErrorFolder.Click += new System.EventHandler(this.buttonSelectErrorFolder_Click);
            // 
            // textBoxErrorFolder
            // 
            this.textBoxErrorFolder.Enabled = false;
            this.textBoxErrorFolder.Location = new System.Drawing.Point(88, 219);
            this.textBoxErrorFolder.Name = "textBoxErrorFolder";
            this.textBoxErrorFolder.Size = new System.Drawing.Size(302, 20);
            this.textBoxErrorFolder.TabIndex = 18;
            this.textBoxErrorFolder.TextChanged += new System.EventHandler(this.textBoxErrorFolder_TextChanged);
            // 
            // labelErrorFolder
            // 
            this.labelErrorFolder.AutoSize = true;
            this.labelErrorFolder.Location = new System.Drawing.Point(6, 222);
            this.labelErrorFolder.Name = "labelErrorFolder";
            this.labelErrorFolder.Size = new System.Drawing.Size(61, 13);
            this.labelErrorFolder.TabIndex = 17;
            this.labelErrorFolder.Text = "Error folder:";
            // 
            // buttonSelectArchiveFolder
            // 
            this.buttonSelectArchiveFolder.Location = new System.Drawing.Point(396, 244);
            this.buttonSelectArchiveFolder.Name = "buttonSelectArchiveFolder";
            this.buttonSelectArchiveFolder.Size = new System.Drawing.Size(24, 23);
            this.buttonSelectArchiveFolder.TabIndex = 29;
            this.buttonSelectArchiveFolder.Text = "...";
            this.buttonSelectArchiveFolder.UseVisualStyleBackColor = true;
            this.buttonSelectArchiveFolder.Click += new System.EventHandler(this.buttonSelectArchiveFolder_Click);
            // 
            // textBoxArchiveFolder
            // 
            this.textBoxArchiveFolder.Enabled = false;
            this.textBoxArchiveFolder.Location = new System.Drawing.Point(88, 245);
            this.textBoxArchiveFolder.Name = "textBoxArchiveFolder";
            this.textBoxArchiveFolder.Size = new System.Drawing.Size(302, 20);
            this.textBoxArchiveFolder.TabIndex = 20;
            this.textBoxArchiveFolder.TextChanged += new System.EventHandler(this.textBoxArchiveFolder_TextChanged);
            // 
            // labelArchiveFolder
            // 
            this.labelArchiveFolder.AutoSize = true;
            this.labelArchiveFolder.Location = new System.Drawing.Point(6, 248);
            this.labelArchiveFolder.Name = "labelArchiveFolder";
            this.labelArchiveFolder.Size = new System.Drawing.Size(75, 13);
            this.labelArchiveFolder.TabIndex = 19;
            this.labelArchiveFolder.Text = "Archive folder:";
            // 
            // checkBoxLogEnabled
            // 
            this.checkBoxLogEnabled.AutoSize = true;
            this.checkBoxLogEnabled.Enabled = false;
            this.checkBoxLogEnabled.Location = new System.Drawing.Point(9, 287);
            this.checkBoxLogEnabled.Name = "checkBoxLogEnabled";
            this.checkBoxLogEnabled.Size = new System.Drawing.Size(85, 17);
            this.checkBoxLogEnabled.TabIndex = 21;
            this.checkBoxLogEnabled.Text = "Log enabled";
            this.checkBoxLogEnabled.UseVisualStyleBackColor = true;
            this.checkBoxLogEnabled.CheckedChanged += new System.EventHandler(this.checkBoxLogEnabled_CheckedChanged);
            // 
            // textBoxName
            // 
            this.textBoxName.Enabled = false;
            this.textBoxName.Location = new System.Drawing.Point(88, 39);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(332, 20);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 43);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Name";
            // 
            // buttonTestConnection
            // 
            this.buttonTestConnection.Enabled = false;
            this.buttonTestConnection.Location = new System.Drawing.Point(195, 283);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(109, 23);
            this.buttonTestConnection.TabIndex = 22;
            this.buttonTestConnection.Text = "Test connection";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // comboBoxOperation
            // 
            this.comboBoxOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperation.Enabled = false;
            this.comboBoxOperation.FormattingEnabled = true;
            this.comboBoxOperation.Items.AddRange(new Object[] {
            "Download",
            "Download with delete",
            "Upload",
            "Upload with delete",
            "Upload and archive"});
            this.comboBoxOperation.Location = new System.Drawing.Point(88, 191);
            this.comboBoxOperation.Name = "comboBoxOperation";
            this.comboBoxOperation.Size = new System.Drawing.Size(171, 21);
            this.comboBoxOperation.TabIndex = 14;
            this.comboBoxOperation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperation_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 195);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Operation:";
            // 
            // buttonHelpFileFilter
            // 
            this.buttonHelpFileFilter.Location = new System.Drawing.Point(396, 189);
            this.buttonHelpFileFilter.Name = "buttonHelpFileFilter";
            this.buttonHelpFileFilter.Size = new System.Drawing.Size(24, 23);
            this.buttonHelpFileFilter.TabIndex = 20;
            this.buttonHelpFileFilter.Text = "?";
            this.buttonHelpFileFilter.UseVisualStyleBackColor = true;
            this.buttonHelpFileFilter.Click += new System.EventHandler(this.buttonHelpFileFilter_Click);
            // 
            // textBoxFileFilter
            // 
            this.textBoxFileFilter.Enabled = false;
            this.textBoxFileFilter.Location = new System.Drawing.Point(319, 192);
            this.textBoxFileFilter.Name = "textBoxFileFilter";
            this.textBoxFileFilter.Size = new System.Drawing.Size(71, 20);
            this.textBoxFileFilter.TabIndex = 16;
            this.textBoxFileFilter.TextChanged += new System.EventHandler(this.textBoxFileFilter_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(265, 195);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "File filter:";
            // 
            // buttonHelpRemoteFolder
            // 
            this.buttonHelpRemoteFolder.Location = new System.Drawing.Point(396, 164);
            this.buttonHelpRemoteFolder.Name = "buttonHelpRemoteFolder";
            this.buttonHelpRemoteFolder.Size = new System.Drawing.Size(24, 23);
            this.buttonHelpRemoteFolder.TabIndex = 17;
            this.buttonHelpRemoteFolder.Text = "?";
            this.buttonHelpRemoteFolder.UseVisualStyleBackColor = true;
            this.buttonHelpRemoteFolder.Click += new System.EventHandler(this.buttonHelpRemoteFolder_Click);
            // 
            // buttonSelectLocalFolder
            // 
            this.buttonSelectLocalFolder.Location = new System.Drawing.Point(396, 139);
            this.buttonSelectLocalFolder.Name = "buttonSelectLocalFolder";
            this.buttonSelectLocalFolder.Size = new System.Drawing.Size(24, 23);
            this.buttonSelectLocalFolder.TabIndex = 16;
            this.buttonSelectLocalFolder.Text = "...";
            this.buttonSelectLocalFolder.UseVisualStyleBackColor = true;
            this.buttonSelectLocalFolder.Click += new System.EventHandler(this.buttonSelectLocalFolder_Click);
            // 
            // textBoxRemoteFolder
            // 
            this.textBoxRemoteFolder.Enabled = false;
            this.textBoxRemoteFolder.Location = new System.Drawing.Point(88, 166);
            this.textBoxRemoteFolder.Name = "textBoxRemoteFolder";
            this.textBoxRemoteFolder.Size = new System.Drawing.Size(302, 20);
            this.textBoxRemoteFolder.TabIndex = 12;
            this.textBoxRemoteFolder.TextChanged += new System.EventHandler(this.textBoxRemoteFolder_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 169);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(76, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Remote folder:";
            // 
            // textBoxLocalFolder
            // 
            this.textBoxLocalFolder.Enabled = false;
            this.textBoxLocalFolder.Location = new System.Drawing.Point(88, 141);
            this.textBoxLocalFolder.Name = "textBoxLocalFolder";
            this.textBoxLocalFolder.Size = new System.Drawing.Size(302, 20);
            this.textBoxLocalFolder.TabIndex = 10;
            this.textBoxLocalFolder.TextChanged += new System.EventHandler(this.textBoxLocalFolder_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 144);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Local folder:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Enabled = false;
            this.textBoxPassword.Location = new System.Drawing.Point(88, 115);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(332, 20);
            this.textBoxPassword.TabIndex = 8;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 118);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Password:";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Enabled = false;
            this.textBoxUsername.Location = new System.Drawing.Point(88, 90);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(332, 20);
            this.textBoxUsername.TabIndex = 6;
            this.textBoxUsername.TextChanged += new System.EventHandler(this.textBoxUsername_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Username:";
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Enabled = false;
            this.numericUpDownPort.Location = new System.Drawing.Point(376, 66);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(44, 20);
            this.numericUpDownPort.TabIndex = 4;
            this.numericUpDownPort.ValueChanged += new System.EventHandler(this.numericUpDownPort_ValueChanged);
            // 
            // textBoxHost
            // 
            this.textBoxHost.Enabled = false;
            this.textBoxHost.Location = new System.Drawing.Point(88, 64);
            this.textBoxHost.Name = "textBoxHost";
            this.textBoxHost.Size = new System.Drawing.Size(247, 20);
            this.textBoxHost.TabIndex = 3;
            this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxHost_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(341, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Port:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Host:";
            // 
            // buttonConfigurationIdHelp
            // 
            this.buttonConfigurationIdHelp.Location = new System.Drawing.Point(396, 13);
            this.buttonConfigurationIdHelp.Name = "buttonConfigurationIdHelp";
            this.buttonConfigurationIdHelp.Size = new System.Drawing.Size(24, 23);
            this.buttonConfigurationIdHelp.TabIndex = 2;
            this.buttonConfigurationIdHelp.Text = "?";
            this.buttonConfigurationIdHelp.UseVisualStyleBackColor = true;
            this.buttonConfigurationIdHelp.Click += new System.EventHandler(this.buttonConfigurationIdHelp_Click);
            // 
            // textBoxConfigurationId
            // 
            this.textBoxConfigurationId.Location = new System.Drawing.Point(88, 13);
            this.textBoxConfigurationId.Name = "textBoxConfigurationId";
            this.textBoxConfigurationId.ReadOnly = true;
            this.textBoxConfigurationId.Size = new System.Drawing.Size(302, 20);
            this.textBoxConfigurationId.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(22, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Id: ";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(554, 343);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(473, 343);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonRunConfiguration
            // 
            this.buttonRunConfiguration.Location = new System.Drawing.Point(310, 283);
            this.buttonRunConfiguration.Name = "buttonRunConfiguration";
            this.buttonRunConfiguration.Size = new System.Drawing.Size(114, 23);
            this.buttonRunConfiguration.TabIndex = 23;
            this.buttonRunConfiguration.Text = "Run configuration";
            this.buttonRunConfiguration.UseVisualStyleBackColor = true;
            this.buttonRunConfiguration.Click += new System.EventHandler(this.buttonRunConfiguration_Click);
            // 
            // linkLabelWebsite
            // 
            this.linkLabelWebsite.AutoSize = true;
            this.linkLabelWebsite.Location = new System.Drawing.Point(502, 9);
            this.linkLabelWebsite.Name = "linkLabelWebsite";
            this.linkLabelWebsite.Size = new System.Drawing.Size(127, 13);
            this.linkLabelWebsite.TabIndex = 9;
            this.linkLabelWebsite.TabStop = true;
            this.linkLabelWebsite.Text = "http://www.elderix-it.example";
            this.linkLabelWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebsite_LinkClicked);
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 376);
            this.Controls.Add(this.linkLabelWebsite);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCopyConfiguration);
            this.Controls.Add(this.buttonRemoveConfiguration);
            this.Controls.Add(this.buttonNewConfiguration);
            this.Controls.Add(this.labelSelectConfiguration);
            this.Controls.Add(this.listBoxSelectConfiguration);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(655, 414);
            this.MinimumSize = new System.Drawing.Size(655, 414);
            this.Name = "ConfigurationForm";
            this.Text = "Elderix IT - Auto FTP configuration (Copyright 2013)";
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
