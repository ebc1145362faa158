/*
 * Main editor window. It copies the registration flag into IxdaVikBaseClass, opens a file given on
 * the command line, and asks whether to save modified files on close. WebUpdate runs on the
 * separate thread that InsureSingleInstanceClass starts after this form is built. It compares a
 * web page's title against the assembly version, offers to download an installer, and shows news
 * once for each new date kept in user settings.
 */
namespace IxdaVik
{
    using C1.Win.C1Command;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    public class SuperToolBar : Form
    {
        private NorroNexSuperToolBar norroNexSuperToolBar;
        private C1DockingTab NorroNexDockingTab;
        private C1DockingTabPage c1DockingTabPage1;
        private PictureBox pictureBox1;

        private IContainer components = null;
        private WebClient client = null;

        public SuperToolBar()
        {
            // Program.Main sets validxml.isValid before Run, so the value is already final when
            // this form is constructed.
            IxdaVikBaseClass.IsXmlValid = validxml.isValid;
            this.InitializeComponent();
            EditXml.debugging = false;
            // When the copy is unregistered, the toolbar receives the assembly that Program
            // loaded, looked up through its public static field _23tyx.
            if (!IxdaVikBaseClass.IsXmlValid && (typeof(Program).GetField("_23tyx") != null))
            {
                this.norroNexSuperToolBar._3821 = typeof(Program).GetField("_23tyx").GetValue(typeof(Program));
            }
            // This handles the first launch's own argument; arguments from later launches arrive
            // through CommandLineNextInstance from the single-instance handler.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                this.CommandLineNextInstance(Environment.GetCommandLineArgs()[1]);
            }
        }

        public void CommandLineNextInstance(string args)
        {
            this.norroNexSuperToolBar.LoadFile(args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuperToolBar));
this.norroNexSuperToolBar = new IxdaVik.NorroNexSuperToolBar();
this.NorroNexDockingTab = new C1.Win.C1Command.C1DockingTab();
this.c1DockingTabPage1 = new C1.Win.C1Command.C1DockingTabPage();
this.pictureBox1 = new System.Windows.Forms.PictureBox();
this.norroNexSuperToolBar.ContentPanel.SuspendLayout();
this.norroNexSuperToolBar.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.NorroNexDockingTab)).BeginInit();
this.NorroNexDockingTab.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
this.SuspendLayout();
this.norroNexSuperToolBar.AllowDrop = true;
this.norroNexSuperToolBar.ContentPanel.Controls.Add(this.NorroNexDockingTab);
this.norroNexSuperToolBar.ContentPanel.Size = new System.Drawing.Size(997, 437);
this.norroNexSuperToolBar.Dock = System.Windows.Forms.DockStyle.Fill;
this.norroNexSuperToolBar.Location = new System.Drawing.Point(0, 0);
this.norroNexSuperToolBar.Name = "norroNexSuperToolBar";
this.norroNexSuperToolBar.Size = new System.Drawing.Size(997, 636);
this.norroNexSuperToolBar.TabIndex = 0;
this.norroNexSuperToolBar.Text = "norroNexSuperToolBar1";
this.NorroNexDockingTab.Controls.Add(this.c1DockingTabPage1);
this.NorroNexDockingTab.Dock = System.Windows.Forms.DockStyle.Fill;
this.NorroNexDockingTab.Location = new System.Drawing.Point(0, 0);
this.NorroNexDockingTab.Name = "NorroNexDockingTab";
this.NorroNexDockingTab.SelectedTabBold = true;
this.NorroNexDockingTab.Size = new System.Drawing.Size(997, 437);
this.NorroNexDockingTab.TabIndex = 1;
this.NorroNexDockingTab.TabsSpacing = -10;
this.NorroNexDockingTab.TabStyle = C1.Win.C1Command.TabStyleEnum.UltraTab;
this.NorroNexDockingTab.VisualStyleBase = C1.Win.C1Command.VisualStyle.VisualStudio2008;
this.c1DockingTabPage1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
this.c1DockingTabPage1.Location = new System.Drawing.Point(1, 24);
this.c1DockingTabPage1.Name = "c1DockingTabPage1";
this.c1DockingTabPage1.Size = new System.Drawing.Size(995, 412);
this.c1DockingTabPage1.TabIndex = 0;
this.c1DockingTabPage1.Text = "Page1";
this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
this.pictureBox1.Location = new System.Drawing.Point(488, 0);
this.pictureBox1.Name = "pictureBox1";
this.pictureBox1.Size = new System.Drawing.Size(251, 47);
this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
this.pictureBox1.TabIndex = 15;
this.pictureBox1.TabStop = false;
//
//SuperToolBar
//
this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize = new System.Drawing.Size(997, 636);
this.Controls.Add(this.norroNexSuperToolBar);
this.Controls.Add(this.pictureBox1);
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.Name = "SuperToolBar";
this.Text = "NorroNex Xml Editor";
this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SuperToolBar_FormClosing);
this.Resize += new System.EventHandler(this.SuperToolBar_Resize);
this.norroNexSuperToolBar.ContentPanel.ResumeLayout(false);
this.norroNexSuperToolBar.ResumeLayout(false);
this.norroNexSuperToolBar.PerformLayout();
((System.ComponentModel.ISupportInitialize)(this.NorroNexDockingTab)).EndInit();
this.NorroNexDockingTab.ResumeLayout(false);
((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
this.ResumeLayout(false);

        }

        /// <summary>
        /// Keeps the logo 10 pixels from the right edge and level with the toolbar's top. For
        /// example, a 997-wide form and the 251-wide picture give Left 736. BringToFront keeps the
        /// logo above the docked toolbar, which sits earlier in Controls and would otherwise cover
        /// it.
        /// </summary>
        private void SuperToolBar_Resize(object sender, EventArgs e)
        {
            this.pictureBox1.Left = (this.Width - this.pictureBox1.Width) - 10;
            this.pictureBox1.Top = this.norroNexSuperToolBar.Top;
            this.pictureBox1.BringToFront();
        }

        private void SuperToolBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing goes ahead unless the user picks Cancel; choosing No closes without saving.
            e.Cancel = false;
            if (this.norroNexSuperToolBar.CheckFilesForSaving(e))
            {
                DialogResult result = MessageBox.Show("Do you wish to save files before Exiting?", "Some Files have Modifications", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes)
                {
                    this.norroNexSuperToolBar.SaveBeforeClosing();
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        public void WebUpdate()
        {
            StreamReader reader = null;
            try
            {
                this.client = new WebClient();
                this.client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(this.client_DownloadDataCompleted);
                // OpenRead blocks this background thread; any network failure, or a parse failure
                // further down, ends up in the catch below.
                Stream stream = this.client.OpenRead("http://updates.example/xmleditorupdate.htm");
                reader = new StreamReader(stream);
                string page = reader.ReadToEnd();
                int start = page.IndexOf("<title>");
                int end = page.IndexOf("</title>");
                if ((start != -1) && (end != -1))
                {
                    bool newerVersion = false;
                    start += "<title>".Length;
                    string[] localVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Split(new char[] { '.' });
                    string[] remoteVersion = page.Substring(start, end - start).Split(new char[] { '.' });
                    for (int i = 0; (i < localVersion.Length) && (i < remoteVersion.Length); i++)
                    {
                        // int.Parse throws on a non-numeric part, which jumps to the catch and
                        // skips the news handling as well.
                        int localPart = int.Parse(localVersion[i]);
                        int remotePart = int.Parse(remoteVersion[i]);
                        if (localPart < remotePart)
                        {
                            newerVersion = true;
                            break;
                        }
                        if (localPart > remotePart)
                        {
                            break;
                        }
                    }
                    if (newerVersion && (MessageBox.Show("A newer Version Exists. Please update to the newer version, press 'OK' to download", "New Update", MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        SaveFileDialog dialog = new SaveFileDialog();
                        dialog.InitialDirectory = Application.StartupPath;
                        dialog.FileName = "setup.msi";
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // The synchronous download blocks this thread until the file has been
                            // written to the chosen path.
                            this.client.DownloadFile("https://www.updates.example/setup.msi", dialog.FileName);
                            MessageBox.Show("Download complete. Please shut down the editor to install new version.");
                        }
                    }
                }
                start = page.IndexOf("<news>");
                end = page.IndexOf("</news>");
                if ((start != -1) && (end != -1))
                {
                    start += "<news>".Length;
                    // The news text is split on ':'. The first piece holds the date, and news[1]
                    // becomes the address once its "link=" prefix is removed; a first piece
                    // containing "***" suppresses the news.
                    string[] news = page.Substring(start, end - start).Split(new char[] { ':' });
                    if (news[0].IndexOf("***") == -1)
                    {
                        string newsDate = news[0].Replace("date=", "");
                        string newsUpdate = IxdaVik.Properties.Settings.Default.NewsUpdate;
                        // The saved date works as a seen-marker. The window opens only when the
                        // date differs from the stored one, and the new date is saved before
                        // showing, so the same news is not shown again on later runs.
                        if (!newsUpdate.Equals(newsDate))
                        {
                            IxdaVik.Properties.Settings.Default.NewsUpdate = newsDate;
                            IxdaVik.Properties.Settings.Default.Save();
                            newsFrm._Show(news[1].Replace("link=", ""));
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("Unable to check for updates, check your internet connection.");
            }
            this.client.Dispose();
            if (reader != null)
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Reports the result of an asynchronous data download, then disposes of the shared client.
        /// </summary>
        private void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            else
            {
                MessageBox.Show("Download complete. Please shut down the editor to install new version.");
            }
            this.client.Dispose();
        }
    }

    /// <summary>
    /// A static flag that starts false, is set by Program.Main and is read by the SuperToolBar
    /// constructor.
    /// </summary>
    internal struct validxml
    {
        public static bool isValid = false;
    }
}
