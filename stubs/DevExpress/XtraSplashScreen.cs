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
    /// Takes the window and the splash form type it is made for, and keeps neither. Nothing is
    /// shown: the project never asks it to show or close a form.
    /// </summary>
    public class SplashScreenManager
    {
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
        }

        /// <summary>Milliseconds to wait before closing a splash form (kept, unused).</summary>
        public int ClosingDelay { get; set; }
    }
}
