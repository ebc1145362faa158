/*
 * Runs the application as a single instance through the Visual Basic application framework. The
 * first process creates the SuperToolBar main form and starts a background update check, and later
 * launches pass their argument to that form instead of opening another window.
 */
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

        /// <summary>
        /// Runs in the first instance whenever the program is launched again; only the command-line
        /// element at index 1 is forwarded, and only when it exists.
        /// </summary>
        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            if (this.MainForm != null)
            {
                if (e.CommandLine.Count > 1)
                {
                    ((SuperToolBar)this.MainForm).CommandLineNextInstance(e.CommandLine[1]);
                }
            }
        }

        protected override void OnCreateMainForm()
        {
            this.MainForm = new SuperToolBar();
            // The update check runs on its own STA thread so that its network call and message
            // boxes do not hold up creation of the main form.
            Thread thread = new Thread(new ThreadStart(((SuperToolBar)this.MainForm).WebUpdate));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
