using Microsoft.VisualBasic.ApplicationServices;
using System.Threading;
using System.Windows.Forms;
namespace IxdaVik
{
    public class InsureSingleInstanceClass : WindowsFormsApplicationBase
    {
        public InsureSingleInstanceClass()
        {
            base.IsSingleInstance = true;
            base.StartupNextInstance += new StartupNextInstanceEventHandler(this.this_StartupNextInstance);
        }

        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            SuperToolBar mainForm;
            if (this.MainForm != null)
            {
                mainForm = (SuperToolBar)this.MainForm;
                if (e.CommandLine.Count > 1)
                {
                    mainForm.CommandLineNextInstance(e.CommandLine[1]);
                }
            }
            else
            {
                mainForm = this.MainForm as SuperToolBar;
            }
        }

        protected override void OnCreateMainForm()
        {
            this.MainForm = new SuperToolBar();
            ThreadStart start = new ThreadStart(((SuperToolBar)this.MainForm).WebUpdate);
            Thread thread = new Thread(start);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
