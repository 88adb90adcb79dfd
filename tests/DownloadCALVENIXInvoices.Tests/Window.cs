using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// MainView as the program opens it, driven through its own controls. The message boxes it
    /// shows are answered by a timer and their texts kept in Messages.
    /// </summary>
    public sealed class Window : IDisposable
    {
        public readonly MainView View;
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 20 };

        public Window()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            View = new MainView();
            View.Show();
            _timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.DialogResult = Answer;
                }
            };
            _timer.Start();
            Pump();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(MainView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(View);
        }

        /// <summary>
        /// Clicks a button of the window and waits until the job it started has ended.
        /// </summary>
        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump();
        }

        public void Pump()
        {
            var workers = typeof(MainView).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(BackgroundWorker)).Select(f => (BackgroundWorker)f.GetValue(View)).ToList();
            var end = DateTime.Now.AddMinutes(2);
            for (int idle = 0; idle < 10 && DateTime.Now < end; idle = workers.Any(w => w.IsBusy) ? 0 : idle + 1)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Signs in on the test server with a tax code and a password.
        /// </summary>
        public void SignIn(string taxCode, string password)
        {
            Get<ComboBox>("comboBox_ListCRMServer").SelectedValue = TestDatabase.ServerId;
            Get<DevExpress.XtraEditors.TextEdit>("textEdit_MST").Text = taxCode;
            Get<DevExpress.XtraEditors.TextEdit>("textEdit_Password").Text = password;
            Click("simpleButton_Check");
        }

        public void Dispose()
        {
            _timer.Dispose();
            View.Dispose();
        }
    }
}
