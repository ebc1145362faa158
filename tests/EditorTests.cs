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
        private readonly SuperToolBar form = new SuperToolBar();
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private NorroNexSuperToolBar ToolBar
        {
            get
            {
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
            return this.Tab.TabPages[page].Controls.OfType<EditXml>().Single();
        }

        // Runs the action while closing each modal window it opens; returns their titles.
        private static List<string> CloseDialogs(Action action)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    seen.Add(dialog.Text);
                    dialog.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return seen;
        }

        [Fact]
        public void StartShowsToolBarWithDockingTab()
        {
            Assert.True(this.ToolBar.AllowDrop);
            Assert.Equal("Page1", this.Tab.TabPages.Cast<TabPage>().Single().Text);
        }

        [Fact]
        public void NextInstanceOpensFileInNewSelectedTab()
        {
            this.form.CommandLineNextInstance(this.WriteFile("a.xml", "<a>1</a>"));
            Assert.Equal("a.xml", this.Tab.SelectedTab.Text);
            Assert.Equal("<a>1</a>", this.Editor(1).Text);
            Assert.False(this.ToolBar.CheckFilesForSaving(null));
        }

        [Fact]
        public void ChangedFilesAreFoundAndSavedBeforeClosing()
        {
            string a = this.WriteFile("a.xml", "<a/>");
            string b = this.WriteFile("b.xml", "<b/>");
            this.ToolBar.LoadFile(a);
            this.ToolBar.LoadFile(b);
            this.Editor(2).SelectedText = "<!--typed-->";
            this.Editor(2).Modified = true;
            Assert.True(this.ToolBar.CheckFilesForSaving(null));
            this.ToolBar.SaveBeforeClosing();
            Assert.Equal("<!--typed--><b/>", File.ReadAllText(b));
            Assert.Equal("<a/>", File.ReadAllText(a));
            Assert.False(this.ToolBar.CheckFilesForSaving(null));
        }

        [Fact]
        public void DroppedFilesOpen()
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new string[] { this.WriteFile("d.xml", "<d/>") });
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
            Assert.Equal(2, dialogs.Count);
            Assert.Single(this.Tab.TabPages);
        }

        [Fact]
        public void UpdateCheckKeepsNewNewsDateAndOffersNoOlderVersion()
        {
            string date = DateTime.Now.Ticks.ToString();
            TcpListener site = new TcpListener(IPAddress.Loopback, 0);
            site.Start();
            site.BeginAcceptTcpClient(delegate(IAsyncResult result)
            {
                using (TcpClient client = site.EndAcceptTcpClient(result))
                {
                    NetworkStream stream = client.GetStream();
                    stream.Read(new byte[4096], 0, 4096);
                    byte[] page = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n<title>0.9.9.9</title><news>date=" + date + ":link=news.example/</news>");
                    stream.Write(page, 0, page.Length);
                }
            }, null);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)site.LocalEndpoint).Port);
            List<string> dialogs = CloseDialogs(this.form.WebUpdate);
            site.Stop();
            Assert.Equal(new string[] { "NorroNex News" }, dialogs);
            Assert.Equal(date, IxdaVik.Properties.Settings.Default.NewsUpdate);
        }
    }
}
