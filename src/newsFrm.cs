/*
 * Shows a web page in a modal, top-most tool window; _Show keeps one shared instance in me, points
 * it at the given address and blocks until the window is closed.
 */
namespace IxdaVik
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class newsFrm : Form
    {
        private IContainer components = null;
        public static newsFrm me = null;
        private WebBrowser radBrowser;

        public newsFrm()
        {
            this.InitializeComponent();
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
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(newsFrm));
this.radBrowser = new System.Windows.Forms.WebBrowser();
this.SuspendLayout();
this.radBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
this.radBrowser.Location = new System.Drawing.Point(0, 0);
this.radBrowser.MinimumSize = new System.Drawing.Size(20, 20);
this.radBrowser.Name = "radBrowser";
this.radBrowser.Size = new System.Drawing.Size(654, 393);
this.radBrowser.TabIndex = 0;
//
//newsFrm
//
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize = new System.Drawing.Size(654, 393);
this.Controls.Add(this.radBrowser);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.Name = "newsFrm";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "NorroNex News";
this.TopMost = true;
this.ResumeLayout(false);

        }

        /// <summary>
        /// After the first call the form held in me is reused; a form closed after ShowDialog is
        /// hidden rather than disposed, so it can be shown again.
        /// </summary>
        public static void _Show(string navigate)
        {
            if (me == null)
            {
                me = new newsFrm();
            }
            me.radBrowser.Navigate(navigate);
            me.ShowDialog();
        }
    }
}
