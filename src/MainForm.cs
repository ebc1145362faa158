/*
 * Lays out a maximized form in which a NorroNexSuperToolBar fills the window and holds a docking
 * tab control with a single page in its content panel.
 */
namespace IxdaVik
{
    using C1.Win.C1Command;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    public class MainForm : Form
    {
        private IContainer components = null;
        private C1DockingTab NorroNexDockingTab;
        private C1DockingTabPage c1DockingTabPage1;
        private NorroNexSuperToolBar norroNexBoostToolBar1;
        public MainForm()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Designer components are released only on an explicit dispose, not on the finalizer path.
        /// </summary>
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
this.NorroNexDockingTab = new C1.Win.C1Command.C1DockingTab();
this.c1DockingTabPage1 = new C1.Win.C1Command.C1DockingTabPage();
this.norroNexBoostToolBar1 = new IxdaVik.NorroNexSuperToolBar();
((System.ComponentModel.ISupportInitialize)(this.NorroNexDockingTab)).BeginInit();
this.NorroNexDockingTab.SuspendLayout();
this.norroNexBoostToolBar1.SuspendLayout();
this.SuspendLayout();
this.NorroNexDockingTab.Controls.Add(this.c1DockingTabPage1);
this.NorroNexDockingTab.Dock = System.Windows.Forms.DockStyle.Fill;
this.NorroNexDockingTab.Location = new System.Drawing.Point(0, 0);
this.NorroNexDockingTab.Name = "NorroNexDockingTab";
this.NorroNexDockingTab.SelectedTabBold = true;
this.NorroNexDockingTab.Size = new System.Drawing.Size(1047, 480);
this.NorroNexDockingTab.TabIndex = 0;
this.NorroNexDockingTab.TabsSpacing = -10;
this.NorroNexDockingTab.TabStyle = C1.Win.C1Command.TabStyleEnum.UltraTab;
this.NorroNexDockingTab.VisualStyleBase = C1.Win.C1Command.VisualStyle.VisualStudio2008;
this.c1DockingTabPage1.Location = new System.Drawing.Point(1, 24);
this.c1DockingTabPage1.Name = "c1DockingTabPage1";
this.c1DockingTabPage1.Size = new System.Drawing.Size(1045, 455);
this.c1DockingTabPage1.TabIndex = 0;
this.c1DockingTabPage1.Text = "Page1";
this.norroNexBoostToolBar1.ContentPanel.Size = new System.Drawing.Size(1047, 480);
this.norroNexBoostToolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
this.norroNexBoostToolBar1.Location = new System.Drawing.Point(0, 0);
this.norroNexBoostToolBar1.Name = "norroNexBoostToolBar1";
this.norroNexBoostToolBar1.Size = new System.Drawing.Size(1047, 629);
this.norroNexBoostToolBar1.TabIndex = 0;
this.norroNexBoostToolBar1.Text = "norroNexBoostToolBar1";
this.norroNexBoostToolBar1.ContentPanel.Controls.Add(this.NorroNexDockingTab);
//
//MainForm
//
this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize = new System.Drawing.Size(1047, 629);
this.Controls.Add(this.norroNexBoostToolBar1);
this.Name = "Form1";
this.Text = "Form1";
this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
((System.ComponentModel.ISupportInitialize)(this.NorroNexDockingTab)).EndInit();
this.NorroNexDockingTab.ResumeLayout(false);
this.norroNexBoostToolBar1.ResumeLayout(false);
this.norroNexBoostToolBar1.PerformLayout();
this.ResumeLayout(false);

        }
    }
}
