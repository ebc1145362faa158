/*
 * xUnit tests that build a SuperToolBar form and a temp folder, then drive the
 * NorroNexSuperToolBar inside it through loading, edit detection, saving, drops, error reporting
 * and the update check. Blocking dialogs are answered by a UI-thread timer so calls that show them
 * can return. Update tests point the default web proxy at a local listener that serves a fixed
 * page and records request lines.
 */
namespace IxdaVik.Tests
{
    using C1.Win.C1Command;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Xunit;

    public class EditorTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own form and folder.
        /// </summary>
        private readonly SuperToolBar form = new SuperToolBar();
        /// <summary>
        /// The GUID name keeps tests that write the same file names from clashing.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private NorroNexSuperToolBar ToolBar
        {
            get
            {
                // Single throws unless the form holds exactly one toolbar, which doubles as a
                // layout check.
                return this.form.Controls.OfType<NorroNexSuperToolBar>().Single();
            }
        }

        private C1DockingTab Tab
        {
            get
            {
                return this.ToolBar.ContentPanel.Controls.OfType<C1DockingTab>().Single();
            }
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(this.folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private EditXml Editor(int page)
        {
            // Page 0 is the form's initial page, so the first loaded file sits on page 1.
            return this.Tab.TabPages[page].Controls.OfType<EditXml>().Single();
        }

        // Runs the action while answering each modal window it opens with its default button, or closing it; returns their titles.
        private static List<string> CloseDialogs(Action action)
        {
            List<string> seen = new List<string>();
            // A Windows Forms timer ticks through the UI message loop, which modal windows keep
            // pumping, so the handler runs while action is blocked.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // ToList takes a snapshot because closing windows changes the open-forms
                // collection during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    seen.Add(dialog.Text);
                    // Clicking the accept button lets dialogs that act on confirmation go ahead;
                    // dialogs without one are just closed.
                    if (dialog.AcceptButton != null)
                    {
                        dialog.AcceptButton.PerformClick();
                    }
                    else
                    {
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            action();
            // Stopped before returning so the timer can't fire into later tests.
            timer.Stop();
            return seen;
        }

        [Fact]
        public void StartShowsToolBarWithDockingTab()
        {
            // The toolbar must be a drop target, since AcceptDrops copies this setting to every
            // child.
            Assert.True(this.ToolBar.AllowDrop);
            Assert.Equal("Page1", this.Tab.TabPages.Cast<TabPage>().Single().Text);
        }

        [Fact]
        public void NextInstanceOpensFileInNewSelectedTab()
        {
            this.form.CommandLineNextInstance(this.WriteFile("a.xml", "<a>1</a>"));
            Assert.Equal("a.xml", this.Tab.SelectedTab.Text);
            Assert.Equal("<a>1</a>", this.Editor(1).Text);
            // Freshly loaded text counts as unmodified because the editor clears Modified after
            // setting Text.
            Assert.False(this.ToolBar.CheckFilesForSaving(null));
        }

        [Fact]
        public void ChangedFilesAreFoundAndSavedBeforeClosing()
        {
            string a = this.WriteFile("a.xml", "<a/>");
            string b = this.WriteFile("b.xml", "<b/>");
            this.ToolBar.LoadFile(a);
            this.ToolBar.LoadFile(b);
            // With the caret at position 0 this inserts before the content, giving
            // "<!--typed--><b/>"; Modified is then set by hand like a user edit.
            this.Editor(2).SelectedText = "<!--typed-->";
            this.Editor(2).Modified = true;
            Assert.True(this.ToolBar.CheckFilesForSaving(null));
            this.ToolBar.SaveBeforeClosing();
            Assert.Equal("<!--typed--><b/>", File.ReadAllText(b));
            // File a is untouched because only modified editors are saved.
            Assert.Equal("<a/>", File.ReadAllText(a));
            Assert.False(this.ToolBar.CheckFilesForSaving(null));
        }

        [Fact]
        public void DroppedFilesOpen()
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new string[] { this.WriteFile("d.xml", "<d/>") });
            // OnDragDrop is protected, so reflection raises DragDrop without a real mouse drag;
            // page 0 got the handler through the recursive subscription.
            MethodInfo onDragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            onDragDrop.Invoke(this.Tab.TabPages[0], new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
            Assert.Equal("<d/>", this.Editor(1).Text);
        }

        [Fact]
        public void MissingOrMalformedFileIsReportedAndOpensNoPage()
        {
            string bad = this.WriteFile("bad.xml", "<a>");
            List<string> dialogs = CloseDialogs(delegate
            {
                this.ToolBar.LoadFile(Path.Combine(this.folder, "missing.xml"));
                this.ToolBar.LoadFile(bad);
            });
            // One message per failure: the missing file and the malformed one.
            Assert.Equal(2, dialogs.Count);
            // Only the initial page remains, so neither failure opened a page.
            Assert.Single(this.Tab.TabPages);
        }

        // The update site, reached as the proxy: answers the first connections with the page and keeps each request line.
        private static TcpListener StartSite(string page, int connections, List<string> requests)
        {
            // Port 0 lets the system choose a free port, read back below for the proxy.
            TcpListener site = new TcpListener(IPAddress.Loopback, 0);
            site.Start();
            AsyncCallback answer = null;
            answer = delegate(IAsyncResult result)
            {
                using (TcpClient client = site.EndAcceptTcpClient(result))
                {
                    // Re-arms accepting before serving until the count runs out; with 2, the first
                    // connection and one more are answered.
                    if (--connections > 0)
                    {
                        site.BeginAcceptTcpClient(answer, null);
                    }
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[4096];
                    // Keeps the text before the first carriage return, the request line, from a
                    // single Read.
                    requests.Add(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)).Split('\r')[0]);
                    // HTTP/1.0 without a length means the body ends when the using block closes
                    // the connection.
                    byte[] response = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n" + page);
                    stream.Write(response, 0, response.Length);
                }
            };
            site.BeginAcceptTcpClient(answer, null);
            // The process-wide default proxy routes the form's web requests to this listener.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)site.LocalEndpoint).Port);
            return site;
        }

        [Fact]
        public void UpdateCheckKeepsNewNewsDateAndOffersNoOlderVersion()
        {
            // Current ticks give a value no earlier run could have stored, so the final assertion
            // proves this run saved it.
            string date = DateTime.Now.Ticks.ToString();
            TcpListener site = StartSite("<title>0.9.9.9</title><news>date=" + date + ":link=news.example/</news>", 1, new List<string>());
            List<string> dialogs = CloseDialogs(this.form.WebUpdate);
            site.Stop();
            // The news window is the only one seen, so no update was offered for the served
            // version.
            Assert.Equal(new string[] { "NorroNex News" }, dialogs);
            Assert.Equal(date, IxdaVik.Properties.Settings.Default.NewsUpdate);
        }

        [Fact]
        public void AcceptedUpdateIsDownloadedOverHttps()
        {
            File.Delete(Path.Combine(Application.StartupPath, "setup.msi")); // else the save dialog asks to overwrite it
            List<string> requests = new List<string>();
            TcpListener site = StartSite("<title>9.0.0.0</title>", 2, requests);
            CloseDialogs(this.form.WebUpdate);
            site.Stop();
            // The second connection is the download; a proxied HTTPS request opens with CONNECT to
            // port 443, so this line shows the download went over HTTPS.
            Assert.Equal("CONNECT www.updates.example:443 HTTP/1.1", requests[1]);
        }
    }
}
