/*
 * Lets the user choose where a licence comes from (a licence server entry or a licence file),
 * checks that choice and stores it. On load, the source string saved in the registry is split on
 * ';' and each part goes to the server or the file text box, depending on whether it contains '@'.
 * updateLicenceInformation checks that the file exists or that the server resolves through DNS,
 * then asks LicenceManager to check out a licence, and it caches the result until an edit marks it
 * stale. If the licence is valid at load, a timer presses OK after two seconds unless the user
 * interacts first. Pressing OK writes LicenceManager.LicenceSourceString back to the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;

namespace PowerDiffMerge.Licence
{
    /// <summary>
    ///   LicenceDialog
    /// </summary>
    internal class LicenceDialog : Form
    {
        /// <summary>
        /// The two filters are joined with '|' in licFileBrowseButton_Click, so the file dialog
        /// offers licence files first and then all files.
        /// </summary>
        private const string AllFiles_c = @"All Files (*.*)|*.*";
        private const string LicenceFiles_c = @"Licence Files ('*.lic)|*.lic";
        /// <summary>
        /// A source containing this marker counts as a server entry; the text after its first
        /// occurrence is the host name resolved in updateLicenceInformation.
        /// </summary>
        private const string ServerPrefix_c = "@";
        /// <summary>
        /// Separates entries in the registry string, for example "a.lic;x@host".
        /// </summary>
        private const string SourceDevideStr_c = ";";
        /// <summary>
        /// Delay in milliseconds before a licence found valid at load is confirmed by clicking OK.
        /// </summary>
        private const int DelayTimerTics_c = 2000;
        /// <summary>
        /// Result of the last check, returned unchanged while licenceChanged_a is false;
        /// licenceChanged_a starts true so the first call always checks.
        /// </summary>
        private bool licenceValid_a;

        // ReSharper disable InconsistentNaming
        private bool licenceChanged_a = true;
        // ReSharper restore InconsistentNaming


        /// <summary>
        ///   LicenceDialog
        /// </summary>
        public LicenceDialog()
        {
            licenceValid_a = false;
            InitializeComponent();
        }

        /// <summary>
        /// Appends one entry to the server box if it contains '@', otherwise to the file box, with
        /// ';' in front when the box already has text: "x@h1" then "y@h2" gives "x@h1;y@h2".
        /// </summary>
        private void addSingleLicenceSourceToTextBox(string licenceSource)
        {
            if (licenceSource.Contains(ServerPrefix_c))
            {
                if (licSourceServerTextBox.Text.Length != 0)
                {
                    licSourceServerTextBox.Text += SourceDevideStr_c;
                }
                licSourceServerTextBox.Text += licenceSource;
            }
            else
            {
                if (licSourceFileTextBox.Text.Length > 0)
                {
                    licSourceFileTextBox.Text += SourceDevideStr_c;
                }
                licSourceFileTextBox.Text += licenceSource;
            }
        }

        /// <summary>
        /// Cuts the string at each ';' and drops empty pieces: "a.lic;;x@host" gives "a.lic" and
        /// "x@host", "a;" gives just "a", and "" gives an empty list. A null input throws at
        /// str.Length.
        /// </summary>
        private static IEnumerable<string> devideLicenceSourceInStrings(string str)
        {
            var resultList = new List<string>();
            while (str.Length > 0)
            {
                if (str.Contains(SourceDevideStr_c))
                {
                    var htmp = str.Substring(0, str.IndexOf(SourceDevideStr_c, StringComparison.Ordinal));
                    if (htmp.Length > 0)
                    {
                        resultList.Add(htmp);
                    }
                    str = str.Substring(str.IndexOf(SourceDevideStr_c, StringComparison.Ordinal) + 1);
                }
                else
                {
                    resultList.Add(str);
                    str = "";
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns the cached result unless a text or radio change set licenceChanged_a; otherwise
        /// it recomputes the result, updates the info box and OK button, and clears the flag.
        /// </summary>
        private bool updateLicenceInformation()
        {
            if (!licenceChanged_a)
            {
                return licenceValid_a;
            }
            licenceValid_a = false;
            string licString;

            bool valid = false;
            // File mode only passes when the current source string names an existing file.
            if (licSourceFileRadioButton.Checked && !string.IsNullOrEmpty(LicenceManager.LicenceSourceString))
            {
                if (File.Exists(LicenceManager.LicenceSourceString))
                {
                    valid = true;
                }
            }
            if (licSourceServerRadioButton.Checked)
            {
                // Splits the source on ',' and takes the host after '@' in each piece, so
                // "user@host" gives "host"; a piece starting with '@' (index 0) is skipped. The
                // first host that resolves stops the loop with valid true, and a failed lookup
                // resets valid and tries the next piece.
                string[] ss = LicenceManager.LicenceSourceString.Split(new[] { ',' });
                foreach (var s in ss)
                {
                    var ii = s.IndexOf(ServerPrefix_c, StringComparison.Ordinal);
                    if (ii > 0 && ii < s.Length)
                    {
                        string server = s.Substring(ii + 1);
                        if (server.Length > 0)
                        {
                            try
                            {
                                Dns.GetHostEntry(server);
                                valid = true;
                            }
                            catch
                            {
                                valid = false;
                                continue;
                            }
                            break;
                        }
                    }
                }
            }

            if (valid)
            {
                // Only a source that passed the pre-check reaches the licence manager, which also
                // supplies the text shown to the user.
                valid = LicenceManager.checkOutLicence(out licString);
            }
            else
            {
                // With neither radio button checked, only this first line is shown.
                licString = @"Licence entry not valid.";
                if (licSourceFileRadioButton.Checked)
                {
                    licString += "\r\nLicence File does not exist.";
                }
                else if (licSourceServerRadioButton.Checked)
                {
                    licString += "\r\nServer does not exist.";
                }
            }

            // The info text, the OK button state and the cache are all updated together, so OK is
            // enabled exactly when the cached result is valid.
            licenceInfoTextBox.Text = licString;
            okButton.Enabled = valid;
            licenceChanged_a = false;
            licenceValid_a = valid;
            return valid;
        }

        /// <summary>
        /// Runs for each radio button whose state changes and forces a fresh check each time. It
        /// enables only the input area of the selected mode and makes that box's text the current
        /// source.
        /// </summary>
        private void radioButtonsCheckedChanged()
        {
            okButton.Enabled = false;
            licenceChanged_a = true;
            licSourceServerPanel.Enabled = licSourceServerRadioButton.Checked;
            licSourceFileTextBox.Enabled = licSourceFileRadioButton.Checked;
            if (licSourceServerRadioButton.Checked)
            {
                LicenceManager.LicenceSourceString = licSourceServerTextBox.Text;
            }
            else
            {
                LicenceManager.LicenceSourceString = licSourceFileTextBox.Text;
            }
            updateLicenceInformation();
        }

        /// <summary>
        /// Called only from LicenceDialog_Load; each call would attach another Tick handler.
        /// </summary>
        private void startTimer()
        {
            delayTimer.Tick += timerEventProcessor;
            delayTimer.Interval = DelayTimerTics_c; // in miliseconds
            delayTimer.Start();
        }

        /// <summary>
        /// Any interaction with the dialog stops the automatic OK and re-checks the licence, which
        /// is cheap when nothing has changed.
        /// </summary>
        private void standardRoutineClick()
        {
            delayTimer.Stop();
            updateLicenceInformation();
        }

        /// <summary>
        /// Stops the timer first so that OK is clicked only once.
        /// </summary>
        private void timerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            delayTimer.Stop();
            okButton.PerformClick();
        }

        #region Eventhandling

        private void LicenceDialog_Load(object sender, EventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
            frameGroupBox.Text = ProductName + @" Version " + ProductVersion;
            // ReSharper restore PossibleNullReferenceException

            string licenceSource = LicenceManager.getLicenceSourceFromRegistry();
            IEnumerable<string> sourceStrings = devideLicenceSourceInStrings(licenceSource);
            foreach (string s in sourceStrings)
            {
                addSingleLicenceSourceToTextBox(s);
            }

            // File mode is chosen only when there are file entries and no server entries; an empty
            // registry value therefore opens in server mode.
            if (licSourceFileTextBox.Text.Length > 0 && licSourceServerTextBox.Text.Length == 0)
            {
                licSourceFileRadioButton.Checked = true;
            }
            else
            {
                licSourceServerRadioButton.Checked = true;
            }

            // The automatic confirmation is armed only when the stored source is already valid.
            if (updateLicenceInformation())
            {
                startTimer();
            }
        }

        /// <summary>
        /// Blocks a close with the OK result while OK is disabled, so the dialog cannot be
        /// confirmed with an unchecked or failed source; Cancel is unaffected.
        /// </summary>
        private void LicenceDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !okButton.Enabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Moving the dialog also counts as interaction and cancels the automatic OK.
        /// </summary>
        private void LicenceDialog_Move(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void productPanel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void logoPictureBox_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void addressGroupBox_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void companyAddressTextBox_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void techSupportLabel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void licSourcePanel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void licenceInfoTextBox_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void bmsLinkLabel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void bmsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            standardRoutineClick();
            string target = string.Format("http://{0}/", bmsLinkLabel.Text);
            try
            {
                System.Diagnostics.Process.Start(target);
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, @"Access Failed", ee.Message);
            }
        }

        private void eMailLinkLabel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void eMailLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            standardRoutineClick();
            // Same as the web link, but it opens a mailto target for the label's address.
            string target = string.Format(@"mailto:{0}", eMailLinkLabel.Text);
            try
            {
                System.Diagnostics.Process.Start(target);
            }
            catch (Exception ee)
            {
                MessageBox.Show(this, @"Access Failed", ee.Message);
            }
        }

        private void licSourceServerPanel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        /// <summary>
        /// Each keystroke makes this box's text the current source and disables OK until the next
        /// check (Enter, leaving the box, or other interaction).
        /// </summary>
        private void licSourceServerTextBox_TextChanged(object sender, EventArgs e)
        {
            LicenceManager.LicenceSourceString = licSourceServerTextBox.Text;
            okButton.Enabled = false;
            licenceChanged_a = true;
        }

        private void licSourceServerTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter runs the check at once and moves focus to OK when it passed, so a second Enter
            // confirms.
            if (e.KeyChar == '\r')
            {
                updateLicenceInformation();
                if (okButton.Enabled)
                {
                    okButton.Focus();
                }
            }
        }

        private void licSourceServerTextBox_Leave(object sender, EventArgs e)
        {
            updateLicenceInformation();
        }

        private void licSourceServerTextBox_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void licSourceServerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonsCheckedChanged();
        }

        private void licSourceServerRadioButton_MouseClick(object sender, MouseEventArgs e)
        {
            standardRoutineClick();
        }

        private void licSourceFilePanel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void licSourceFileTextBox_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        /// <summary>
        /// Same as the server box: Enter checks the licence and moves focus to OK on success.
        /// </summary>
        private void licSourceFileTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                updateLicenceInformation();
                if (okButton.Enabled)
                {
                    okButton.Focus();
                }
            }
        }

        private void licSourceFileTextBox_Leave(object sender, EventArgs e)
        {
            updateLicenceInformation();
        }

        /// <summary>
        /// Marks the file source as changed and disables OK until the next check.
        /// </summary>
        private void licSourceFileTextBox_TextChanged(object sender, EventArgs e)
        {
            LicenceManager.LicenceSourceString = licSourceFileTextBox.Text;
            okButton.Enabled = false;
            licenceChanged_a = true;
        }

        private void licSourceFileRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonsCheckedChanged();
        }

        private void licSourceFileRadioButton_MouseClick(object sender, MouseEventArgs e)
        {
            standardRoutineClick();
        }

        private void licFileBrowseButton_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        /// <summary>
        /// Switching to file mode before the dialog runs radioButtonsCheckedChanged; a chosen file
        /// then goes through TextChanged, which marks the source stale, and the final call checks
        /// it. Cancelling the file dialog leaves the text as it was.
        /// </summary>
        private void licFileBrowseButton_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
            licSourceFileRadioButton.Checked = true;
            var openFileDialog = new OpenFileDialog
                                     {
                                         Filter = LicenceFiles_c + '|' + AllFiles_c,
                                         Title = @"Select licence file",
                                         FileName = ""
                                     };
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                licSourceFileTextBox.Text = openFileDialog.FileName;
                if (!licSourceFileRadioButton.Checked)
                {
                    licSourceFileRadioButton.Checked = true;
                }
            }
            updateLicenceInformation();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Stores whichever box's text last set the shared source string; the button's
            // DialogResult then closes the dialog.
            LicenceManager.setLicenceSourceToRegistry(LicenceManager.LicenceSourceString);
        }

        private void okButton_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void cancelButton_Enter(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        private void commandPanel_Click(object sender, EventArgs e)
        {
            standardRoutineClick();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns delayTimer, which is created with this container, so Dispose releases the timer
        /// with it.
        /// </summary>
        private IContainer components;
        private PictureBox logoPictureBox;
        private GroupBox addressGroupBox;
        private LinkLabel bmsLinkLabel;
        private TextBox companyAddressTextBox;
        private LinkLabel eMailLinkLabel;
        private Label techSupportLabel;
        private RadioButton licSourceServerRadioButton;
        private RadioButton licSourceFileRadioButton;
        private TextBox licSourceServerTextBox;
        private TextBox licSourceFileTextBox;
        private Button licFileBrowseButton;
        private TextBox licenceInfoTextBox;
        private Button cancelButton;
        private Button okButton;
        private Timer delayTimer;
        private GroupBox frameGroupBox;
        private Panel commandPanel;
        private Panel licSourcePanel;
        private GroupBox licSourceGroupBox;
        private Panel licSourceFilePanel;
        private Panel licSourceServerPanel;
        private GroupBox licenceInfoGroupBox;
        private Panel productPanel;

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Form resources are released only on explicit disposal; base.Dispose runs in every
            // case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. OK starts disabled and is turned on only by updateLicenceInformation;
        /// OK and Cancel close the dialog through their DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(LicenceDialog));
            this.logoPictureBox = new PictureBox();
            this.addressGroupBox = new GroupBox();
            this.eMailLinkLabel = new LinkLabel();
            this.techSupportLabel = new Label();
            this.bmsLinkLabel = new LinkLabel();
            this.companyAddressTextBox = new TextBox();
            this.licSourceServerRadioButton = new RadioButton();
            this.licSourceFileRadioButton = new RadioButton();
            this.licSourceServerTextBox = new TextBox();
            this.licSourceFileTextBox = new TextBox();
            this.licFileBrowseButton = new Button();
            this.licenceInfoTextBox = new TextBox();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.delayTimer = new Timer(this.components);
            this.frameGroupBox = new GroupBox();
            this.productPanel = new Panel();
            this.licSourcePanel = new Panel();
            this.licenceInfoGroupBox = new GroupBox();
            this.licSourceGroupBox = new GroupBox();
            this.licSourceFilePanel = new Panel();
            this.licSourceServerPanel = new Panel();
            this.commandPanel = new Panel();
            ((ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.addressGroupBox.SuspendLayout();
            this.frameGroupBox.SuspendLayout();
            this.productPanel.SuspendLayout();
            this.licSourcePanel.SuspendLayout();
            this.licenceInfoGroupBox.SuspendLayout();
            this.licSourceGroupBox.SuspendLayout();
            this.licSourceFilePanel.SuspendLayout();
            this.licSourceServerPanel.SuspendLayout();
            this.commandPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Dock = DockStyle.Fill;
            this.logoPictureBox.ErrorImage = null;
            this.logoPictureBox.Image = ((Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.InitialImage = null;
            this.logoPictureBox.Location = new Point(0, 0);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new Size(450, 186);
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            this.logoPictureBox.Click += new EventHandler(this.logoPictureBox_Click);
            // 
            // addressGroupBox
            // 
            this.addressGroupBox.Controls.Add(this.eMailLinkLabel);
            this.addressGroupBox.Controls.Add(this.techSupportLabel);
            this.addressGroupBox.Controls.Add(this.bmsLinkLabel);
            this.addressGroupBox.Controls.Add(this.companyAddressTextBox);
            this.addressGroupBox.Dock = DockStyle.Right;
            this.addressGroupBox.FlatStyle = FlatStyle.System;
            this.addressGroupBox.Location = new Point(226, 0);
            this.addressGroupBox.Name = "addressGroupBox";
            this.addressGroupBox.Size = new Size(224, 186);
            this.addressGroupBox.TabIndex = 8;
            this.addressGroupBox.TabStop = false;
            this.addressGroupBox.Enter += new EventHandler(this.addressGroupBox_Enter);
            // 
            // eMailLinkLabel
            // 
            this.eMailLinkLabel.Location = new Point(8, 160);
            this.eMailLinkLabel.Name = "eMailLinkLabel";
            this.eMailLinkLabel.Size = new Size(214, 16);
            this.eMailLinkLabel.TabIndex = 18;
            this.eMailLinkLabel.TabStop = true;
            this.eMailLinkLabel.Text = "support@vendor.example";
            this.eMailLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.eMailLinkLabel_LinkClicked);
            this.eMailLinkLabel.Click += new EventHandler(this.eMailLinkLabel_Click);
            // 
            // techSupportLabel
            // 
            this.techSupportLabel.FlatStyle = FlatStyle.System;
            this.techSupportLabel.Location = new Point(8, 144);
            this.techSupportLabel.Name = "techSupportLabel";
            this.techSupportLabel.Size = new Size(100, 16);
            this.techSupportLabel.TabIndex = 17;
            this.techSupportLabel.Text = "Technical Support:";
            this.techSupportLabel.Click += new EventHandler(this.techSupportLabel_Click);
            // 
            // bmsLinkLabel
            // 
            this.bmsLinkLabel.Location = new Point(8, 112);
            this.bmsLinkLabel.Name = "bmsLinkLabel";
            this.bmsLinkLabel.Size = new Size(180, 23);
            this.bmsLinkLabel.TabIndex = 11;
            this.bmsLinkLabel.TabStop = true;
            this.bmsLinkLabel.Text = "www.vendor.example";
            this.bmsLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.bmsLinkLabel_LinkClicked);
            this.bmsLinkLabel.Click += new EventHandler(this.bmsLinkLabel_Click);
            // 
            // companyAddressTextBox
            // 
            this.companyAddressTextBox.AcceptsReturn = true;
            this.companyAddressTextBox.BorderStyle = BorderStyle.None;
            this.companyAddressTextBox.Location = new Point(8, 16);
            this.companyAddressTextBox.Multiline = true;
            this.companyAddressTextBox.Name = "companyAddressTextBox";
            this.companyAddressTextBox.ReadOnly = true;
            this.companyAddressTextBox.Size = new Size(128, 97);
            this.companyAddressTextBox.TabIndex = 9;
            this.companyAddressTextBox.TabStop = false;
            this.companyAddressTextBox.Text = "Vendor \r\nSample Company GmbH\r\nSample Street 1\r\n00000 Sample City\r\nGERMANY\r\nTel: +00 00 00 00 00 - 000\r\nFax: +00 00 00 00 000";
            this.companyAddressTextBox.Enter += new EventHandler(this.companyAddressTextBox_Enter);
            // 
            // licSourceServerRadioButton
            // 
            this.licSourceServerRadioButton.AutoSize = true;
            this.licSourceServerRadioButton.Location = new Point(10, 17);
            this.licSourceServerRadioButton.Name = "licSourceServerRadioButton";
            this.licSourceServerRadioButton.Size = new Size(98, 17);
            this.licSourceServerRadioButton.TabIndex = 0;
            this.licSourceServerRadioButton.TabStop = true;
            this.licSourceServerRadioButton.Text = "Licence server:";
            this.licSourceServerRadioButton.UseVisualStyleBackColor = true;
            this.licSourceServerRadioButton.MouseClick += new MouseEventHandler(this.licSourceServerRadioButton_MouseClick);
            this.licSourceServerRadioButton.CheckedChanged += new EventHandler(this.licSourceServerRadioButton_CheckedChanged);
            // 
            // licSourceFileRadioButton
            // 
            this.licSourceFileRadioButton.AutoSize = true;
            this.licSourceFileRadioButton.Location = new Point(10, 42);
            this.licSourceFileRadioButton.Name = "licSourceFileRadioButton";
            this.licSourceFileRadioButton.Size = new Size(82, 17);
            this.licSourceFileRadioButton.TabIndex = 1;
            this.licSourceFileRadioButton.TabStop = true;
            this.licSourceFileRadioButton.Text = "Licence file:";
            this.licSourceFileRadioButton.UseVisualStyleBackColor = true;
            this.licSourceFileRadioButton.MouseClick += new MouseEventHandler(this.licSourceFileRadioButton_MouseClick);
            this.licSourceFileRadioButton.CheckedChanged += new EventHandler(this.licSourceFileRadioButton_CheckedChanged);
            // 
            // licSourceServerTextBox
            // 
            this.licSourceServerTextBox.Dock = DockStyle.Fill;
            this.licSourceServerTextBox.Location = new Point(110, 0);
            this.licSourceServerTextBox.Name = "licSourceServerTextBox";
            this.licSourceServerTextBox.Size = new Size(331, 20);
            this.licSourceServerTextBox.TabIndex = 0;
            this.licSourceServerTextBox.TextChanged += new EventHandler(this.licSourceServerTextBox_TextChanged);
            this.licSourceServerTextBox.Leave += new EventHandler(this.licSourceServerTextBox_Leave);
            this.licSourceServerTextBox.KeyPress += new KeyPressEventHandler(this.licSourceServerTextBox_KeyPress);
            this.licSourceServerTextBox.Enter += new EventHandler(this.licSourceServerTextBox_Enter);
            // 
            // licSourceFileTextBox
            // 
            this.licSourceFileTextBox.Dock = DockStyle.Fill;
            this.licSourceFileTextBox.Location = new Point(110, 0);
            this.licSourceFileTextBox.Name = "licSourceFileTextBox";
            this.licSourceFileTextBox.Size = new Size(301, 20);
            this.licSourceFileTextBox.TabIndex = 1;
            this.licSourceFileTextBox.TextChanged += new EventHandler(this.licSourceFileTextBox_TextChanged);
            this.licSourceFileTextBox.Leave += new EventHandler(this.licSourceFileTextBox_Leave);
            this.licSourceFileTextBox.KeyPress += new KeyPressEventHandler(this.licSourceFileTextBox_KeyPress);
            this.licSourceFileTextBox.Enter += new EventHandler(this.licSourceFileTextBox_Enter);
            // 
            // licFileBrowseButton
            // 
            this.licFileBrowseButton.Dock = DockStyle.Right;
            this.licFileBrowseButton.Location = new Point(411, 0);
            this.licFileBrowseButton.Name = "licFileBrowseButton";
            this.licFileBrowseButton.Padding = new Padding(0, 0, 0, 3);
            this.licFileBrowseButton.Size = new Size(30, 25);
            this.licFileBrowseButton.TabIndex = 0;
            this.licFileBrowseButton.Text = "...";
            this.licFileBrowseButton.UseVisualStyleBackColor = true;
            this.licFileBrowseButton.Click += new EventHandler(this.licFileBrowseButton_Click);
            this.licFileBrowseButton.Enter += new EventHandler(this.licFileBrowseButton_Enter);
            // 
            // licenceInfoTextBox
            // 
            this.licenceInfoTextBox.BackColor = SystemColors.Window;
            this.licenceInfoTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.licenceInfoTextBox.Dock = DockStyle.Fill;
            this.licenceInfoTextBox.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.licenceInfoTextBox.Location = new Point(3, 16);
            this.licenceInfoTextBox.Multiline = true;
            this.licenceInfoTextBox.Name = "licenceInfoTextBox";
            this.licenceInfoTextBox.ReadOnly = true;
            this.licenceInfoTextBox.ScrollBars = ScrollBars.Vertical;
            this.licenceInfoTextBox.Size = new Size(444, 61);
            this.licenceInfoTextBox.TabIndex = 12;
            this.licenceInfoTextBox.TextAlign = HorizontalAlignment.Center;
            this.licenceInfoTextBox.Enter += new EventHandler(this.licenceInfoTextBox_Enter);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Location = new Point(350, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(80, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Enter += new EventHandler(this.cancelButton_Enter);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new Point(250, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(80, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.okButton.Enter += new EventHandler(this.okButton_Enter);
            // 
            // frameGroupBox
            // 
            this.frameGroupBox.Controls.Add(this.productPanel);
            this.frameGroupBox.Controls.Add(this.licSourcePanel);
            this.frameGroupBox.Dock = DockStyle.Fill;
            this.frameGroupBox.Location = new Point(0, 0);
            this.frameGroupBox.Name = "frameGroupBox";
            this.frameGroupBox.Size = new Size(456, 355);
            this.frameGroupBox.TabIndex = 22;
            this.frameGroupBox.TabStop = false;
            this.frameGroupBox.Text = "PowerDiff Version 0.0.0.0";
            // 
            // productPanel
            // 
            this.productPanel.Controls.Add(this.addressGroupBox);
            this.productPanel.Controls.Add(this.logoPictureBox);
            this.productPanel.Dock = DockStyle.Fill;
            this.productPanel.Location = new Point(3, 16);
            this.productPanel.Name = "productPanel";
            this.productPanel.Size = new Size(450, 186);
            this.productPanel.TabIndex = 23;
            this.productPanel.Click += new EventHandler(this.productPanel_Click);
            // 
            // licSourcePanel
            // 
            this.licSourcePanel.Controls.Add(this.licenceInfoGroupBox);
            this.licSourcePanel.Controls.Add(this.licSourceGroupBox);
            this.licSourcePanel.Dock = DockStyle.Bottom;
            this.licSourcePanel.Location = new Point(3, 202);
            this.licSourcePanel.Name = "licSourcePanel";
            this.licSourcePanel.Size = new Size(450, 150);
            this.licSourcePanel.TabIndex = 22;
            this.licSourcePanel.Click += new EventHandler(this.licSourcePanel_Click);
            // 
            // licenceInfoGroupBox
            // 
            this.licenceInfoGroupBox.Controls.Add(this.licenceInfoTextBox);
            this.licenceInfoGroupBox.Dock = DockStyle.Fill;
            this.licenceInfoGroupBox.Location = new Point(0, 70);
            this.licenceInfoGroupBox.Name = "licenceInfoGroupBox";
            this.licenceInfoGroupBox.Size = new Size(450, 80);
            this.licenceInfoGroupBox.TabIndex = 22;
            this.licenceInfoGroupBox.TabStop = false;
            this.licenceInfoGroupBox.Text = "Licence information";
            // 
            // licSourceGroupBox
            // 
            this.licSourceGroupBox.Controls.Add(this.licSourceFileRadioButton);
            this.licSourceGroupBox.Controls.Add(this.licSourceFilePanel);
            this.licSourceGroupBox.Controls.Add(this.licSourceServerRadioButton);
            this.licSourceGroupBox.Controls.Add(this.licSourceServerPanel);
            this.licSourceGroupBox.Dock = DockStyle.Top;
            this.licSourceGroupBox.Location = new Point(0, 0);
            this.licSourceGroupBox.Name = "licSourceGroupBox";
            this.licSourceGroupBox.Size = new Size(450, 70);
            this.licSourceGroupBox.TabIndex = 21;
            this.licSourceGroupBox.TabStop = false;
            this.licSourceGroupBox.Text = "Select licence source";
            // 
            // licSourceFilePanel
            // 
            this.licSourceFilePanel.Controls.Add(this.licSourceFileTextBox);
            this.licSourceFilePanel.Controls.Add(this.licFileBrowseButton);
            this.licSourceFilePanel.Dock = DockStyle.Top;
            this.licSourceFilePanel.Location = new Point(3, 41);
            this.licSourceFilePanel.MinimumSize = new Size(0, 23);
            this.licSourceFilePanel.Name = "licSourceFilePanel";
            this.licSourceFilePanel.Padding = new Padding(110, 0, 3, 0);
            this.licSourceFilePanel.Size = new Size(444, 25);
            this.licSourceFilePanel.TabIndex = 3;
            this.licSourceFilePanel.Click += new EventHandler(this.licSourceFilePanel_Click);
            // 
            // licSourceServerPanel
            // 
            this.licSourceServerPanel.Controls.Add(this.licSourceServerTextBox);
            this.licSourceServerPanel.Dock = DockStyle.Top;
            this.licSourceServerPanel.Location = new Point(3, 16);
            this.licSourceServerPanel.MinimumSize = new Size(0, 23);
            this.licSourceServerPanel.Name = "licSourceServerPanel";
            this.licSourceServerPanel.Padding = new Padding(110, 0, 3, 0);
            this.licSourceServerPanel.Size = new Size(444, 25);
            this.licSourceServerPanel.TabIndex = 2;
            this.licSourceServerPanel.Click += new EventHandler(this.licSourceServerPanel_Click);
            // 
            // commandPanel
            // 
            this.commandPanel.Controls.Add(this.okButton);
            this.commandPanel.Controls.Add(this.cancelButton);
            this.commandPanel.Dock = DockStyle.Bottom;
            this.commandPanel.Location = new Point(0, 355);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.Size = new Size(456, 50);
            this.commandPanel.TabIndex = 23;
            this.commandPanel.Click += new EventHandler(this.commandPanel_Click);
            // 
            // LicenceDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(456, 405);
            this.Controls.Add(this.frameGroupBox);
            this.Controls.Add(this.commandPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenceDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LicenceDialog";
            this.Load += new EventHandler(this.LicenceDialog_Load);
            this.Move += new EventHandler(this.LicenceDialog_Move);
            this.FormClosing += new FormClosingEventHandler(this.LicenceDialog_FormClosing);
            ((ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.addressGroupBox.ResumeLayout(false);
            this.addressGroupBox.PerformLayout();
            this.frameGroupBox.ResumeLayout(false);
            this.productPanel.ResumeLayout(false);
            this.licSourcePanel.ResumeLayout(false);
            this.licenceInfoGroupBox.ResumeLayout(false);
            this.licenceInfoGroupBox.PerformLayout();
            this.licSourceGroupBox.ResumeLayout(false);
            this.licSourceGroupBox.PerformLayout();
            this.licSourceFilePanel.ResumeLayout(false);
            this.licSourceFilePanel.PerformLayout();
            this.licSourceServerPanel.ResumeLayout(false);
            this.licSourceServerPanel.PerformLayout();
            this.commandPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
