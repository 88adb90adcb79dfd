/*
 * Runs two background jobs, printing invoices and exporting them to an Excel file, and also
 * handles a few small input events on the form. Each start button disables the action tab, sets up
 * the cancel button, copies the combo box selection into fields and starts its BackgroundWorker.
 * While the worker runs, it sends status text to a ProgressChanged handler, which updates the
 * label and steps the progress bar only while _checkUpProcess is true. When the worker ends, its
 * RunWorkerCompleted handler uses _check and _message to decide what to show, then resets that
 * shared state and clears every invoice list for the next run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Threading;
using System.Drawing.Printing;
using DevExpress.Spreadsheet;
using DownloadCALVENIXInvoices.Controller;
using DevExpress.XtraReports.UI;
using DownloadCALVENIXInvoices.Entity;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraSplashScreen;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Globalization;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Adds an EndPrint handler to each print document that starts, then pauses the calling
        /// thread for 200 ms.
        /// </summary>
        private void PrintingSystem_StartPrint(object sender, PrintDocumentEventArgs e)
        {
            e.PrintDocument.EndPrint += new PrintEventHandler(PrintDocument_EndPrint);
            Thread.Sleep(200);
        }

        private void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
            Thread.Sleep(200);
        }

        private void backgroundWorker_Print_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            labelControl_Handeling.Visible = true;
            labelControl_Handeling.Text = e.UserState.ToString();
            progressBarControl_Handeling.Visible = true;
            progressBarControl_Handeling.Properties.Maximum = AmountInvoiceDownload;
            // Property settings.
            progressBarControl_Handeling.Properties.Step = 1;
            progressBarControl_Handeling.Properties.PercentView = true;
            progressBarControl_Handeling.Properties.ShowTitle = true;
            if (_checkUpProcess) 
            {
                progressBarControl_Handeling.PerformStep();
                progressBarControl_Handeling.Update();
            }
            Thread.Sleep(10);
        }
        private void backgroundWorker_Print_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancel reports its message only when _check is false. A normal finish reports the
            // worker's error if it threw, else the message only when _check is true.
            if (e.Cancelled)
            {
                if (!_check) MessageBox.Show(_message);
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
            // Resets every piece of shared state. Export DoWork adds to AmountInvoiceDownload with
            // +=, so without zeroing it here a second run would count on top of the first.
            labelControl_Handeling.Visible = false;

            progressBarControl_Handeling.Visible = false;
            // Thoat.
            progressBarControl_Handeling.Properties.Maximum = 0;
            AmountInvoiceDownload = 0;
            _check = false;
            _checkUpProcess = false;
            // Turns the tab control back on after the click handler turned it off.
            xtraTabControl_Action.Enabled = true;
            simpleButton_CancelAction.Text = "Thoát";
            _ListInvoiceOneHoanTat.Clear();
            _ListInvoiceOneHuy.Clear();
            _ListInvoiceOneLoi.Clear();

            _ListInvoiceNTSHoanTat.Clear();
            _ListInvoiceNTSHuy.Clear();
            _ListInvoiceNTSLoi.Clear();

            _ListInvoiceSaleHoanTat.Clear();
            _ListInvoiceSaleHuy.Clear();
            _ListInvoiceSaleLoi.Clear();
            // Puts the default text back into _message so a later run starts from it.
            _message = "Hỗ trợ: 19000000";
        }

        private void simpleButton_PrintInvoice_Click(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker, so the IsBusy
            // guard makes a second click while running do nothing.
            if (!backgroundWorker_Print.IsBusy)
            {
                this.xtraTabControl_Action.Enabled = false;
                this.simpleButton_CancelAction.Visible = true;
                this.simpleButton_CancelAction.Enabled = true;
                this.simpleButton_CancelAction.Text = "Hủy in hóa đơn";
                // The selection is copied into fields before the worker starts so the worker reads
                // stored values instead of the combo box. No selection gives the empty Guid.
                _comboxServiceSelectValue = (Guid?)comboBox_ListSeriInvoice.SelectedValue ?? Guid.Empty;
                _comboxServiceSelectText = comboBox_ListSeriInvoice.Text;
                // The argument 10 becomes e.Argument, and DoWork casts it to int and passes it as
                // the percent value on every ReportProgress call.
                backgroundWorker_Print.RunWorkerAsync(10);
            }
        }

        private void MainView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Choosing No sets e.Cancel, so the form stays open; Yes lets the close go ahead.
            if (MessageBox.Show("Bạn có chắc là muốn thoát không?", "Thông báo", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }
       
        private void textEdit_Password_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the password box runs the same check as clicking the button.
            if (e.KeyChar == (char)Keys.Enter)
            {
                this.simpleButton_Check_Click(sender, e);
            }
        }

        private void textEdit_MSTBuyer_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void textEdit_MSTBuyer_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The editor's button clears the tax code text.
            textEdit_MSTBuyer.Text = string.Empty;
        }

        private void checkEdit_MSTBuyer_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEdit_MSTBuyer.Checked)
            {
                textEdit_MSTBuyer.Enabled = true;
            }
            else
            {
                // Unchecking clears the text before disabling the box, so a hidden value isn't
                // kept.
                textEdit_MSTBuyer.Text = string.Empty;
                textEdit_MSTBuyer.Enabled = false;
            }
        }

        private void simpleButtonExportExcel_Click(object sender, EventArgs e)
        {
            // Works like the print button but starts the Excel export worker.
            if (!backgroundWorker_ExportExcel.IsBusy)
            {
                this.xtraTabControl_Action.Enabled = false;
                this.simpleButton_CancelAction.Visible = true;
                this.simpleButton_CancelAction.Enabled = true;
                this.simpleButton_CancelAction.Text = "Hủy tải hóa đơn";
                _comboxServiceSelectValue = (Guid?)comboBox_ListSeriInvoice.SelectedValue ?? Guid.Empty;
                _comboxServiceSelectText = comboBox_ListSeriInvoice.Text;
                backgroundWorker_ExportExcel.RunWorkerAsync(10);
            }
        }

        private void backgroundWorker_ExportExcel_DoWork(object sender, DoWorkEventArgs e)
        {
            // Copies the current culture and sets a comma decimal separator and a dot group
            // separator. The copy is used for this thread and later for the workbook, so with the
            // cell format below, 1234567.5 is shown as 1.234.567,5.
            CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            culture.NumberFormat.NumberDecimalSeparator = ",";
            culture.NumberFormat.NumberGroupSeparator = ".";
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            // A cancel that was requested before any work began ends the job at once, without
            // setting _check.
            if (backgroundWorker_ExportExcel.CancellationPending)
            {
                e.Cancel = true;
                Thread.Sleep(10);
                return;
            }
            var worker = (BackgroundWorker)sender;
            _checkUpProcess = false;
            worker.ReportProgress((int)e.Argument, "Đang kiểm tra thông tin....");
            Thread.Sleep(5);
            // A blank folder path cancels with _check false, so the completed handler shows the
            // message set here.
            if (buttonEdit_Path.Text == null || buttonEdit_Path.Text.Trim() == "")
            {
                _check = false;
                _message = "Vui lòng chọn nơi lưu file";
                e.Cancel = true;
                return;
            }

            _checkUpProcess = true;
            worker.ReportProgress((int)e.Argument, "Đang load dữ liệu....");
            Thread.Sleep(5);
            // The service id is the value copied when the button was clicked; _comboxSelectValue
            // is read as it stands in the field.
            Guid _cbSelectedValue = _comboxSelectValue;
            Guid _cbService = _comboxServiceSelectValue;
            CRMIService cRMIService = ControllerInvoice.GetCRMService(_cbSelectedValue, _cbService);
            _sellerTaxCode = cRMIService.sellerTaxCode;
            CRMCustomer cRMCustomer = ControllerCRM.CRMCustomer(_sellerTaxCode);
            // Only these three invoice type ids are exported. For any other type, DoWork returns
            // without setting e.Cancel or _check, so the completed handler shows no message.
            if (cRMIService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935") ||
                    cRMIService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD") ||
                    cRMIService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
            {
                // When the first lookup returns no rows, the same query is tried on the
                // destination server.
                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneBySellerTaxcode(_comboxSelectValue, _sellerTaxCode, _comboxServiceSelectText);
                if (_ListInvoiceOneHoanTat.Count == 0)
                {
                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneBySellerTaxcodeAtServerDestination(_comboxSelectValue, _sellerTaxCode, _comboxServiceSelectText);
                }
                // The count is added to the total that the completed handler zeroes, and it
                // becomes the progress bar Maximum in later reports.
                AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                // No invoices on either server cancels the job with a message, so no template is
                // opened.
                if (AmountInvoiceDownload == 0)
                {
                    _check = false;
                    _message = "Không tìm thấy hóa đơn nào xuất Excel";
                    e.Cancel = true;
                    return;
                }
                // Loads the template DanhSachHoaDon.xlsx from the File folder under the current
                // directory. The customer's details fill C2 to C5 of the header.
                string _SourceInvoice = Path.Combine(Directory.GetCurrentDirectory(), "File\\DanhSachHoaDon.xlsx");
                Workbook _workbookExport = new Workbook();
                _workbookExport.LoadDocument(_SourceInvoice);
                _workbookExport.Options.Culture = culture;
                Worksheet _worksheetExport = _workbookExport.Worksheets[0];
                _checkUpProcess = true;
                _workbookExport.Range["C2"].Value = cRMCustomer.TaxCode;
                _workbookExport.Range["C3"].Value = cRMCustomer.NameCustomer;
                _workbookExport.Range["C4"].Value = cRMCustomer.LegalRepresentative;
                _workbookExport.Range["C5"].Value = cRMCustomer.AddressTax;
                worker.ReportProgress((int)e.Argument, "Bắt đầu xuất file excel....");
                Thread.Sleep(5);
                try
                {
                    // Invoice rows start at row 7 under the template header, one row per invoice,
                    // and row is increased at the end of each pass.
                    int row = 7;
                    foreach (ListInvoiceGTGTOne objItem in _ListInvoiceOneHoanTat)
                    {
                        // Cancel is checked before each invoice and returns before the save, so a
                        // cancelled export writes no file.
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy tải hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }
                        UsersCRMOption usersCRMOption = null;
                        // Options are parsed only when present. With null options,
                        // usersCRMOption?.X gives null, and Convert.ToInt32(null) returns 0, so
                        // the three amounts below are rounded to whole numbers.
                        if (objItem.CRMOptions != null)
                            usersCRMOption = ControllerInvoice.StringtoCRMOptions(objItem.CRMOptions);
                        _checkUpProcess = false;
                        // The status text joins the seller tax code, the template code and the
                        // series with "/" turned into "-", and the invoice number padded to 7
                        // digits (42 becomes 0000042).
                        worker.ReportProgress((int)e.Argument, "Đang thêm HoaDon-" + objItem.sellerTaxCode.ToString() + "-" + objItem.TemplateCode.Replace("/", "-") + "-" + objItem.InvoiceSeries.Replace("/", "-") + "-" + objItem.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                        ListInvoiceGTGTOneXML _listInvoiceGTGT = ControllerInvoice.GetListInvoiceGTGTOneXML(_cbSelectedValue, objItem.InvoiceGTGTOneId);
                        if (_listInvoiceGTGT == null)
                        {
                            // When the XML is not found on the first server, it is fetched from
                            // the destination server instead.
                            _listInvoiceGTGT = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_cbSelectedValue, objItem.InvoiceGTGTOneId);
                        }
                        InvoiceInfo _invoiceInfo = ControllerInvoice.StringtoInvoiceInfo(_listInvoiceGTGT.InvoiceInfo);
                        List<InvoiceItemInfo> _listInvoiceItemInfos = ControllerInvoice.ListInvoiceItemInfoJsonToList(_listInvoiceGTGT.InvoiceItemInfo);
                        // The series is split: its first character goes to column A and the rest
                        // to B, so "C23TAA" gives "C" and "23TAA".
                        _workbookExport.Range["A" + row].Value = _invoiceInfo.invoiceSeries.Trim().Substring(0, 1);
                        _workbookExport.Range["B" + row].Value = _invoiceInfo.invoiceSeries.Trim().Remove(0, 1);
                        _workbookExport.Range["C" + row].Value = Convert.ToInt32(objItem.InvoiceNumber).ToString("D7");
                        _workbookExport.Range["D" + row].Value = Convert.ToDateTime(objItem.InvoiceIssuedDate).ToString("dd/MM/yyyy");
                        // Uses the buyer's legal name and falls back to the contact person from
                        // the invoice info when that name is null.
                        _workbookExport.Range["E" + row].Value = objItem.BuyerLegalName != null ? objItem.BuyerLegalName : _invoiceInfo.buyerContactPersonName;
                        _workbookExport.Range["F" + row].Value = objItem.BuyerTaxCode;
                        _workbookExport.Range["G" + row].Value = _invoiceInfo.buyerAddressLine;
                        _workbookExport.Range["H" + row].Value = _invoiceInfo.paymentMethodName;
                        _workbookExport.Range["I" + row].Value = _invoiceInfo.currencyCode;
                        _workbookExport.Range["J" + row].Value = Math.Round(Convert.ToDecimal(_invoiceInfo.totalAmountWithoutVAT), Convert.ToInt32(usersCRMOption?.DecimalTotalAmount));
                        _workbookExport.Range["J" + row].NumberFormat = "#,##0.######";
                        // Maps the VAT code: "/" gives "KCT" and "X" gives "KKKNT". Anything else
                        // gets "%" added, and a doubled "%%" is collapsed, so both "10" and "10%"
                        // become "10%".
                        _workbookExport.Range["K" + row].Value = _invoiceInfo.OneVATTaxCode == "/" ? "KCT" : _invoiceInfo.OneVATTaxCode == "X" ? "KKKNT" : (_invoiceInfo.OneVATTaxCode + "%").Replace("%%","%");
                        _workbookExport.Range["L" + row].Value = Math.Round(Convert.ToDecimal(_invoiceInfo.totalAmountVAT), Convert.ToInt32(usersCRMOption?.DecimalTaxGTGT));
                        _workbookExport.Range["L" + row].NumberFormat = "#,##0.######";
                        _workbookExport.Range["M" + row].Value = Math.Round(Convert.ToDecimal(_invoiceInfo.totalPay), Convert.ToInt32(usersCRMOption?.DecmalTotalPay));
                        _workbookExport.Range["M" + row].NumberFormat = "#,##0.######";
                        _workbookExport.Range["N" + row].Value = objItem.Status;
                        // Set to true before the "done" report so that this report advances the
                        // bar, while the "adding" report before it, sent with the flag false, only
                        // changes the label.
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Thêm xong HoaDon-" + objItem.sellerTaxCode.ToString() + "-" + objItem.TemplateCode.Replace("/", "-") + "-" + objItem.InvoiceSeries.Replace("/", "-") + "-" + objItem.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                        row += 1;
                    }
                    // Path.Combine with one argument returns it unchanged, so the path is the
                    // chosen folder plus "\Danh Sach HD-", the tax code, "-", the customer name
                    // and ".xlsx".
                    string _SourceSaveInvoice = Path.Combine(buttonEdit_Path.Text + "\\Danh Sach HD-" + cRMCustomer.TaxCode + "-" + cRMCustomer.NameCustomer + ".xlsx");
                    _workbookExport.SaveDocument(_SourceSaveInvoice, DocumentFormat.Xlsx);
                    // Not cancelled and _check true makes the completed handler show the success
                    // message.
                    _check = true;
                    _message = "Đã xuất xong file excel";
                    Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    // An error inside the loop or the save is reported as a cancel with _check
                    // false, so the full exception text is shown. Errors thrown before the try
                    // reach the completed handler through e.Error instead.
                    e.Cancel = true;
                    _check = false;
                    _message = ex.ToString();
                }
            }
        }

        private void backgroundWorker_ExportExcel_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            labelControl_Handeling.Visible = true;
            labelControl_Handeling.Text = e.UserState.ToString();
            progressBarControl_Handeling.Visible = true;
            // Same update as the print progress handler: Maximum follows AmountInvoiceDownload,
            // and the bar steps only while _checkUpProcess is true.
            progressBarControl_Handeling.Properties.Maximum = AmountInvoiceDownload;
            // Property settings.
            progressBarControl_Handeling.Properties.Step = 1;
            progressBarControl_Handeling.Properties.PercentView = true;
            progressBarControl_Handeling.Properties.ShowTitle = true;
            if (_checkUpProcess)
            {
                progressBarControl_Handeling.PerformStep();
                progressBarControl_Handeling.Update();
            }
            Thread.Sleep(10);
        }

        private void backgroundWorker_ExportExcel_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Uses the same message rules as the print completion: a cancel shows _message when
            // _check is false, and a normal finish shows the error or, when _check is true,
            // _message.
            if (e.Cancelled)
            {
                if (!_check) MessageBox.Show(_message);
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
            // The same reset as the print completion, so the export and print paths leave the
            // shared fields and lists in the same empty state.
            labelControl_Handeling.Visible = false;

            progressBarControl_Handeling.Visible = false;
            // Thoat.
            progressBarControl_Handeling.Properties.Maximum = 0;
            AmountInvoiceDownload = 0;
            _check = false;
            _checkUpProcess = false;
            xtraTabControl_Action.Enabled = true;
            simpleButton_CancelAction.Text = "Thoát";
            _ListInvoiceOneHoanTat.Clear();
            _ListInvoiceOneHuy.Clear();
            _ListInvoiceOneLoi.Clear();

            _ListInvoiceNTSHoanTat.Clear();
            _ListInvoiceNTSHuy.Clear();
            _ListInvoiceNTSLoi.Clear();

            _ListInvoiceSaleHoanTat.Clear();
            _ListInvoiceSaleHuy.Clear();
            _ListInvoiceSaleLoi.Clear();
            _message = "Hỗ trợ: 19000000";
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit Dispose call, then lets the
            // base form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
