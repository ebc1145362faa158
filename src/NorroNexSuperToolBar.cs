/*
 * Hosts a toolbar with Open and Save buttons above a content panel that must already hold a
 * C1DockingTab. Each loaded XML file becomes a new, selected tab page holding an EditXml. Files
 * arrive from the Open dialog, from drops onto any control added beneath the content panel, or
 * from direct LoadFile calls. The editors across all pages let callers ask whether anything is
 * unsaved and save those editors before closing.
 */
namespace IxdaVik
{
    using C1.Win.C1Command;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    public class NorroNexSuperToolBar : ToolStripContainer
    {
        public object _3821 = null;
        private ToolStrip toolStrip = new ToolStrip();

        public NorroNexSuperToolBar()
        {
            this.toolStrip.Items.Add("Open", null, new EventHandler(this.Open_Click));
            this.toolStrip.Items.Add("Save", null, new EventHandler(this.Save_Click));
            this.TopToolStripPanel.Controls.Add(this.toolStrip);
            this.ContentPanel.ControlAdded += new ControlEventHandler(this.AcceptDrops);
        }

        private C1DockingTab DockingTab
        {
            get
            {
                // First throws InvalidOperationException when no C1DockingTab has been added yet,
                // so every member using this needs the tab in place first.
                return this.ContentPanel.Controls.OfType<C1DockingTab>().First();
            }
        }

        private IEnumerable<EditXml> Editors
        {
            get
            {
                // Flattens each page's EditXml children; a page without an editor, such as the
                // initial designer page, contributes nothing.
                return this.DockingTab.TabPages.Cast<TabPage>().SelectMany(page => page.Controls.OfType<EditXml>());
            }
        }

        public void LoadFile(string fileName)
        {
            string text;
            try
            {
                text = File.ReadAllText(fileName);
                // The parsed document is discarded; parsing only makes malformed text such as
                // "<a>" throw, so it is reported like a missing file and no page is created.
                new XmlDocument().LoadXml(text);
            }
            catch (Exception exception)
            {
                MessageBox.Show("Unable to open " + fileName + ": " + exception.Message);
                return;
            }
            C1DockingTabPage page = new C1DockingTabPage();
            // The tab shows only the file name, while the editor keeps the full path for saving.
            page.Text = Path.GetFileName(fileName);
            this.DockingTab.TabPages.Add(page);
            page.Controls.Add(new EditXml(fileName, text));
            this.DockingTab.SelectedTab = page;
        }

        public bool CheckFilesForSaving(FormClosingEventArgs e)
        {
            // True when at least one open editor has unsaved changes.
            return this.Editors.Any(editor => editor.Modified);
        }

        public void SaveBeforeClosing()
        {
            // Only modified editors are written, so untouched files on disk are not rewritten.
            foreach (EditXml editor in this.Editors.Where(editor => editor.Modified))
            {
                editor.Save();
            }
        }

        private void Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.LoadFile(dialog.FileName);
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            // Writes the selected page's editor even when it has no changes.
            foreach (EditXml editor in this.DockingTab.SelectedTab.Controls.OfType<EditXml>())
            {
                editor.Save();
            }
        }

        private void AcceptDrops(object sender, ControlEventArgs e)
        {
            // Copies the container's AllowDrop at the moment the child is added; later changes
            // don't reach children already present.
            e.Control.AllowDrop = this.AllowDrop;
            e.Control.DragEnter += new DragEventHandler(this.Files_DragEnter);
            e.Control.DragDrop += new DragEventHandler(this.Files_DragDrop);
            // Subscribing to the child's own ControlAdded makes this recursive, so controls nested
            // at any depth, like editors inside tab pages, accept drops too.
            e.Control.ControlAdded += new ControlEventHandler(this.AcceptDrops);
        }

        private void Files_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Only file lists get Copy; other data leaves the effect as it was, so the drop is
                // refused.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void Files_DragDrop(object sender, DragEventArgs e)
        {
            // Each path loads on its own, so a bad file shows its message while the others still
            // open.
            foreach (string fileName in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                this.LoadFile(fileName);
            }
        }
    }
}
