/*
 * A multiline, unwrapped text box filling its parent that edits one file's text and writes it back
 * to that path, clearing Modified after loading and after each save.
 */
namespace IxdaVik
{
    using System.IO;
    using System.Windows.Forms;

    public class EditXml : TextBox
    {
        public static bool debugging = false;
        public string FileName;

        public EditXml(string fileName, string text)
        {
            this.FileName = fileName;
            this.Multiline = true;
            // Lifts the default 32767 character limit so large files load whole.
            this.MaxLength = int.MaxValue;
            this.ScrollBars = ScrollBars.Both;
            this.WordWrap = false;
            this.Dock = DockStyle.Fill;
            this.Text = text;
            this.Modified = false;
        }

        public void Save()
        {
            File.WriteAllText(this.FileName, this.Text);
            this.Modified = false;
        }
    }
}
