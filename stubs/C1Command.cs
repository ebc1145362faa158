// Stand-in for the third-party docking tab library C1.Win.C1Command, which no registry here serves:
// a plain TabControl and TabPage with the members the designer code sets.
namespace C1.Win.C1Command
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public enum TabStyleEnum
    {
        UltraTab
    }

    public enum VisualStyle
    {
        VisualStudio2008
    }

    public class C1DockingTab : TabControl, ISupportInitialize
    {
        public bool SelectedTabBold { get; set; }

        public int TabsSpacing { get; set; }

        public TabStyleEnum TabStyle { get; set; }

        public VisualStyle VisualStyleBase { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class C1DockingTabPage : TabPage
    {
    }
}
