/*
 * Edits the look and server address of a caption window, and previews each change on it live. On
 * load the form copies the window's current values for cancel. Each control handler then writes
 * straight into the shared captionForm, and OK saves most of those values to application settings.
 * A DNS-SD browse started at load fills a bound list with discovered servers. Each one is resolved
 * at once, and its resolved URL can be picked into the address box, which reaches the caption
 * window only after a one-second pause in typing. Another tab checks for new versions through the
 * update checker's callbacks.
 */
namespace DordaVel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class SettingsForm : Form
    {
        /// <summary>
        /// Bound to the server list box, so adding, removing or re-adding entries here redraws the
        /// list; entries are matched by Name and InterfaceIndex through BrowseData.Equals.
        /// </summary>
        private BindingList<BrowseData> _serverList;
        /// <summary>
        /// Single event sink passed to the browse and to every resolve call, so all DNS-SD results
        /// arrive through the four handlers wired in the constructor.
        /// </summary>
        private Bonjour.DNSSDEventManager eventManager;
        private Bonjour.DNSSDService service;
        /// <summary>
        /// Active browse operation, kept so that a later load can stop it before starting a new
        /// one.
        /// </summary>
        private Bonjour.DNSSDService browser;

        /// <summary>
        /// Must be set before the form loads: the load handler reads it without a null check, and
        /// every setting handler writes to it.
        /// </summary>
        public CaptionForm captionForm;
        private ResourceManager resources;

        /// <summary>
        /// Font shown when the font dialog opens; it starts as the caption font and follows each
        /// accepted choice.
        /// </summary>
        private Font tempFont;

        /// <summary>
        /// Values copied at load, which the cancel handler writes back.
        /// </summary>
        private Font oldFont;
        private Color oldFgColor, oldBgColor;
        private string oldServerUrl;
        private int oldNumLines;
        private int oldBorderThickness;

        /// <summary>
        /// The DNS-SD handlers are wired here, but discovery starts only in the load handler.
        /// </summary>
        public SettingsForm()
        {
            InitializeComponent();
            this.resources = new ResourceManager(typeof(SettingsForm));
            this._serverList = new BindingList<BrowseData>();
            this.serversListBox.DataSource = this._serverList;
            this.service = new Bonjour.DNSSDService();
            this.eventManager = new Bonjour.DNSSDEventManager();
            this.eventManager.ServiceFound += this.ServiceFound;
            this.eventManager.ServiceLost += this.ServiceLost;
            this.eventManager.ServiceResolved += this.ServiceResolved;
            this.eventManager.OperationFailed += this.OperationFailed;
        }

        #region Properties
        /// <summary>
        /// One discovered service: its identity from the browse result, plus the URL filled in once
        /// it resolves.
        /// </summary>
        public class BrowseData
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public string Domain { get; set; }
            public string resolvedString { get; set; }

            public uint InterfaceIndex;
            /// <summary>
            /// Pending resolve operation; set to null once resolution succeeds, so a resolved entry
            /// is not stopped again.
            /// </summary>
            public Bonjour.DNSSDService resolver;
            ~BrowseData()
            {
                if (this.resolver != null)
                {
                }
            }

            /// <summary>
            /// Escapes spaces as \032 to match the full name DNS-SD passes to the resolve handler;
            /// e.g. Name "My Server", Type "_wws._tcp." and Domain "local." give
            /// "My\032Server._wws._tcp.local.".
            /// </summary>
            public string fullName
            {
                get { return this.Name.Replace(" ", "\\032") + "." + this.Type + this.Domain; }
            }

            /// <summary>
            /// Text shown in the list box: "Name (url)" once resolved, otherwise just Name.
            /// </summary>
            public override string ToString()
            {
                if ((this.resolvedString != null) && (this.resolvedString != ""))
                    return String.Format("{0} ({1})", this.Name, this.resolvedString);
                else
                    return this.Name;
            }

            /// <summary>
            /// Two entries are equal when Name and InterfaceIndex match, so the same name seen on
            /// two interfaces stays two entries; Type and Domain are ignored.
            /// </summary>
            public override bool Equals(object other)
            {
                bool result = false;
                if (other != null)
                {
                    if (this == other)
                    {
                        result = true;
                    }
                    else if (other is BrowseData)
                    {
                        BrowseData other_ = (BrowseData)other;
                        result = ((this.Name == other_.Name) && (this.InterfaceIndex == other_.InterfaceIndex));
                    }
                }
                return result;
            }

            /// <summary>
            /// Hashes Name only, which stays consistent with Equals because equal entries always
            /// share a Name.
            /// </summary>
            public override int GetHashCode()
            {
                return this.Name.GetHashCode();
            }
        }
        #endregion

        #region Bonjour Callbacks
        /// <summary>
        /// Adds each found service and starts resolving it at once; the resolver handle is kept so
        /// that a later loss or resolution can stop it.
        /// </summary>
        public void ServiceFound(Bonjour.DNSSDService sref, Bonjour.DNSSDFlags flags, uint ifIndex, String serviceName, String regType, String domain)
        {
            BrowseData item = new BrowseData();
            item.InterfaceIndex = ifIndex;
            item.Name = serviceName;
            item.Type = regType;
            item.Domain = domain;

            item.resolver = this.service.Resolve(0, item.InterfaceIndex, item.Name, item.Type, item.Domain, this.eventManager);

           this._serverList.Add(item);
        }

        /// <summary>
        /// Builds a throwaway entry only to find the listed one by Name and InterfaceIndex; when
        /// none is listed, IndexOf returns -1 and Remove does nothing.
        /// </summary>
        public void ServiceLost(Bonjour.DNSSDService sref, Bonjour.DNSSDFlags flags, uint ifIndex, String serviceName, String regType, String domain)
        {
            BrowseData item = new BrowseData();
            item.InterfaceIndex = ifIndex;
            item.Name = serviceName;
            item.Type = regType;
            item.Domain = domain;

            int index = this._serverList.IndexOf(item);
            // An entry that has already resolved has a null resolver, so only pending resolves are
            // stopped.
            if ((index >= 0) && (this._serverList[index].resolver != null))
            {
                this._serverList[index].resolver.Stop();
            }
            this._serverList.Remove(item);
        }

        public void ServiceResolved(Bonjour.DNSSDService sref, Bonjour.DNSSDFlags flags, uint ifIndex, String fullName, String hostName, UInt16 port, Bonjour.TXTRecord txtRecord)
        {
            foreach (BrowseData current in this._serverList)
            {
                if ((current.fullName == fullName) && (current.InterfaceIndex == ifIndex))
                {
                    current.resolvedString = String.Format("http://{0}:{1}/", hostName, port);

                    current.resolver.Stop();
                    current.resolver = null;

                    // Removing and re-adding moves the entry to the end, and the bound list box
                    // redraws it with its new text.
                    this._serverList.Remove(current);
                    this._serverList.Add(current);

                    // Leaving the loop here is required: the list was just modified, so going on
                    // with the enumeration would throw.
                    break;
                }
            }
        }

        public void OperationFailed(Bonjour.DNSSDService sref, Bonjour.DNSSDError error)
        {

            // Reports a DNS-SD failure with its error code; nothing is retried.
            MessageBox.Show("Operation failed: error code: " + error, "DordaVel");
        }
        #endregion

        #region Events Callbacks
        /// <summary>
        /// Fills the controls from the caption window, copies its values for cancel, and restarts
        /// discovery with an empty list.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            this.bgChangeButton.BackColor = this.captionForm.captionBgColor;
            this.fgColorChangeButton.BackColor = this.captionForm.captionFgColor;
            this.tempFont = this.captionForm.captionFont;
            this.fontChangeButton.Text = string.Format("{0}, {1} pt",
                this.captionForm.captionFont.Name, this.captionForm.captionFont.SizeInPoints);

            this.serverUrlBox.Text = this.captionForm.serverUrl;
            // numLines must lie within 1..4 and borderThickness within 0..10, the up-down ranges,
            // or setting Value throws.
            this.numLinesUpDown.Value = this.captionForm.numLines;
            this.boldnessUpDown.Value = this.captionForm.borderThickness;

            // odregenerujeme verzi na about strance
            this.label1.Text = this.label1.Text.Replace("<version>", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

            // ulozeni stare konfigurace
            this.oldBgColor = this.captionForm.captionBgColor;
            this.oldFgColor = this.captionForm.captionFgColor;
            this.oldFont = this.captionForm.captionFont;
            this.oldServerUrl = this.captionForm.serverUrl;
            this.oldNumLines = this.captionForm.numLines;
            this.oldBorderThickness = this.captionForm.borderThickness;

            // Bonjour
            this._serverList.Clear();
            // Stopping a browse left from an earlier load keeps two browses from feeding the same
            // list.
            if (this.browser != null)
            {
                // Stop currently running browse operation
                this.browser.Stop();
            }

            try
            {
                // Browses for "_wws._tcp" on interface 0, which DNS-SD treats as all interfaces,
                // in the default domains; if the browse fails to start, the error is shown and the
                // list stays empty.
                this.browser = this.service.Browse(0, 0, "_wws._tcp", null, this.eventManager);
            }
            catch
            {
                MessageBox.Show(resources.GetString("BonjourDiscoveryFailed"), "DordaVel");
            }
        }

        /// <summary>
        /// Saves the caption window's current values, which the handlers have already updated live.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // ulozeni konfigurace do ApplicationSettings
            Properties.Settings.Default.bgColor = this.captionForm.captionBgColor;
            Properties.Settings.Default.fgColor = this.captionForm.captionFgColor;
            Properties.Settings.Default.font = this.captionForm.captionFont;
            Properties.Settings.Default.numLines = this.captionForm.numLines;
            Properties.Settings.Default.borderThickness = this.captionForm.borderThickness;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Opens the dialog on the last chosen font and applies an accepted font to the caption
        /// window at once; cancelling the dialog changes nothing.
        /// </summary>
        private void fontChangeButton_Click(object sender, EventArgs e)
        {
            fontDialog1.Font = this.tempFont;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                this.tempFont = fontDialog1.Font;
                this.captionForm.captionFont = this.tempFont;
                this.fontChangeButton.Text = string.Format("{0}, {1} pt", this.tempFont.Name, this.tempFont.SizeInPoints);
            }
        }

        /// <summary>
        /// Shows an accepted colour on both the button and the caption window; the form's cancel
        /// later restores the copied colour.
        /// </summary>
        private void fgColorChangeButton_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = this.captionForm.captionFgColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.fgColorChangeButton.BackColor = this.colorDialog1.Color;
                this.captionForm.captionFgColor = this.fgColorChangeButton.BackColor;
            }
        }

        private void bgChangeButton_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = this.captionForm.captionBgColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.bgChangeButton.BackColor = this.colorDialog1.Color;
                this.captionForm.captionBgColor = this.bgChangeButton.BackColor;
            }
        }

        /// <summary>
        /// Writes back every value copied at load, undoing all live previews, including a URL the
        /// timer has already pushed.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.captionForm.captionBgColor = this.oldBgColor;
            this.captionForm.captionFgColor = this.oldFgColor;
            this.captionForm.captionFont = this.oldFont;
            this.captionForm.serverUrl = this.oldServerUrl;
            this.captionForm.numLines = this.oldNumLines;
            this.captionForm.borderThickness = this.oldBorderThickness;
        }

        /// <summary>
        /// Copies the selected server's resolved URL into the address box, which starts the same
        /// delayed update as typing; an entry that is not yet resolved leaves the box empty.
        /// </summary>
        private void serversListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            BrowseData item = (BrowseData)serversListBox.SelectedItem;
            if (item != null)
                this.serverUrlBox.Text = item.resolvedString;
        }

        /// <summary>
        /// Restarting the timer on each keystroke delays the update: typing "h", "t", "t" within a
        /// second gives one tick, one second after the last key, not three updates.
        /// </summary>
        private void serverUrlBox_TextChanged(object sender, EventArgs e)
        {
            urlRefreshTimer.Enabled = false;
            urlRefreshTimer.Enabled = true;
        }

        private void numLinesUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.captionForm.numLines = (int)this.numLinesUpDown.Value;
        }

        /// <summary>
        /// Disabling the timer after its first tick makes it fire once until the next edit.
        /// </summary>
        private void urlRefreshTimer_Tick(object sender, EventArgs e)
        {
            this.captionForm.serverUrl = this.serverUrlBox.Text;
            this.urlRefreshTimer.Enabled = false;
        }
        #endregion

        # region GUI callbacks
        /// <summary>
        /// Behaves like OK and then closes, without running the cancel restore.
        /// </summary>
        private void serversListBox_DoubleClick(object sender, EventArgs e)
        {
            okButton_Click(sender, e);
            Close();
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            Program.OpenAddress("http://www.captions-help.example/telrafen/");
        }

        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ListBox serversListBox;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label bgColorLabel;
        private System.Windows.Forms.Label fgColorLabel;
        private System.Windows.Forms.Label fontLabel;
        private System.Windows.Forms.Button bgChangeButton;
        private System.Windows.Forms.Button fgColorChangeButton;
        private System.Windows.Forms.Button fontChangeButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox serverUrlBox;
        private System.Windows.Forms.NumericUpDown numLinesUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer urlRefreshTimer;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.NumericUpDown boldnessUpDown;
        private System.Windows.Forms.Label label4;
        private System.ComponentModel.IContainer components;

        private void bgColorLabel_Click(object sender, EventArgs e)
        {

        }

        private void boldnessUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.captionForm.borderThickness = (int)this.boldnessUpDown.Value;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The check runs asynchronously; its outcome arrives later through one of the two
        /// callbacks.
        /// </summary>
        private void checkUpdatesButton_Click(object sender, EventArgs e)
        {
            VersionUpdater updater = new VersionUpdater();
            updater.updateAvailableCallback += updateAvailable;
            updater.updateNotAvailableCallback += updateNotAvailable;
            updater.checkForUpdates();
        }

        /// <summary>
        /// The sender is the updater that raised the event; Yes downloads, No records the version
        /// as skipped, and any other result leaves everything unchanged.
        /// </summary>
        private void updateAvailable(System.Object sender, EventArgs e)
        {
            UpdateConfirmationForm f = new UpdateConfirmationForm();
            DialogResult updDialog = f.ShowDialog();
            if ( updDialog == DialogResult.Yes)
            {
                ((VersionUpdater)sender).downloadNewVersion();
            }
            else if (updDialog == DialogResult.No)
            {
                ((VersionUpdater)sender).skipNewVersion();
            }
        }

        private void updateNotAvailable(System.Object sender, EventArgs e)
        {
            MessageBox.Show(resources.GetString("UpdateNotAvailable"), "DordaVel");
        }

        private System.Windows.Forms.Button checkUpdatesButton;
        #endregion

        /// <summary>
        /// Builds the controls; resources supply layout and text, while the code limits the line
        /// count to 1..4 and the border thickness to 0..10 with a default of 4, and sets the URL
        /// delay to 1000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DordaVel.SettingsForm));
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.serverUrlBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.serversListBox = new System.Windows.Forms.ListBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.boldnessUpDown = new System.Windows.Forms.NumericUpDown();
            this.numLinesUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.bgChangeButton = new System.Windows.Forms.Button();
            this.fgColorChangeButton = new System.Windows.Forms.Button();
            this.fontChangeButton = new System.Windows.Forms.Button();
            this.bgColorLabel = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.fgColorLabel = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.checkUpdatesButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.urlRefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.mainTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boldnessUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLinesUpDown)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabControl
            // 
            resources.ApplyResources(this.mainTabControl, "mainTabControl");
            this.mainTabControl.Controls.Add(this.tabPage1);
            this.mainTabControl.Controls.Add(this.tabPage2);
            this.mainTabControl.Controls.Add(this.tabPage3);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.serverUrlBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.serversListBox);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // serverUrlBox
            // 
            resources.ApplyResources(this.serverUrlBox, "serverUrlBox");
            this.serverUrlBox.Name = "serverUrlBox";
            this.serverUrlBox.TextChanged += new System.EventHandler(this.serverUrlBox_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // serversListBox
            // 
            resources.ApplyResources(this.serversListBox, "serversListBox");
            this.serversListBox.FormattingEnabled = true;
            this.serversListBox.Name = "serversListBox";
            this.serversListBox.SelectedIndexChanged += new System.EventHandler(this.serversListBox_SelectedIndexChanged);
            this.serversListBox.DoubleClick += new System.EventHandler(this.serversListBox_DoubleClick);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.boldnessUpDown);
            this.tabPage2.Controls.Add(this.numLinesUpDown);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.bgChangeButton);
            this.tabPage2.Controls.Add(this.fgColorChangeButton);
            this.tabPage2.Controls.Add(this.fontChangeButton);
            this.tabPage2.Controls.Add(this.bgColorLabel);
            this.tabPage2.Controls.Add(this.fontLabel);
            this.tabPage2.Controls.Add(this.fgColorLabel);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // boldnessUpDown
            // 
            resources.ApplyResources(this.boldnessUpDown, "boldnessUpDown");
            this.boldnessUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.boldnessUpDown.Name = "boldnessUpDown";
            this.boldnessUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.boldnessUpDown.ValueChanged += new System.EventHandler(this.boldnessUpDown_ValueChanged);
            // 
            // numLinesUpDown
            // 
            resources.ApplyResources(this.numLinesUpDown, "numLinesUpDown");
            this.numLinesUpDown.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numLinesUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLinesUpDown.Name = "numLinesUpDown";
            this.numLinesUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLinesUpDown.ValueChanged += new System.EventHandler(this.numLinesUpDown_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // bgChangeButton
            // 
            resources.ApplyResources(this.bgChangeButton, "bgChangeButton");
            this.bgChangeButton.Name = "bgChangeButton";
            this.bgChangeButton.UseVisualStyleBackColor = true;
            this.bgChangeButton.Click += new System.EventHandler(this.bgChangeButton_Click);
            // 
            // fgColorChangeButton
            // 
            resources.ApplyResources(this.fgColorChangeButton, "fgColorChangeButton");
            this.fgColorChangeButton.BackColor = System.Drawing.Color.Transparent;
            this.fgColorChangeButton.Name = "fgColorChangeButton";
            this.fgColorChangeButton.UseVisualStyleBackColor = false;
            this.fgColorChangeButton.Click += new System.EventHandler(this.fgColorChangeButton_Click);
            // 
            // fontChangeButton
            // 
            resources.ApplyResources(this.fontChangeButton, "fontChangeButton");
            this.fontChangeButton.Name = "fontChangeButton";
            this.fontChangeButton.UseVisualStyleBackColor = true;
            this.fontChangeButton.Click += new System.EventHandler(this.fontChangeButton_Click);
            // 
            // bgColorLabel
            // 
            resources.ApplyResources(this.bgColorLabel, "bgColorLabel");
            this.bgColorLabel.Name = "bgColorLabel";
            this.bgColorLabel.Click += new System.EventHandler(this.bgColorLabel_Click);
            // 
            // fontLabel
            // 
            resources.ApplyResources(this.fontLabel, "fontLabel");
            this.fontLabel.Name = "fontLabel";
            // 
            // fgColorLabel
            // 
            resources.ApplyResources(this.fgColorLabel, "fgColorLabel");
            this.fgColorLabel.Name = "fgColorLabel";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.checkUpdatesButton);
            this.tabPage3.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // checkUpdatesButton
            // 
            resources.ApplyResources(this.checkUpdatesButton, "checkUpdatesButton");
            this.checkUpdatesButton.Name = "checkUpdatesButton";
            this.checkUpdatesButton.UseVisualStyleBackColor = true;
            this.checkUpdatesButton.Click += new System.EventHandler(this.checkUpdatesButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // urlRefreshTimer
            // 
            this.urlRefreshTimer.Interval = 1000;
            this.urlRefreshTimer.Tick += new System.EventHandler(this.urlRefreshTimer_Tick);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mainTabControl);
            this.Name = "SettingsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.mainTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.boldnessUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLinesUpDown)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
