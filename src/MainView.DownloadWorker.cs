/*
 * Runs as a BackgroundWorker DoWork handler that checks the form's inputs, queries invoice records
 * through ControllerInvoice and writes each invoice found as PDF and/or XML files into the chosen
 * folder. Control passes through validation of the save path, the number or date range and the
 * file-type boxes, then branches on the InvoiceTypeId of the record from
 * ControllerInvoice.GetCRMService into one of three query-and-download paths or a refusal. Each
 * path fills up to three form-level lists, sums their counts into AmountInvoiceDownload, checks
 * that total against a limit and walks the lists in a fixed order. The outcome is left in e.Cancel
 * and the shared fields _check and _message.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region Action

        /// <summary>
        /// Expects e.Argument to be a boxed int, because every ReportProgress call in this method
        /// casts it with (int); any other argument type throws InvalidCastException at the first
        /// report. That same value is sent as the percentage every time, so the percentage never
        /// moves during a run and only the message text changes. All inputs are read straight from
        /// the form's controls at the moment each line runs, not captured once at the start, except
        /// the two combo selections copied into locals further down.
        /// </summary>
        private void backgroundWorker_Download_DoWork(object sender, DoWorkEventArgs e)
        {
            // A culture built from the current culture's name is a new, writable instance. The
            // object held in the thread's CurrentCulture can be read-only, and setting
            // NumberFormat properties on a read-only culture throws InvalidOperationException.
            // Copying by name keeps every other setting of the user's culture and changes only the
            // two separators below.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);

            // With these separators the value 1234.5 formats as "1.234,5" on this thread, whatever
            // culture the user runs under. Parsing that relies on the current culture expects the
            // same form.
            culture.NumberFormat.NumberDecimalSeparator = ",";
            culture.NumberFormat.NumberGroupSeparator = ".";

            // Only this worker thread's culture changes; the thread that started the worker keeps
            // its own. Formatting and parsing that run on this thread afterwards and rely on the
            // current culture, including the int.Parse calls further down, use these separators.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;


            // A cancel that was requested before the worker got this far ends the run at once.
            // Only e.Cancel is raised here, so _check and _message keep whatever values they held
            // before this call.
            if (backgroundWorker_Download.CancellationPending)
            {
                e.Cancel = true;
                // The same 10 ms pause comes before the cancel exits inside the download loops and
                // before the successful finish. The validation exits below return without any
                // pause.
                System.Threading.Thread.Sleep(10);
                return;
            }

            // sender is the worker that raised DoWork. The cast fails with InvalidCastException if
            // this handler is attached to anything other than a BackgroundWorker.
            var worker = (BackgroundWorker)sender;
            // _checkUpProcess is set just before each ReportProgress in this method: false before
            // this checking message and before each per-item in-progress message, and true before
            // the loading message, the start message and each per-item finished message.
            _checkUpProcess = false;

            // ReportProgress throws InvalidOperationException unless the worker has
            // WorkerReportsProgress set. The ProgressChanged event is raised through the
            // synchronization context captured by RunWorkerAsync, so any handler sees the message
            // after this call has already returned.
            worker.ReportProgress((int)e.Argument, "Đang kiểm tra thông tin....");
            // The 5 ms pauses add up. Each downloaded item sleeps twice for 5 ms, so 1,000 items
            // spend at least 10 seconds asleep on top of the queries and file writes.
            System.Threading.Thread.Sleep(5);

            // Every validation failure has the same shape: _check false, a message for the user in
            // _message, e.Cancel true and an immediate return, with no query made and no file
            // written. A path of only spaces counts as empty. Whether the folder exists is left to
            // the file writes further down, where a failure lands in the catch of the path that
            // runs.
            if (buttonEdit_Path.Text == null || buttonEdit_Path.Text.Trim() == "")
            {
                _check = false;
                _message = "Vui lòng chọn nơi lưu hóa đơn";
                e.Cancel = true;
                return;
            }
            else
            {
                // SelectedIndex 0 is the number-range mode and 1 the date-range mode; the same two
                // indexes choose the query families again in each download path below. Any other
                // index skips both of these checks.
                if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                {
                    // Both bounds must be at least 1. Spin values are decimals, so a fraction such
                    // as 0.5 is refused here too. Example: From 0 and To 10 is refused, while From
                    // 1 and To 1 passes and asks for the single invoice number 1.
                    if (spinEdit_FromNumber.Value < 1 || spinEdit_ToNumber.Value < 1)
                    {
                        _check = false;
                        _message = "Số hóa đơn phải lớn hơn 0";
                        e.Cancel = true;
                        return;
                    }
                    // Equal bounds are allowed and only From greater than To is refused. Example:
                    // From 20 and To 5 stops here, while From 5 and To 20 passes.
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
                    // Compares the full DateTime values, time of day included, before they are
                    // trimmed to whole days further down. Example: From on day 10 and To on day 9
                    // is refused, while both on day 10 passes.
                    if (dateEdit_FromDate.DateTime > dateEdit_ToDate.DateTime)
                    {
                        _check = false;
                        _message = "Từ ngày phải nhỏ hơn hoặc bằng đến ngày";
                        e.Cancel = true;
                        return;
                    }
                }

                // At least one of the three output boxes must be ticked. They are independent, so
                // any combination is accepted and each ticked box produces its own file for each
                // invoice.
                if (checkEdit_DownloadPdf.Checked == false && checkEdit_DownloadPdfConvert.Checked == false && checkEdit_DownloadXML.Checked == false)
                {
                    _check = false;
                    _message = "Vui lòng chọn loại file cần tải";
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // From here on the inputs are accepted. The loading message is the first
                    // report sent with _checkUpProcess true.
                    _checkUpProcess = true;

                    worker.ReportProgress((int)e.Argument, "Đang load dữ liệu....");
                    System.Threading.Thread.Sleep(5);

                    // Both selections are read once into locals here, so the rest of this run uses
                    // these values even if the fields are reassigned while the worker is busy.
                    var _comboxSelect = _comboxSelectValue;
                    var _comboxServiceSelect = _comboxServiceSelectValue;

                    // The returned record's InvoiceTypeId decides which path below runs. It is
                    // read with .Value, which throws InvalidOperationException when the id has no
                    // value. That read sits outside every try block, so such an exception leaves
                    // DoWork and BackgroundWorker passes it to RunWorkerCompleted through the
                    // Error property.
                    var _crmService = ControllerInvoice.GetCRMService(_comboxSelect, _comboxServiceSelect);

                    #region GTGT
                    // These four ids select the path that uses the _ListInvoiceOne lists and the
                    // InvoiceOne queries of ControllerInvoice. The same four ids are compared
                    // again for each item to pick the report loader: three lists with two PDF
                    // options each make six inner chains, and an id added here needs adding to all
                    // six of them.
                    if (
                        _crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8") // FCR
                        )
                    {
                        #region
                        // Number mode: the range is parsed from the spin editors' Text, not their
                        // Value, under the culture set at the top of this method.
                        if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                        {
                            // int.Parse throws FormatException for text it cannot read as an
                            // integer. This runs before the try block of this path, so such a
                            // failure escapes DoWork instead of ending in the catch that sets
                            // _message.
                            _fromNumber = int.Parse(spinEdit_FromNumber.Text);
                            _toNumber = int.Parse(spinEdit_ToNumber.Text);

                            // The series is the displayed text of the service selection and the
                            // seller tax code is the raw text of textEdit_MST, passed untrimmed.
                            // Both stay the same for every query in this mode.
                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            // Each of the three status boxes fetches into its own list and an
                            // unticked box makes no query. Their counts are added into
                            // AmountInvoiceDownload, so the limit check below sees the total
                            // across all three lists.
                            if (checkEdit_HDHoanTat.Checked == true)
                            {
                                // A buyer tax code narrows the query only when the box holds
                                // something besides whitespace, yet the untrimmed text is what
                                // gets passed. Example: "   " is treated as empty, while " 123 "
                                // is sent with its spaces.
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    // The primary query runs first; the AtServerDestination
                                    // variant below is only asked when this one comes back empty.
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHoanTat(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    // The fallback replaces the result only when the first query
                                    // returns nothing, and the two results are never merged.
                                    // Example: 3 hits from the first query are kept and the second
                                    // query is never made; 0 hits lead to the second query, and
                                    // its count is what gets added.
                                    if (_ListInvoiceOneHoanTat.Count == 0)
                                    {
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHoanTatAtServerDestination(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                    }

                                    // Adding instead of assigning lets the three list counts build
                                    // one total. Example: 12 invoices here, 3 in
                                    // _ListInvoiceOneHuy and none in _ListInvoiceOneLoi give 15 on
                                    // top of the value the field held when this line ran.
                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                }
                                else
                                {
                                    // Same number range, series and seller tax code as the
                                    // buyer-code branch, but the query takes no buyer argument.
                                    _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTat(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    // Same empty-only fallback as in the buyer-code branch, called
                                    // with the identical five arguments.
                                    if (_ListInvoiceOneHoanTat.Count == 0)
                                    {
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                                    }

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                }
                            }

                            // _ListInvoiceOneHuy follows the same query-then-fallback shape as the
                            // list above, with its own pair of ControllerInvoice methods and the
                            // same buyer-code choice.
                            if (checkEdit_HDDaHuy.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHuy(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    // As above, the second query runs only on an empty first
                                    // result.
                                    if (_ListInvoiceOneHuy.Count == 0)
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeHuyAtServerDestination(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                    }

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                }
                                else
                                {
                                    // Without a buyer code this list is fetched with the
                                    // five-argument pair of methods.
                                    _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuy(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    if (_ListInvoiceOneHuy.Count == 0)
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuyAtServerDestination(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                                    }

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                }
                            }

                            // The third status box. Its list is the last one walked in the
                            // download loops, so these invoices are written after those of the
                            // other two lists.
                            if (checkEdit_HDLoi.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeLoi(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    // Empty-only fallback again; a non-empty first result is
                                    // final.
                                    if (_ListInvoiceOneLoi.Count == 0)
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberBuyerTaxCodeLoiAtServerDestination(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                    }

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                }
                                else
                                {
                                    // No buyer code: the five-argument query, followed by its
                                    // fallback if it finds nothing.
                                    _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoi(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    if (_ListInvoiceOneLoi.Count == 0)
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoiAtServerDestination(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);
                                    }

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                }
                            }
                        }

                        else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                        {
                            // The from-bound drops the time of day, and the to-bound moves to
                            // 23:59:59 of its own day, so whole days are covered. For example, a
                            // to-date picked at 08:15 on day D becomes D 23:59:59. The queries
                            // compare dates only, so a record stamped at 23:59:59.400 on D is in.
                            _datedateEdit_FromDate = dateEdit_FromDate.DateTime.Date;
                            _datedateEdit_ToDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                            // Series and seller tax code are set the same way in both modes; only
                            // the range arguments differ between the number queries and the date
                            // queries.
                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            // radioGroup_SelectDateType picks which query family the date range
                            // goes to: index 0 calls the ToDateCreater methods and index 1 the
                            // ToDateExport methods, each with the same status boxes, buyer-code
                            // choice and fallback shape. Any other index fetches nothing in date
                            // mode and leaves the total as it was.
                            if (radioGroup_SelectDateType.SelectedIndex == 0)
                            {
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        // Both DateTime bounds go to ControllerInvoice unchanged;
                                        // how they are compared against stored values is up to
                                        // those queries.
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        // If the Creater query comes back empty, its
                                        // AtServerDestination twin is asked with identical bounds,
                                        // series, seller and buyer codes.
                                        if (_ListInvoiceOneHoanTat.Count == 0)
                                        {
                                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHoanTatAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                    }
                                    else
                                    {
                                        // The buyer-free Creater query takes the same four
                                        // arguments after the selection value as its buyer-code
                                        // twin minus the last one.
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneHoanTat.Count == 0)
                                        {
                                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateCreaterHoanTatAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                    }
                                }

                                // Same pattern for _ListInvoiceOneHuy in the Creater family.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        // Fallback only on an empty result, as for the other
                                        // lists.
                                        if (_ListInvoiceOneHuy.Count == 0)
                                        {
                                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeHuyAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneHuy.Count == 0)
                                        {
                                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateCreaterHuyAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                    }
                                }

                                // Same pattern for _ListInvoiceOneLoi in the Creater family.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        if (_ListInvoiceOneLoi.Count == 0)
                                        {
                                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterBuyerTaxCodeLoiAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneLoi.Count == 0)
                                        {
                                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateCreaterLoiAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                    }
                                }
                            }
                            else if (radioGroup_SelectDateType.SelectedIndex == 1)
                            {
                                // Export-date side of the date mode. The twelve calls here mirror
                                // the Creater block above one for one, three lists times two buyer
                                // variants times primary and fallback, differing only in the
                                // method names.
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        // Empty-only fallback to the AtServerDestination Export
                                        // query, with identical arguments.
                                        if (_ListInvoiceOneHoanTat.Count == 0)
                                        {
                                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHoanTatAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneHoanTat.Count == 0)
                                        {
                                            _ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToDateExportHoanTatAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHoanTat.Count;
                                    }
                                }

                                // Same shape for _ListInvoiceOneHuy with the Export queries.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        if (_ListInvoiceOneHuy.Count == 0)
                                        {
                                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeHuyAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneHuy.Count == 0)
                                        {
                                            _ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToDateExportHuyAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneHuy.Count;
                                    }
                                }

                                // Same shape for _ListInvoiceOneLoi with the Export queries.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        if (_ListInvoiceOneLoi.Count == 0)
                                        {
                                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportBuyerTaxCodeLoiAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        if (_ListInvoiceOneLoi.Count == 0)
                                        {
                                            _ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToDateExportLoiAtServerDestination(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);
                                        }

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceOneLoi.Count;
                                    }
                                }
                            }
                        }

                        // An empty total across all fetched lists ends the run as a failure rather
                        // than a quiet success: cancelled, with a not-found message and nothing
                        // written to the folder.
                        if (AmountInvoiceDownload == 0)
                        {
                            _check = false;
                            _message = "Không tìm thấy hóa đơn nào cần tải";
                            e.Cancel = true;
                            return;
                        }

                        // The limit is parsed from the label's text on every run, so the label
                        // must hold a plain integer; a FormatException here escapes DoWork. The
                        // test is strictly greater-than: with a label of 100, a total of 100
                        // proceeds and 101 is refused.
                        if (AmountInvoiceDownload > int.Parse(label_AmountNumberDownload.Text))
                        {
                            _check = false;
                            _message = "Số lượng hóa đơn tải 1 lần vượt mức quy định";
                            e.Cancel = true;
                            return;
                        }

                        // _checkUpProcess goes true again before the start message, after the
                        // checks above passed.
                        _checkUpProcess = true;

                        worker.ReportProgress((int)e.Argument, "Bắt đầu tải....");
                        System.Threading.Thread.Sleep(5);

                        // Only the download loops sit inside this try. An exception from a query,
                        // a report load, an export or a file write ends the whole run through the
                        // catch, and files already written for earlier items stay in the folder.
                        try
                        {
                            // Lists are walked in a fixed order: _ListInvoiceOneHoanTat, then
                            // _ListInvoiceOneHuy, then _ListInvoiceOneLoi, each in the order its
                            // query returned the items.
                            foreach (var item in _ListInvoiceOneHoanTat)
                            {
                                #region cancer / timeout operation

                                // Cancellation is polled once per item, before any work on it, so
                                // an item already being exported finishes first. Example:
                                // cancelling during item 4 of 10 leaves items 1 to 4 written,
                                // skips items 5 to 10 and skips the two lists that follow.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                // The in-progress message names the file about to be written,
                                // built the same way as the file names below.
                                _checkUpProcess = false;
                                // ToString("D7") pads the invoice number with leading zeros to
                                // seven digits, so 42 becomes 0000042; longer numbers such as
                                // 12345678 are printed in full and never cut. InvoiceNumber is
                                // nullable, and .Value throws InvalidOperationException for a
                                // missing number, which the catch turns into the run's error.
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                // For the plain PDF, the loader matching the service's
                                // InvoiceTypeId runs first and report.ExportToPdf follows, so the
                                // export comes after the data for this item was requested. The
                                // outer condition already limited the id to these four, so exactly
                                // one loader runs.
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);

                                    // File name example: seller tax code 123, series AB and number
                                    // 42 give HoaDon-123-AB-0000042, saved as
                                    // HoaDon-123-AB-0000042.pdf in the chosen folder.
                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // The full path is the folder text, one backslash and the file
                                    // name, so the folder text is used exactly as typed.
                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                // The converted PDF runs the same loader and exports again; in
                                // this code the only difference from the plain PDF is the
                                // -ChuyenDoi suffix on the file name. With both PDF boxes ticked,
                                // each item is loaded twice.
                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);
                                    // Example: HoaDon-123-AB-0000042-ChuyenDoi.pdf sits beside
                                    // HoaDon-123-AB-0000042.pdf, so the two PDF outputs never
                                    // share a file name.
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                // XML output does not touch the report. It reads stored XML text
                                // for the item through its InvoiceGTGTOneId.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    // The XML file shares its base name with the plain PDF and
                                    // differs only in the extension.
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_comboxSelect, item.InvoiceGTGTOneId);

                                    // A null from the first lookup triggers the
                                    // AtServerDestination lookup. If that returns null too,
                                    // reading its properties below throws NullReferenceException
                                    // and the catch ends the run.
                                    if (_invoiceOneXML == null)
                                    {
                                        _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_comboxSelect, item.InvoiceGTGTOneId);
                                    }

                                    // Picks one of three stored XML texts in priority order:
                                    // InvoiceXMLSignCQT when present, else InvoiceXMLSign, else
                                    // InvoiceXML. Only null counts as absent, so an empty string
                                    // in InvoiceXMLSignCQT is written as an empty file instead of
                                    // falling through to the next text.
                                    if (_invoiceOneXML.InvoiceXMLSignCQT != null)
                                    {
                                        // File.WriteAllText creates the file or overwrites one of
                                        // the same name, and with Encoding.UTF8 it writes a byte
                                        // order mark before the text.
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_invoiceOneXML.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                // The finished message goes out with _checkUpProcess true, pairing
                                // with the false set before this item's in-progress message.
                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Second list of this path. The body matches the first loop, cancel
                            // poll included, so a cancel here leaves every _ListInvoiceOneHoanTat
                            // item already written.
                            foreach (var item in _ListInvoiceOneHuy)
                            {
                                #region cancer / timeout operation

                                // Polled before each item, as in the first loop; returning here
                                // also skips the third list.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                // Same four-way loader choice as in the first loop; the items of
                                // _ListInvoiceOneHuy go to the same GetDataInvoiceOne methods.
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);

                                    // Same naming rule as in the first loop, so an invoice in two
                                    // lists with the same seller, series and number ends up in one
                                    // file, written last by the later list.
                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                // Converted PDF for this list, again preceded by its own loader
                                // call.
                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);

                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                // XML for this list uses the same lookup, fallback and priority as
                                // the first loop.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // Keyed by InvoiceGTGTOneId, the id on the list item.
                                    var _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_comboxSelect, item.InvoiceGTGTOneId);

                                    if (_invoiceOneXML == null)
                                    {
                                        _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_comboxSelect, item.InvoiceGTGTOneId);
                                    }

                                    // InvoiceXMLSignCQT first, then InvoiceXMLSign, then
                                    // InvoiceXML, as above.
                                    if (_invoiceOneXML.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_invoiceOneXML.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Last list of this path, walked only after the other two finished
                            // without a cancel or an exception.
                            foreach (var item in _ListInvoiceOneLoi)
                            {
                                #region cancer / timeout operation

                                // A cancel here leaves both earlier lists fully written.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                // Same loader choice and export as in the earlier loops.
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);

                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("53E98E5C-6428-4EAE-8293-077FCA83D935"))
                                        GetDataInvoiceOne(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("4C4AD69A-EC44-4060-97DC-081EB903F3CD"))
                                        GetDataInvoiceOneDuoc(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C64-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneMayBay(item, _comboxSelect, _crmService);
                                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("521D0336-1C67-4EE4-B0B3-01138B6E1FF8"))
                                        GetDataInvoiceOneFCR(item, _comboxSelect, _crmService);

                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                // XML for _ListInvoiceOneLoi items, same rules as the other two
                                // loops.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_comboxSelect, item.InvoiceGTGTOneId);

                                    // Fallback lookup when the first returns null.
                                    if (_invoiceOneXML == null)
                                    {
                                        _invoiceOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_comboxSelect, item.InvoiceGTGTOneId);
                                    }

                                    if (_invoiceOneXML.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_invoiceOneXML.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _invoiceOneXML.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Reached only when all three loops ran to the end. Every earlier
                            // assignment of e.Cancel is followed by a return, so here it is still
                            // false and _check true with the done message is the run's success
                            // result.
                            _check = true;
                            _message = "Đã tải xong hóa đơn";
                            System.Threading.Thread.Sleep(10);
                        }
                        catch (Exception ex)
                        {
                            // ex.ToString() puts the exception type, message and stack trace into
                            // _message, not only the message text.
                            e.Cancel = true;
                            _check = false;
                            _message = ex.ToString();
                        }

                        #endregion
                    }

                    #endregion

                    #region NTS
                    else if (
                        _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                        )
                    {
                        #region
                        // This path has the same validation, status boxes and buyer-code choice as
                        // the first one, but each list is fetched with a single query: there is no
                        // AtServerDestination fallback, so an empty result stays empty.
                        if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                        {
                            // Parsed outside this path's try, as in the first path, so a
                            // FormatException escapes DoWork.
                            _fromNumber = int.Parse(spinEdit_FromNumber.Text);
                            _toNumber = int.Parse(spinEdit_ToNumber.Text);

                            // Series from the service selection's text and seller tax code from
                            // textEdit_MST, as in the first path.
                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            if (checkEdit_HDHoanTat.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    // One query per list; its count goes straight into the total.
                                    _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeHoanTat(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                }
                                else
                                {
                                    _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToNumberHoanTat(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                }
                            }

                            // _ListInvoiceNTSHuy: same single-query pattern.
                            if (checkEdit_HDDaHuy.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeHuy(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                }
                                else
                                {
                                    _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToNumberHuy(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                }
                            }

                            // _ListInvoiceNTSLoi: same single-query pattern.
                            if (checkEdit_HDLoi.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToNumberBuyerTaxCodeLoi(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                }
                                else
                                {
                                    _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToNumberLoi(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _sellerTaxCode);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                }
                            }
                        }

                        else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                        {
                            // Whole-day bounds built the same way as in the first path's date
                            // mode.
                            _datedateEdit_FromDate = dateEdit_FromDate.DateTime.Date;
                            _datedateEdit_ToDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            // Index 0 maps to the Creater queries and index 1 to the Export
                            // queries, as in the first path.
                            if (radioGroup_SelectDateType.SelectedIndex == 0)
                            {
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        // Single Creater query with the buyer code; no fallback
                                        // follows.
                                        _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateCreaterHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                    }
                                }

                                // Creater query for _ListInvoiceNTSHuy, with or without the buyer
                                // code.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateCreaterHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                    }
                                }

                                // Creater query for _ListInvoiceNTSLoi, with or without the buyer
                                // code.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateCreaterBuyerTaxCodeLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateCreaterLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                    }
                                }
                            }
                            else if (radioGroup_SelectDateType.SelectedIndex == 1)
                            {
                                // Export family: the same three lists and two buyer variants, six
                                // single queries in all.
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSHoanTat = ControllerInvoice.GetListInvoiceNTSToDateExportHoanTat(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHoanTat.Count;
                                    }
                                }

                                // Export query for _ListInvoiceNTSHuy.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSHuy = ControllerInvoice.GetListInvoiceNTSToDateExportHuy(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSHuy.Count;
                                    }
                                }

                                // Export query for _ListInvoiceNTSLoi.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateExportBuyerTaxCodeLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceNTSLoi = ControllerInvoice.GetListInvoiceNTSToDateExportLoi(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _sellerTaxCode);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceNTSLoi.Count;
                                    }
                                }
                            }
                        }

                        // Same empty-total and limit checks as the first path; each path carries
                        // its own copy because each one returns on its own.
                        if (AmountInvoiceDownload == 0)
                        {
                            _check = false;
                            _message = "Không tìm thấy hóa đơn nào cần tải";
                            e.Cancel = true;
                            return;
                        }

                        // Strictly greater-than against the label's integer, as in the first path.
                        if (AmountInvoiceDownload > int.Parse(label_AmountNumberDownload.Text))
                        {
                            _check = false;
                            _message = "Số lượng hóa đơn tải 1 lần vượt mức quy định";
                            e.Cancel = true;
                            return;
                        }

                        _checkUpProcess = true;

                        worker.ReportProgress((int)e.Argument, "Bắt đầu tải....");
                        System.Threading.Thread.Sleep(5);

                        // As in the first path, only the download loops are inside this try.
                        try
                        {
                            // Walks _ListInvoiceNTSHoanTat, then _ListInvoiceNTSHuy, then
                            // _ListInvoiceNTSLoi.
                            foreach (var item in _ListInvoiceNTSHoanTat)
                            {
                                #region cancer / timeout operation

                                // Cancel polled before each item, as in the first path.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    // This id test repeats the three ids of the outer condition,
                                    // so on this path it is always true and GetDataInvoiceNTS runs
                                    // before every export.
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);

                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // This path exports into a MemoryStream and then writes the
                                    // bytes with File.WriteAllBytes, where the other two paths
                                    // give the file path to report.ExportToPdf directly. Nothing
                                    // reaches the disk until the whole PDF is in memory, and
                                    // WriteAllBytes creates the file or overwrites one of the same
                                    // name.
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        // ToArray copies the stream's whole contents regardless of
                                        // its current position, so no rewind is needed after the
                                        // export.
                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);
                                    // The -ChuyenDoi suffix keeps the converted PDF apart from the
                                    // plain one.
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                // XML on this path comes from GetListInvoiceGTGTsXML, keyed by the
                                // item's InvoiceGTGTId, with no fallback lookup. A null result
                                // throws on the property read below and the catch ends the run.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _data = ControllerInvoice.GetListInvoiceGTGTsXML(_comboxSelect, item.InvoiceGTGTId);

                                    // Same priority as elsewhere: InvoiceXMLSignCQT, then
                                    // InvoiceXMLSign, then InvoiceXML.
                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Second list of this path; the body matches the loop above.
                            foreach (var item in _ListInvoiceNTSHuy)
                            {
                                #region cancer / timeout operation

                                // A cancel here leaves every _ListInvoiceNTSHoanTat item already
                                // written.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                // Same always-true id test, then GetDataInvoiceNTS for this item.
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);

                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // Same MemoryStream export and byte write as in the first loop
                                    // of this path.
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                // Same GetListInvoiceGTGTsXML lookup without fallback.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _data = ControllerInvoice.GetListInvoiceGTGTsXML(_comboxSelect, item.InvoiceGTGTId);

                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Third list of this path, walked last.
                            foreach (var item in _ListInvoiceNTSLoi)
                            {
                                #region cancer / timeout operation

                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                // Loader and MemoryStream export as in the two loops above.
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);

                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("A25276FF-A474-4072-AAB3-0AE1F800B3C9")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("D00F7725-8550-4765-9143-00EF9BEC020D")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("A25276FE-A474-4076-AAB3-0AE1F800B3C9")
                                        )
                                        GetDataInvoiceNTS(item, _comboxSelect, _crmService);
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        report.ExportToPdf(ms);

                                        Byte[] bytes = ms.ToArray();

                                        if (bytes != null)
                                        {
                                            string filePath = buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf";

                                            File.WriteAllBytes(filePath, bytes);
                                        }
                                    }
                                }

                                // XML by InvoiceGTGTId, same priority order.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _data = ControllerInvoice.GetListInvoiceGTGTsXML(_comboxSelect, item.InvoiceGTGTId);

                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Success result, reached only after all three loops ran to the end.
                            _check = true;
                            _message = "Đã tải xong hóa đơn";
                            System.Threading.Thread.Sleep(10);
                        }
                        catch (Exception ex)
                        {
                            // Full exception text, stack trace included, goes into _message.
                            e.Cancel = true;
                            _check = false;
                            _message = ex.ToString();
                        }

                        #endregion
                    }

                    #endregion

                    #region GTGT
                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                    {
                        #region
                        // This path's queries take _parentCustomerId in place of the seller tax
                        // code; _sellerTaxCode is still assigned below, but none of these calls
                        // receive it. _parentCustomerId is not assigned anywhere in this method,
                        // so it carries whatever value it already holds.
                        if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
                        {
                            // Parsed outside this path's try, as in the other paths.
                            _fromNumber = int.Parse(spinEdit_FromNumber.Text);
                            _toNumber = int.Parse(spinEdit_ToNumber.Text);

                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            if (checkEdit_HDHoanTat.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    // A single query per list, as on the previous path; there is
                                    // no fallback method on this path.
                                    _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeHoanTatParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                }
                                else
                                {
                                    _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToNumberHoanTatParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                }
                            }

                            // _ListInvoiceSaleHuy: same pattern with the parent customer id.
                            if (checkEdit_HDDaHuy.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeHuyParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                }
                                else
                                {
                                    _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToNumberHuyParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                }
                            }

                            // _ListInvoiceSaleLoi: same pattern with the parent customer id.
                            if (checkEdit_HDLoi.Checked == true)
                            {
                                if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                {
                                    _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToNumberBuyerTaxCodeLoiParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                }
                                else
                                {
                                    _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToNumberLoiParentId(_comboxSelect,
                                        _fromNumber, _toNumber, _invoiceSeri, _parentCustomerId);

                                    AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                }
                            }
                        }

                        else if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
                        {
                            // Whole-day bounds built as in the other two paths.
                            _datedateEdit_FromDate = dateEdit_FromDate.DateTime.Date;
                            _datedateEdit_ToDate = dateEdit_ToDate.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

                            _invoiceSeri = _comboxServiceSelectText;
                            _sellerTaxCode = textEdit_MST.Text;

                            // Index 0 selects the Creater ParentId queries and index 1 the Export
                            // ParentId queries.
                            if (radioGroup_SelectDateType.SelectedIndex == 0)
                            {
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        // Creater query with the buyer code and the parent
                                        // customer id.
                                        _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeHoanTatParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateCreaterHoanTatParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                    }
                                }

                                // Creater query for _ListInvoiceSaleHuy.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeHuyParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateCreaterHuyParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                    }
                                }

                                // Creater query for _ListInvoiceSaleLoi.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateCreaterBuyerTaxCodeLoiParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateCreaterLoiParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                    }
                                }
                            }
                            else if (radioGroup_SelectDateType.SelectedIndex == 1)
                            {
                                // Export family: six single queries mirroring the Creater block.
                                if (checkEdit_HDHoanTat.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHoanTatParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleHoanTat = ControllerInvoice.GetListInvoiceSaleToDateExportHoanTatParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHoanTat.Count;
                                    }
                                }

                                // Export query for _ListInvoiceSaleHuy.
                                if (checkEdit_HDDaHuy.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeHuyParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleHuy = ControllerInvoice.GetListInvoiceSaleToDateExportHuyParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleHuy.Count;
                                    }
                                }

                                // Export query for _ListInvoiceSaleLoi.
                                if (checkEdit_HDLoi.Checked == true)
                                {
                                    if (textEdit_MSTBuyer.Text.Trim() != string.Empty)
                                    {
                                        _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateExportBuyerTaxCodeLoiParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId, textEdit_MSTBuyer.Text);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                    }
                                    else
                                    {
                                        _ListInvoiceSaleLoi = ControllerInvoice.GetListInvoiceSaleToDateExportLoiParentId(_comboxSelect,
                                            _datedateEdit_FromDate, _datedateEdit_ToDate,
                                            _invoiceSeri, _parentCustomerId);

                                        AmountInvoiceDownload = AmountInvoiceDownload + _ListInvoiceSaleLoi.Count;
                                    }
                                }
                            }
                        }

                        // Same empty-total check as the other paths.
                        if (AmountInvoiceDownload == 0)
                        {
                            _check = false;
                            _message = "Không tìm thấy hóa đơn nào cần tải";
                            e.Cancel = true;
                            return;
                        }

                        // Same limit check against the label's integer.
                        if (AmountInvoiceDownload > int.Parse(label_AmountNumberDownload.Text))
                        {
                            _check = false;
                            _message = "Số lượng hóa đơn tải 1 lần vượt mức quy định";
                            e.Cancel = true;
                            return;
                        }

                        _checkUpProcess = true;

                        worker.ReportProgress((int)e.Argument, "Bắt đầu tải....");
                        System.Threading.Thread.Sleep(5);

                        // Only the loops are inside this try, as on the other paths.
                        try
                        {
                            // Walks _ListInvoiceSaleHoanTat, then _ListInvoiceSaleHuy, then
                            // _ListInvoiceSaleLoi.
                            foreach (var item in _ListInvoiceSaleHoanTat)
                            {
                                #region cancer / timeout operation

                                // Cancel polled before each item.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    // This id test repeats the two ids of the outer condition, so
                                    // GetDataInvoiceSales runs for every item before each PDF
                                    // export.
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);
                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // Exports straight to the file path, as in the first path, not
                                    // through a MemoryStream.
                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);
                                    // Converted PDF, same -ChuyenDoi naming as the other paths.
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                // XML comes from GetListInvoiceSalesXML, keyed by the item's
                                // InvoiceSaleId, with no fallback and the same three-way priority.
                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    var _data = ControllerInvoice.GetListInvoiceSalesXML(_comboxSelect, item.InvoiceSaleId);

                                    // InvoiceXMLSignCQT first, then InvoiceXMLSign, then
                                    // InvoiceXML.
                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Second list of this path; a cancel here leaves all
                            // _ListInvoiceSaleHoanTat items written.
                            foreach (var item in _ListInvoiceSaleHuy)
                            {
                                #region cancer / timeout operation

                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    // Same always-true id test and loader as in the loop above.
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);
                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // Same GetListInvoiceSalesXML lookup keyed by InvoiceSaleId.
                                    var _data = ControllerInvoice.GetListInvoiceSalesXML(_comboxSelect, item.InvoiceSaleId);

                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Third list of this path, walked last.
                            foreach (var item in _ListInvoiceSaleLoi)
                            {
                                #region cancer / timeout operation

                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    _check = false;
                                    _message = "Đã hủy tải hóa đơn";
                                    System.Threading.Thread.Sleep(10);
                                    return;
                                }

                                #endregion

                                #region process bar

                                _checkUpProcess = false;
                                worker.ReportProgress((int)e.Argument, "Đang tải HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                                #endregion

                                #region Kiem tra xem type bao gom nhung loai tai file nào
                                if (checkEdit_DownloadPdf.Checked == true)
                                {
                                    // Loader for this item before the export, as in the loops
                                    // above.
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);

                                    var _filenameTypePDF = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDF + ".pdf");
                                }

                                if (checkEdit_DownloadPdfConvert.Checked == true)
                                {
                                    if (_crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C345-335D-405D-9F16-BC787FEEF02A")
                                        || _crmService.InvoiceTypeId.Value == Guid.Parse("FCD1C347-335D-405D-9F16-BC787EEEF02A"))
                                        GetDataInvoiceSales(item, _comboxSelect, _crmService);
                                    var _filenameTypePDFConvert = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7") + "-ChuyenDoi";

                                    report.ExportToPdf(buttonEdit_Path.Text + @"\" + _filenameTypePDFConvert + ".pdf");
                                }

                                if (checkEdit_DownloadXML.Checked == true)
                                {
                                    var _filenameTypeXML = "HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7");

                                    // XML by InvoiceSaleId, same priority order.
                                    var _data = ControllerInvoice.GetListInvoiceSalesXML(_comboxSelect, item.InvoiceSaleId);

                                    if (_data.InvoiceXMLSignCQT != null)
                                    {
                                        File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSignCQT, Encoding.UTF8);
                                    }
                                    else
                                    {
                                        if (_data.InvoiceXMLSign != null)
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXMLSign, Encoding.UTF8);
                                        }
                                        else
                                        {
                                            File.WriteAllText(
                                            buttonEdit_Path.Text + @"\" + _filenameTypeXML + ".xml", _data.InvoiceXML, Encoding.UTF8);
                                        }
                                    }

                                }
                                #endregion

                                _checkUpProcess = true;
                                worker.ReportProgress((int)e.Argument, "Tải xong HoaDon-" + item.sellerTaxCode.ToString() + "-" + item.InvoiceSeries + "-" + item.InvoiceNumber.Value.ToString("D7"));
                                System.Threading.Thread.Sleep(5);
                            }

                            // Success result, reached only after all three loops ran to the end.
                            _check = true;
                            _message = "Đã tải xong hóa đơn";
                            System.Threading.Thread.Sleep(10);
                        }
                        catch (Exception ex)
                        {
                            // Full exception text, stack trace included, goes into _message.
                            e.Cancel = true;
                            _check = false;
                            _message = ex.ToString();
                        }
                        #endregion
                    }

                    #endregion

                    #region PXK
                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("9F2C1C7F-DC9E-4CCB-929F-94E84DB44E3F"))
                    {
                        // This id ends the run as cancelled, with _check false and a message for
                        // the user, before any query or file write.
                        e.Cancel = true;
                        _check = false;
                        _message = "Phiếu xuất kho nội bộ đang cập nhật sau. Liên hệ 19001234 để được hỗ trợ";
                    }
                    else if (_crmService.InvoiceTypeId.Value == Guid.Parse("5E8E5855-352B-4409-AF4F-FFF488C56D8F"))
                    {
                        // Same handling for this second id: cancelled, _check false, a message and
                        // no download work.
                        e.Cancel = true;
                        _check = false;
                        _message = "Phiếu xuất kho đại lý đang cập nhật sau. Liên hệ 19001234 để được hỗ trợ";
                    }
                    #endregion
                }
            }
        }
        #endregion
    }
}
