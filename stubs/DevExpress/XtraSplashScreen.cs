// Stand-in for part of the DevExpress WinForms suite (DevExpress.XtraSplashScreen),
// written only from what this project's own callers use.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Base of a splash form: a plain borderless Form.</summary>
    public class SplashScreen : Form
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }
    }

    /// <summary>
    /// Shows a new form of the given splash type while the window loads, and closes it once the
    /// window has been shown. The fades are not drawn.
    /// </summary>
    public class SplashScreenManager
    {
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            var splash = (Form)Activator.CreateInstance(splashFormType);
            splash.Show();
            Application.DoEvents();
            parentForm.Shown += (sender, e) => splash.Close();
        }

        /// <summary>Milliseconds to wait before closing a splash form (kept, unused).</summary>
        public int ClosingDelay { get; set; }
    }
}
