/*
 * Builds the printable form of one VAT invoice. It loads the invoice's report template into the
 * form's report field, reads the invoice and item data, and writes the seller, buyer, date and QR
 * labels. It then works out the total lines, binds the item table and sets the signature blocks,
 * conversion labels and watermarks. Item rows flow through one list that is trimmed, extended with
 * discount, other-cost, service, note and detail rows, and then bound, so the order of these steps
 * is the printed row order. Besides report, the method sets the CountItem field and hooks
 * _pageinfo_PrintOnPage and _xrTableDetail_BeforePrint onto the fresh report, and a closing pass
 * swaps fonts through FontLoader.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using DownloadCALVENIXInvoices.Entity;
using DownloadCALVENIXInvoices.Controller;
using Newtonsoft.Json;
using DevExpress.XtraPrinting.Drawing;
using System.Runtime.InteropServices;
using System.Globalization;
using DevExpress.Spreadsheet;
using DownloadCALVENIXInvoices.Properties;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : XtraForm

    {
        /// <summary>
        /// Fills the XtraReport form for one VAT invoice from its stored template file, the invoice
        /// JSON and the item JSON, binds the item table and then sets the signature blocks and
        /// watermarks. The report field is replaced only when a template file is found. If it is
        /// not found, the font pass at the end runs on whatever report the field already holds.
        /// </summary>
        private void GetDataInvoiceOne(ListInvoiceGTGTOne _invoiceGTGTOne, Guid _CRMServerId,CRMIService _CRMIService)
        {
            // Every amount below is formatted with this culture, which groups digits with "." and
            // uses "," for decimals. For example, String.Format(culture, "{0:#,0.##}", 1234567.5m)
            // gives "1.234.567,5", and "{0:#,0}" on 1234.6 rounds to "1.235". The date strings in
            // this method are built without it.
            CultureInfo culture = new CultureInfo("vi-VN");

            // Stays null when the invoice carries no CRMOptions. Nearly every number below
            // branches on it. With options, the digit count comes from the matching setting
            // (DecimalQuantities, DecimalPrice, DecimalAmount, DecimalDiscount,
            // DecimalTotalAmount, DecimalTaxGTGT, DecmalTotalPay). Without options, fixed patterns
            // such as "{0:#,0}" or "{0:#,0.##}" are used.
            UsersCRMOption _usersCRMOption = null;
            if (_invoiceGTGTOne.CRMOptions != null)
            {
                // Parsed once and shared by all formatting branches. Each setting goes through
                // Convert.ToInt32 before use, so a null setting reaches
                // InvoiceUtils.generatedecimailFotmat as 0.
                _usersCRMOption = ControllerInvoice.StringtoCRMOptions(_invoiceGTGTOne.CRMOptions);
            }
            // The invoice must have a CRMServiceId, because .Value throws otherwise.
            Guid _ServiceId = _invoiceGTGTOne.CRMServiceId.Value;
            string _DateCurrent = _invoiceGTGTOne.InvoiceIssuedDate.ToString();
            // Looked up by server and service. A null result skips the whole fill inside the if
            // below, and only the font pass at the end still runs.
            CRMITemplateFile _CRMITemplateFile = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, _ServiceId);
            // The invoice's stored data record, keyed by server and invoice id. Its InvoiceInfo
            // and InvoiceItemInfo strings feed all the labels and rows. Its InvoiceXMLSign and
            // InvoiceXMLSignCQT strings later decide the signature blocks.
            ListInvoiceGTGTOneXML _ListInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);

            if (_ListInvoiceGTGTOneXML == null)
            {
                // Second source, tried only when the first lookup returned null, with the same
                // server id and invoice id.
                _ListInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            }

            // The stored XML is read first and the destination server only as a fallback. If both
            // return null, this line throws.
            InvoiceInfo _InvoiceInfo = ControllerInvoice.StringtoInvoiceInfo(_ListInvoiceGTGTOneXML.InvoiceInfo);
            // Converted from the record's item string. This is the list that is later edited and
            // bound: a base or service row may be removed or have its amount cleared, extra rows
            // are appended, and detail rows are inserted.
            List<InvoiceItemInfo> _InvoiceItemInfo = ControllerInvoice.ListInvoiceItemInfoJsonToList(_ListInvoiceGTGTOneXML.InvoiceItemInfo);
            // Filled only for AdjustmentType 5 with StyleAdjust 1 or 2, where every cell is
            // preformatted as text. In every other case it stays empty and is not bound.
            List<ControllerInvoice.InvoiceItemInfoAdujst1> _ListItem = new List<ControllerInvoice.InvoiceItemInfoAdujst1>();
            if (_CRMITemplateFile != null)
            {
                // Everything from here to the end of the using block depends on the template,
                // including all label, table, signature and watermark work.
                using (MemoryStream ms = new MemoryStream(_CRMITemplateFile.TemplateFile))
                {

                    // The loaded report replaces the form field, so every FindControl below reads
                    // the fresh template. Handlers and bindings attached below land on new
                    // controls rather than piling up on the previous invoice's report.
                    report = XtraReport.FromStream(ms, true);
                    // FindControl with true also searches nested controls and returns null for an
                    // absent name. That is why most labels are null-checked: a template may leave
                    // any of them out. The cast is a direct cast, so a control with that name but
                    // of another type throws InvalidCastException.
                    var xrlbMauSoValue = (XRLabel)report.FindControl("xrlbMauSoValue", true);
                    if (xrlbMauSoValue != null)
                    {
                        // The template code and series come from the parsed invoice data, not from
                        // the invoice list object.
                        xrlbMauSoValue.Text = _InvoiceInfo.templateCode;
                    }
                    var xrlbKyHieuValue = (XRLabel)report.FindControl("xrlbKyHieuValue", true);
                    if (xrlbKyHieuValue != null)
                    {
                        xrlbKyHieuValue.Text = _InvoiceInfo.invoiceSeries;
                    }
                    var xrlbSoValue = (XRLabel)report.FindControl("xrlbSoValue", true);
                    if (xrlbSoValue != null && _invoiceGTGTOne.InvoiceNumber != null)
                    {
                        // D7 left-pads to seven digits, so number 42 prints "0000042". With no
                        // number, the template's own text stays.
                        xrlbSoValue.Text = _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7");
                    }
                    var xrlbMaCQT = (XRLabel)report.FindControl("xrlbMaCQT", true);
                    if (xrlbMaCQT != null)
                    {
                        if (_invoiceGTGTOne.MCCQT != null)
                        {
                            // Set only when present. Otherwise the label keeps the template text.
                            xrlbMaCQT.Text = _invoiceGTGTOne.MCCQT;
                        }
                    }

                    #region logo
                    // A false Logo flag means the logo is drawn from LogoFile. Blurred below
                    // follows the same inverted meaning. Both flags must have a value.
                    if (_CRMITemplateFile.Logo.Value == false)
                    {
                        // The logo is decoded from the base64 text in LogoFile. Text that is not
                        // valid base64 makes Convert.FromBase64String throw FormatException, which
                        // is not caught here and ends the method.
                        var xrptLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                        if (xrptLogo != null)
                        {

                            xrptLogo.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(_CRMITemplateFile.LogoFile)));
                            // StretchImage fills the template's picture box whatever the logo's
                            // own size or aspect.
                            xrptLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;

                        }
                    }
                    else
                    {
                        var xrptLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                        if (xrptLogo != null)
                        {
                            // Clearing the image hides any logo saved in the template.
                            xrptLogo.Image = null;

                        }
                    }
                    #endregion

                    #region imageLogo
                    if (_CRMITemplateFile.Blurred.Value == false)
                    {
                        // The pattern is base64 in PatternBlurredFile and is decoded the same way
                        // as the logo, with the same FormatException on bad text.
                        report.Watermark.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(_CRMITemplateFile.PatternBlurredFile)));
                    }
                    else
                    {
                        // A null image removes any pattern the template brought along.
                        report.Watermark.Image = null;
                    }
                    #endregion

                    #region xrlbDate
                    // The date label is filled inside a try whose catch is empty. Any exception
                    // here leaves the label with the template text, and the method goes on.
                    try
                    {
                        var xrlbDate = (XRLabel)report.FindControl("xrlbDate", true);
                        if (xrlbDate != null)
                        {
                            // Only a true IsHoldDate uses the issued date; anything else uses
                            // DateCreate. In both cases a missing date falls back to the current
                            // time. Day 5 of month 3 gives "Ngày 05 Tháng 03 Năm ", then the
                            // four-digit year and a trailing space.
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate != null)
                                {
                                    xrlbDate.Text = "Ngày " + string.Format("{0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = "Ngày " + string.Format("{0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                            else
                            {
                                if (_invoiceGTGTOne.DateCreate != null)
                                {
                                    xrlbDate.Text = "Ngày " + string.Format("{0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = "Ngày " + string.Format("{0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion

                    #region xrlbDateEN
                    try
                    {
                        // The bilingual date follows the same source rules as xrlbDate above, in
                        // its own try with an empty catch.
                        var xrlbDateEN = (XRLabel)report.FindControl("xrlbDateEN", true);
                        if (xrlbDateEN != null)
                        {
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate != null)
                                {
                                    // The template's own text picks the English word. If it
                                    // contains "date" (a case-sensitive check), the label reads
                                    // "Ngày (date) ..."; otherwise it reads "Ngày (day) ...". The
                                    // check reads the template text before that text is replaced.
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = "Ngày (date) " + string.Format("{0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = "Ngày (day) " + string.Format("{0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }

                                }
                                else
                                {
                                    // With no issued date the current time is used, and the same
                                    // "date" or "day" choice is made from the template text.
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = "Ngày (date) " + string.Format("{0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = "Ngày (day) " + string.Format("{0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }
                            }
                            else
                            {
                                if (_invoiceGTGTOne.DateCreate != null)
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = "Ngày (date) " + string.Format("{0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = "Ngày (day) " + string.Format("{0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                    }

                                }
                                else
                                {
                                    // With no DateCreate the current time is used, and the word
                                    // choice again follows the template text.
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = "Ngày (date) " + string.Format("{0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = "Ngày (day) " + string.Format("{0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion

                    #region xrlbCompanyName
                    // Seller name, tax code and address are copied as they are, so a null value
                    // clears the template text rather than keeping it.
                    var xrlbCompanyName = (XRLabel)report.FindControl("xrlbCompanyName", true);
                    if (xrlbCompanyName != null)
                    {
                        xrlbCompanyName.Text = _InvoiceInfo.sellerLegalName;
                    }
                    #endregion

                    #region xrlbCompanyTaxValue
                    var xrlbCompanyTaxValue = (XRLabel)report.FindControl("xrlbCompanyTaxValue", true);
                    if (xrlbCompanyTaxValue != null)
                    {
                        xrlbCompanyTaxValue.Text = _InvoiceInfo.sellerTaxCode;
                    }
                    #endregion

                    #region xrlbCompanyAddressValue
                    var xrlbCompanyAddressValue = (XRLabel)report.FindControl("xrlbCompanyAddressValue", true);
                    if (xrlbCompanyAddressValue != null)
                    {
                        xrlbCompanyAddressValue.Text = _InvoiceInfo.sellerAddressLine;
                    }
                    #endregion

                    #region xrlbEmail
                    // Email, phone, fax and website are written only when non-empty. An empty or
                    // null value leaves whatever text the template has in that label.
                    if (_InvoiceInfo.sellerEmail != "" && _InvoiceInfo.sellerEmail != null)
                    {
                        var xrlbEmail = (XRLabel)report.FindControl("xrlbEmail", true);
                        if (xrlbEmail != null)
                        {
                            xrlbEmail.Text = _InvoiceInfo.sellerEmail;
                        }
                    }
                    #endregion

                    #region xrlbCompanyPhoneValue
                    if (_InvoiceInfo.sellerPhoneNumber != "" && _InvoiceInfo.sellerPhoneNumber != null)
                    {
                        var xrlbCompanyPhoneValue = (XRLabel)report.FindControl("xrlbCompanyPhoneValue", true);
                        if (xrlbCompanyPhoneValue != null)
                        {
                            xrlbCompanyPhoneValue.Text = _InvoiceInfo.sellerPhoneNumber;
                        }
                    }
                    #endregion

                    #region xrlbCompanyFaxValue
                    if (_InvoiceInfo.sellerFax != "" && _InvoiceInfo.sellerFax != null)
                    {
                        var xrlbCompanyFaxValue = (XRLabel)report.FindControl("xrlbCompanyFaxValue", true);
                        if (xrlbCompanyFaxValue != null)
                        {
                            xrlbCompanyFaxValue.Text = _InvoiceInfo.sellerFax;
                        }
                    }
                    #endregion

                    #region xrlbWebsite
                    if (_InvoiceInfo.sellerWebsite != "" && _InvoiceInfo.sellerWebsite != null)
                    {
                        var xrlbWebsite = (XRLabel)report.FindControl("xrlbWebsite", true);
                        if (xrlbWebsite != null)
                        {
                            xrlbWebsite.Text = _InvoiceInfo.sellerWebsite;
                        }
                    }

                    #endregion

                    #region CompanyAccountValue
                    // Written when either part exists. String concatenation turns a null part into
                    // an empty string, so account "123" with no bank name gives "123 " with a
                    // trailing space.
                    if (_InvoiceInfo.sellerBankAccount != null || _InvoiceInfo.sellerBankName != null)
                    {
                        var xrlbCompanyAccountValue = (XRLabel)report.FindControl("xrlbCompanyAccountValue", true);
                        if (xrlbCompanyAccountValue != null)
                        {
                            xrlbCompanyAccountValue.Text = _InvoiceInfo.sellerBankAccount+" "+ _InvoiceInfo.sellerBankName;
                        }
                    }
                    #endregion

                    #region xrlbSellerInfoOther1
                    // Each of the four extra seller fields is set inside its own try with an empty
                    // catch, so a failure in one does not stop the others. A null value leaves the
                    // template text.
                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther1 != null)
                        {
                            var xrlbSellerInfoOther1 = (XRLabel)report.FindControl("xrlbSellerInfoOther1", true);
                            if (xrlbSellerInfoOther1 != null)
                            {
                                xrlbSellerInfoOther1.Text = _InvoiceInfo.sellerInfoOther1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    #endregion

                    #region  xrlbSellerInfoOther2
                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther2 != null)
                        {
                            var xrlbSellerInfoOther2 = (XRLabel)report.FindControl("xrlbSellerInfoOther2", true);
                            if (xrlbSellerInfoOther2 != null)
                            {
                                xrlbSellerInfoOther2.Text = _InvoiceInfo.sellerInfoOther2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    #endregion

                    #region xrlbSellerInfoOther3
                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther3 != null)
                        {
                            var xrlbSellerInfoOther3 = (XRLabel)report.FindControl("xrlbSellerInfoOther3", true);
                            if (xrlbSellerInfoOther3 != null)
                            {
                                xrlbSellerInfoOther3.Text = _InvoiceInfo.sellerInfoOther3;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    #endregion

                    #region xrlbSellerInfoOther4
                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther4 != null)
                        {
                            var xrlbSellerInfoOther4 = (XRLabel)report.FindControl("xrlbSellerInfoOther4", true);
                            if (xrlbSellerInfoOther4 != null)
                            {
                                xrlbSellerInfoOther4.Text = _InvoiceInfo.sellerInfoOther4;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    #endregion

                    #region xrlbConsumerValue
                    // Buyer fields from here use a plain null check. An empty string therefore
                    // does overwrite the template text, unlike the seller contact fields above.
                    if (_InvoiceInfo.buyerContactPersonName != null)
                    {
                        var xrlbConsumerValue = (XRLabel)report.FindControl("xrlbConsumerValue", true);
                        if (xrlbConsumerValue != null)
                        {
                            xrlbConsumerValue.Text = _InvoiceInfo.buyerContactPersonName;
                        }
                    }
                    #endregion

                    #region xrlbCusNameValue
                    if (_InvoiceInfo.buyerLegalName != null)
                    {
                        var xrlbCusNameValue = (XRLabel)report.FindControl("xrlbCusNameValue", true);
                        if (xrlbCusNameValue != null)
                        {
                            xrlbCusNameValue.Text = _InvoiceInfo.buyerLegalName;
                        }
                    }
                    #endregion

                    #region xrlbCusTaxValue
                    if (_InvoiceInfo.buyerTaxCode != null)
                    {
                        var xrlbCusTaxValue = (XRLabel)report.FindControl("xrlbCusTaxValue", true);
                        if (xrlbCusTaxValue != null)
                        {
                            xrlbCusTaxValue.Text = _InvoiceInfo.buyerTaxCode;
                        }
                    }
                    #endregion

                    #region xrlbCusAddressValue
                    if (_InvoiceInfo.buyerAddressLine != null)
                    {
                        var xrlbCusAddressValue = (XRLabel)report.FindControl("xrlbCusAddressValue", true);
                        if (xrlbCusAddressValue != null)
                        {
                            xrlbCusAddressValue.Text = _InvoiceInfo.buyerAddressLine;
                        }
                    }

                    #endregion

                    #region xrlbCCCDValue
                    var xrlbCCCD = (XRLabel)report.FindControl("xrlbCCCD", true);
                    if (xrlbCCCD != null)
                    {
                        xrlbCCCD.Text = _InvoiceInfo.CCCDan;
                        if (string.IsNullOrEmpty(xrlbCCCD.Text))
                        {
                            // If the CCCD number is null or empty, the passport number is shown in
                            // its place.
                            xrlbCCCD.Text = _InvoiceInfo.buyerSHChieu;
                        }
                    }
                    #endregion
                    #region xrlbHoChieu
                    var xrlbHoChieu = (XRLabel)report.FindControl("xrlbHoChieu", true);
                    if (xrlbHoChieu != null)
                    {
                        // The passport label is filled whatever the CCCD label holds. When CCCD is
                        // empty and both labels exist, the passport number appears in both.
                        xrlbHoChieu.Text = _InvoiceInfo.buyerSHChieu;
                    }

                    #endregion

                    #region xrlbMQHNSValue
                    var xrlbMQHNSValue = (XRLabel)report.FindControl("xrlbMQHNSValue", true);
                    if (xrlbMQHNSValue != null)
                    {
                        // Copied without a check, so null clears the label.
                        xrlbMQHNSValue.Text = _InvoiceInfo.buyerMDVQHNSach;
                    }
                    #endregion

                    #region xrlbCusPhoneValue
                    if (_InvoiceInfo.buyerPhoneNumber != null)
                    {
                        var xrlbCusPhoneValue = (XRLabel)report.FindControl("xrlbCusPhoneValue", true);
                        if (xrlbCusPhoneValue != null)
                        {
                            xrlbCusPhoneValue.Text = _InvoiceInfo.buyerPhoneNumber;
                        }
                    }
                    #endregion

                    #region xrlbCusEmailValue
                    if (_InvoiceInfo.buyerEmail != null)
                    {
                        var xrlbCusEmailValue = (XRLabel)report.FindControl("xrlbCusEmailValue", true);
                        if (xrlbCusEmailValue != null)
                        {
                            xrlbCusEmailValue.Text = _InvoiceInfo.buyerEmail;
                        }
                    }
                    #endregion

                    #region xrlbCusPayValue
                    if (_InvoiceInfo.paymentMethodName != null)
                    {
                        var xrlbCusPayValue = (XRLabel)report.FindControl("xrlbCusPayValue", true);
                        if (xrlbCusPayValue != null)
                        {
                            xrlbCusPayValue.Text = _InvoiceInfo.paymentMethodName;
                        }
                    }
                    #endregion

                    #region xrlbCusAccountValue
                    if (_InvoiceInfo.buyerBankAccount != null)
                    {
                        var xrlbCusAccountValue = (XRLabel)report.FindControl("xrlbCusAccountValue", true);
                        if (xrlbCusAccountValue != null)
                        {
                            xrlbCusAccountValue.Text = _InvoiceInfo.buyerBankAccount;
                        }
                    }
                    else
                    {
                        var xrlbCusAccountValue = (XRLabel)report.FindControl("xrlbCusAccountValue", true);
                        if (xrlbCusAccountValue != null)
                        {
                            xrlbCusAccountValue.Text = _InvoiceInfo.buyerBankAccount;
                        }
                    }
                    #endregion

                    #region  xrlbCusInfoOrther
                    // Unlike most buyer fields, a null value here clears the label to an empty
                    // string instead of leaving the template text.
                    if (_InvoiceInfo.buyerInfoOther != null)
                    {
                        var xrlbCusInfoOrther = (XRLabel)report.FindControl("xrlbCusInfoOrther", true);
                        if (xrlbCusInfoOrther != null)
                        {
                            xrlbCusInfoOrther.Text = _InvoiceInfo.buyerInfoOther;
                        }
                    }
                    else
                    {
                        var xrlbCusInfoOrther = (XRLabel)report.FindControl("xrlbCusInfoOrther", true);
                        if (xrlbCusInfoOrther != null)
                        {
                            xrlbCusInfoOrther.Text = "";
                        }
                    }
                    #endregion

                    #region QrCode
                    // The QR text is built only when the template has a QrCode control. The date
                    // and number defaults written in this block change the invoice object only in
                    // that case.
                    var Qrcode = (XRBarCode)report.FindControl("QrCode", true);
                    if (Qrcode != null)
                    {

                        // Missing values are written back to the invoice object so the QR text can
                        // call .Value on them. These defaults stay on the object after this method
                        // returns.
                        if (_invoiceGTGTOne.InvoiceIssuedDate == null)
                        {
                            _invoiceGTGTOne.InvoiceIssuedDate = DateTime.Now;
                        }
                        if (_invoiceGTGTOne.InvoiceNumber == null)
                        {
                            _invoiceGTGTOne.InvoiceNumber = 0;
                        }
                        // Signed invoices add the lookup code (the invoice id as 32 uppercase hex
                        // characters) after a "|" separator.
                        if (!Convert.ToBoolean(_invoiceGTGTOne.isSign))
                        {
                            // The QR payload joins labelled fields with ";" in a fixed order:
                            // seller tax code, template code, series, seven-digit number, total to
                            // pay, VAT amount and issue date. The "/" in "dd/MM/yyyy" is the
                            // current culture's date separator, since this ToString is called
                            // without the vi-VN culture.
                            if (_usersCRMOption != null)
                            {
                                // With options, the total to pay uses DecmalTotalPay and the VAT
                                // uses DecimalTaxGTGT, both turned into a format string by
                                // InvoiceUtils.generatedecimailFotmat. The totalPay label below
                                // uses the same setting, so the QR amount and the printed total
                                // agree.
                                Qrcode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";" + "Mẫu số : " + _InvoiceInfo.templateCode + ";" + "Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";" + "Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";" + "Tổng tiền TT : " + String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay) + ";" + "Số tiền thuế : " + String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT) + ";" + "Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // Without options, both amounts use "{0:#,0.##}": a total of
                                // 1500000 prints "1.500.000", and 1234.5 prints "1.234,5".
                                Qrcode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";" + "Mẫu số : " + _InvoiceInfo.templateCode + ";" + "Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";" + "Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";" + "Tổng tiền TT : " + String.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalPay) + ";" + "Số tiền thuế : " + String.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalAmountVAT) + ";" + "Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                // Same payload as the unsigned case with the lookup code appended,
                                // so a reader can split on "|" to separate it.
                                Qrcode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";" + "Mẫu số : " + _InvoiceInfo.templateCode + ";" + "Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";" + "Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";" + "Tổng tiền TT : " + String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay) + ";" + "Số tiền thuế : " + String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT) + ";" + "Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                            else
                            {
                                Qrcode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";" + "Mẫu số : " + _InvoiceInfo.templateCode + ";" + "Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";" + "Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";" + "Tổng tiền TT : " + String.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalPay) + ";" + "Số tiền thuế : " + String.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalAmountVAT) + ";" + "Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                        }
                    }
                    #endregion

                    #region pagebreakPagination
                    // The pagination break from the template is hidden for every invoice this
                    // method fills.
                    var pageBreakPagination = (XRPageBreak)report.FindControl("pageBreakPagination", true);
                    if (pageBreakPagination != null)
                    {
                        pageBreakPagination.Visible = false;
                    }
                    #endregion

                    #region total
                    // new decimal() is 0. It is used as the zero to compare against and as the
                    // default subtraction when no service row is found.
                    decimal _tempValue = new decimal();
                    decimal? _tempAmountWithoutVat = _tempValue;
                    var totalServiceCoVAT = (XRLabel)report.FindControl("totalServiceCoVAT", true);
                    if (totalServiceCoVAT != null)
                    {
                        // AdjustmentType 5 with StyleAdjust 1 prints "/" in this and every other
                        // total label below. It also skips the search for a service row, so
                        // _tempAmountWithoutVat stays 0.
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            totalServiceCoVAT.Text = "/";
                        }
                        else
                        {
                            // The label starts at "0" and keeps it when no item matches either
                            // case below. Only the first matching item is used, because both
                            // branches break.
                            totalServiceCoVAT.Text = "0";
                            foreach (var item in _InvoiceItemInfo)
                            {
                                if (item.StyleAdjust == 0)
                                {
                                    // The subtracted amount must be remembered before the row is
                                    // removed. totalSellingAmount below prints
                                    // totalAmountWithoutVATDiscount minus this value, for example
                                    // 1,000,000 - 200,000 = 800,000. If no row matches, the value
                                    // stays 0.
                                    _tempAmountWithoutVat = item.TotalAmountWithoutVat;
                                    if (_usersCRMOption != null)
                                    {
                                        // The service amount uses DecimalDiscount from the
                                        // options, like the other total labels in this region.
                                        // Without options, "{0:#,0}" rounds to whole units, so
                                        // 200000.4 prints "200.000".
                                        totalServiceCoVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        totalServiceCoVAT.Text = String.Format(culture, "{0:#,0}", item.TotalAmountWithoutVat);
                                    }
                                    // Removing an element from the list being enumerated is
                                    // allowed here only because the break below leaves the foreach
                                    // at once. If the break is dropped, the next MoveNext throws
                                    // InvalidOperationException.
                                    _InvoiceItemInfo.Remove(item);
                                    break;
                                }
                                else if ((item.StyleAdjust == 1 || item.StyleAdjust == 2) && item.checkService == true)
                                {
                                    // Rows with StyleAdjust 1 or 2 count only when checkService is
                                    // true. Their amount is captured the same way as for a base
                                    // row.
                                    _tempAmountWithoutVat = item.TotalAmountWithoutVat;
                                    if (_usersCRMOption != null)
                                    {
                                        totalServiceCoVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        totalServiceCoVAT.Text = String.Format(culture, "{0:#,0}", item.TotalAmountWithoutVat);
                                    }
                                    // A flagged service line stays in the list, but its amount is
                                    // cleared. The adjust rows built later then print "/" for it,
                                    // so the amount does not show both in the total and in the
                                    // table.
                                    item.TotalAmountWithoutVat = null;
                                    break;
                                }
                            }
                        }
                    }
                    var totalSellingAmount = (XRLabel)report.FindControl("totalSellingAmount", true);
                    if (totalSellingAmount != null)
                    {
                        // Without a style-1 adjustment, this prints the invoice's total before
                        // discount minus the amount taken out above. If
                        // totalAmountWithoutVATDiscount is null, the lifted subtraction gives null
                        // and String.Format writes an empty string.
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            totalSellingAmount.Text = "/";
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                totalSellingAmount.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalAmountWithoutVATDiscount - _tempAmountWithoutVat);
                            }
                            else
                            {
                                totalSellingAmount.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVATDiscount - _tempAmountWithoutVat);
                            }
                        }

                    }

                    // A discount is shown in the totalDiscount label or, when the template has
                    // none, as an extra row. The row object is created up front but added to the
                    // list only in that second case.
                    if (_InvoiceInfo.totalDiscount != null)
                    {
                        InvoiceItemInfo item = new InvoiceItemInfo();
                        item.InvoiceItemId = Guid.NewGuid();
                        var totalDiscount = (XRLabel)report.FindControl("totalDiscount", true);
                        if (totalDiscount != null)
                        {
                            if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                            {
                                totalDiscount.Text = "/";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    // Formatted with DecimalDiscount. Without options, "{0:#,0}"
                                    // prints a discount of 50000 as "50.000".
                                    totalDiscount.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalDiscount);
                                }
                                else
                                {
                                    totalDiscount.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalDiscount);
                                }
                            }
                        }
                        else
                        {
                            // This path runs only when the template has no totalDiscount label.
                            // The discount then prints as an extra table row. A zero discount adds
                            // no row.
                            if (_InvoiceInfo.totalDiscount != _tempValue)
                            {
                                // A non-empty DiscountNote becomes the row's name; otherwise the
                                // fixed Vietnamese discount title is used. The amount goes in
                                // TotalAmountWithoutVat, the member bound to the amount cell.
                                if (_InvoiceInfo.DiscountNote != "" && _InvoiceInfo.DiscountNote != null)
                                {
                                    item.itemName = _InvoiceInfo.DiscountNote;
                                    item.TotalAmountWithoutVat = _InvoiceInfo.totalDiscount;
                                }
                                else
                                {
                                    item.itemName = "Chiết khấu";
                                    item.TotalAmountWithoutVat = _InvoiceInfo.totalDiscount;
                                }
                                _InvoiceItemInfo.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (_InvoiceInfo.totalDiscount == null)
                        {
                            // With no discount value the label reads "0", and a style-1 adjustment
                            // then overwrites that with "/".
                            var totalDiscount = (XRLabel)report.FindControl("totalDiscount", true);
                            if (totalDiscount != null)
                            {
                                totalDiscount.Text = "0";
                                if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                                {
                                    totalDiscount.Text = "/";
                                }
                            }
                        }
                    }

                    // Other costs are never written to a label. A non-null, nonzero total always
                    // becomes an extra row with the fixed Vietnamese title. For a null total the
                    // first comparison is true (lifted != with null), and the null check then
                    // stops it.
                    if (_InvoiceInfo.totalOther != _tempValue && _InvoiceInfo.totalOther != null)
                    {
                        InvoiceItemInfo item = new InvoiceItemInfo();
                        item.InvoiceItemId = Guid.NewGuid();
                        item.itemName = "Chi phí khác";
                        item.TotalAmountWithoutVat = _InvoiceInfo.totalOther;
                        _InvoiceItemInfo.Add(item);

                    }
                    // The service total follows the discount pattern: the label when the template
                    // has totalService, otherwise a row when the value is nonzero. Unlike the
                    // discount label, this label has no style-1 override and is formatted for
                    // adjustment invoices too.
                    if (_InvoiceInfo.totalService != null)
                    {
                        InvoiceItemInfo item = new InvoiceItemInfo();
                        item.InvoiceItemId = Guid.NewGuid();
                        var totalService = (XRLabel)report.FindControl("totalService", true);
                        if (totalService != null)
                        {
                            if (_usersCRMOption != null)
                            {
                                totalService.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalService);
                            }
                            else
                            {
                                totalService.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalService);
                            }
                        }
                        else
                        {
                            if (_InvoiceInfo.totalService != _tempValue)
                            {
                                item.itemName = "Phí dịch vụ";
                                item.TotalAmountWithoutVat = _InvoiceInfo.totalService;
                                _InvoiceItemInfo.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (_InvoiceInfo.totalService == null)
                        {
                            var totalService = (XRLabel)report.FindControl("totalService", true);
                            if (totalService != null)
                            {
                                // A null service total prints "/", where a null discount prints
                                // "0".
                                totalService.Text = "/";
                            }
                        }
                    }
                    #endregion

                    #region invoiceNote
                    // The note is appended after the discount, other-cost and service rows, so it
                    // prints last among the added rows. It is wrapped in parentheses with no
                    // amount, so note "abc" gives a row named "(abc)".
                    if (_InvoiceInfo.invoiceNote != "" && _InvoiceInfo.invoiceNote != null)
                    {
                        InvoiceItemInfo item = new InvoiceItemInfo();
                        item.InvoiceItemId = Guid.NewGuid();
                        item.itemName = "(" + _InvoiceInfo.invoiceNote + ")";
                        _InvoiceItemInfo.Add(item);
                    }
                    #endregion

                    #region taoListitemAdjust
                    // The binding source is chosen here. AdjustmentType 5 with StyleAdjust 1 or 2
                    // binds the preformatted text rows, and every other case binds
                    // _InvoiceItemInfo itself. The region after this depends on that choice,
                    // because it casts DataSource back to List<InvoiceItemInfo>.
                    if (_invoiceGTGTOne.AdjustmentType == 5)
                    {
                        if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // For adjustment styles 1 and 2, every cell is formatted into a string
                            // row. Null or zero values print "/". TotalAmountWithoutVat shows "/"
                            // only when it is null, so a zero amount prints as 0.
                            foreach (var item in _InvoiceItemInfo)
                            {
                                // Id, line number and name are copied unchanged. Every other
                                // column becomes display text here, using the same option settings
                                // as the bound cells would.
                                ControllerInvoice.InvoiceItemInfoAdujst1 item1 = new ControllerInvoice.InvoiceItemInfoAdujst1();
                                item1.InvoiceItemId = item.InvoiceItemId;
                                item1.lineNumber = item.lineNumber;
                                item1.itemName = item.itemName;
                                // Text columns show "/" when null or empty.
                                if (item.unitName == null || item.unitName == "")
                                {
                                    item1.unitName = "/";
                                }
                                else
                                {
                                    item1.unitName = item.unitName;
                                }
                                // Quantity uses DecimalQuantities, or by default "{0:#,0.####}",
                                // which keeps up to four decimals, so 2.5 prints "2,5". Null or
                                // zero prints "/".
                                if (item.Quantities == null || item.Quantities == 0)
                                {
                                    item1.Quantities = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        item1.Quantities = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalQuantities)), item.Quantities);
                                    }
                                    else
                                    {
                                        item1.Quantities = String.Format(culture, "{0:#,0.####}", item.Quantities);
                                    }
                                }
                                // Unit price uses DecimalPrice with the same four-decimal default,
                                // and 0 or null prints "/".
                                if (item.unitPrice == null || item.unitPrice == 0)
                                {
                                    item1.unitPrice = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        item1.unitPrice = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalPrice)), item.unitPrice);
                                    }
                                    else
                                    {
                                        item1.unitPrice = String.Format(culture, "{0:#,0.####}", item.unitPrice);
                                    }

                                }
                                // VAT percentage ignores the options and always uses "{0:#,0.##}",
                                // so 8 prints "8" and 0 prints "/".
                                if (item.vatPercentage == null || item.vatPercentage == 0)
                                {
                                    item1.vatPercentage = "/";
                                }
                                else
                                {
                                    item1.vatPercentage = String.Format(culture, "{0:#,0.##}", item.vatPercentage);
                                }
                                if (item.TotalAmountWithoutVat == null)
                                {
                                    item1.TotalAmountWithoutVat = "/";
                                }
                                else
                                {
                                    // The amount uses DecimalAmount, the same setting the bound
                                    // amount cell uses in the other path.
                                    if (_usersCRMOption != null)
                                    {
                                        item1.TotalAmountWithoutVat = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalAmount)), item.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        item1.TotalAmountWithoutVat = String.Format(culture, "{0:#,0.##}", item.TotalAmountWithoutVat);
                                    }
                                }
                                if (item.discountPercentage == null || item.discountPercentage == 0)
                                {
                                    item1.discountPercentage = "/";
                                }
                                else
                                {
                                    item1.discountPercentage = String.Format(culture, "{0:#,0.##}", item.discountPercentage);
                                }
                                // Discount amount uses DecimalDiscount, line total uses
                                // DecimalTotalAmount, and VAT amount uses DecimalTaxGTGT. Each
                                // falls back to "{0:#,0.##}" without options, and each prints "/"
                                // for null or zero.
                                if (item.discountAmount == null || item.discountAmount == 0)
                                {
                                    item1.discountAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        item1.discountAmount = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item.discountAmount);
                                    }
                                    else
                                    {
                                        item1.discountAmount = String.Format(culture, "{0:#,0.##}", item.discountAmount);
                                    }

                                }
                                if (item.TotalAmount == null || item.TotalAmount == 0)
                                {
                                    item1.TotalAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        item1.TotalAmount = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), item.TotalAmount);
                                    }
                                    else
                                    {
                                        item1.TotalAmount = String.Format(culture, "{0:#,0.##}", item.TotalAmount);
                                    }
                                }
                                if (item.vatAmount == null || item.vatAmount == 0)
                                {
                                    item1.vatAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        item1.vatAmount = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), item.vatAmount);
                                    }
                                    else
                                    {
                                        item1.vatAmount = String.Format(culture, "{0:#,0.##}", item.vatAmount);
                                    }
                                }
                                // VAT code and item code are plain text and become "/" when null
                                // or empty.
                                if (item.vatcode == null || item.vatcode == "")
                                {
                                    item1.vatcode = "/";
                                }
                                else
                                {
                                    item1.vatcode = item.vatcode;
                                }
                                if (item.itemCode == null || item.itemCode == "")
                                {
                                    item1.itemCode = "/";
                                }
                                else
                                {
                                    item1.itemCode = item.itemCode;
                                }
                                // Rows are added in the order of _InvoiceItemInfo, so the
                                // discount, other-cost, service and note rows appended above keep
                                // their places at the end.
                                _ListItem.Add(item1);

                            }
                            // CountItem records how many rows are bound. For non-adjustment
                            // invoices it is set again after the detail rows are inserted.
                            report.DataSource = _ListItem;
                            CountItem = _ListItem.Count;
                        }
                        else
                        {
                            // AdjustmentType 5 with any other style binds the typed list without
                            // preformatting. Because the detail-row region below checks
                            // AdjustmentType, it also skips that step.
                            report.DataSource = _InvoiceItemInfo;
                            CountItem = _InvoiceItemInfo.Count;
                        }
                    }
                    else
                    {
                        report.DataSource = _InvoiceItemInfo;
                        CountItem = _InvoiceItemInfo.Count;
                    }
                    #endregion

                    #region itemNameHHDTrung
                    // These optional detail cells are looked up once. When a cell exists, the
                    // matching detail value goes into that column of the parent row. When it is
                    // missing, the value prints as an extra row under the parent.
                    var BKSPTVChuyen = (XRTableCell)report.FindControl("xrTableCellBKSPTVChuyen", true);
                    var SKhung = (XRTableCell)report.FindControl("xrTableCellSKhung", true);
                    var SMay = (XRTableCell)report.FindControl("xrTableCellSMay", true);
                    var TNGHang = (XRTableCell)report.FindControl("xrTableCellTNGHang", true);
                    var DCNGHang = (XRTableCell)report.FindControl("xrTableCellDCNGHang", true);
                    var MSTNGHang = (XRTableCell)report.FindControl("xrTableCellMSTNGHang", true);
                    var MDDNGHang = (XRTableCell)report.FindControl("xrTableCellMDDNGHang", true);
                    if (_invoiceGTGTOne.AdjustmentType != 5)
                    {
                        // This is the same list object as _InvoiceItemInfo, because DataSource was
                        // set to it when AdjustmentType is not 5. Inserts here therefore change
                        // the rows the report prints. With any other list type the cast gives
                        // null, and Count throws.
                        var invoiceItems = report.DataSource as List<InvoiceItemInfo>;
                        for (int i = 0; i < invoiceItems.Count; i++)
                        {
                            // Only rows with Tchat 5 carry detail entries. Their ListHHDTrung must
                            // be non-null, since a foreach over null throws
                            // NullReferenceException.
                            if (invoiceItems[i].Tchat == 5)
                            {
                                List<InvoiceItemHHDTrung> invoiceItemHHDTrungs = invoiceItems[i].ListHHDTrung;
                                // IndexOf on the same element returns i itself, so index starts at
                                // the parent row. Each insert goes just after the last inserted
                                // row, which keeps the detail rows in the order of ListHHDTrung.
                                // Inserted rows also raise invoiceItems.Count, so the loop reaches
                                // them too. They are skipped only because their Tchat is not 5.
                                int index = _InvoiceItemInfo.IndexOf(_InvoiceItemInfo[i]);
                                foreach (var item in invoiceItemHHDTrungs)
                                {
                                    InvoiceItemInfo invoiceItem = new InvoiceItemInfo();
                                    string itemname = "";
                                    // TTruong is matched exactly and case-sensitively, and an
                                    // entry with any other name is skipped. For example, a parent
                                    // at index 2 with SKhung then SMay entries, and neither cell
                                    // in the template, gets "Số khung: ..." at index 3 and "Số
                                    // máy: ..." at index 4.
                                    switch (item.TTruong)
                                    {
                                        case "SKhung":
                                            if (SKhung != null)
                                            {
                                                // The value is stored on the parent row and shown
                                                // through the SKhung binding added further down. The
                                                // other cases work the same way for their own cells.
                                                invoiceItems[i].SKhung = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số khung";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                // The inserted row has only itemName set here. It
                                                // prints as its own line through the same bindings
                                                // as every other row.
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "SMay":
                                            if (SMay != null)
                                            {
                                                invoiceItems[i].SMay = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số máy";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "BKSPTVChuyen":
                                            if (BKSPTVChuyen != null)
                                            {
                                                invoiceItems[i].BKSPTVChuyen = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Biển kiểm soát phương tiện vận chuyển";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "TNGHang":
                                            if (TNGHang != null)
                                            {
                                                invoiceItems[i].TNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Tên người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "DCNGHang":
                                            if (DCNGHang != null)
                                            {
                                                invoiceItems[i].DCNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Địa chỉ người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "MSTNGHang":
                                            if (MSTNGHang != null)
                                            {
                                                invoiceItems[i].MSTNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "MST người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                        case "MDDNGHang":
                                            if (MDDNGHang != null)
                                            {
                                                invoiceItems[i].MDDNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Mã định danh người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index = index + 1;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Recounted after the inserts, so CountItem includes the detail rows
                        // printed as their own lines.
                        CountItem = invoiceItems.Count;
                    }
                    #endregion
                    // Set on each freshly loaded report, so content wider than a page is split by
                    // the smart mode whatever the template had.
                    report.HorizontalContentSplitting = DevExpress.XtraPrinting.HorizontalContentSplitting.Smart;
                    #region xrTableCellSTT
                    var xrTableCellSTT = (XRTableCell)report.FindControl("xrTableCellSTT", true);
                    // The STT, production, unit, quantity, price and amount cells are cast and
                    // used without a null check. Every template must contain them. The same
                    // applies to PageInfo and xrTableDetail.
                    xrTableCellSTT.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "lineNumber") });

                    #endregion
                    #region xrTableCellProduction
                    var xrTableCellProduction = (XRTableCell)report.FindControl("xrTableCellProduction", true);
                    // Multiline lets long names, including the added discount-note and detail
                    // rows, wrap across lines within the cell.
                    xrTableCellProduction.Multiline = true;
                    // Binds each printed row's itemName to the product cell. This works for both
                    // bound list types, as both have an itemName member.
                    xrTableCellProduction.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "itemName") });
                    // Each optional detail cell is bound to the parent-row property of the same
                    // name that the previous region filled. A template without the cell leaves
                    // that value to the inserted rows instead.
                    if (BKSPTVChuyen != null)
                    {
                        BKSPTVChuyen.Multiline = true;
                        BKSPTVChuyen.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "BKSPTVChuyen") });
                    }
                    if (SKhung != null)
                    {
                        SKhung.Multiline = true;

                        SKhung.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SKhung") });
                    }
                    if (SMay != null)
                    {
                        SMay.Multiline = true;
                        SMay.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SMay") });
                    }
                    if (TNGHang != null)
                    {
                        TNGHang.Multiline = true;
                        TNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TNGHang") });
                    }
                    if (DCNGHang != null)
                    {
                        DCNGHang.Multiline = true;
                        DCNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DCNGHang") });
                    }
                    if (MSTNGHang != null)
                    {
                        MSTNGHang.Multiline = true;
                        MSTNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MSTNGHang") });
                    }
                    if (MDDNGHang != null)
                    {
                        MDDNGHang.Multiline = true;
                        MDDNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MDDNGHang") });
                    }
                    #endregion

                    #region xrTableCellUnitName
                    var xrTableCellUnitName = (XRTableCell)report.FindControl("xrTableCellUnitName", true);
                    // Bound by member name, so both the typed rows and the preformatted rows
                    // supply unitName.
                    xrTableCellUnitName.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitName") });
                    #endregion
                    #region
                    // The three numeric cells get format strings. On the preformatted rows of the
                    // style 1 and 2 path the values are already strings. String.Format with a
                    // numeric pattern leaves a string argument unchanged, so the earlier
                    // formatting is what prints.
                    if (_usersCRMOption != null)
                    {
                        var xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        // The format string comes from the user's decimal setting, so the bound
                        // columns follow the same precision as the totals above.
                        xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Quantities", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalQuantities))) });

                        var xrTableCellUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitPrice", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalPrice))) });

                        var xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TotalAmountWithoutVat", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalAmount))) });

                    }
                    else
                    {
                        var xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        // The defaults match the preformatting above: up to four decimals for
                        // quantity and price, and up to two for the amount.
                        xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Quantities", "{0:#,0.####}") });

                        var xrTableCellUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitPrice", "{0:#,0.####}") });

                        var xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TotalAmountWithoutVat", "{0:#,0.##}") });
                    }
                    #endregion

                    #region xrTaxOne
                    // Single VAT rate label. The code "/" prints "KCT" and "X" prints "KKKNT",
                    // each hiding xrLabel1 and xrPhanTramTS. Any other non-empty code prints as it
                    // is. An empty or null code blanks the label and hides the same two labels.
                    var xrTaxOne = (XRLabel)report.FindControl("xrTaxOne", true);
                    if (xrTaxOne != null)
                    {
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            xrTaxOne.Text = "/";
                        }
                        else
                        {
                            if (_InvoiceInfo.OneVATTaxCode != null && _InvoiceInfo.OneVATTaxCode != "")
                            {
                                if (_InvoiceInfo.OneVATTaxCode == "/")
                                {
                                    var xrLabel1 = (XRLabel)report.FindControl("xrLabel1", true);
                                    var xrPhanTramTS = (XRLabel)report.FindControl("xrPhanTramTS", true);
                                    if (xrLabel1 != null)
                                    {
                                        xrLabel1.Visible = false;
                                    }
                                    if (xrPhanTramTS != null)
                                    {
                                        xrPhanTramTS.Visible = false;
                                    }
                                    xrTaxOne.Text = "KCT";
                                }
                                else if (_InvoiceInfo.OneVATTaxCode == "X")
                                {
                                    var xrLabel1 = (XRLabel)report.FindControl("xrLabel1", true);
                                    var xrPhanTramTS = (XRLabel)report.FindControl("xrPhanTramTS", true);
                                    if (xrLabel1 != null)
                                    {
                                        xrLabel1.Visible = false;
                                    }
                                    if (xrPhanTramTS != null)
                                    {
                                        xrPhanTramTS.Visible = false;
                                    }
                                    xrTaxOne.Text = "KKKNT";
                                }
                                else
                                {
                                    xrTaxOne.Text = _InvoiceInfo.OneVATTaxCode;
                                }
                            }
                            else
                            {
                                var xrLabel1 = (XRLabel)report.FindControl("xrLabel1", true);
                                var xrPhanTramTS = (XRLabel)report.FindControl("xrPhanTramTS", true);
                                xrTaxOne.Text = "";
                                if (xrLabel1 != null)
                                {
                                    xrLabel1.Visible = false;
                                }
                                if (xrPhanTramTS != null)
                                {
                                    xrPhanTramTS.Visible = false;
                                }
                            }
                        }



                    }

                    #endregion

                    #region totalAmountVAT
                    var totalAmountVAT = (XRLabel)report.FindControl("totalAmountVAT", true);
                    if (totalAmountVAT != null)
                    {
                        // The same two codes that hide the rate labels above force the VAT total
                        // to "0", whatever totalAmountVAT holds.
                        if (_InvoiceInfo.OneVATTaxCode == "/" || _InvoiceInfo.OneVATTaxCode == "X")
                        {
                            totalAmountVAT.Text = "0";
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                totalAmountVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT);
                            }
                            else
                            {
                                // Without options, the VAT total rounds to whole units, so 80000.6
                                // prints "80.001".
                                totalAmountVAT.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountVAT);
                            }
                        }
                        // The adjustment overrides run after the normal formatting so that they
                        // replace it. Style 1 blanks the total with "/". Style 2 prints "0" when
                        // the value is null or zero.
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            totalAmountVAT.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // Style 2 prints "0" for a null or zero VAT. Otherwise it repeats the
                            // normal formatting, including the "0" for the "/" and "X" codes.
                            if (_InvoiceInfo.totalAmountVAT == null || _InvoiceInfo.totalAmountVAT == 0)
                            {
                                totalAmountVAT.Text = "0";
                            }
                            else
                            {
                                if (_InvoiceInfo.OneVATTaxCode == "/" || _InvoiceInfo.OneVATTaxCode == "X")
                                {
                                    totalAmountVAT.Text = "0";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalAmountVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT);
                                    }
                                    else
                                    {
                                        totalAmountVAT.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountVAT);
                                    }
                                }
                            }
                        }

                    }
                    #endregion

                    #region totalAmountWithoutVAT
                    var totalAmountWithoutVAT = (XRLabel)report.FindControl("totalAmountWithoutVAT", true);
                    if (totalAmountWithoutVAT != null)
                    {
                        // The pre-VAT total uses DecimalTotalAmount. A null total formats to an
                        // empty string, and only the style 2 branch below turns null into "0".
                        if (_usersCRMOption != null)
                        {
                            totalAmountWithoutVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), _InvoiceInfo.totalAmountWithoutVAT);
                        }
                        else
                        {
                            totalAmountWithoutVAT.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVAT);
                        }


                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            totalAmountWithoutVAT.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            if (_InvoiceInfo.totalAmountWithoutVAT != null)
                            {
                                if (_usersCRMOption != null)
                                {
                                    totalAmountWithoutVAT.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), _InvoiceInfo.totalAmountWithoutVAT);
                                }
                                else
                                {
                                    totalAmountWithoutVAT.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVAT);
                                }
                            }
                            else
                            {
                                totalAmountWithoutVAT.Text = "0";
                            }
                        }
                    }
                    #endregion

                    #region totalPay
                    var totalPay = (XRLabel)report.FindControl("totalPay", true);
                    if (totalPay != null)
                    {
                        // DecmalTotalPay is the same setting the QR amount uses, so both show the
                        // total to pay with the same number of decimals.
                        if (_usersCRMOption != null)
                        {
                            totalPay.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay);
                        }
                        else
                        {
                            totalPay.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalPay);
                        }




                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            totalPay.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // Style 2 prints "0" for null or zero. Otherwise the formatting
                            // matches the lines above.
                            if (_InvoiceInfo.totalPay == null || _InvoiceInfo.totalPay == 0)
                            {
                                totalPay.Text = "0";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    totalPay.Text = String.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay);
                                }
                                else
                                {
                                    totalPay.Text = String.Format(culture, "{0:#,0}", _InvoiceInfo.totalPay);
                                }
                            }
                        }
                    }
                    #endregion

                    #region xrlbFinalAmountText

                    var xrlbFinalAmountText = (XRLabel)report.FindControl("xrlbFinalAmountText", true);
                    if (xrlbFinalAmountText != null)
                    {
                        // The amount in words is taken as stored, and nothing here derives it from
                        // totalPay.
                        xrlbFinalAmountText.Text = _InvoiceInfo.totalAmountWithVATInWords;
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            xrlbFinalAmountText.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // For style 2, a null, empty or already-zero text becomes the fixed
                            // zero text, so an adjustment with no amount still prints words.
                            if (_InvoiceInfo.totalAmountWithVATInWords == null || _InvoiceInfo.totalAmountWithVATInWords == "" || _InvoiceInfo.totalAmountWithVATInWords == "Không đồng.")
                            {
                                xrlbFinalAmountText.Text = "Không đồng.";
                            }
                            else
                            {
                                xrlbFinalAmountText.Text = _InvoiceInfo.totalAmountWithVATInWords;
                            }

                        }
                    }
                    #endregion

                    #region PageInfo
                    var xrlbpageInfo = (XRLabel)report.FindControl("PageInfo", true);
                    // The page-number handler is hooked on the newly loaded control. Because
                    // report is replaced on each fill, the handler is attached once per report.
                    xrlbpageInfo.PrintOnPage += _pageinfo_PrintOnPage;
                    #endregion
                    #region hien thi thong tin nguoi chuyen doi
                    // Which conversion labels show depends on the form's two download check boxes.
                    // With neither checked, each label keeps its template visibility.
                    var xrlNguoiChuyenDoi = (XRLabel)report.FindControl("xrlNguoiChuyenDoi", true);
                    if (xrlNguoiChuyenDoi != null)
                    {
                        // If both check boxes are checked, the Convert check is applied last and
                        // wins.
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlNguoiChuyenDoi.Visible = false;
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                            xrlNguoiChuyenDoi.Visible = true;
                    }

                    var xrlConvert = (XRLabel)report.FindControl("xrlConvert", true);
                    if (xrlConvert != null)
                    {
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlConvert.Visible = false;
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                            xrlConvert.Visible = true;
                    }

                    var xrlKyGhiRoHoTen = (XRLabel)report.FindControl("xrlKyGhiRoHoTen", true);
                    if (xrlKyGhiRoHoTen != null)
                    {
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlKyGhiRoHoTen.Visible = false;
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                            xrlKyGhiRoHoTen.Visible = true;
                    }

                    var xrlSiginFullName = (XRLabel)report.FindControl("xrlSiginFullName", true);
                    if (xrlSiginFullName != null)
                    {
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlSiginFullName.Visible = false;
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                            xrlSiginFullName.Visible = true;
                    }

                    // Picks the heading for a plain copy or a converted copy, and with neither box
                    // checked the template text stays. If both are checked, the converted heading
                    // wins because it is written second.
                    var xrlbHChuyendoi = (XRLabel)report.FindControl("xrlbHChuyendoi", true);
                    if (xrlbHChuyendoi != null)
                    {
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlbHChuyendoi.Text = "(BẢN THỂ HIỆN HÓA ĐƠN ĐIỆN TỬ)";
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                            xrlbHChuyendoi.Text = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                    }

                    var xrlbChuyenDoiDate = (XRLabel)report.FindControl("xrlbChuyenDoiDate", true);
                    if (xrlbChuyenDoiDate != null)
                    {
                        if (this.checkEdit_DownloadPdf.Checked)
                            xrlbChuyenDoiDate.Visible = false;
                        if (this.checkEdit_DownloadPdfConvert.Checked)
                        {
                            xrlbChuyenDoiDate.Visible = true;
                            if (_invoiceGTGTOne.DateInvoiceConvert != null)
                            {
                                // Here "/" is literal text between three separate format items, so
                                // the date reads dd/MM/yyyy with slashes under any culture. A
                                // missing conversion date uses the current time.
                                xrlbChuyenDoiDate.Text = "Ngày chuyển đổi " + string.Format("{0:dd}/{0:MM}/{0:yyyy} ", _invoiceGTGTOne.DateInvoiceConvert.Value);
                            }
                            else
                            {
                                xrlbChuyenDoiDate.Text = "Ngày chuyển đổi " + string.Format("{0:dd}/{0:MM}/{0:yyyy} ", DateTime.Now);
                            }
                        }
                    }
                    #endregion


                    #region Sign
                    // Convert.ToBoolean turns a null isSign into false. Unsigned invoices and
                    // those with no isSign value therefore skip both signature blocks, including
                    // the CQT block nested below.
                    if (Convert.ToBoolean(_invoiceGTGTOne.isSign))
                    {
                        XRPictureBox xrpsigndigital = (XRPictureBox)report.FindControl("pictureBox_imageSign", true);
                        // This is a WPF Color converted to a GDI+ Color with alpha 255. The result
                        // is an opaque blue used for all the signature texts.
                        System.Windows.Media.Color myRGBColor = System.Windows.Media.Color.FromRgb(70, 70, 240);
                        Color _colorsing = Color.FromArgb(myRGBColor.A, myRGBColor.R, myRGBColor.G, myRGBColor.B);
                        // The seller block is filled only when the record holds signed XML. The
                        // image, texts, fonts and blue colour are applied only to controls the
                        // template has.
                        if (_ListInvoiceGTGTOneXML.InvoiceXMLSign != null)
                        {
                            if (xrpsigndigital != null)
                            {
                                // Resources.sign is an image from the program's resources, and the
                                // CQT block uses the same image.
                                xrpsigndigital.Image = Resources.sign;
                                xrpsigndigital.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                            XRLabel xrlsignby = (XRLabel)report.FindControl("signby", true);
                            if (xrlsignby != null)
                            {
                                xrlsignby.Text = "Ðã được ký điện tử bởi";
                                // Fonts are set explicitly here, but the FontLoader pass at the
                                // end can still swap the Times New Roman family while keeping size
                                // 11 and bold.
                                xrlsignby.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrlsignby.ForeColor = _colorsing;
                                xrlsignby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel xrlsignbyen = (XRLabel)report.FindControl("signbyen", true);
                            if (xrlsignbyen != null)
                            {
                                xrlsignbyen.Text = "(Signed digitally by)";
                                xrlsignbyen.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                xrlsignbyen.ForeColor = _colorsing;
                                xrlsignbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel xrlCNDigitalSigntures = (XRLabel)report.FindControl("CNDigitalSigntures", true);
                            if (xrlCNDigitalSigntures != null)
                            {
                                // The signer name falls back in order: the invoice's own
                                // CNDigitalSigntures, then the service's, then the service's
                                // sellerLegalName. _CRMIService is read only when the invoice
                                // value is null or empty.
                                if (!string.IsNullOrEmpty(_invoiceGTGTOne.CNDigitalSigntures))
                                {
                                    xrlCNDigitalSigntures.Text = _invoiceGTGTOne.CNDigitalSigntures;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        xrlCNDigitalSigntures.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        xrlCNDigitalSigntures.Text = _CRMIService.sellerLegalName;
                                    }
                                }
                                xrlCNDigitalSigntures.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrlCNDigitalSigntures.ForeColor = _colorsing;
                                xrlCNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel DateSign = (XRLabel)report.FindControl("DateSign", true);
                            if (DateSign != null)
                            {
                                if (_ListInvoiceGTGTOneXML.InvoiceXMLSign != null)
                                {
                                    // The signing time is read from the signed XML by
                                    // ControlerMessageRead. The cutoff below decides whether
                                    // hours, minutes and seconds are shown.
                                    DateTime _DatecxmlSign = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(_ListInvoiceGTGTOneXML.InvoiceXMLSign);
                                    // Signatures on or after this cutoff date are shown with the
                                    // time. Older ones show the date only.
                                    if (_DatecxmlSign>= DateTime.Parse("2022-07-11 00:00:00"))
                                    {
                                        // Prints "Ký ngày: " followed by day, month and year and
                                        // then the 24-hour time with seconds.
                                        DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", _DatecxmlSign);
                                    }
                                    else
                                    {
                                        DateSign.Text= "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", _DatecxmlSign);
                                    }
                                    DateSign.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                    DateSign.ForeColor = _colorsing;
                                    DateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                            }
                            var xrMaXacThuc = (XRLabel)report.FindControl("xrMaXacThuc", true);
                            if (xrMaXacThuc != null)
                            {
                                // The id in 32 uppercase hex digits is appended to the template's
                                // text, which serves as its prefix. Since the report is reloaded
                                // on each fill, the code is not appended twice.
                                xrMaXacThuc.Text = xrMaXacThuc.Text + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }

                        }
                        //CQT
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceGTGTOne.FlagStatus == "Hoàn tất" && _invoiceGTGTOne.MCCQT != null && _ListInvoiceGTGTOneXML.InvoiceXMLSignCQT != null)
                        {
                            // The CQT block needs all four conditions: flag cqtdagui, status "Hoàn
                            // tất", an MCCQT value and CQT-signed XML. It sits inside the isSign
                            // check and reuses the same blue colour.
                            XRPictureBox xrpsigndigitalCQT = (XRPictureBox)report.FindControl("pictureBox_imageSignCQT", true);
                            if (xrpsigndigitalCQT != null)
                            {
                                xrpsigndigitalCQT.Image = Resources.sign;
                                xrpsigndigitalCQT.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                            XRLabel xrlsignbyCQT = (XRLabel)report.FindControl("signbyCQT", true);
                            if (xrlsignbyCQT != null)
                            {
                                xrlsignbyCQT.Text = "Ðã được ký điện tử bởi";
                                xrlsignbyCQT.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrlsignbyCQT.ForeColor = _colorsing;
                                xrlsignbyCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel xrlsignbyen = (XRLabel)report.FindControl("signbyenCQT", true);
                            if (xrlsignbyen != null)
                            {
                                xrlsignbyen.Text = "(Signed digitally by)";
                                xrlsignbyen.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                xrlsignbyen.ForeColor = _colorsing;
                                xrlsignbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel xrlCNDigitalSigntures = (XRLabel)report.FindControl("CNDigitalSignturesCQT", true);
                            if (xrlCNDigitalSigntures != null)
                            {

                                // The name is read from the CQT-signed XML. An empty result leaves
                                // the template text, while the font, colour and alignment are
                                // still applied.
                                string _nameCQT = ControlerMessageRead.ReadMessagedInvoiceNameCQT(_ListInvoiceGTGTOneXML.InvoiceXMLSignCQT);

                                if (!string.IsNullOrEmpty(_nameCQT))
                                {
                                    xrlCNDigitalSigntures.Text = _nameCQT;
                                }

                                xrlCNDigitalSigntures.Font = new Font("Times New Roman", 11 , FontStyle.Bold);
                                xrlCNDigitalSigntures.ForeColor = _colorsing;
                                xrlCNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            XRLabel _DateSign = (XRLabel)report.FindControl("DateSignCQT", true);
                            if (_DateSign != null)
                            {

                                // Same cutoff and formats as the seller date, but read from the
                                // CQT-signed XML.
                                DateTime _DatecxmlSign = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(_ListInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                if (_DatecxmlSign >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    _DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", _DatecxmlSign);
                                }
                                else
                                {
                                    _DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", _DatecxmlSign);
                                }
                                
                                _DateSign.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                _DateSign.ForeColor = _colorsing;
                                _DateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;


                            }
                        }
                    }
                    #endregion


                    #region InvoiceDesc

                    var InvoiceDesc = (XRLabel)report.FindControl("InvoiceDesc", true);
                    if (InvoiceDesc != null)
                    {
                        // AdjustmentType 0 and 1 blank the description. Every other type starts
                        // with additionalReferenceDesc. The replacement type and types 5 and 9
                        // then try to build the text from the referenced invoice.
                        if (_invoiceGTGTOne.AdjustmentType != 1 && _invoiceGTGTOne.AdjustmentType != 0)
                        {
                            InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                            if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                            {
                                // Looks up the invoice this one replaces. A null result keeps
                                // additionalReferenceDesc.
                                var _ListInvoiceGTGTOne = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneIReplacedPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                if (_ListInvoiceGTGTOne != null)
                                {
                                    // The character positions assume InvoiceSeries has at least 7
                                    // characters. Position 0 gives the template digit, and
                                    // positions 1 to 6 give the series. A shorter value throws
                                    // ArgumentOutOfRangeException.
                                    InvoiceDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: " + _ListInvoiceGTGTOne.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _ListInvoiceGTGTOne.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + _ListInvoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}",_ListInvoiceGTGTOne.DateCreate);
                                }
                                else
                                {
                                    InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                }
                            }
                            else if(_invoiceGTGTOne.AdjustmentType==5 || _invoiceGTGTOne.AdjustmentType == 9)
                            {
                                // Types 5 and 9 look up the adjusted invoice instead, and the text
                                // is built the same way with the adjustment wording.
                                var _ListInvoiceGTGTOne = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneAdjustIdPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                if (_ListInvoiceGTGTOne != null)
                                {
                                    // Same character positions as the replacement text, and
                                    // InvoiceNumber must have a value. A null DateCreate leaves
                                    // each of the three format items empty, giving ", ngày //".
                                    InvoiceDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: " + _ListInvoiceGTGTOne.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _ListInvoiceGTGTOne.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + _ListInvoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", _ListInvoiceGTGTOne.DateCreate);
                                }
                                else
                                {
                                    InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                }
                            }
                        }
                        else
                        {
                            InvoiceDesc.Text = "";
                        }
                    }
                    #endregion
                    #region watermask
                    // Flag 3 gives a watermark only for cancelled invoices (type 7) and for
                    // replaced invoices marked passive (type 3). Flag 2 always gives the error
                    // watermark.
                    if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui)
                    {
                        // The text watermark is added to the Watermark object, which may already
                        // hold the pattern image set earlier, and nothing here clears that image.
                        if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                        {
                            // All three watermarks share the same look: forward-diagonal red
                            // Verdana 45 bold at transparency 50, drawn behind the content on all
                            // pages.
                            report.Watermark.Text = "ĐÃ HỦY";
                            report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                            report.Watermark.ForeColor = Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceGTGTOne.PassiveInvoice == true)
                        {
                            report.Watermark.Text = "BỊ THAY THẾ";
                            report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                            report.Watermark.ForeColor = Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }

                    }
                    else if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.loigui)
                    {
                        // With the error flag, the watermark text is set whatever the adjustment
                        // type.
                        report.Watermark.Text = "HÓA ĐƠN LỖI";
                        report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                        report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                        report.Watermark.ForeColor = Color.Red;
                        report.Watermark.TextTransparency = 50;
                        report.Watermark.ShowBehind = true;
                        report.Watermark.PageRange = "All";
                    }
                    #endregion
                    // xrTableDetail must exist, and its BeforePrint handler is attached to the
                    // fresh template on each fill.
                    XRTable _xrTableDetail = (XRTable)report.FindControl("xrTableDetail", true);
                    _xrTableDetail.BeforePrint += _xrTableDetail_BeforePrint;
                }

            }
            // Any control whose font family is known to FontLoader gets that family, keeping the
            // same size and style. This runs last so it also covers fonts set above.
            foreach (XRControl xt in report.AllControls<XRControl>())
            {
                // FontLoader.GetFontFamily is asked by family name, and a null answer leaves the
                // control's font unchanged. AllControls also covers nested controls.
                var customFont = FontLoader.GetFontFamily(xt.Font.FontFamily.Name);
                if (customFont != null)
                {
                    var oldFont = xt.Font;
                    // Size and style come from the current font, so the sizes and bold set in the
                    // signature blocks survive and only the family changes.
                    xt.Font = new Font(customFont, oldFont.Size, oldFont.Style);
                }
            }
        }
    }
}
