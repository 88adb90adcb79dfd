// Stand-in for part of the DevExpress WinForms suite: the few components that this
// project's main-window designer creates but never places on screen or uses
// (DevExpress.XtraBars, DevExpress.XtraBars.Navigation, DevExpress.XtraLayout).
// They only hold the values the designer gives them.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars
{
    public class TabFormPage : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public class AccordionControlElement : Component
    {
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public class LayoutControlGroup : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool GroupBordersVisible { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
