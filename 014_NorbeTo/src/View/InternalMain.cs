/*
 * Collects plugin metadata in a Windows Forms window, saves and reloads it as a .bppf file through
 * SeralizerController, and packs a plugin on Generate. Packing hands the selected solution to
 * MSBuildProcessController with a fresh temp folder. DllController then picks the qualifying DLLs
 * from that folder, a Reg.xml manifest is written beside them, and ZipController zips the whole
 * folder into a .bpf file in the output folder. The output path lives in both TbOutput and
 * _outputFolder, and every path that changes one also updates the other. A file given to the
 * constructor is loaded only when the form's Load event fires.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Elderix.Zip.Control;
using NorbeTo.Controller;
using NorbeTo.Model;

#endregion

namespace NorbeTo.View
{
    public class InternalMain : Form
    {
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton StbLoad;
        private ToolStripButton StbSave;
        private GroupBox groupBox1;
        private Button BtnChooseOutput;
        private TextBox TbOutput;
        private Label label2;
        private Button BtnChoosePluginFolder;
        private TextBox TbChoosePluginFolder;
        private Label label1;
        private GroupBox groupBox2;
        private Label label10;
        private TextBox TbMoreInformation;
        private Label label11;
        private Label label9;
        private TextBox TbPluginDescription;
        private Label label8;
        private Label label7;
        private Label label6;
        private TextBox TbPluginName;
        private Label label5;
        private TextBox TbPluginIdentifier;
        private Label label4;
        private Label label16;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private NumericUpDown PVersionRevision;
        private NumericUpDown PVersionBuild;
        private NumericUpDown PVersionMinor;
        private NumericUpDown PVersionMajor;
        private Button BtnGenerate;
        private NumericUpDown B1upVersionRevision;
        private NumericUpDown B1upVersionBuild;
        private NumericUpDown B1upVersionMinor;
        private NumericUpDown B1upVersionMajor;
        private Label label21;
        private Label label20;
        private Label label19;
        private Label label18;
        private Label label17;
        private GroupBox groupBox4;
        private Label label22;
        private Label label23;
        private TextBox TbPartnerEmail;
        private Label label24;
        private TextBox TbPartnerName;
        private Label label25;
        private CheckBox CbLicense;
        private CheckBox Cb64BitPlugin;

        /// <summary>
        /// Output folder read by Save and Generate instead of TbOutput; it is set by Open, the
        /// folder dialog and TbOutputTextChanged, and stays null until one of them runs, which
        /// Generate reports as a missing output folder.
        /// </summary>
        private string _outputFolder;
        /// <summary>
        /// Path of a .bppf file to load on startup; null or empty leaves the form blank because
        /// Open skips such values.
        /// </summary>
        private readonly string _openFile;
        /// <summary>
        /// Full path of the chosen .sln file, set together with TbChoosePluginFolder.
        /// </summary>
        private string _solutionFolder;

        /// <summary>
        /// The file is not read here; MainLoad passes it to Open once the form loads.
        /// </summary>
        public InternalMain(string openFile)
        {
            InitializeComponent();
            _openFile = openFile;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Suspend/BeginInit calls at the top pair with the Resume/EndInit calls at the end, so
        /// layout and NumericUpDown initialisation run once instead of after every property. The
        /// version boxes keep the NumericUpDown default range of 0 to 100. TbChoosePluginFolder is
        /// disabled, so only the solution dialog or Open can fill it.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(InternalMain));
            toolStrip1 = new ToolStrip();
            StbLoad = new ToolStripButton();
            StbSave = new ToolStripButton();
            groupBox1 = new GroupBox();
            BtnChooseOutput = new Button();
            TbOutput = new TextBox();
            label2 = new Label();
            BtnChoosePluginFolder = new Button();
            TbChoosePluginFolder = new TextBox();
            label1 = new Label();
            groupBox2 = new GroupBox();
            CbLicense = new CheckBox();
            B1upVersionRevision = new NumericUpDown();
            B1upVersionBuild = new NumericUpDown();
            B1upVersionMinor = new NumericUpDown();
            B1upVersionMajor = new NumericUpDown();
            label21 = new Label();
            label20 = new Label();
            label19 = new Label();
            label18 = new Label();
            label17 = new Label();
            PVersionRevision = new NumericUpDown();
            PVersionBuild = new NumericUpDown();
            PVersionMinor = new NumericUpDown();
            PVersionMajor = new NumericUpDown();
            label16 = new Label();
            label15 = new Label();
            label14 = new Label();
            label13 = new Label();
            label12 = new Label();
            label10 = new Label();
            TbMoreInformation = new TextBox();
            label11 = new Label();
            label9 = new Label();
            TbPluginDescription = new TextBox();
            label8 = new Label();
            label7 = new Label();
            label6 = new Label();
            TbPluginName = new TextBox();
            label5 = new Label();
            TbPluginIdentifier = new TextBox();
            label4 = new Label();
            BtnGenerate = new Button();
            groupBox4 = new GroupBox();
            label22 = new Label();
            label23 = new Label();
            TbPartnerEmail = new TextBox();
            label24 = new Label();
            TbPartnerName = new TextBox();
            label25 = new Label();
            Cb64BitPlugin = new CheckBox();
            toolStrip1.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            ((ISupportInitialize) B1upVersionRevision).BeginInit();
            ((ISupportInitialize) B1upVersionBuild).BeginInit();
            ((ISupportInitialize) B1upVersionMinor).BeginInit();
            ((ISupportInitialize) B1upVersionMajor).BeginInit();
            ((ISupportInitialize) PVersionRevision).BeginInit();
            ((ISupportInitialize) PVersionBuild).BeginInit();
            ((ISupportInitialize) PVersionMinor).BeginInit();
            ((ISupportInitialize) PVersionMajor).BeginInit();
            groupBox4.SuspendLayout();
            SuspendLayout();

            toolStrip1.Items.AddRange(new ToolStripItem[] {StbLoad, StbSave});
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(618, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";

            StbLoad.DisplayStyle = ToolStripItemDisplayStyle.Image;
            StbLoad.Image = Properties.Resources.Folderopened_yellow_256;
            StbLoad.ImageTransparentColor = Color.Magenta;
            StbLoad.Name = "StbLoad";
            StbLoad.Size = new Size(23, 22);
            StbLoad.Text = "Open";
            StbLoad.Click += StbLoadClick;

            StbSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            StbSave.Image = Properties.Resources.filesaveas_256;
            StbSave.ImageTransparentColor = Color.Magenta;
            StbSave.Name = "StbSave";
            StbSave.Size = new Size(23, 22);
            StbSave.Text = "Save";
            StbSave.Click += StbSaveClick;

            groupBox1.Controls.Add(BtnChooseOutput);
            groupBox1.Controls.Add(TbOutput);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(BtnChoosePluginFolder);
            groupBox1.Controls.Add(TbChoosePluginFolder);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(12, 28);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(596, 68);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Packer information";

            BtnChooseOutput.Location = new Point(550, 39);
            BtnChooseOutput.Name = "BtnChooseOutput";
            BtnChooseOutput.Size = new Size(32, 20);
            BtnChooseOutput.TabIndex = 5;
            BtnChooseOutput.Text = "...";
            BtnChooseOutput.UseVisualStyleBackColor = true;
            BtnChooseOutput.Click += BtnChooseOutputClick;

            TbOutput.Location = new Point(167, 39);
            TbOutput.Name = "TbOutput";
            TbOutput.Size = new Size(377, 20);
            TbOutput.TabIndex = 4;
            TbOutput.TextChanged += TbOutputTextChanged;

            label2.AutoSize = true;
            label2.Location = new Point(6, 42);
            label2.Name = "label2";
            label2.Size = new Size(108, 13);
            label2.TabIndex = 3;
            label2.Text = "Choose output folder:";

            BtnChoosePluginFolder.Location = new Point(550, 13);
            BtnChoosePluginFolder.Name = "BtnChoosePluginFolder";
            BtnChoosePluginFolder.Size = new Size(32, 20);
            BtnChoosePluginFolder.TabIndex = 2;
            BtnChoosePluginFolder.Text = "...";
            BtnChoosePluginFolder.UseVisualStyleBackColor = true;
            BtnChoosePluginFolder.Click += BtnChoosePluginFolderClick;

            TbChoosePluginFolder.Enabled = false;
            TbChoosePluginFolder.Location = new Point(167, 13);
            TbChoosePluginFolder.Name = "TbChoosePluginFolder";
            TbChoosePluginFolder.Size = new Size(377, 20);
            TbChoosePluginFolder.TabIndex = 1;

            label1.AutoSize = true;
            label1.Location = new Point(6, 16);
            label1.Name = "label1";
            label1.Size = new Size(145, 13);
            label1.TabIndex = 0;
            label1.Text = "Choose Add-On Solution File:";

            groupBox2.Controls.Add(Cb64BitPlugin);
            groupBox2.Controls.Add(CbLicense);
            groupBox2.Controls.Add(B1upVersionRevision);
            groupBox2.Controls.Add(B1upVersionBuild);
            groupBox2.Controls.Add(B1upVersionMinor);
            groupBox2.Controls.Add(B1upVersionMajor);
            groupBox2.Controls.Add(label21);
            groupBox2.Controls.Add(label20);
            groupBox2.Controls.Add(label19);
            groupBox2.Controls.Add(label18);
            groupBox2.Controls.Add(label17);
            groupBox2.Controls.Add(PVersionRevision);
            groupBox2.Controls.Add(PVersionBuild);
            groupBox2.Controls.Add(PVersionMinor);
            groupBox2.Controls.Add(PVersionMajor);
            groupBox2.Controls.Add(label16);
            groupBox2.Controls.Add(label15);
            groupBox2.Controls.Add(label14);
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(TbMoreInformation);
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(TbPluginDescription);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(label6);
            groupBox2.Controls.Add(TbPluginName);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(TbPluginIdentifier);
            groupBox2.Controls.Add(label4);
            groupBox2.Location = new Point(12, 102);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(596, 221);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "Plugin information";

            CbLicense.AutoSize = true;
            CbLicense.Location = new Point(11, 139);
            CbLicense.Name = "CbLicense";
            CbLicense.Size = new Size(124, 17);
            CbLicense.TabIndex = 35;
            CbLicense.Text = "Require valid license";
            CbLicense.UseVisualStyleBackColor = true;

            B1upVersionRevision.Location = new Point(458, 190);
            B1upVersionRevision.Name = "B1upVersionRevision";
            B1upVersionRevision.Size = new Size(41, 20);
            B1upVersionRevision.TabIndex = 34;

            B1upVersionBuild.Location = new Point(355, 191);
            B1upVersionBuild.Name = "B1upVersionBuild";
            B1upVersionBuild.Size = new Size(41, 20);
            B1upVersionBuild.TabIndex = 33;

            B1upVersionMinor.Location = new Point(258, 192);
            B1upVersionMinor.Name = "B1upVersionMinor";
            B1upVersionMinor.Size = new Size(41, 20);
            B1upVersionMinor.TabIndex = 32;

            B1upVersionMajor.Location = new Point(161, 191);
            B1upVersionMajor.Name = "B1upVersionMajor";
            B1upVersionMajor.Size = new Size(41, 20);
            B1upVersionMajor.TabIndex = 31;

            label21.AutoSize = true;
            label21.Location = new Point(402, 192);
            label21.Name = "label21";
            label21.Size = new Size(51, 13);
            label21.TabIndex = 30;
            label21.Text = "Revision:";

            label20.AutoSize = true;
            label20.Location = new Point(310, 192);
            label20.Name = "label20";
            label20.Size = new Size(33, 13);
            label20.TabIndex = 29;
            label20.Text = "Build:";

            label19.AutoSize = true;
            label19.Location = new Point(216, 192);
            label19.Name = "label19";
            label19.Size = new Size(36, 13);
            label19.TabIndex = 28;
            label19.Text = "Minor:";

            label18.AutoSize = true;
            label18.Location = new Point(119, 192);
            label18.Name = "label18";
            label18.Size = new Size(36, 13);
            label18.TabIndex = 27;
            label18.Text = "Major:";

            label17.AutoSize = true;
            label17.Location = new Point(6, 191);
            label17.Name = "label17";
            label17.Size = new Size(94, 13);
            label17.TabIndex = 26;
            label17.Text = "B1UP min version:";

            PVersionRevision.Location = new Point(458, 163);
            PVersionRevision.Name = "PVersionRevision";
            PVersionRevision.Size = new Size(41, 20);
            PVersionRevision.TabIndex = 25;

            PVersionBuild.Location = new Point(355, 164);
            PVersionBuild.Name = "PVersionBuild";
            PVersionBuild.Size = new Size(41, 20);
            PVersionBuild.TabIndex = 24;

            PVersionMinor.Location = new Point(258, 165);
            PVersionMinor.Name = "PVersionMinor";
            PVersionMinor.Size = new Size(41, 20);
            PVersionMinor.TabIndex = 23;

            PVersionMajor.Location = new Point(161, 164);
            PVersionMajor.Name = "PVersionMajor";
            PVersionMajor.Size = new Size(41, 20);
            PVersionMajor.TabIndex = 22;

            label16.AutoSize = true;
            label16.Location = new Point(402, 165);
            label16.Name = "label16";
            label16.Size = new Size(51, 13);
            label16.TabIndex = 20;
            label16.Text = "Revision:";

            label15.AutoSize = true;
            label15.Location = new Point(310, 165);
            label15.Name = "label15";
            label15.Size = new Size(33, 13);
            label15.TabIndex = 18;
            label15.Text = "Build:";

            label14.AutoSize = true;
            label14.Location = new Point(216, 165);
            label14.Name = "label14";
            label14.Size = new Size(36, 13);
            label14.TabIndex = 16;
            label14.Text = "Minor:";

            label13.AutoSize = true;
            label13.Location = new Point(119, 165);
            label13.Name = "label13";
            label13.Size = new Size(36, 13);
            label13.TabIndex = 14;
            label13.Text = "Major:";

            label12.AutoSize = true;
            label12.Location = new Point(7, 165);
            label12.Name = "label12";
            label12.Size = new Size(45, 13);
            label12.TabIndex = 13;
            label12.Text = "Version:";

            label10.AutoSize = true;
            label10.Location = new Point(505, 116);
            label10.Name = "label10";
            label10.Size = new Size(77, 13);
            label10.TabIndex = 12;
            label10.Text = "(max 254 char)";

            TbMoreInformation.Location = new Point(122, 113);
            TbMoreInformation.MaxLength = 254;
            TbMoreInformation.Name = "TbMoreInformation";
            TbMoreInformation.Size = new Size(377, 20);
            TbMoreInformation.TabIndex = 11;

            label11.AutoSize = true;
            label11.Location = new Point(7, 116);
            label11.Name = "label11";
            label11.Size = new Size(117, 13);
            label11.TabIndex = 10;
            label11.Text = "More information (web):";

            label9.AutoSize = true;
            label9.Location = new Point(505, 68);
            label9.Name = "label9";
            label9.Size = new Size(77, 13);
            label9.TabIndex = 9;
            label9.Text = "(max 254 char)";

            TbPluginDescription.Location = new Point(122, 68);
            TbPluginDescription.MaxLength = 254;
            TbPluginDescription.Multiline = true;
            TbPluginDescription.Name = "TbPluginDescription";
            TbPluginDescription.Size = new Size(377, 39);
            TbPluginDescription.TabIndex = 8;

            label8.AutoSize = true;
            label8.Location = new Point(7, 68);
            label8.Name = "label8";
            label8.Size = new Size(63, 13);
            label8.TabIndex = 7;
            label8.Text = "Description:";

            label7.AutoSize = true;
            label7.Location = new Point(505, 43);
            label7.Name = "label7";
            label7.Size = new Size(77, 13);
            label7.TabIndex = 6;
            label7.Text = "(max 254 char)";

            label6.AutoSize = true;
            label6.Location = new Point(505, 17);
            label6.Name = "label6";
            label6.Size = new Size(77, 13);
            label6.TabIndex = 5;
            label6.Text = "(max 100 char)";

            TbPluginName.Location = new Point(122, 40);
            TbPluginName.MaxLength = 254;
            TbPluginName.Name = "TbPluginName";
            TbPluginName.Size = new Size(377, 20);
            TbPluginName.TabIndex = 4;

            label5.AutoSize = true;
            label5.Location = new Point(7, 43);
            label5.Name = "label5";
            label5.Size = new Size(38, 13);
            label5.TabIndex = 3;
            label5.Text = "Name:";

            TbPluginIdentifier.Location = new Point(122, 14);
            TbPluginIdentifier.MaxLength = 100;
            TbPluginIdentifier.Name = "TbPluginIdentifier";
            TbPluginIdentifier.Size = new Size(377, 20);
            TbPluginIdentifier.TabIndex = 2;

            label4.AutoSize = true;
            label4.Location = new Point(7, 18);
            label4.Name = "label4";
            label4.Size = new Size(50, 13);
            label4.TabIndex = 1;
            label4.Text = "Identifier:";

            BtnGenerate.Location = new Point(12, 405);
            BtnGenerate.Name = "BtnGenerate";
            BtnGenerate.Size = new Size(75, 23);
            BtnGenerate.TabIndex = 3;
            BtnGenerate.Text = "Generate";
            BtnGenerate.UseVisualStyleBackColor = true;
            BtnGenerate.Click += BtnGenerateClick;

            groupBox4.Controls.Add(label22);
            groupBox4.Controls.Add(label23);
            groupBox4.Controls.Add(TbPartnerEmail);
            groupBox4.Controls.Add(label24);
            groupBox4.Controls.Add(TbPartnerName);
            groupBox4.Controls.Add(label25);
            groupBox4.Location = new Point(12, 329);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(596, 70);
            groupBox4.TabIndex = 5;
            groupBox4.TabStop = false;
            groupBox4.Text = "Partner information";

            label22.AutoSize = true;
            label22.Location = new Point(505, 48);
            label22.Name = "label22";
            label22.Size = new Size(77, 13);
            label22.TabIndex = 12;
            label22.Text = "(max 254 char)";

            label23.AutoSize = true;
            label23.Location = new Point(505, 22);
            label23.Name = "label23";
            label23.Size = new Size(77, 13);
            label23.TabIndex = 11;
            label23.Text = "(max 254 char)";

            TbPartnerEmail.Location = new Point(122, 45);
            TbPartnerEmail.MaxLength = 254;
            TbPartnerEmail.Name = "TbPartnerEmail";
            TbPartnerEmail.Size = new Size(377, 20);
            TbPartnerEmail.TabIndex = 10;

            label24.AutoSize = true;
            label24.Location = new Point(7, 48);
            label24.Name = "label24";
            label24.Size = new Size(71, 13);
            label24.TabIndex = 9;
            label24.Text = "Partner email:";

            TbPartnerName.Location = new Point(122, 19);
            TbPartnerName.MaxLength = 100;
            TbPartnerName.Name = "TbPartnerName";
            TbPartnerName.Size = new Size(377, 20);
            TbPartnerName.TabIndex = 8;

            label25.AutoSize = true;
            label25.Location = new Point(7, 23);
            label25.Name = "label25";
            label25.Size = new Size(73, 13);
            label25.TabIndex = 7;
            label25.Text = "Partner name:";

            Cb64BitPlugin.AutoSize = true;
            Cb64BitPlugin.Location = new Point(141, 139);
            Cb64BitPlugin.Name = "Cb64BitPlugin";
            Cb64BitPlugin.Size = new Size(99, 17);
            Cb64BitPlugin.TabIndex = 37;
            Cb64BitPlugin.Text = "Is x64 bit plugin";
            Cb64BitPlugin.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(618, 435);
            Controls.Add(groupBox4);
            Controls.Add(BtnGenerate);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(toolStrip1);
            Icon = (Icon) resources.GetObject("$this.Icon");
            MaximumSize = new Size(634, 473);
            Name = "InternalMain";
            Text = "Plugin Packer";
            Load += MainLoad;
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((ISupportInitialize) B1upVersionRevision).EndInit();
            ((ISupportInitialize) B1upVersionBuild).EndInit();
            ((ISupportInitialize) B1upVersionMinor).EndInit();
            ((ISupportInitialize) B1upVersionMajor).EndInit();
            ((ISupportInitialize) PVersionRevision).EndInit();
            ((ISupportInitialize) PVersionBuild).EndInit();
            ((ISupportInitialize) PVersionMinor).EndInit();
            ((ISupportInitialize) PVersionMajor).EndInit();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private void StbLoadClick(object sender, EventArgs e)
        {
            // The dialog result is not checked; on Cancel FileName stays empty and Open does
            // nothing.
            var open = new OpenFileDialog {Filter = @"NorbeTo File|*.bppf", Title = @"Select a NorbeTo file"};
            open.ShowDialog();
            string fileName = open.FileName;
            Open(fileName);
        }

        /// <summary>
        /// Copies every field of the deserialized Plugin into the controls. Setting TbOutput.Text
        /// fires TbOutputTextChanged, which writes the same value back into _outputFolder.
        /// TbChoosePluginFolder is assigned twice, and the later assignment through _solutionFolder
        /// is the one that stays.
        /// </summary>
        private void Open(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                Plugin plugin = SeralizerController.DeserializeFromXML(fileName);
                TbChoosePluginFolder.Text = plugin.PluginFolder;
                TbPluginIdentifier.Text = plugin.PluginIdentifier;
                TbPluginName.Text = plugin.PluginName;
                TbPluginDescription.Text = plugin.PluginDescription;
                TbMoreInformation.Text = plugin.PluginMoreInformation;
                TbPartnerName.Text = plugin.PartnerName;
                TbPartnerEmail.Text = plugin.PartnerEmail;
                _outputFolder = plugin.OutputFolder;
                TbOutput.Text = plugin.OutputFolder;

                PVersionMajor.Text = plugin.PluginMajor;
                PVersionMinor.Text = plugin.PluginMinor;
                PVersionBuild.Text = plugin.PluginBuild;
                PVersionRevision.Text = plugin.PluginRevision;

                B1upVersionMajor.Text = plugin.B1UPMajor;
                B1upVersionMinor.Text = plugin.B1UPMinor;
                B1upVersionBuild.Text = plugin.B1UPBuild;
                B1upVersionRevision.Text = plugin.B1UPRevision;

                CbLicense.Checked = plugin.PluginRequireLicense;
                _solutionFolder = plugin.PluginFolder;
                TbChoosePluginFolder.Text = _solutionFolder;
                Cb64BitPlugin.Checked = plugin.Is64BitPlugin;
            }
        }


        /// <summary>
        /// As with loading, a cancelled dialog leaves FileName empty and nothing is written. The
        /// Plugin arguments are positional and must stay in the order of its constructor; the list
        /// argument is always empty here.
        /// </summary>
        private void StbSaveClick(object sender, EventArgs e)
        {
            var save = new SaveFileDialog {Filter = @"NorbeTo File|*.bppf", Title = @"Save NorbeTo File"};
            save.ShowDialog();
            string fileName = save.FileName;
            if (!string.IsNullOrEmpty(fileName))
            {
                var plugin = new Plugin(
                    TbChoosePluginFolder.Text,
                    TbPluginIdentifier.Text,
                    TbPluginName.Text,
                    TbPluginDescription.Text,
                    TbMoreInformation.Text,
                    TbPartnerName.Text,
                    TbPartnerEmail.Text,
                    _outputFolder,
                    PVersionMajor.Text,
                    PVersionMinor.Text,
                    PVersionBuild.Text,
                    PVersionRevision.Text,
                    B1upVersionMajor.Text,
                    B1upVersionMinor.Text,
                    B1upVersionBuild.Text,
                    B1upVersionRevision.Text,
                    new List<string>(),
                    CbLicense.Checked,
                    Cb64BitPlugin.Checked);

                SeralizerController.SerializeToXML(plugin, fileName);
            }
        }

        private void BtnChoosePluginFolderClick(object sender, EventArgs e)
        {
            var choose = new OpenFileDialog();

            choose.Filter = @"Solution files|*.sln";

            // Only a confirmed choice replaces the current solution path.
            if (choose.ShowDialog() == DialogResult.OK)
            {
                _solutionFolder = choose.FileName;
                TbChoosePluginFolder.Text = _solutionFolder;
            }
        }

        private void BtnChooseOutputClick(object sender, EventArgs e)
        {
            var choose = new FolderBrowserDialog();

            // Only a confirmed choice changes the output folder; TbOutputTextChanged fires as well
            // and stores the same path.
            if (choose.ShowDialog() == DialogResult.OK)
            {
                _outputFolder = choose.SelectedPath;
                TbOutput.Text = _outputFolder;
            }
        }

        private void BtnGenerateClick(object sender, EventArgs e)
        {
            try
            {
                // Every check runs even after one fails, so the user gets one message box for each
                // missing value before anything is built.
                bool invalid = false;

                if (string.IsNullOrEmpty(_outputFolder))
                {
                    MessageBox.Show(@"Please specify a output folder");
                    invalid = true;
                }

                if (ErrorInTestString(TbPluginIdentifier.Text, "plugin identifier"))
                {
                    invalid = true;
                }

                if (ErrorInTestString(TbPluginName.Text, "plugin Name"))
                {
                    invalid = true;
                }

                if (ErrorInTestString(TbPluginDescription.Text, "plugin description"))
                {
                    invalid = true;
                }

                if (ErrorInTestString(TbMoreInformation.Text, "more information"))
                {
                    invalid = true;
                }

                if (ErrorInTestString(TbPartnerEmail.Text, "partner email"))
                {
                    invalid = true;
                }

                if (ErrorInTestString(TbPartnerName.Text, "partner name"))
                {
                    invalid = true;
                }

                if (!invalid)
                {
                    // GetTempPath ends with a directory separator, so plain concatenation gives a
                    // new, uniquely named folder path directly under the temp directory.
                    string testForlder = Path.GetTempPath() + Path.GetRandomFileName();

                    var log = new LogController(TbPluginIdentifier.Text, string.Format("{0}.{1}.{2}.{3}", PVersionMajor.Text, PVersionMinor.Text, PVersionBuild.Text, PVersionRevision.Text));
                    MSBuildProcessController.MsBuildProcess(TbChoosePluginFolder.Text, testForlder, log, Cb64BitPlugin.Checked);

                    bool haveInitActionObject;
                    // haveInitActionObject is filled by the DLL scan and becomes the
                    // IsElderixPlugin value in the manifest.
                    var validDllFiles = DllController.FindDllFilesThatImplementsInterface(testForlder, out haveInitActionObject);

                    // With no qualifying DLL the method returns before any manifest or zip is
                    // written.
                    if (validDllFiles.Count == 0)
                    {
                        MessageBox.Show(@"No valid dll's found. Build went wrong? Check the log file in the folder where i am installed");
                        return;
                    }

                    var pluginDllFile =
                        new StringBuilder();

                    StringBuilder dlltoSplitAppend = GetDllsAsString(validDllFiles);

                    // The free-text fields go through SecurityElement.Escape so characters such as
                    // & or < are written as XML entities.
                    pluginDllFile.AppendFormat(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>");
                    pluginDllFile.AppendFormat(@"<Plugin>");
                    pluginDllFile.AppendFormat(@"<PluginIdentifier>{0}</PluginIdentifier>", SecurityElement.Escape(TbPluginIdentifier.Text));
                    pluginDllFile.AppendFormat(@"<PluginName>{0}</PluginName>", SecurityElement.Escape(TbPluginName.Text));
                    pluginDllFile.AppendFormat(@"<PluginDescription>{0}</PluginDescription>", SecurityElement.Escape(TbPluginDescription.Text));
                    pluginDllFile.AppendFormat(@"<PluginVersion>{0}.{1}.{2}.{3}</PluginVersion>", PVersionMajor.Text,
                                               PVersionMinor.Text, PVersionBuild.Text, PVersionRevision.Text);
                    pluginDllFile.AppendFormat(@"<PluginDlls>{0}</PluginDlls>", dlltoSplitAppend);
                    pluginDllFile.AppendFormat(@"<PluginMoreInformation>{0}</PluginMoreInformation>",
                                               SecurityElement.Escape(TbMoreInformation.Text));
                    pluginDllFile.AppendFormat(@"<PartnerEmail>{0}</PartnerEmail>", SecurityElement.Escape(TbPartnerEmail.Text));
                    pluginDllFile.AppendFormat(@"<PartnerName>{0}</PartnerName>", SecurityElement.Escape(TbPartnerName.Text));
                    pluginDllFile.AppendFormat(@"<ParentMinVersion>{0}.{1}.{2}.{3}</ParentMinVersion>", B1upVersionMajor.Text,
                                               B1upVersionMinor.Text, B1upVersionBuild.Text, B1upVersionRevision.Text);
                    pluginDllFile.AppendFormat(@"<IsElderixPlugin>{0}</IsElderixPlugin>", haveInitActionObject ? "true" : "false");
                    pluginDllFile.AppendFormat(@"<PluginRequireLicense>{0}</PluginRequireLicense>",
                                               CbLicense.Checked ? "true" : "false");
                    pluginDllFile.AppendFormat(@"<Is64BitPlugin>{0}</Is64BitPlugin>", Cb64BitPlugin.Checked ? "true" : "false");
                    pluginDllFile.AppendFormat(@"</Plugin>");

                    // Any existing Reg.xml from the build output is deleted first, so the manifest
                    // is always the freshly generated one.
                    string testForlderReg = Path.Combine(testForlder, "Reg.xml");

                    if (File.Exists(testForlderReg))
                    {
                        File.Delete(testForlderReg);
                    }

                    // StreamWriter's default encoding is UTF-8 without a byte order mark, which
                    // agrees with the encoding named in the XML declaration.
                    using (var outfile = new StreamWriter(testForlderReg))
                    {
                        outfile.Write(pluginDllFile.ToString());
                    }

                    if (!Directory.Exists(_outputFolder))
                    {
                        Directory.CreateDirectory(_outputFolder);
                    }

                    // Output name is "<identifier> - <version>.bpf", e.g. "MyPlugin -
                    // 1.2.0.3.bpf"; an existing file of that name is handed to ZipController as
                    // is.
                    string outputFile = Path.Combine(_outputFolder, string.Format(@"{0} - {1}.{2}.{3}.{4}.bpf", TbPluginIdentifier.Text, PVersionMajor.Text, PVersionMinor.Text, PVersionBuild.Text, PVersionRevision.Text));

                    ZipController.ZipFolder(testForlder, outputFile);

                    // Starting a folder path opens it in the shell's file browser, showing the
                    // user the new package.
                    Process.Start(_outputFolder);

                    MessageBox.Show(@"Plugin packed");
                }
            }
            catch (Exception exception)
            {
                // The full exception text, including its stack trace, is shown, and the temp
                // folder stays in place.
                MessageBox.Show(string.Format("Error packing plugin: {0}", exception));
            }
        }

        /// <summary>
        /// Appends each DLL name followed by a semicolon, e.g. ["A.dll", "B.dll"] gives
        /// "A.dll;B.dll;", and an empty sequence gives an empty builder.
        /// </summary>
        private StringBuilder GetDllsAsString(IEnumerable<string> dlltoSplitAppend)
        {
            var stringBuilder = new StringBuilder();

            foreach (string s in dlltoSplitAppend)
            {
                stringBuilder.AppendFormat(s + @";");
            }

            return stringBuilder;
        }

        /// <summary>
        /// Returns true and shows a prompt naming the field when the text is null or empty; text
        /// made only of spaces passes.
        /// </summary>
        private bool ErrorInTestString(string test, string name)
        {
            if (string.IsNullOrEmpty(test))
            {
                MessageBox.Show(string.Format("Please specify a {0}", name));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the startup file passed to the constructor, if any, after all controls have been
        /// created.
        /// </summary>
        private void MainLoad(object sender, EventArgs e)
        {
            Open(_openFile);
        }

        /// <summary>
        /// Keeps _outputFolder in step with the text box, so a path typed by hand counts the same
        /// as one chosen in the dialog.
        /// </summary>
        private void TbOutputTextChanged(object sender, EventArgs e)
        {
            _outputFolder = TbOutput.Text;
        }
    }
}
