/*
 * Handles the download worker's progress reports and completion on the form, plus the cancel/exit
 * button. Each progress report shows the worker's status text and, while _checkUpProcess is set,
 * advances the bar one step toward AmountInvoiceDownload. Completion chooses a message from the
 * cancellation flag, any error and _check. It then hides the progress controls, resets the
 * counters and flags, clears the nine invoice lists and restores _message. Two check boxes are
 * kept mutually exclusive.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region [ Backgroundkworkder_ProgressChanged ]

        //Event backgroundkworkder_ProgressChanged.
        private void backgroundWorker_Download_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            labelControl_Handeling.Visible = true; //set status of label
            // UserState must be non-null here because ToString is called on it; the worker passes
            // its status text through it.
            labelControl_Handeling.Text = e.UserState.ToString();

            progressBarControl_Handeling.Visible = true; //set status of progress
            // Maximum is reassigned on every report so the range follows AmountInvoiceDownload;
            // with 20 invoices, 20 steps of 1 fill the bar to 100%.
            progressBarControl_Handeling.Properties.Maximum = AmountInvoiceDownload; //Set maximum
            progressBarControl_Handeling.Properties.Step = 1; //One step of progress 
            progressBarControl_Handeling.Properties.PercentView = true; //Show percent view of progress
            progressBarControl_Handeling.Properties.ShowTitle = true; //set of status name

            //Analyzing data if they are running then view progress
            if (_checkUpProcess)
            {
                // The label text updates on every report, but the bar only moves when
                // _checkUpProcess is set.
                progressBarControl_Handeling.PerformStep(); //Update.

                progressBarControl_Handeling.Update();

            }
            // Pauses 10 ms on each report, on the thread running this handler.
            System.Threading.Thread.Sleep(10);
        }

        #endregion

        #region [ backgroundWorker_RunWorkerCompleted ]
        private void backgroundWorker_Download_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The message shows on cancel only when _check is false, and on normal completion the
            // worker's error if it threw, else the message only when _check is true.
            if (e.Cancelled)
            {
                if (!_check)                      
                    MessageBox.Show(_message);
            }
            else
            {
                if (e.Error != null)
                    MessageBox.Show(e.Error.Message);
                else if (_check)
                {
                    MessageBox.Show(_message);
                }                               

            }

            labelControl_Handeling.Visible = false; //set status of label
            progressBarControl_Handeling.Visible = false; //set status of progress

            //Reset progress
            progressBarControl_Handeling.Properties.Maximum = 0;
            // Zeroing the count and both flags lets the next run start from a clean state.
            AmountInvoiceDownload = 0;
            _check = false;
            _checkUpProcess = false;

            // Re-enables the tabs and restores the button's exit caption, which matches the click
            // handler exiting once no worker is busy.
            xtraTabControl_Action.Enabled = true;
            simpleButton_CancelAction.Text = "Thoát"; // Đổi tên btn

            //Delete List
           
            _ListInvoiceOneHoanTat.Clear();
            _ListInvoiceOneHuy.Clear();
            _ListInvoiceOneLoi.Clear();

            _ListInvoiceNTSHoanTat.Clear();
            _ListInvoiceNTSHuy.Clear();
            _ListInvoiceNTSLoi.Clear();

            _ListInvoiceSaleHoanTat.Clear();
            _ListInvoiceSaleHuy.Clear();
            _ListInvoiceSaleLoi.Clear();

            // Restores the default text, which the next completion shows unless the worker sets
            // another message.
            _message = "Hỗ trợ: 19000000";
        }
        #endregion

        #region [ simpleButton_CancelDownloading_Click ]
        private void simpleButton_CancelDownloading_Click(object sender, EventArgs e)
        {
            // CancelAsync only records a request; the worker must poll for it, and completion then
            // reports e.Cancelled.
            if (backgroundWorker_Download.IsBusy && backgroundWorker_Download.WorkerSupportsCancellation)
            {
                backgroundWorker_Download.CancelAsync();     
            }

            if(backgroundWorker_Print.IsBusy && backgroundWorker_Print.WorkerSupportsCancellation)
            {
                backgroundWorker_Print.CancelAsync();
            }

            // A worker asked to cancel is still busy at this point, so the first click requests
            // cancellation and a later click exits.
            if(!backgroundWorker_Print.IsBusy && !backgroundWorker_Download.IsBusy && !backgroundWorker_Check.IsBusy)
            {
                Application.Exit();
            }

        }
        #endregion

        #region [ Check Radio button_DownloadPdf/_DownloadPdfConvert ]
        private void checkEdit_DownloadPdf_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the other box raises its handler, which does nothing because that box is
            // now unchecked, so there is no loop.
            if(checkEdit_DownloadPdf.Checked)
                checkEdit_DownloadPdfConvert.Checked = false;
        }

        private void checkEdit_DownloadPdfConvert_CheckedChanged(object sender, EventArgs e)
        {
            if(checkEdit_DownloadPdfConvert.Checked)
                checkEdit_DownloadPdf.Checked=false;
        }
        #endregion

       
    }
}
