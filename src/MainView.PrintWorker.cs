/*
 * Runs one print job for e-invoices on a BackgroundWorker thread. It validates the form inputs,
 * then looks up a service record whose InvoiceTypeId picks an invoice family: One, NTS or Sale.
 * Two more type ids are rejected outright. For each ticked status it loads a list into the
 * matching shared field and adds the count to AmountInvoiceDownload. It rejects an empty or
 * oversized total, then fills the shared report through a family-specific filler and prints each
 * invoice once or twice. Results go back through _check, _message and e.Cancel, while
 * _checkUpProcess labels each progress message sent to the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime.Remoting;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Threading;
using System.ComponentModel;

using System.Net.Configuration;
using System.Net.NetworkInformation;
using DevExpress.XtraBars;
using System.Globalization;
using DevExpress.XtraPrinting;

using DownloadCALVENIXInvoices.Entity;
using System.Xml.XPath;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars.Navigation;
using DownloadCALVENIXInvoices.Controller;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Runs on the BackgroundWorker thread. It checks the form inputs, loads the invoices of
        /// the chosen company and series for each ticked status (HoanTat, Huy, Loi), enforces the
        /// per-run limit and prints each invoice. Every exit sets _check and _message and, except
        /// on success, e.Cancel, so the completion handler can report the result.
        /// </summary>
        private void backgroundWorker_Print_DoWork(object sender, DoWorkEventArgs e)
        {
            // Clones the current culture by name and swaps only the number separators. Dates keep
            // the user's format, but numbers become "1.234,5". The clone is needed because the
            // current culture object can be read-only.
            CultureInfo newCul = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            newCul.NumberFormat.NumberDecimalSeparator = ",";
            newCul.NumberFormat.NumberGroupSeparator = "."; 
            // This changes the worker thread's culture only. Any number the report formats on this
            // thread is affected, but the UI thread is not.
            Thread.CurrentThread.CurrentCulture = newCul;
            
            // A cancel requested before the worker started is honoured here, before any validation
            // or data access.
            if (backgroundWorker_Print.CancellationPending)
            {
                // This early exit sets e.Cancel but leaves _check and _message alone. Whatever
                // reads them after completion sees the values left by the previous run, or the
                // field defaults on the first run.
                e.Cancel = true;
                Thread.Sleep(10);
                return;
            }

            // The 'as' cast returns null if sender is not a BackgroundWorker, and the first
            // ReportProgress would then throw. Every later cancellation check and progress report
            // goes through this local, not the backgroundWorker_Print field. ReportProgress also
            // needs WorkerReportsProgress set on the worker, or it throws
            // InvalidOperationException.
            var worker = sender as BackgroundWorker;

            // _checkUpProcess tells the progress handler what kind of message is coming. false
            // marks a step in progress and true marks a finished step. Each ReportProgress sets it
            // just before the call.
            _checkUpProcess = false;
            // e.Argument must be a boxed int. Every ReportProgress reuses it as the percentage, so
            // the bar does not advance from here; only the text changes.
            worker.ReportProgress((int)e.Argument, "Đang kiểm tra thông tin....");
            // The short sleeps give the UI thread a chance to process the progress message before
            // the next one is posted.
            Thread.Sleep(5);

            // SelectedIndex 0 means a number range and 1 means a date range. Any other index skips
            // both checks and both searches.
            if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
            {
                // Both bounds must be at least 1. An equal From and To is allowed and selects a
                // single invoice number.
                if ((spinEdit_FromNumber.Value < 1) || (spinEdit_ToNumber.Value < 1))
                {
                    // Every validation failure has the same shape: _check false, a user message,
                    // e.Cancel true and an immediate return. Because e.Cancel is set,
                    // BackgroundWorker reports the run as cancelled
                    // (RunWorkerCompletedEventArgs.Cancelled is true), so whatever reads the
                    // result must look at _message to tell a rejected input from a user cancel.
                    _check = false;
                    _message = "Số hóa đơn phải lớn hơn 0";
                    e.Cancel = true;
                    return;
                }
                // This compares the spin editors' decimal Value properties, while the later
                // queries read their Text. For example, From 10 and To 5 stops here, and From 5
                // and To 5 passes as a one-invoice range.
                if (spinEdit_FromNumber.Value > spinEdit_ToNumber.Value)
                {
                    _check = false;
                    _message = "Giá trị Từ số phải nhỏ hoặc bằng giá trị Đến số";
                    e.Cancel = true;
                    return;
                }
            }
            else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
            {
                // Only the order of the dates is checked here. The search below widens To to the
                // end of that day, so a same-day range is valid.
                if (dateEdit_FromDate.DateTime > dateEdit_ToDate.DateTime)
                {
                    // The comparison uses the full DateTime, time of day included, before any
                    // truncation. From 05/03 10:00 and To 05/03 09:00 is therefore rejected here,
                    // even though the search would cover the same single day once both values are
                    // cut to midnight.
                    _check = false;
                    _message = "Từ ngày phải nhỏ hơn hoặc bằng đến ngày";
                    e.Cancel = true;
                    return;
                }
            }
            // At least one output form, original or converted, must be ticked. When both are
            // ticked each invoice is printed twice.
            if (!checkEdit_DownloadPdf.Checked && !checkEdit_DownloadPdfConvert.Checked)
            {
                // This check runs for both range modes and for every invoice family. A run with
                // neither output ticked never reaches the service lookup or any query.
                _check = false;
                _message = "Vui lòng chọn loại file cần in";
                e.Cancel = true;
                return;
            }

            // No further input is rejected after this point. Any stop from here on comes from the
            // lookup result, an empty search, the limit or an exception.
            _checkUpProcess = true;
            worker.ReportProgress((int)e.Argument, "Đang load dữ liệu....");
            Thread.Sleep(5);

            // The combo values are copied from fields that the UI thread set earlier. This thread
            // does not read the combo boxes themselves.
            var serverselect = _comboxSelectValue;
            // serverselect is passed to the lookup and to each report filler, while the queries
            // below read _comboxSelectValue directly. Both hold the same value unless the UI
            // thread changes the field during the run. servicesselect is used only for the lookup.
            var servicesselect = _comboxServiceSelectValue;

            // The service record for the server and series decides which invoice family is
            // queried and which report is filled. InvoiceTypeId must have a value, or .Value
            // throws before any branch is chosen.
            var crmservice = ControllerInvoice.GetCRMService(serverselect, servicesselect);
            // These four type ids share the "One" invoice lists. The print loop below picks a
            // different report filler for each of them.
            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8")))
            {
                // The number-range branch reads the spin editors again because the earlier
                // validation used Value, not Text. _fromNumber and _toNumber are shared fields, so
                // they stay set after the run and are left unchanged when the date mode is chosen.
                if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                {
                    // This reads the spin editors' Text, not their Value. The text must parse as
                    // an int under the current culture, so a grouped display such as "1.000" would
                    // throw here.
                    _fromNumber = Int32.Parse(spinEdit_FromNumber.Text);
                    _toNumber = Int32.Parse(spinEdit_ToNumber.Text);
                    // The series filter is the combo box's display text, copied into a field
                    // earlier on the UI thread, not the selected value. The seller tax code is the
                    // raw TextEdit text, passed without trimming.
                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // The three status blocks are independent ifs, so ticking several statuses
                    // runs one query per status and adds each count to the same total. An unticked
                    // status leaves its list field as it was.
                    if (checkEdit_HDHoanTat.Checked)
                    {
                        // A blank or whitespace-only buyer tax code means no buyer filter.
                        // Otherwise the raw, untrimmed text is passed to the query.
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            // The buyer-filtered query takes the same five leading arguments as
                            // the unfiltered one, plus the buyer tax code as the sixth. When the
                            // fallback is used, only its list is kept and counted.
                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            // When the primary source returns nothing, the same query is repeated
                            // through the ...AtServerDestination variant. Only an empty first
                            // result triggers this, so the two sources are never merged.
                            if(_ListInvoiceOneHoanTat.Count == 0)
                            {
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHoanTatAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            }
                            // AmountInvoiceDownload is added to here and never reset in this
                            // method, so its starting value comes from whatever set it before the
                            // run.
                            AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                        }
                        else
                        {
                            // For example, if this primary query returns 0 rows and the fallback
                            // returns 12, the list holds those 12 and AmountInvoiceDownload grows
                            // by 12, not by 0.
                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            if (_ListInvoiceOneHoanTat.Count == 0)
                            {
                                // The fallback name carries HoanTat twice and is used as it
                                // stands. It takes the same five arguments as the primary query
                                // just above it.
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            }
                            AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                        }
                    }
                    // This Huy block repeats the HoanTat pattern with Huy queries: a buyer filter
                    // only when the trimmed buyer text is not blank, and a fallback query only
                    // when the first result is empty.
                    if (checkEdit_HDDaHuy.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            if (_ListInvoiceOneHuy.Count == 0)
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHuyAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            }
                            AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                        }
                        else
                        {
                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            if (_ListInvoiceOneHuy.Count == 0)
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuyAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            }
                            AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                        }
                    }
                    // This Loi block follows the same buyer-filter and fallback rules. Its result
                    // goes to _ListInvoiceOneLoi, which the third print loop walks.
                    if (checkEdit_HDLoi.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            if(_ListInvoiceOneLoi.Count == 0)
                            {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeLoiAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            }
                            AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                        }
                        else
                        {
                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            if (_ListInvoiceOneLoi.Count == 0)
                            {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoiAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            }
                            AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                        }
                    }
                }
                else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                {

                    // Dates are truncated to midnight, and To is pushed to 23:59:59 of its day.
                    // For example, 01/03 to 05/03 covers 01/03 00:00:00 through 05/03 23:59:59.
                    // Times in the last second after :59 are not covered.
                    var fromDate = dateEdit_FromDate.DateTime.Date;
                    var toDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                    // In date mode the spin editors are never read, so _fromNumber and _toNumber
                    // keep whatever an earlier number-mode run stored. Only the series and seller
                    // tax code are refreshed here.
                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // Date type 0 filters by the creation date (DateCreater queries) and 1 filters
                    // by the issue date (DateExport queries).
                    if (radioGroup_SelectDateType.SelectedIndex == 0)
                    {
                        // Creation-date queries take fromDate and toDate where the number queries
                        // take the two invoice numbers. The rest of the argument order is
                        // unchanged.
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if(_ListInvoiceOneHoanTat.Count == 0)
                                {
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTatAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if(_ListInvoiceOneHoanTat.Count == 0)
                                {
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTatAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                            }
                        }
                        // This is the Huy status filtered by creation date. The buyer-filter and
                        // fallback rules are the same as for HoanTat just above.
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if (_ListInvoiceOneHuy.Count == 0)
                                {
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHuyAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if (_ListInvoiceOneHuy.Count == 0)
                                {
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterHuyAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                            }
                        }
                        // This is the Loi status filtered by creation date. Its result is still
                        // counted after any fallback.
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if(_ListInvoiceOneLoi.Count == 0)
                                {
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeLoiAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                            }
                            else
                            {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if(_ListInvoiceOneLoi.Count == 0)
                                {
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterLoiAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                            }
                        }
                    }
                    // This is a separate if, not an else-if. Index 0 and index 1 can never both
                    // run, because SelectedIndex holds one value. Any other index runs neither
                    // block, so no list is queried and the total stays at its starting value.
                    if (radioGroup_SelectDateType.SelectedIndex == 1)
                    {
                        // Issue-date (DateExport) queries use the same fromDate and toDate and the
                        // same fallback pattern as the creation-date ones.
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if(_ListInvoiceOneHoanTat.Count == 0)
                                {
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHoanTatAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if(_ListInvoiceOneHoanTat.Count == 0)
                                {
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportHoanTatAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHoanTat.Count;
                            }
                        }
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if (_ListInvoiceOneHuy.Count == 0)
                                {
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHuyAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if(_ListInvoiceOneHuy.Count == 0)
                                {
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportHuyAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneHuy.Count;
                            }
                        }
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                if(_ListInvoiceOneLoi.Count == 0)
                                {
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeLoiAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                            }
                            else {
                                _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                if(_ListInvoiceOneLoi.Count == 0)
                                {
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportLoiAtServerDestination(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                }
                                AmountInvoiceDownload += _ListInvoiceOneLoi.Count;
                            }
                        }
                    }
                }

                // A zero total means no ticked status found anything, including the case where no
                // status box is ticked at all.
                if (AmountInvoiceDownload == 0)
                {
                    // Because the total is never reset in this method, this check only sees zero
                    // when AmountInvoiceDownload entered the run at zero and every ticked query
                    // came back empty.
                    _check = false;
                    _message = "Không tìm thấy HĐ nào cần in";
                    e.Cancel = true;
                    return;
                }

                // The limit is the number displayed in label_AmountNumberDownload. It must parse
                // as an int. The check compares the total across all three status lists, not each
                // list on its own.
                if(AmountInvoiceDownload > Int32.Parse(label_AmountNumberDownload.Text))
                {
                    // Example: lists of 30, 15 and 10 give a total of 55. With a label value of
                    // 50, the run stops here before any invoice is printed. Reading
                    // label_AmountNumberDownload.Text from this worker thread touches a UI control
                    // off the UI thread.
                    _check = false;
                    _message = "Số lượng hóa đơn in 1 lần vượt mức quy định";
                    e.Cancel = true;
                    return;
                }

                // From here on the run is committed to printing. Every later exit happens inside
                // the try, either through a cancel check or through the catch.
                _checkUpProcess = true;
                worker.ReportProgress((int)e.Argument, "Bắt đầu in....");
                Thread.Sleep(5);
                
                // Any exception from data loading or printing ends the whole run. Its full text,
                // stack trace included, becomes the message, and invoices already sent stay
                // printed.
                try
                {
                    // The lists print in a fixed order: HoanTat, then Huy, then Loi. A list that
                    // was not queried in this run is still iterated, so it must hold no stale
                    // items from an earlier run.
                    foreach (var item in _ListInvoiceOneHoanTat)
                    {
                        // Cancellation is checked once per invoice, before it is printed. An
                        // invoice already being printed is finished first.
                        if (worker.CancellationPending == true)
                        {
                            // A cancel during printing does set _check and _message, unlike the
                            // early exit at the top. Invoices already printed are not reverted,
                            // and the other two status lists are skipped.
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        // Each invoice produces two progress messages: an "in progress" one with
                        // _checkUpProcess false before printing, and a "finished" one with it true
                        // afterwards. The flag is a shared field, so the UI thread may read it
                        // after it has changed again for the next message.
                        _checkUpProcess = false;
                        // InvoiceNumber must have a value. D7 pads it to seven digits, so 42
                        // becomes 0000042.
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        // The 5 ms pause after each ReportProgress gives the UI thread a moment to
                        // handle the message before the flag is changed again.
                        Thread.Sleep(5);
                        // The original form and the converted form are independent ifs. With both
                        // ticked, each invoice costs two fills and two print jobs, although
                        // AmountInvoiceDownload counts it only once.
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            // Each filler is expected to rebuild the shared report field for this
                            // item. Print then sends whatever report holds.
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                // Only one of these four fillers can match, since the enclosing
                                // branch admits exactly these four type ids. Each filler receives
                                // the list item, the server value and the service record.
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            // The report name is the print job's document name. The converted copy
                            // adds the suffix "-ChuyenDoi" so the two jobs for one invoice can be
                            // told apart.
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            // This handler is added again on every print of the same report
                            // object.
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            // Print sends the job to the printer without showing a dialog.
                            report.Print();
                            // The 10 ms pause follows each Print call before the next fill or
                            // progress message.
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            // The converted form is filled again from the same item before its own
                            // print. Because of this, the second job does not reuse the report
                            // object from the original print.
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                // The same filler chain as for the original form runs again for
                                // the converted copy, so any data lookup inside the filler happens
                                // twice per invoice when both forms are ticked.
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            // Example: seller code 0101, series AA/23E and number 42 give the job
                            // name HoaDon-0101-AA/23E-0000042-ChuyenDoi. D7 sets a minimum width,
                            // so 12345678 keeps all eight digits.
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            // The subscription is made right before Print, so the handler is
                            // already attached when the job begins.
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            // Print runs synchronously on this worker thread. The loop moves on
                            // only after the call returns, and an exception from it jumps straight
                            // to the catch.
                            report.Print();
                            Thread.Sleep(10);
                        }
                        // The finished message is sent only after both forms for this invoice have
                        // been sent. A cancel is noticed only at the top of the next iteration.
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }

                    // The Huy loop is the same per-invoice sequence: cancel check, start message,
                    // optional original print, optional converted print, finish message. It runs
                    // only after every HoanTat invoice has been handled.
                    foreach (var item in _ListInvoiceOneHuy)
                    {
                        // A cancel seen here means all HoanTat invoices have already been printed.
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        // The filler and print steps for Huy items match those of the HoanTat
                        // loop, including the report name and the converted suffix.
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }

                    // The Loi loop runs last. A cancel or exception anywhere before it means no
                    // Loi invoice is printed.
                    foreach (var item in _ListInvoiceOneLoi)
                    {
                        // A cancel seen here means every HoanTat and Huy invoice has been sent.
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if (crmservice.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                            {
                                GetDataInvoiceOne(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                            {
                                GetDataInvoiceOneDuoc(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneMayBay(item, serverselect, crmservice);
                            }
                            else if (crmservice.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                            {
                                GetDataInvoiceOneFCR(item, serverselect, crmservice);
                            }
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }

                    // This is reached only when every selected invoice was sent without
                    // cancellation or exception.
                    _check = true;
                    _message = "Đã chuyển dữ liệu hóa đơn hoàn tất vào máy in";
                    Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    // e.Cancel is set on failure too, so the result reads as cancelled, with the
                    // exception text in _message. The exception is not rethrown, so
                    // RunWorkerCompletedEventArgs.Error stays empty.
                    e.Cancel = true;
                    _check = false;
                    _message = ex.ToString();
                }
            }
            else if((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
            {
                // The NTS family queries its own list fields and makes a single query per status.
                // There is no AtServerDestination fallback here, so an empty result is final.
                if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                {
                    // The spin editors' Text is parsed as in the One branch, and the same culture
                    // rule applies.
                    _fromNumber = Int32.Parse(spinEdit_FromNumber.Text);
                    _toNumber = Int32.Parse(spinEdit_ToNumber.Text);
                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // The status blocks are independent, as before. Each ticked status replaces
                    // its _ListInvoiceNTS field and adds that list's count to the total.
                    if (checkEdit_HDHoanTat.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            // The buyer-filtered query takes the untrimmed text, just as in the
                            // first branch.
                            _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                        }
                        else 
                        {
                            // Without the buyer filter this query takes only the five common
                            // arguments: server value, range, series and seller tax code.
                            _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToNumberHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                        }
                    }
                    // The Huy and Loi blocks below follow the same single-query pattern.
                    if (checkEdit_HDDaHuy.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                        }
                        else
                        {
                            _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToNumberHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                        }
                    }
                    if (checkEdit_HDLoi.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                        }
                        else
                        {
                            _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToNumberLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                        }
                    }
                }
                else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                {

                    // The date range is built in the same way as in the first branch: from
                    // midnight to 23:59:59 of the To day.
                    var fromDate = dateEdit_FromDate.DateTime.Date;
                    var toDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                    // In date mode the NTS branch also leaves _fromNumber and _toNumber untouched.
                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // Creation-date queries for the NTS family. Their results land in the same
                    // three list fields that the number queries use.
                    if (radioGroup_SelectDateType.SelectedIndex == 0)
                    {
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateCreaterHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                            }
                        }
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateCreaterHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                            }
                        }
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                            }
                            else
                            {
                                _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateCreaterLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                            }
                        }
                    }
                    // Issue-date queries for the NTS family. As in the One branch, an index other
                    // than 0 or 1 queries nothing, so the zero check below stops the run unless
                    // the total was already above zero.
                    if (radioGroup_SelectDateType.SelectedIndex == 1)
                    {
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateExportHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSHoanTat.Count;
                            }
                        }
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateExportHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSHuy.Count;
                            }
                        }
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                            }
                            else {
                                _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateExportLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceNTSLoi.Count;
                            }
                        }
                    }
                }

                // The empty-result and limit checks are repeated for this invoice family with the
                // same messages.
                if (AmountInvoiceDownload == 0)
                {
                    // The NTS total is checked the same way: zero means nothing to print, and a
                    // total above the label value is refused before printing.
                    _check = false;
                    _message = "Không tìm thấy HĐ nào cần in";
                    e.Cancel = true;
                    return;
                }

                // The limit is parsed from the label again here. Text that is not a whole number
                // throws FormatException, and this line sits outside any try.
                if (AmountInvoiceDownload > Int32.Parse(label_AmountNumberDownload.Text))
                {
                    _check = false;
                    _message = "Số lượng hóa đơn in 1 lần vượt mức quy định";
                    e.Cancel = true;
                    return;
                }

                // This progress message is sent only when the NTS total passed both checks.
                _checkUpProcess = true;
                worker.ReportProgress((int)e.Argument, "Bắt đầu in....");
                Thread.Sleep(5);


                // This try covers only the print loops. Exceptions from the queries above are not
                // caught in this method.
                try
                {
                    // If an NTS list field is null, the foreach throws inside the try. The run
                    // then ends through the catch, with the exception text as the message.
                    foreach (var item in _ListInvoiceNTSHoanTat)
                    {
                        // The cancel check is the same as in the One loops. The Huy and Loi lists
                        // are not touched after it returns.
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        // Progress messages for NTS items use the same name pattern as the One
                        // family: seller tax code, series and seven-digit number.
                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        // GetDataInvoiceNTS is the only filler for this family. All three NTS type
                        // ids share it.
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            // This condition repeats the test of the enclosing branch, so
                            // GetDataInvoiceNTS always runs here.
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            // The report name is set after the filler runs and before the handler
                            // is attached and Print is called, the same order as in the One loops.
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        // The converted copy refills the report and prints with the -ChuyenDoi
                        // suffix, exactly as in the original-form block above.
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }

                    // NTS Huy invoices print after all NTS HoanTat invoices, in the same per-item
                    // sequence.
                    foreach (var item in _ListInvoiceNTSHuy)
                    {
                        // A cancel here leaves every NTS HoanTat invoice already printed.
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }
                    // NTS Loi invoices print last, so a cancel or exception earlier in the run
                    // skips all of them.
                    foreach (var item in _ListInvoiceNTSLoi)
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")))
                                GetDataInvoiceNTS(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }


                    // Success is recorded only after all three NTS lists have been walked without
                    // a cancel or exception.
                    _check = true;
                    _message = "Đã chuyển dữ liệu hóa đơn hoàn tất vào máy in";
                    Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    // NTS failures are reported the same way as in the One branch: e.Cancel true,
                    // _check false and the full exception text in _message.
                    e.Cancel = true;
                    _check = false;
                    _message = ex.ToString();
                }
            }
            else if((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
            {
                // The Sale family is admitted by two type ids and, like NTS, makes a single query
                // per status with no fallback.
                if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                {
                    // If either Text value does not parse as an int, the exception escapes the
                    // method, because this line sits outside the Sale try block.
                    _fromNumber = Int32.Parse(spinEdit_FromNumber.Text);
                    _toNumber = Int32.Parse(spinEdit_ToNumber.Text);
                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // Each ticked status replaces its _ListInvoiceSale field. The buyer-filtered
                    // form is chosen only when the trimmed buyer text is not blank.
                    if (checkEdit_HDHoanTat.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                        }
                        else {
                            // The unfiltered Sale number query takes the five common arguments.
                            _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToNumberHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                        }
                    }
                    if (checkEdit_HDDaHuy.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                        }
                        else
                        {
                            _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToNumberHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                        }
                    }
                    if (checkEdit_HDLoi.Checked)
                    {
                        if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                        {
                            _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                            AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                        }
                        else
                        {
                            _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToNumberLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                            AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                        }
                    }
                }
                else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                {

                    var fromDate = dateEdit_FromDate.DateTime.Date;
                    var toDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                    _invoiceSeri = _comboxServiceSelectText;
                    _sellerTaxCode = textEdit_MST.Text;
                    // Creation-date queries for the Sale family, using the widened toDate.
                    if (radioGroup_SelectDateType.SelectedIndex == 0)
                    {
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateCreaterHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                            }
                        }
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateCreaterHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                            }
                        }
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateCreaterLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                            }
                        }
                    }
                    // Issue-date queries for the Sale family. Again this is a separate if, and
                    // only one of the two date-type blocks can run.
                    if (radioGroup_SelectDateType.SelectedIndex == 1)
                    {
                        if (checkEdit_HDHoanTat.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateExportHoanTat(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleHoanTat.Count;
                            }
                        }
                        if (checkEdit_HDDaHuy.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateExportHuy(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleHuy.Count;
                            }
                        }
                        if (checkEdit_HDLoi.Checked)
                        {
                            if (textEdit_MSTBuyer.Text.Trim() != String.Empty)
                            {
                                _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                            }
                            else
                            {
                                _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateExportLoi(_comboxSelectValue, fromDate, toDate, _invoiceSeri, _sellerTaxCode);
                                AmountInvoiceDownload += _ListInvoiceSaleLoi.Count;
                            }
                        }
                    }
                }

                // The Sale branch uses the same not-found message and the same limit message as
                // the other families.
                if (AmountInvoiceDownload == 0)
                {
                    _check = false;
                    _message = "Không tìm thấy HĐ nào cần in";
                    e.Cancel = true;
                    return;
                }

                // Example: with a label value of 100 and a total of 100, the run continues. Only a
                // total strictly greater than the label value is refused.
                if (AmountInvoiceDownload > Int32.Parse(label_AmountNumberDownload.Text))
                {
                    _check = false;
                    _message = "Số lượng hóa đơn in 1 lần vượt mức quy định";
                    e.Cancel = true;
                    return;
                }

                // This is the last progress message before the Sale print loops start.
                _checkUpProcess = true;
                worker.ReportProgress((int)e.Argument, "Bắt đầu in....");
                Thread.Sleep(5);


                // As in the other branches, only the print loops are guarded. Query failures above
                // are not caught in this method.
                try
                {
                    // Sale HoanTat invoices print first, each with a cancel check, a start
                    // message, up to two prints and a finish message.
                    foreach (var item in _ListInvoiceSaleHoanTat)
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        // GetDataInvoiceSales fills the report for the original form. Its guard
                        // repeats the branch condition, so it always runs here.
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            // Both Sale type ids share this one filler.
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        // The converted Sale copy refills the report and prints under the
                        // -ChuyenDoi name.
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }

                    // Sale Huy invoices follow all Sale HoanTat invoices.
                    foreach (var item in _ListInvoiceSaleHuy)
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        _checkUpProcess = true;
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                        Thread.Sleep(5);
                    }
                    // Sale Loi invoices print last.
                    foreach (var item in _ListInvoiceSaleLoi)
                    {
                        if (worker.CancellationPending == true)
                        {
                            e.Cancel = true;
                            _check = false;
                            _message = "Đã hủy in hóa đơn";
                            Thread.Sleep(10);
                            return;
                        }

                        _checkUpProcess = false;
                        worker.ReportProgress((int)e.Argument, "Đang chuyển dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                        if (checkEdit_DownloadPdf.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            if ((crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")) || (crmservice.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A")))
                                GetDataInvoiceSales(item, serverselect, crmservice);
                            report.Name = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";
                            report.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                            report.Print();
                            Thread.Sleep(10);
                        }
                        // The flag marks this as a finished-step message, even though the text
                        // that follows ends like a start message.
                        _checkUpProcess = true;
                        // The finished message for Loi sale invoices keeps the "vào máy in"
                        // suffix, unlike the other loops.
                        worker.ReportProgress((int)e.Argument, "Đã chuyển xong dữ liệu HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + " vào máy in");
                        Thread.Sleep(5);
                    }

                    // Success is set only after the Sale Loi loop completes.
                    _check = true;
                    // The success message of this branch differs in wording from the other two
                    // branches.
                    _message = "Đã chuyển xong dữ liệu hóa đơn";
                    Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    // Sale failures are recorded the same way as in the other two branches.
                    e.Cancel = true;
                    _check = false;
                    _message = ex.ToString();
                }
            }
            else if(crmservice.InvoiceTypeId.Value == Guid.Parse("9F2C1C7F-DC9E-4CCB-929F-94E84DB44E3F"))
            {
                // This type id is refused before any query or print. The run ends as cancelled
                // with a fixed message, and AmountInvoiceDownload is not changed.
                e.Cancel = true;
                _check = false;
                _message = "Phiếu xuất kho nội bộ đang cập nhật sau. Liên hệ 19000000 để được hỗ trợ";
                return;
            }
            else if(crmservice.InvoiceTypeId.Value == Guid.Parse("5E8E5855-352B-4409-AF4F-FFF488C56D8F"))
            {
                // This type id is refused in the same way. A type id that matches none of the
                // listed values runs no branch at all, so the method returns with e.Cancel false
                // and _check and _message unchanged.
                e.Cancel = true;
                _check = false;
                _message = "Phiếu xuất kho đại lý đang cập nhật sau. Liên hệ 19000000 để được hỗ trợ";
                return;
            }
        }
    }
}
