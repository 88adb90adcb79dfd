// Stand-in for part of the DevExpress WinForms suite (DevExpress.XtraTab), written only
// from what this project's own callers use. The tab control is a plain TabControl;
// header and page images are accepted and ignored.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>Appearance of the tab headers (style only, ignored).</summary>
    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
    }

    /// <summary>A plain TabControl.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage wanted;

        public PageAppearance AppearancePage { get; } = new PageAppearance();

        /// <summary>The page shown; a page set before it is added is shown once added.</summary>
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                wanted = value;
                if (value != null && TabPages.Contains(value))
                    SelectedTab = value;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (wanted != null && e.Control == wanted)
                SelectedTab = wanted;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TabPageImageOptions
    {
        public System.Drawing.Image Image { get; set; }
    }

    /// <summary>A plain TabPage.</summary>
    public class XtraTabPage : TabPage
    {
        public TabPageImageOptions ImageOptions { get; } = new TabPageImageOptions();
    }
}
