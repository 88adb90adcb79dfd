/*
 * Pads a printed invoice's detail table with blank rows until its line count reaches a target. It
 * also labels report pages and switches the form between number-range and date-range input. It
 * handles sign-out and checks the account in the background. The detail handler adds each row's
 * estimated line count, taken from text widths measured by GetWidthCell, to the shared linenumber
 * counter, while demSoDong counts rows up to CountItem. At the last item it inserts the missing
 * rows and resets all three counters. Sign-in runs DoWork, then ProgressChanged for status text,
 * then RunWorkerCompleted, which reads the _check, _message, _parentCustomerId and
 * AmountNumberDownload fields that DoWork filled.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using DevExpress.XtraBars.Navigation;
using System.Drawing.Printing;
using DevExpress.Utils;
using System.Runtime.Remoting.Messaging;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Runs before the detail table prints. For each row it estimates the lines in the
        /// production cell: one to start, one more per newline, and one more each time the current
        /// line grows wider than the cell. For example, "ab\ncd" with no overflow gives 2 lines.
        /// </summary>
        private void _xrTableDetail_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {


            var xrTable = ((XRTable) sender);
            // The label xrlbSoDong holds the target line count and must parse as an integer, or
            // Int32.Parse throws. If the label is not found, neither counting nor padding happens
            // and no counter moves.
            var sumPageAll = (XRLabel)report.FindControl("xrlbSoDong", true);
            if (sumPageAll != null)
            {
                // Counting stops once linenumber reaches the target, so rows printed after that
                // add nothing.
                if (linenumber < Int32.Parse(sumPageAll.Text))
                {
                    foreach (XRTableRow itemRow in xrTable.Rows)
                    {
                        var value = itemRow.Cells["xrTableCellProduction"].Text; ;
                        // Starts at 1, so even an empty cell counts as one line.
                        var sumPage = 1;
                        var text = "";
                        for (int i = 0; i < value.Length; i++)
                        {
                            var textDemSoLuong = value[i].ToString();
                            if (textDemSoLuong == "\n")
                            {
                                // A newline ends the current line, so width measuring restarts
                                // from empty text.
                                sumPage += 1;
                                text = "";
                            }
                            else
                            {
                                text = text + textDemSoLuong;
                                // Width is re-measured on the growing text after each character,
                                // so the cost grows with the square of the text length. On
                                // overflow the character that caused it starts the next line.
                                var widthText = GetWidthCell(text);
                                if (widthText > itemRow.Cells["xrTableCellProduction"].WidthF)
                                {
                                    sumPage += 1;
                                    text = textDemSoLuong;
                                }
                            }
                        }

                        linenumber = linenumber + sumPage;
                    }
                 }

                // demSoDong numbers the rows as they print; padding happens only on the row where
                // it equals CountItem. For example, target 10 with linenumber 7 gives 3 missing
                // lines.
                if (demSoDong == CountItem)
                {
                    var missingLines = Int32.Parse(sumPageAll.Text) - linenumber;
                    if (missingLines > 0)
                    {
                        // Each filler row is appended below the current last row and given a
                        // dotted bottom border on every cell, giving ruled blank lines.
                        for (int line = 0; line < missingLines; line++)
                        {
                            //add line to table
                            xrTable.InsertRowBelow(xrTable.Rows[xrTable.Rows.Count - 1]);
                            XRTableRow Tr = xrTable.Rows[xrTable.Rows.Count - 1];
                            foreach (XRTableCell tc in Tr.Cells)
                            {
                                tc.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                                tc.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
                            }
                        }
                    }
                    // The last row, whether filler or original, has all borders cleared, so no
                    // dotted rule prints under the final line.
                    var sumcell = xrTable.Rows[xrTable.Rows.Count - 1].Cells.Count;
                    for (int index = 0; index < sumcell; index++)
                    {
                        xrTable.Rows[xrTable.Rows.Count - 1].Cells[index].Borders = DevExpress.XtraPrinting.BorderSide.None;

                    }

                    // The reset readies the counters for the next invoice. demSoDong goes back to
                    // 1, not 0, because the first row counts as 1. With CountItem at 0, no padding
                    // happens until CountItem is set again, since 1 is neither equal to nor less
                    // than 0.
                    CountItem = 0;
                    linenumber = 0;
                    demSoDong = 1;
                }
                else if (demSoDong < CountItem)
                {
                    // If demSoDong has already passed CountItem, neither branch runs and the
                    // counter stays put.
                    demSoDong += 1;
                }
            }

           


        }

        /// <summary>
        /// Returns the rendered width of the text in the production cell's font. A fresh bitmap,
        /// graphics and font are built for every call.
        /// </summary>
        private float GetWidthCell(string textDoDai)
        {
            // The production cell must exist in the report; a null result fails when Font is read.
            // Only the font's name and size are copied, so style is not part of the measurement.
            var tableCell = (XRTableCell)report.FindControl("xrTableCellProduction", true);
            string FontName = tableCell.Font.Name;
            float FontSize = tableCell.Font.Size;
            Bitmap objBitmap = null;
            Graphics objGraphics = null;
            // The bitmap only supplies a Graphics to measure with; its size does not limit the
            // width MeasureString returns.
            objBitmap = new Bitmap(500, 200);
            objGraphics = Graphics.FromImage(objBitmap);
            Font objFont = new Font(FontName, FontSize);
            SizeF objSize = objGraphics.MeasureString(textDoDai, objFont);
            objFont.Dispose();
            objBitmap.Dispose();
            objGraphics.Dispose();
            return objSize.Width;
        }
        #region các hàm sự kiện 
        /// <summary>
        /// Page text is written only when the report has more than one page; a single page keeps
        /// the label's existing text. For example, page 1 of 3 reads "trang 1/3", and pages 2 and 3
        /// get the continuation prefix.
        /// </summary>
        private void _pageinfo_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            if (e.PageCount > 1)
            {
                if (e.PageIndex == 0)
                {
                    int PageNumber = e.PageIndex + 1;
                    ((XRLabel)sender).Text = string.Format("trang {0}/{1}", PageNumber, e.PageCount);
                }
                else
                {
                    int PageNumber = e.PageIndex + 1;
                    ((XRLabel)sender).Text = string.Format("tiep theo trang truoc - trang {0}/{1}", PageNumber, e.PageCount);
                }
            }
        }
        #region thay đổi thời gian sử dụng ngày hay số hóa đơn
        /// <summary>
        /// thay đổi thời gian sử dụng ngày hay số hóa đơn 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroup_SelectNumberOrDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 enables the number range and index 1 the date range plus date type; any
            // other index changes nothing. Picking the date mode resets both dates to now each
            // time.
            if (radioGroup_SelectNumberOrDate.SelectedIndex == 0)
            {
                spinEdit_FromNumber.Enabled = true;
                spinEdit_ToNumber.Enabled = true;
                dateEdit_FromDate.Enabled = false;
                dateEdit_ToDate.Enabled = false;
                radioGroup_SelectDateType.Enabled = false;
            }

            if (radioGroup_SelectNumberOrDate.SelectedIndex == 1)
            {
                spinEdit_FromNumber.Enabled = false;
                spinEdit_ToNumber.Enabled = false;
                dateEdit_FromDate.Enabled = true;
                dateEdit_ToDate.Enabled = true;
                dateEdit_FromDate.DateTime = DateTime.Now;
                dateEdit_ToDate.DateTime = DateTime.Now;
                radioGroup_SelectDateType.Enabled = true;
            }

        }
        #endregion
        #region Đổi tài khoản
        /// <summary>
        /// Đổi tài khoản 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButton_ChangeAccount_Click(object sender, EventArgs e)
        {
            // Returns the form to its sign-in state. The credentials tab is enabled, the action
            // tab disabled, and the seller, invoice range, series and download amount are cleared
            // before focus goes to the tax code box.
            xtraTabControl_Infomation.Enabled = true;
            xtraTabControl_Action.Enabled = false;
            label_AmountNumberDownload.Text = "";
            label_ViewInforAmountNumber.Text = "Số lượng tải/in hóa đơn 0/lần";
            label_CompanyName.Text = "TÊN CÔNG TY";
            spinEdit_FromNumber.Text = "1";
            spinEdit_ToNumber.Text = "1";
            _sellerTaxCode = "";
            _fromNumber = 0;
            _toNumber = 0;
            _invoiceSeri = "";
            AmountInvoiceDownload = 0;
            textEdit_MST.Text = string.Empty;
            textEdit_Password.Text = string.Empty;
            textEdit_MST.Focus();
            Thread.Sleep(10);
        }
        #endregion
        #region kiểm tra tài khoản đăng nhập
        /// <summary>
        /// kiểm tra tài khoản đăng nhập
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_Check_DoWork(object sender, DoWorkEventArgs e)
        {
            
                
            // e.Argument must be an int; it is passed as the percentage in every ReportProgress
            // call. Each refusal sets _check to false, stores a message and sets e.Cancel, which
            // RunWorkerCompleted reads as Cancelled.
            BackgroundWorker worker = sender as BackgroundWorker;
            Thread.Sleep(5);
            worker.ReportProgress((int)e.Argument, "Đang kiểm tra MST");
            if (textEdit_MST.Text.Trim() == "" || textEdit_MST.Text == null)
            {
                _check = false;
                _message = "Vui lòng nhập Mã số thuế";
                e.Cancel = true;
            }
            else
            {
                Thread.Sleep(5);
                worker.ReportProgress((int)e.Argument, "Đang kiểm tra Mật khẩu");
                  
                // Unlike the tax code, the password is checked and sent without trimming.
                if (textEdit_Password.Text == "" || textEdit_Password.Text == null)
                {
                    _check = false;
                    _message = "Vui lòng nhập mật khẩu";
                    e.Cancel = true;
                }
                else
                {
                    Thread.Sleep(5);
                    worker.ReportProgress((int)e.Argument, "Đang kiểm tra thông tin tài khoản");
                    var serverId = _comboxSelectValue;
                    var kq_check = "Fail";
                    // The out value kq_check picks the branch. Only "OK" continues to the CRM
                    // lookup, and _usernameparent is kept for the company name shown later.
                    _usernameparent = SecurityMembership.ValidateUser(serverId, textEdit_MST.Text.Trim(), textEdit_Password.Text, out kq_check);
                    if (kq_check == "OK")
                    {
                        var crmcustomer= ControllerCRM.CRMCustomer(textEdit_MST.Text.Trim());
                        // Convert.ToBoolean turns the customer's DownloadPermision into the gate.
                        // False refuses the account; true stores the customer id and download
                        // amount used after completion.
                        if (Convert.ToBoolean(crmcustomer.DownloadPermision)==false)
                        {
                            _check = false;
                            _message = "Tài khoản chưa được phân quyền tải hóa đơn hàng loạt";
                            e.Cancel = true;
                        }
                        else
                        {
                            _check = true;
                            _message = "Tài khoản hợp lệ";
                            _parentCustomerId = crmcustomer.CRMCustomerId;
                            AmountNumberDownload = crmcustomer.DownloadAmount.ToString();
                        }

                        Thread.Sleep(5);
                    }
                    else if (kq_check == "no_user")
                    {
                        _check = false;
                        _message = "Không có tài khoản này";
                        e.Cancel = true;
                    }
                    else if (kq_check == "user_is_lock")
                    {
                        _check = false;
                        _message = "Tài khoản bị khóa vui lòng liên hệ nhà cung cấp";
                        e.Cancel = true;
                    }
                    else if (kq_check == "user_is_active")
                    {
                        _check = false;
                        _message = "Tài khoản bị khóa vui lòng liên hệ nhà cung cấp";
                        e.Cancel = true;
                    }
                    else if (kq_check == "Fail")
                    {
                        _check = false;
                        _message = "Tài khoản hoặc mật khẩu đăng nhập chưa chính xác, bạn vui lòng kiểm tra lại";
                        e.Cancel = true;
                    }
                    else
                    {
                        // Any status not listed above gets the no-such-account message.
                        _check = false;
                        _message = "Không có tài khoản này";
                        e.Cancel = true;
                        Thread.Sleep(5);
                    }
                }
            }
        }
        private void backgroundWorker_Check_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the status text passed as UserState is shown; the percentage is ignored.
            labelControl_Check.Visible = true;
            marqueeProgressBar_Check.Visible = true;
            labelControl_Check.Text = e.UserState.ToString();
            Thread.Sleep(10);
        }
        private void backgroundWorker_Check_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The handling progress bar's maximum is set to 100 whether or not the check passed.
            progressBarControl_Handeling.Properties.Maximum = 100;
            // Cancelled covers both empty fields and rejected accounts; an error in the check is
            // shown and refused the same way. Focus moves to the first empty field.
            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    System.Windows.Forms.MessageBox.Show(e.Error.Message);
                else if (_check == false)
                    System.Windows.Forms.MessageBox.Show(_message);
                if (textEdit_MST.Text == string.Empty)
                    textEdit_MST.Focus();
                else if (textEdit_Password.Text== string.Empty)
                    textEdit_Password.Focus();
                xtraTabControl_Infomation.Enabled = true;
            }
            else
            {
                // On success the tabs swap, the download amount and upper-cased company name are
                // shown, and the series list for this server and tax code is bound. Its items
                // display invoiceSeries and carry CRMServiceId as their value.
                xtraTabControl_Infomation.Enabled = false;
                xtraTabControl_Action.Enabled = true;
                label_AmountNumberDownload.Text = AmountNumberDownload.ToString();
                label_ViewInforAmountNumber.Text =
                    "Số lượng tải hóa đơn " + AmountNumberDownload + "/lần";
                label_CompanyName.Text = _usernameparent.NameCustomer.ToUpper();
                var listSeri= ControllerInvoice.GetListCRMService(_comboxSelectValue, textEdit_MST.Text.Trim());
                comboBox_ListSeriInvoice.DataSource = listSeri;
                comboBox_ListSeriInvoice.DisplayMember = "invoiceSeries";
                comboBox_ListSeriInvoice.ValueMember = "CRMServiceId";
                System.Windows.Forms.MessageBox.Show(_message);
            }
            labelControl_Check.Visible = false;
            marqueeProgressBar_Check.Visible = false;
            // After each check _message is set to the support text, so a later display of _message
            // without a new check shows that text.
            _message = "Hỗ trợ: 19001234";
        }
        #endregion
        #endregion
    }
}
