/*
 * Turns one stored sales invoice into a filled, printable report. It reads the invoice's options,
 * template and XML header and lines, then loads the template into the form-level report and writes
 * seller, buyer, QR, total, signature and description text into controls found by name. It also
 * builds the line list it binds as the report's data source, adding extra lines and inserted goods
 * rows as needed. It sets CountItem and attaches _pageinfo_PrintOnPage and
 * _xrTableDetail_BeforePrint, which run later at print time. The data source must be set before
 * the goods-field expansion, because that step checks the bound list's type, and a final pass
 * swaps fonts on every control.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : XtraForm
    {
        /// <summary>
        /// Fills the report loaded from this invoice's stored template with header, seller, buyer,
        /// line-item, total, QR, signature and watermark data. Every control is looked up by name
        /// and most lookups tolerate a missing control, so one routine serves templates that carry
        /// different subsets of fields. The STT, production, unit name, quantity, price, discount,
        /// amount and PageInfo cells are dereferenced without a null check, so a template lacking
        /// any of them throws here.
        /// </summary>
        private void GetDataInvoiceSales(ListInvoiceSale _invoiceSales, Guid _CRMServerId, CRMIService _CRMIService)
        {
            // This culture object is built but the formatting below uses
            // CultureInfo.CurrentCulture, so digit grouping and decimal marks follow the machine's
            // culture.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("vi-VN");
            // Every numeric format below reads its own count from this object: quantities, price,
            // discount, amount, VAT, total amount and total pay. Each count goes through
            // Convert.ToInt32 into InvoiceUtils.generatedecimailFotmat, so QR text, line cells and
            // totals share one rounding per field whenever options exist.
            UsersCRMOption CRMOptions = null;
            if (_invoiceSales.CRMOptions!=null)
            {
                // CRMOptions stays null when the invoice has no option string; every numeric
                // format below then falls back to fixed patterns such as "{0:#,0.##}" instead of
                // the per-field decimal counts.
                CRMOptions = ControllerInvoice.StringtoCRMOptions(_invoiceSales.CRMOptions);
            }
            // Value throws when CRMServiceId is null, so every invoice reaching this method must
            // carry a service id before any template lookup happens.
            Guid _CRMServiceId = _invoiceSales.CRMServiceId.Value;
            // Nullable ToString gives the issued date in the current culture's default pattern and
            // does not throw when the date is missing.
            string formattedDate = _invoiceSales.InvoiceIssuedDate.ToString();
            // The template is keyed by server and service. A null result skips the whole fill
            // block below, so the only effect of the call is then the font pass over the current
            // report.
            CRMITemplateFile CRMITemplateFile = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, _CRMServiceId);

            // The XML row holds the invoice header and the line items as serialized text; both are
            // parsed up front because later sections read them even when no template exists.
            ListInvoiceSalesXML _invoiceSalesXML = ControllerInvoice.GetListInvoiceSalesXML(_CRMServerId, _invoiceSales.InvoiceSaleId);
            // Every header label, the QR text and all totals read from this parsed object. If the
            // header text fails to parse into an object, the first member access below throws
            // before any label is filled.
            InvoiceInfo _invoiceInfo = ControllerInvoice.StringtoInvoiceInfo(_invoiceSalesXML.InvoiceInfo);
            // This list is the data source bound to the report. Extra lines are appended to it,
            // and goods rows may later be inserted into it, so its final count can exceed the
            // number of stored lines.
            List<InvoiceItemInfo> _invoiceItemInfos = ControllerInvoice.ListInvoiceItemInfoJsonToList(_invoiceSalesXML.InvoiceItemInfo);
            // Filled only for adjustment invoices of style 1 or 2, where every line is turned into
            // preformatted strings.
            List<ControllerInvoice.InvoiceItemInfoAdujst1> _invoiceItemAdjustInfos1 = new List<ControllerInvoice.InvoiceItemInfoAdujst1> { };
            // With no template nothing is filled and the report field keeps whatever it held
            // before; only the font pass at the end still runs.
            if (CRMITemplateFile != null)
            {
                // The template bytes stay wrapped in this stream until the using block ends, after
                // every section that fills the report has run.
                using (System.IO.MemoryStream _Memory_Stream = new System.IO.MemoryStream(CRMITemplateFile.TemplateFile))
                {
                    // Replaces the form-level report, so the event handlers and bindings added
                    // below attach to a fresh instance on each call.
                    report = XtraReport.FromStream(_Memory_Stream, true);
                    #region MaCQT
                    // A control with this name that is not a label makes the cast throw
                    // InvalidCastException. A missing control returns null, which the check below
                    // turns into "leave the template as it is".
                    XRLabel _xrlbMaCQT = (XRLabel)this.report.FindControl("xrlbMaCQT", true);
                    if (_xrlbMaCQT != null)
                    {
                        // With no authority code, the label keeps whatever text the template
                        // designer put in it.
                        if (_invoiceSales.MCCQT != null)
                        {
                            _xrlbMaCQT.Text = _invoiceSales.MCCQT;
                        }
                    }
                    #endregion
                    #region Mau So
                    // This is written without a null or empty check, unlike the seller contact
                    // fields, so whatever the parsed header holds replaces the template text.
                    XRLabel _xrlbMauSoValue = (XRLabel)this.report.FindControl("xrlbMauSoValue", true);
                    if (_xrlbMauSoValue != null)
                    {
                        _xrlbMauSoValue.Text = _invoiceInfo.templateCode;
                    }
                    #endregion
                    #region Ky Hieu
                    // The series comes from the parsed XML header, not from the invoice row, so a
                    // printed copy shows the series as it was serialized.
                    XRLabel _xrlbKyHieuValue = (XRLabel)this.report.FindControl("xrlbKyHieuValue", true);
                    if (_xrlbKyHieuValue != null)
                    {
                        _xrlbKyHieuValue.Text = _invoiceInfo.invoiceSeries;
                    }
                    #endregion
                    #region So
                    XRLabel _xrlbSoValue = (XRLabel)this.report.FindControl("xrlbSoValue", true);
                    if (_xrlbSoValue != null)
                    {
                        // This check runs before the QR section defaults a missing number to 0, so
                        // at this point a null number leaves the label's template text in place.
                        if (_invoiceSales.InvoiceNumber != null)
                        {
                            // D7 pads the number to seven digits, for example 42 prints as
                            // 0000042.
                            _xrlbSoValue.Text = _invoiceSales.InvoiceNumber.Value.ToString("D7");
                        }
                    }
                    #endregion
                    #region Logo Co khong
                    // Logo is read as a flag where false means a logo image should be shown; a
                    // true value clears any image the template carried. Value throws if the flag
                    // is null.
                    if (!CRMITemplateFile.Logo.Value)
                    {
                        // The picture box is looked up only inside the branch that needs it. A
                        // template with no logo box skips the image work without decoding the
                        // stored logo string.
                        XRPictureBox _xrptLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                        if (_xrptLogo != null)
                        {
                            // Convert.FromBase64String throws on a null or malformed LogoFile.
                            // Nothing here catches that, so a bad logo string stops the whole
                            // fill.
                            System.IO.MemoryStream _memoryStreamLogo = new System.IO.MemoryStream(Convert.FromBase64String(CRMITemplateFile.LogoFile));
                            // Image.FromStream needs its stream to stay open for as long as the
                            // image is drawn. The stream created above is therefore kept alive by
                            // the image rather than closed here.
                            _xrptLogo.Image = Image.FromStream(_memoryStreamLogo);
                            // StretchImage makes the logo fill the picture box's bounds exactly,
                            // so the printed proportions follow the box size set in the template.
                            _xrptLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        }
                    }
                    else
                    {
                        XRPictureBox _xrptLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                        if (_xrptLogo != null)
                        {
                            // Clearing the image removes any logo baked into the template, so the
                            // box prints empty.
                            _xrptLogo.Image = null;
                        }
                    }
                    #endregion
                    #region Co Watermark khong
                    // Same inverted convention as the logo: a false Blurred flag loads the stored
                    // pattern as a background watermark image, a true one removes it.
                    if (!CRMITemplateFile.Blurred.Value)
                    {
                        // The same Base64 rules as for the logo apply. A null or malformed
                        // PatternBlurredFile throws and aborts the fill.
                        System.IO.MemoryStream _memoryStreamLogoWatermark = new System.IO.MemoryStream(Convert.FromBase64String(CRMITemplateFile.PatternBlurredFile));
                        // An image watermark set here can coexist with the text watermark set near
                        // the end for cancelled or replaced invoices.
                        this.report.Watermark.Image = Image.FromStream(_memoryStreamLogoWatermark);
                    }
                    else
                    {
                        this.report.Watermark.Image = null;
                    }
                    #endregion
                    #region Day
                    // Unless the invoice was signed with the V2 token path, the creation date is
                    // overwritten with the issued date, so the printed date below uses the issued
                    // date for older signing paths.
                    if (!string.IsNullOrEmpty(_invoiceSales.SignUSBTokenV) && _invoiceSales.SignUSBTokenV == "V2")
                    {
                    }
                    else
                    {
                        // This writes to the invoice object the caller passed in, so the
                        // overwritten creation date stays on that object after the call returns.
                        _invoiceSales.DateCreate = _invoiceSales.InvoiceIssuedDate;
                    }
                    // Each date label is filled inside its own try block so a failure in one does
                    // not stop the rest of the report from being filled.
                    try
                    {
                        // The catch is empty. Any exception inside, such as a failed cast on the
                        // lookup, leaves the label with its template text and moves on to the
                        // English label.
                        XRLabel _xrlbDate = (XRLabel)this.report.FindControl("xrlbDate", true);
                        if (_xrlbDate != null)
                        {
                            // Held-date invoices print the issued date; others print the creation
                            // date. Either one falls back to the current time when missing.
                            if (_invoiceSales.IsHoldDate == true)
                            {
                                // Only this branch reads the issued date. Its null check matters
                                // because the QR default that fills a missing issued date runs
                                // later.
                                if (_invoiceSales.InvoiceIssuedDate != null)
                                {
                                    // {0:dd} and {0:MM} pad to two digits, so day five of month
                                    // three prints as "Ngày 05 Tháng 03" followed by the
                                    // four-digit year.
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceSales.InvoiceIssuedDate.Value);
                                }
                                else
                                {
                                    // The fallback uses the local machine clock at print time, so
                                    // two prints of the same undated invoice can show different
                                    // dates.
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                            else
                            {
                                // DateCreate may already hold the issued date because of the
                                // overwrite above, so for non-V2 invoices both branches usually
                                // print the same date.
                                if (_invoiceSales.DateCreate != null)
                                {
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceSales.DateCreate.Value);
                                }
                                else
                                {
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    //Tieng anh
                    try
                    {
                        // The English label follows the same held-date and fallback rules as the
                        // Vietnamese label above. Only the wording differs.
                        XRLabel _xrlbDate = (XRLabel)this.report.FindControl("xrlbDateEN", true);
                        if (_xrlbDate != null)
                        {
                            // The label's current Text is read before it is overwritten, so this
                            // check sees the template designer's text, not a value set earlier in
                            // this call.
                            if (_invoiceSales.IsHoldDate == true)
                            {
                                if (_invoiceSales.InvoiceIssuedDate != null)
                                {
                                    // The template's existing text decides the wording: a label
                                    // that already contains "date" keeps that bilingual wording,
                                    // any other gets "(day)".
                                    if (_xrlbDate.Text.Contains("date"))
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceSales.InvoiceIssuedDate.Value);
                                    }
                                    else
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceSales.InvoiceIssuedDate.Value);
                                    }

                                }
                                else
                                {
                                    // The now-fallback keeps the date-or-day wording choice made
                                    // from the template text.
                                    if (_xrlbDate.Text.Contains("date"))
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }
                            }
                            else
                            {
                                // For invoices that are not held, the creation date is used,
                                // matching the Vietnamese label's choice.
                                if (_invoiceSales.DateCreate != null)
                                {
                                    if (_xrlbDate.Text.Contains("date"))
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceSales.DateCreate.Value);
                                    }
                                    else
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceSales.DateCreate.Value);
                                    }

                                }
                                else
                                {
                                    if (_xrlbDate.Text.Contains("date"))
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        _xrlbDate.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion
                    #region Ten NGU
                    // The seller name, tax code and address are copied without null checks, so a
                    // missing header value replaces any template text.
                    XRLabel _xrlbCompanyName = (XRLabel)this.report.FindControl("xrlbCompanyName", true);
                    if (_xrlbCompanyName != null)
                    {
                        _xrlbCompanyName.Text = _invoiceInfo.sellerLegalName;
                    }
                    #endregion
                    #region Ma so thue
                    XRLabel _xrlbCompanyTaxValue = (XRLabel)this.report.FindControl("xrlbCompanyTaxValue", true);
                    if (_xrlbCompanyTaxValue != null)
                    {
                        _xrlbCompanyTaxValue.Text = _invoiceInfo.sellerTaxCode;
                    }
                    #endregion
                    #region Dia chi
                    XRLabel _xrlbCompanyAddressValue = (XRLabel)this.report.FindControl("xrlbCompanyAddressValue", true);
                    if (_xrlbCompanyAddressValue != null)
                    {
                        _xrlbCompanyAddressValue.Text = _invoiceInfo.sellerAddressLine;
                    }
                    #endregion
                    #region Email
                    // Both conditions must hold, so a null or an empty email leaves the template's
                    // own text in the label.
                    if (_invoiceInfo.sellerEmail!="" && _invoiceInfo.sellerEmail != null)
                    {
                        XRLabel _xrlbEmail = (XRLabel)this.report.FindControl("xrlbEmail", true);
                        if (_xrlbEmail != null)
                        {
                            _xrlbEmail.Text = _invoiceInfo.sellerEmail;
                        }
                    }
                    #endregion
                    #region Phoneṇumber
                    // As with the email, a null or empty phone number keeps the template's text.
                    if (_invoiceInfo.sellerPhoneNumber != "" && _invoiceInfo.sellerPhoneNumber != null)
                    {
                        XRLabel _xrlbCompanyPhone = (XRLabel)this.report.FindControl("xrlbCompanyPhoneValue", true);
                        if (_xrlbCompanyPhone != null)
                        {
                            _xrlbCompanyPhone.Text = _invoiceInfo.sellerPhoneNumber;
                        }
                    }
                    #endregion
                    #region Fax
                    // The fax follows the same null-or-empty rule as the email and phone.
                    if (_invoiceInfo.sellerFax != "" && _invoiceInfo.sellerFax != null)
                    {
                        XRLabel _xrlbCompanyFax = (XRLabel)this.report.FindControl("xrlbCompanyFaxValue", true);
                        if (_xrlbCompanyFax != null)
                        {
                            _xrlbCompanyFax.Text = _invoiceInfo.sellerFax;
                        }
                    }
                    #endregion
                    #region Tab Thong tin website
                    // The website follows the same null-or-empty rule as the other seller contact
                    // fields.
                    if (_invoiceInfo.sellerWebsite != "" && _invoiceInfo.sellerWebsite != null)
                    {
                        XRLabel _xrlbCompanyWebsite = (XRLabel)this.report.FindControl("xrlbWebsite", true);
                        if (_xrlbCompanyWebsite != null)
                        {
                            _xrlbCompanyWebsite.Text = _invoiceInfo.sellerWebsite;
                        }
                    }
                    #endregion
                    #region Tab Thong tin so tai khoan
                    // Either value alone is enough to fill the label. With account null and bank
                    // "X" the result is " X", with a leading space, because string concatenation
                    // treats null as empty.
                    if (_invoiceInfo.sellerBankAccount != null || _invoiceInfo.sellerBankName != null)
                    {
                        XRLabel _xrlbCompanyAccount = (XRLabel)this.report.FindControl("xrlbCompanyAccountValue", true);
                        if (_xrlbCompanyAccount != null)
                        {
                            // Account number and bank name are joined by one space; with a null
                            // bank name the text ends in a trailing space.
                            _xrlbCompanyAccount.Text = _invoiceInfo.sellerBankAccount + " " + _invoiceInfo.sellerBankName;
                        }
                    }
                    #endregion
                    #region Thông tin khác 1
                    // The try also catches a failed cast when a control of this name is not a
                    // label. In that case the field is skipped silently.
                    try
                    {
                        // Only null is tested here, so an empty string still clears the label's
                        // template text.
                        if (_invoiceInfo.sellerInfoOther1 != null)
                        {
                            XRLabel _xrlbSellerInfoOther1 = (XRLabel)this.report.FindControl("xrlbSellerInfoOther1", true);
                            if (_xrlbSellerInfoOther1 != null)
                            {
                                _xrlbSellerInfoOther1.Text = _invoiceInfo.sellerInfoOther1;
                            }

                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion
                    #region Thông tin khác 2
                    // This field follows the same rules as the first extra seller field: null
                    // skips, and a failed cast is swallowed.
                    try
                    {
                        if (_invoiceInfo.sellerInfoOther2 != null)
                        {
                            XRLabel _xrlbSellerInfoOther2 = (XRLabel)this.report.FindControl("xrlbSellerInfoOther2", true);
                            if (_xrlbSellerInfoOther2 != null)
                            {
                                _xrlbSellerInfoOther2.Text = _invoiceInfo.sellerInfoOther2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion
                    #region Thông tin khác 3
                    // This field follows the same rules as the first extra seller field.
                    try
                    {
                        if (_invoiceInfo.sellerInfoOther3 != null)
                        {
                            XRLabel _xrlbSellerInfoOther3 = (XRLabel)this.report.FindControl("xrlbSellerInfoOther3", true);
                            if (_xrlbSellerInfoOther3 != null)
                            {
                                _xrlbSellerInfoOther3.Text = _invoiceInfo.sellerInfoOther3;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion
                    #region Thông tin khác 4
                    // This field follows the same rules as the first extra seller field.
                    try
                    {
                        if (_invoiceInfo.sellerInfoOther4 != null)
                        {
                            XRLabel _xrlbSellerInfoOther4 = (XRLabel)this.report.FindControl("xrlbSellerInfoOther4", true);
                            if (_xrlbSellerInfoOther4 != null)
                            {
                                _xrlbSellerInfoOther4.Text = _invoiceInfo.sellerInfoOther4;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    #endregion
                    #region Ngay chuyển đổi
                    // The conversion date is cleared on every print, whether or not the invoice
                    // was signed.
                    XRLabel _xrlbChuyenDoiDate = (XRLabel)this.report.FindControl("xrlbChuyenDoiDate", true);
                    if (_xrlbChuyenDoiDate != null)
                    {
                        // The conversion date and the converter fields further down are cleared so
                        // printed copies never show text the template designer left in them.
                        _xrlbChuyenDoiDate.Text = "";
                    }
                    #endregion
                    #region Người mua
                    // Buyer fields test only for null, unlike the seller contact fields. An empty
                    // string from the header therefore blanks the template text.
                    if (_invoiceInfo.buyerContactPersonName != null)
                    {
                        XRLabel _xrlbCustomer = (XRLabel)this.report.FindControl("xrlbConsumerValue", true);
                        if (_xrlbCustomer != null)
                        {
                            _xrlbCustomer.Text = _invoiceInfo.buyerContactPersonName;
                        }
                    }
                    #endregion
                    #region Ten Don Vi 
                    // The buyer's legal name follows the same null-only rule as the contact name.
                    if (_invoiceInfo.buyerLegalName != null)
                    {
                        XRLabel _xrlbCusName = (XRLabel)this.report.FindControl("xrlbCusNameValue", true);
                        if (_xrlbCusName != null)
                        {
                            _xrlbCusName.Text = _invoiceInfo.buyerLegalName;
                        }
                    }
                    #endregion
                    #region Ma so thue nguoi mua
                    // The buyer's tax code follows the same null-only rule.
                    if (_invoiceInfo.buyerTaxCode != null)
                    {
                        XRLabel _xrlbCusTax = (XRLabel)this.report.FindControl("xrlbCusTaxValue", true);
                        if (_xrlbCusTax != null)
                        {
                            _xrlbCusTax.Text = _invoiceInfo.buyerTaxCode;
                        }
                    }
                    #endregion
                    #region Dia chi
                    // The buyer's address follows the same null-only rule.
                    if (_invoiceInfo.buyerAddressLine != null)
                    {
                        XRLabel _xrlbCusAddress = (XRLabel)this.report.FindControl("xrlbCusAddressValue", true);
                        if (_xrlbCusAddress != null)
                        {
                            _xrlbCusAddress.Text = _invoiceInfo.buyerAddressLine;
                        }
                    }
                    #endregion
                    #region sdt
                    // The buyer's phone follows the same null-only rule.
                    if (_invoiceInfo.buyerPhoneNumber != null)
                    {
                        XRLabel _xrlbCusPhone = (XRLabel)this.report.FindControl("xrlbCusPhoneValue", true);
                        if (_xrlbCusPhone != null)
                        {
                            _xrlbCusPhone.Text = _invoiceInfo.buyerPhoneNumber;
                        }
                    }
                    #endregion
                    #region email
                    // The buyer's email follows the same null-only rule.
                    if (_invoiceInfo.buyerEmail != null)
                    {
                        XRLabel _xrlbCusEmail = (XRLabel)this.report.FindControl("xrlbCusEmailValue", true);
                        if (_xrlbCusEmail != null)
                        {
                            _xrlbCusEmail.Text = _invoiceInfo.buyerEmail;
                        }
                    }
                    #endregion
                    #region CCCD
                    // This label is always written when it exists. A buyer with neither an ID nor
                    // a passport ends up with an empty or null text.
                    XRLabel _xrlbCCCDan = (XRLabel)this.report.FindControl("xrlbCCCD", true);
                    if (_xrlbCCCDan != null)
                    {
                        _xrlbCCCDan.Text = _invoiceInfo.CCCDan;
                        // An empty citizen ID falls back to the passport number, so the same label
                        // serves both kinds of buyer identity.
                        if (String.IsNullOrEmpty(_xrlbCCCDan.Text))
                        {
                            _xrlbCCCDan.Text = _invoiceInfo.buyerSHChieu;
                        }
                    }
                    #endregion
                    #region Ho chieu
                    // The passport label is filled independently. In a template that has both
                    // labels, a buyer with only a passport shows the same number in each.
                    XRLabel _xrlbHoChieu = (XRLabel)this.report.FindControl("xrlbHoChieu", true);
                    if (_xrlbHoChieu != null)
                    {
                        _xrlbHoChieu.Text = _invoiceInfo.buyerSHChieu;
                    }
                    #endregion
                    #region Mqhns
                    // This value is copied without a null check, so the template's text is always
                    // replaced.
                    XRLabel _xrlbMQHNSValue = (XRLabel)this.report.FindControl("xrlbMQHNSValue", true);
                    if (_xrlbMQHNSValue != null)
                    {
                        _xrlbMQHNSValue.Text = _invoiceInfo.buyerMDVQHNSach;
                    }
                    #endregion
                    #region Pay
                    // The payment method name is copied only when present. Otherwise the
                    // template's text stays.
                    if (_invoiceInfo.paymentMethodName != null)
                    {
                        XRLabel _xrlbCusPay = (XRLabel)this.report.FindControl("xrlbCusPayValue", true);
                        if (_xrlbCusPay != null)
                        {
                            _xrlbCusPay.Text = _invoiceInfo.paymentMethodName;
                        }
                    }
                    #endregion
                    #region thanh toan
                    // This block assigns the same label the same value as the block above, so the
                    // outcome is unchanged.
                    if (_invoiceInfo.paymentMethodName != null)
                    {
                        XRLabel _xrlbCusPay = (XRLabel)this.report.FindControl("xrlbCusPayValue", true);
                        if (_xrlbCusPay != null)
                        {
                            _xrlbCusPay.Text = _invoiceInfo.paymentMethodName;
                        }
                    }
                    #endregion
                    #region So tai khoan ngan hang
                    // Only the buyer's account number is printed. Unlike the seller line, no bank
                    // name is appended.
                    if (_invoiceInfo.buyerBankAccount != null)
                    {
                        XRLabel _xrlbCusAccount = (XRLabel)this.report.FindControl("xrlbCusAccountValue", true);
                        if (_xrlbCusAccount != null)
                        {
                            _xrlbCusAccount.Text = _invoiceInfo.buyerBankAccount;
                        }
                    }
                    #endregion
                    #region Thông tin khác
                    if (_invoiceInfo.buyerInfoOther != null)
                    {
                        // The control must be named exactly "buyerInfoOther", without the prefix
                        // the other buyer labels use, or the lookup returns null and the field is
                        // skipped.
                        XRLabel _xrlbbuyerInfoOther = (XRLabel)this.report.FindControl("buyerInfoOther", true);
                        if (_xrlbbuyerInfoOther != null)
                        {
                            _xrlbbuyerInfoOther.Text = _invoiceInfo.buyerInfoOther;
                        }
                    }
                    #endregion
                    #region QrCode
                    // The QR payload is built only when the template has a barcode control with
                    // this name. Otherwise the defaults below are never applied.
                    XRBarCode _xrQrCode = (XRBarCode)this.report.FindControl("QrCode", true);
                    if (_xrQrCode != null)
                    {
                        #region dataqr
                        // The issued date and the number are defaulted here before the QR text is
                        // built, because the strings below call Value on them; the defaults
                        // persist on the invoice object for later sections too.
                        if (_invoiceSales.InvoiceIssuedDate == null)
                        {
                            // This writes to the caller's object. An undated invoice that reaches
                            // this point keeps today's date as its issued date after the call.
                            _invoiceSales.InvoiceIssuedDate = DateTime.Now;
                        }
                        if (_invoiceSales.InvoiceNumber == null)
                        {
                            // A missing number becomes 0, which prints as "0000000" in the QR text
                            // below.
                            _invoiceSales.InvoiceNumber = 0;
                        }
                        #endregion
                        #region datamsg1
                        // Unsigned invoices get a QR payload without the lookup code; signed
                        // invoices add "|Mã tra cứu" followed by the invoice id as 32 uppercase
                        // hex digits with no dashes.
                        if (System.Convert.ToBoolean(_invoiceSales.isSign) == false)
                        {
                            if (CRMOptions!=null)
                            {
                                // Fields are separated by semicolons in the order tax code,
                                // template, series, number, total pay, VAT amount, date; amounts
                                // use the configured decimal counts.
                                _xrQrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries
                                + ";Số : " + _invoiceSales.InvoiceNumber.Value.ToString("D7")
                                + ";Tổng tiền TT : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecmalTotalPay)), _invoiceInfo.totalPay) + ";Số tiền thuế : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT)
                                + ";Ngày : " + _invoiceSales.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // The fallback "{0:#,0.##}" groups thousands and keeps at most two
                                // decimals. Under an en-US culture 1234567.891 becomes
                                // "1,234,567.89", and under vi-VN the separators swap to
                                // "1.234.567,89".
                                _xrQrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries
                                + ";Số : " + _invoiceSales.InvoiceNumber.Value.ToString("D7")
                                + ";Tổng tiền TT : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalPay) + ";Số tiền thuế : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalAmountVAT)
                                + ";Ngày : " + _invoiceSales.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                        }
                        else
                        {
                            if (CRMOptions!=null)
                            {
                                // The options-based formats are the same as in the unsigned
                                // branch. Only the lookup code is appended after a "|".
                                _xrQrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries
                                + ";Số : " + _invoiceSales.InvoiceNumber.Value.ToString("D7")
                                + ";Tổng tiền TT : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecmalTotalPay)), _invoiceInfo.totalPay) + ";Số tiền thuế : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT)
                                + ";Ngày : " + _invoiceSales.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy")
                                + "|Mã tra cứu : " + _invoiceSales.InvoiceSaleId.ToString("N").ToUpper();
                            }
                            else
                            {
                                // This uses the same fixed fallback formats as the unsigned
                                // branch, with the lookup code appended.
                                _xrQrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries
                               + ";Số : " + _invoiceSales.InvoiceNumber.Value.ToString("D7")
                               + ";Tổng tiền TT : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalPay) + ";Số tiền thuế : " + String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalAmountVAT)
                               + ";Ngày : " + _invoiceSales.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy")
                               + "|Mã tra cứu : " + _invoiceSales.InvoiceSaleId.ToString("N").ToUpper();
                            }
                        }
                        #endregion
                    }
                    #endregion
                    #region page
                    // A missing control, or a control of this name that is not a page break,
                    // leaves pagination as the template defines it.
                    XRPageBreak _pageBreakPagination = (XRPageBreak)report.FindControl("pageBreakPagination", true);
                    if (_pageBreakPagination != null)
                    {
                        // The pagination break is hidden so the line table flows across pages
                        // instead of forcing a page break at that control.
                        _pageBreakPagination.Visible = false;
                    }
                    #endregion
                    #region Chiết khấu
                    // A whole-invoice discount is shown as its own line only when no line already
                    // carries a discount amount, so the discount is not displayed twice.
                    if (_invoiceInfo.totalDiscount > 0 && _invoiceItemInfos.Where(i => Convert.ToDecimal(i.discountAmount) > 0).Any() == false)
                    {
                        // Only the id, the name and TotalAmount are set. Every other field keeps
                        // its InvoiceItemInfo default, so the row shows the name and amount and
                        // the other cells show whatever those defaults format to.
                        InvoiceItemInfo itemInfoDiscount = new InvoiceItemInfo();
                        itemInfoDiscount.InvoiceItemId = Guid.NewGuid();
                        // A stored discount note replaces the default label. Both branches put the
                        // same whole-invoice discount into TotalAmount.
                        if (!String.IsNullOrEmpty(_invoiceInfo.DiscountNote))
                        {
                            itemInfoDiscount.itemName = _invoiceInfo.DiscountNote;
                            itemInfoDiscount.TotalAmount = _invoiceInfo.totalDiscount;
                        }
                        else
                        {
                            itemInfoDiscount.itemName = "Chiết khấu";
                            itemInfoDiscount.TotalAmount = _invoiceInfo.totalDiscount;
                        }
                        // The extra rows are appended after all stored lines, in the fixed order
                        // discount, other cost, service fee, then note, and that is the order they
                        // print in.
                        _invoiceItemInfos.Add(itemInfoDiscount);
                    }
                    //phi khac
                    if (_invoiceInfo.totalOther > 0)
                    {
                        // The other-cost line carries its amount in both the before-VAT and the
                        // total fields, so it prints the same figure in either column.
                        InvoiceItemInfo itemInfoother = new InvoiceItemInfo();
                        itemInfoother.InvoiceItemId = Guid.NewGuid();
                        itemInfoother.itemName = "Chi phí khác";
                        itemInfoother.TotalAmountWithoutVat = _invoiceInfo.totalOther;
                        itemInfoother.TotalAmount = _invoiceInfo.totalOther;
                        _invoiceItemInfos.Add(itemInfoother);
                    }
                    //phi dich vu
                    if (_invoiceInfo.totalService > 0)
                    {
                        // The service-fee line is built exactly like the other-cost line, with the
                        // service total in both amount fields.
                        InvoiceItemInfo itemInfoService = new InvoiceItemInfo();
                        itemInfoService.InvoiceItemId = Guid.NewGuid();
                        itemInfoService.itemName = "Phí dịch vụ";
                        itemInfoService.TotalAmountWithoutVat = _invoiceInfo.totalService;
                        itemInfoService.TotalAmount = _invoiceInfo.totalService;
                        _invoiceItemInfos.Add(itemInfoService);
                    }
                    //ghi chú chiết khấu, phí khác vd: Chiết khấu thương mại 30%
                    if (_invoiceInfo.invoiceNote != "" && _invoiceInfo.invoiceNote != null)
                    {
                        // The note line has only a name, wrapped in parentheses. A note "abc"
                        // prints as "(abc)" with every numeric cell left at its default.
                        InvoiceItemInfo itemInfoNote = new InvoiceItemInfo();
                        itemInfoNote.InvoiceItemId = Guid.NewGuid();
                        itemInfoNote.itemName = "(" + _invoiceInfo.invoiceNote + ")";
                        _invoiceItemInfos.Add(itemInfoNote);
                    }
                    // Adjustment types 5 and 9 with style 1 or 2 print every line as strings, with
                    // "/" in place of any empty or zero value; other invoices bind the numeric
                    // list directly.
                    if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                    {
                        // Only these two style values switch to the string list. Any other style
                        // with the same adjustment types binds the numeric list in the else branch
                        // below.
                        if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                        {
                            //tach thanh list item info vi khong gan list array string duoc


                            foreach (var iinvoice in _invoiceItemInfos)
                            {
                                // Each source line, including the appended discount, cost, fee and
                                // note lines, becomes one string line, so the printed row count is
                                // unchanged.
                                ControllerInvoice.InvoiceItemInfoAdujst1 _InvoiceItem1 = new ControllerInvoice.InvoiceItemInfoAdujst1();
                                _InvoiceItem1.InvoiceItemId = iinvoice.InvoiceItemId;
                                // The line number is copied unchanged. The appended lines, which
                                // never set it, keep the default in this list too.
                                _InvoiceItem1.lineNumber = iinvoice.lineNumber;
                                _InvoiceItem1.itemName = iinvoice.itemName;
                                // An empty or missing unit prints "/" so the column is never blank
                                // on adjustment prints.
                                if (iinvoice.unitName == null || iinvoice.unitName == "")
                                {
                                    _InvoiceItem1.unitName = "/";
                                }
                                else
                                {
                                    _InvoiceItem1.unitName = iinvoice.unitName;
                                }
                                //Số lượng
                                if (iinvoice.Quantities == null || iinvoice.Quantities == 0)
                                {
                                    _InvoiceItem1.Quantities = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.Quantities = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalQuantities)), iinvoice.Quantities);
                                    }
                                    else
                                    {
                                        // The fallback keeps up to four decimals. Under en-US,
                                        // 1234.56789 gives "1,234.5679" and 2.5 gives "2.5".
                                        _InvoiceItem1.Quantities = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.####}", iinvoice.Quantities);
                                    }
                                }
                                //Đơn giá
                                if (iinvoice.unitPrice == null || iinvoice.unitPrice == 0)
                                {
                                    _InvoiceItem1.unitPrice = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.unitPrice = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalPrice)), iinvoice.unitPrice);
                                    }
                                    else
                                    {
                                        _InvoiceItem1.unitPrice = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.####}", iinvoice.unitPrice);
                                    }
                                }
                                //%VAT
                                if (iinvoice.vatPercentage == null || iinvoice.vatPercentage == 0)
                                {
                                    _InvoiceItem1.vatPercentage = "/";
                                }
                                else
                                {
                                    // Percentages always use two decimals at most, independent of
                                    // the configured options.
                                    _InvoiceItem1.vatPercentage = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.vatPercentage);
                                }
                                //Thành Tiền
                                if (iinvoice.TotalAmountWithoutVat == null || iinvoice.TotalAmountWithoutVat == 0)
                                {
                                    _InvoiceItem1.TotalAmountWithoutVat = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.TotalAmountWithoutVat = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalAmount)), iinvoice.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        _InvoiceItem1.TotalAmountWithoutVat = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.TotalAmountWithoutVat);
                                    }
                                }
                                //Tổng Tiền
                                if (iinvoice.TotalAmount == null || iinvoice.TotalAmount == 0)
                                {
                                    _InvoiceItem1.TotalAmount = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.TotalAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalAmount)), iinvoice.TotalAmount);
                                    }
                                    else
                                    {
                                        _InvoiceItem1.TotalAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.TotalAmount);
                                    }
                                }
                                //%Chiết Khấu
                                if (iinvoice.discountPercentage == null || iinvoice.discountPercentage == 0)
                                {
                                    _InvoiceItem1.discountPercentage = "/";
                                }
                                else
                                {
                                    _InvoiceItem1.discountPercentage = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.discountPercentage);
                                }
                                //Tiền chiết khấu
                                if (iinvoice.discountAmount == null || iinvoice.discountAmount == 0)
                                {
                                    _InvoiceItem1.discountAmount = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.discountAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalDiscount)), iinvoice.discountAmount);
                                    }
                                    else
                                    {
                                        _InvoiceItem1.discountAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.discountAmount);
                                    }
                                }
                                //tien thue
                                if (iinvoice.vatAmount == null || iinvoice.vatAmount == 0)
                                {
                                    _InvoiceItem1.vatAmount = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _InvoiceItem1.vatAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTaxGTGT)), iinvoice.vatAmount);
                                    }
                                    else
                                    {
                                        _InvoiceItem1.vatAmount = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0.##}", iinvoice.vatAmount);
                                    }
                                }
                                // The text fields VAT code and item code also get "/" when empty,
                                // so every column in an adjustment row shows either a value or
                                // "/".
                                if (iinvoice.vatcode == null || iinvoice.vatcode == "")
                                {
                                    _InvoiceItem1.vatcode = "/";
                                }
                                else
                                {
                                    _InvoiceItem1.vatcode = iinvoice.vatcode;
                                }
                                if (iinvoice.itemCode == null || iinvoice.itemCode == "")
                                {
                                    _InvoiceItem1.itemCode = "/";
                                }
                                else
                                {
                                    _InvoiceItem1.itemCode = iinvoice.itemCode;
                                }
                                _invoiceItemAdjustInfos1.Add(_InvoiceItem1);
                            }
                            // The report now binds strings. Later steps that check for a
                            // List<InvoiceItemInfo> data source therefore skip this invoice.
                            report.DataSource = _invoiceItemAdjustInfos1;
                            // CountItem follows the bound list so the page and row handlers see
                            // how many lines are printed.
                            CountItem = _invoiceItemAdjustInfos1.Count;
                        }
                        else
                        {
                            // Adjustment types 5 and 9 with other style values keep numeric data
                            // and are formatted by the cell bindings below.
                            report.DataSource = _invoiceItemInfos;
                            CountItem = _invoiceItemInfos.Count;
                        }
                    }
                    else
                    {
                        // Every non-adjustment invoice binds the numeric list, including the extra
                        // lines appended above.
                        report.DataSource = _invoiceItemInfos;
                        CountItem = _invoiceItemInfos.Count;
                    }
                    #endregion
                    #region HHDTrung
                    // A null here means the template has no column for that field. For Tchat 5
                    // lines, that null is what turns the field into an inserted text row instead.
                    XRTableCell _xrTableCellBKSPTVChuyen = (XRTableCell)report.FindControl("xrTableCellBKSPTVChuyen", true);
                    XRTableCell _xrTableCellSKhung = (XRTableCell)report.FindControl("xrTableCellSKhung", true);
                    XRTableCell _xrTableCellSMay = (XRTableCell)report.FindControl("xrTableCellSMay", true);
                    XRTableCell _xrTableCellTNGHang = (XRTableCell)report.FindControl("xrTableCellTNGHang", true);
                    XRTableCell _xrTableCellDCNGHang = (XRTableCell)report.FindControl("xrTableCellDCNGHang", true);
                    XRTableCell _xrTableCellMSTNGHang = (XRTableCell)report.FindControl("xrTableCellMSTNGHang", true);
                    XRTableCell _xrTableCellMDDNGHang = (XRTableCell)report.FindControl("xrTableCellMDDNGHang", true);
                    // Extra goods fields are expanded only when the bound source is the numeric
                    // item list; the string list built for adjustment types 5 and 9 is never
                    // expanded. The test against type 5 alone still lets type 9 through when it
                    // uses the numeric list.
                    if (_invoiceSales.AdjustmentType != 5 && report.DataSource is List<InvoiceItemInfo>)
                    {
                        // This points at the same list already bound to the report, so rows
                        // inserted below appear in the printed table.
                        _invoiceItemInfos = report.DataSource as List<InvoiceItemInfo>;
                        for (int i = 0; i < _invoiceItemInfos.Count; i++)
                        {
                            // Lines of Tchat 5 carry extra goods fields such as chassis and engine
                            // numbers. Each one goes into its dedicated column when the template
                            // has that cell, or otherwise becomes a new text row right under the
                            // line.
                            if (_invoiceItemInfos[i].Tchat == 5)
                            {
                                // This list must be non-null on every line of that kind, since the
                                // foreach over it throws otherwise.
                                var ListHHD = _invoiceItemInfos[i].ListHHDTrung;
                                // ind tracks where the next extra row goes so several fields keep
                                // their order, for example a chassis row at i+1 then an engine row
                                // at i+2. Inserted rows also shift the loop's i, and since they
                                // are not Tchat 5 they are skipped.
                                int ind = _invoiceItemInfos.IndexOf(_invoiceItemInfos[i]);
                                foreach (var item in ListHHD)
                                {
                                    var itemInfo = new InvoiceItemInfo();
                                    string itemname = "";
                                    // Field names not matched by any case are ignored, so unknown
                                    // extra fields neither fill a cell nor add a row.
                                    switch (item.TTruong)
                                    {
                                        case "SKhung":
                                            if (_xrTableCellSKhung !=null)
                                            {
                                                // The value is stored on the line itself and shown
                                                // through the binding added to that column further
                                                // down.
                                                _invoiceItemInfos[i].SKhung = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số khung";
                                                // A row's name is the Vietnamese field label, a
                                                // colon and the value, so DLieu "X1" yields "Số
                                                // khung: X1".
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "SMay":
                                            if (_xrTableCellSMay != null)
                                            {
                                                _invoiceItemInfos[i].SMay = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số máy";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "BKSPTVChuyen":
                                            if (_xrTableCellBKSPTVChuyen != null)
                                            {
                                                _invoiceItemInfos[i].BKSPTVChuyen = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Biển kiểm soát phương tiện vận chuyển";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "TNGHang":
                                            if (_xrTableCellTNGHang != null)
                                            {
                                                _invoiceItemInfos[i].TNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Tên người gửi hàng";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "DCNGHang":
                                            if (_xrTableCellDCNGHang != null)
                                            {
                                                _invoiceItemInfos[i].DCNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Địa chỉ người gửi hàng";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "MSTNGHang":
                                            if (_xrTableCellMSTNGHang != null)
                                            {
                                                _invoiceItemInfos[i].MSTNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "MST người gửi hàng";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                        case "MDDNGHang":
                                            if (_xrTableCellMDDNGHang != null)
                                            {
                                                _invoiceItemInfos[i].MDDNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Mã định danh người gửi hàng";
                                                itemInfo.itemName = itemname + ": " + item.DLieu;
                                                _invoiceItemInfos.Insert(ind + 1, itemInfo);
                                                ind++;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // CountItem is taken again after insertion, so it counts the inserted
                        // goods rows as printed lines.
                        CountItem = _invoiceItemInfos.Count;
                    }
                    #endregion
                    #region report bind
                    // Smart splitting lets wide content break across pages horizontally at control
                    // boundaries instead of being cut off.
                    report.HorizontalContentSplitting = DevExpress.XtraPrinting.HorizontalContentSplitting.Smart;
                    //Bind
                    XRTableCell _xrTableCellSTT = (XRTableCell)report.FindControl("xrTableCellSTT", true);
                    // Bindings are added to the controls of a report that was just loaded, so each
                    // binding exists only once per call.
                    _xrTableCellSTT.DataBindings.AddRange(new XRBinding[]{
                    new XRBinding("Text", null, "lineNumber")
                    });
                    // Inserted goods rows have only a name, so on those rows this column carries
                    // the "label: value" text and the other cells stay at their defaults.
                    XRTableCell _xrTableCellProduction = (XRTableCell)report.FindControl("xrTableCellProduction", true);
                    _xrTableCellProduction.DataBindings.AddRange(new XRBinding[]{
                    new XRBinding("Text", null, "itemName")
                    });
                    if (_xrTableCellBKSPTVChuyen != null)
                    {
                        // Multiline lets a long value wrap inside the cell instead of being cut at
                        // the cell width.
                        _xrTableCellBKSPTVChuyen.Multiline = true;
                        _xrTableCellBKSPTVChuyen.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "BKSPTVChuyen")
                        });
                    }
                    // The chassis column is bound only when the template has it, which matches the
                    // check that kept the value on the line.
                    if (_xrTableCellSKhung != null)
                    {
                        _xrTableCellSKhung.Multiline = true;
                        _xrTableCellSKhung.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "SKhung")
                        });
                    }
                    // The engine-number column follows the same present-only binding.
                    if (_xrTableCellSMay != null)
                    {
                        _xrTableCellSMay.Multiline = true;
                        _xrTableCellSMay.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "SMay")
                        });
                    }
                    // This column follows the same present-only binding.
                    if (_xrTableCellTNGHang != null)
                    {
                        _xrTableCellTNGHang.Multiline = true;
                        _xrTableCellTNGHang.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "TNGHang")
                        });
                    }
                    // This column follows the same present-only binding.
                    if (_xrTableCellDCNGHang != null)
                    {
                        _xrTableCellDCNGHang.Multiline = true;
                        _xrTableCellDCNGHang.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "DCNGHang")
                        });
                    }
                    // This column follows the same present-only binding.
                    if (_xrTableCellMSTNGHang != null)
                    {
                        _xrTableCellMSTNGHang.Multiline = true;
                        _xrTableCellMSTNGHang.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "MSTNGHang")
                        });
                    }
                    // This column follows the same present-only binding.
                    if (_xrTableCellMDDNGHang != null)
                    {
                        _xrTableCellMDDNGHang.Multiline = true;
                        _xrTableCellMDDNGHang.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "MDDNGHang")
                        });
                    }
                    // The unit cell has no format because unitName is text in both the numeric and
                    // string lists.
                    XRTableCell _xrTableCellUnitName = (XRTableCell)report.FindControl("xrTableCellUnitName", true);
                    _xrTableCellUnitName.DataBindings.AddRange(new XRBinding[]{
                    new XRBinding("Text", null, "unitName")
                    });
                    // Cell formats use the same per-field decimal counts as the string path. For
                    // the string list these format strings are applied to text that has already
                    // been formatted.
                    if (CRMOptions != null)
                    {
                        // These four cells are dereferenced without null checks, so a template
                        // that carries options but lacks any of them throws here.
                        XRTableCell _xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        _xrTableCellQuantities.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "Quantities", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalQuantities)))
                        });
                        XRTableCell _xrTableUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        _xrTableUnitPrice.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "unitPrice", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalPrice)))
                        });
                        XRTableCell _tableCellDiscountAmount = (XRTableCell)report.FindControl("tableCellDiscountAmount", true);
                        _tableCellDiscountAmount.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "discountAmount", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalDiscount)))
                        });
                        XRTableCell _xrTableAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        _xrTableAmount.DataBindings.AddRange(new XRBinding[]{
                         new XRBinding("Text", null, "TotalAmount", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalAmount)))
                         });
                    }
                    else
                    {
                        // Without options, quantity and unit price keep up to four decimals, while
                        // discount and line amount keep up to two, matching the string path's
                        // fallbacks.
                        XRTableCell _xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        _xrTableCellQuantities.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "Quantities","{0:#,0.####}")
                        });
                        XRTableCell _xrTableUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        _xrTableUnitPrice.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "unitPrice", "{0:#,0.####}")
                        });
                        XRTableCell _tableCellDiscountAmount = (XRTableCell)report.FindControl("tableCellDiscountAmount", true);
                        _tableCellDiscountAmount.DataBindings.AddRange(new XRBinding[]{
                        new XRBinding("Text", null, "discountAmount", "{0:#,0.##}")
                        });
                        XRTableCell _xrTableAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        _xrTableAmount.DataBindings.AddRange(new XRBinding[]{
                         new XRBinding("Text", null, "TotalAmount", "{0:#,0.##}")
                         });
                    }
                    //Phan tong
                    XRLabel _xrTaxOne = (XRLabel)this.report.FindControl("xrTaxOne", true);
                    if (_xrTaxOne != null)
                    {
                        // This first assignment stands for every invoice except adjustment types 5
                        // and 9 with style 1 or 2, which recheck the code just below.
                        _xrTaxOne.Text = _invoiceInfo.OneVATTaxCode;
                        // For adjustment styles an empty single-rate code prints "/" instead of a
                        // blank.
                        if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                        {
                            if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                            {
                                if (_invoiceInfo.OneVATTaxCode == null || _invoiceInfo.OneVATTaxCode == "")
                                {
                                    _xrTaxOne.Text = "/";
                                }
                                else
                                {
                                    _xrTaxOne.Text = _invoiceInfo.OneVATTaxCode;
                                }
                            }
                        }
                    }
                    // Whatever the text set in the first block, the adjustment block below
                    // reassigns it for types 5 and 9 with style 1 or 2.
                    XRLabel _totalAmountVAT = (XRLabel)report.FindControl("totalAmountVAT", true);
                    if (_totalAmountVAT != null)
                    {
                        // A VAT code of "/" or "X" is printed as-is in the tax total instead of
                        // the amount, marking an invoice that carries no VAT figure.
                        if (_invoiceInfo.OneVATTaxCode == "/" || _invoiceInfo.OneVATTaxCode == "X")
                        {
                            _totalAmountVAT.Text = _invoiceInfo.OneVATTaxCode;
                        }
                        else
                        {
                            if (CRMOptions != null)
                            {
                                _totalAmountVAT.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT);
                            }
                            else
                            {
                                // This fallback has no decimals, unlike the QR text's "#,0.##".
                                // Under en-US a VAT total of 1234.6 prints "1,235" here but
                                // "1,234.6" in the QR payload.
                                _totalAmountVAT.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountVAT);
                            }
                        }
                        // Inside this block a zero total wins over a "/" or "X" code, so an
                        // adjustment with a zero VAT total always prints "/".
                        if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                        {
                            if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                            {
                                // For adjustment invoices a zero or null total shows "/", and any
                                // other value is formatted as in the normal case.
                                if (_invoiceInfo.totalAmountVAT == null || _invoiceInfo.totalAmountVAT == 0)
                                {
                                    _totalAmountVAT.Text = "/";
                                }
                                else
                                {
                                    if (_invoiceInfo.OneVATTaxCode == "/" || _invoiceInfo.OneVATTaxCode == "X")
                                    {
                                        _totalAmountVAT.Text = _invoiceInfo.OneVATTaxCode;
                                    }
                                    else
                                    {
                                        if (CRMOptions != null)
                                        {
                                            _totalAmountVAT.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT);
                                        }
                                        else
                                        {
                                            _totalAmountVAT.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountVAT);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The before-VAT total uses DecimalTotalAmount, a different count from the
                    // line amounts' DecimalAmount.
                    XRLabel _xrlbTongTien = (XRLabel)report.FindControl("totalAmountWithoutVAT", true);
                    if (_xrlbTongTien != null)
                    {
                        if (CRMOptions != null)
                        {
                            _xrlbTongTien.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTotalAmount)), _invoiceInfo.totalAmountWithoutVAT);
                        }
                        else
                        {
                            _xrlbTongTien.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountWithoutVAT);
                        }
                        if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                        {
                            if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                            {
                                // A zero before-VAT total prints "/" on adjustment prints. A
                                // nonzero one is formatted again exactly as above.
                                if (_invoiceInfo.totalAmountWithoutVAT == null || _invoiceInfo.totalAmountWithoutVAT == 0)
                                {
                                    _xrlbTongTien.Text = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _xrlbTongTien.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecimalTotalAmount)), _invoiceInfo.totalAmountWithoutVAT);
                                    }
                                    else
                                    {
                                        _xrlbTongTien.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountWithoutVAT);
                                    }
                                }
                            }
                        }
                    }
                    // The total payable uses DecmalTotalPay, the same count as the QR's total, so
                    // the printed total and the QR figure agree when options exist.
                    XRLabel _totalPay = (XRLabel)report.FindControl("totalPay", true);
                    if (_totalPay != null)
                    {
                        if (CRMOptions != null)
                        {
                            _totalPay.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecmalTotalPay)), _invoiceInfo.totalPay);
                        }
                        else
                        {
                            _totalPay.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalPay);
                        }
                        if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                        {
                            if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                            {
                                // A zero payable total prints "/" on adjustment prints. Otherwise
                                // the label keeps the formatting just applied.
                                if (_invoiceInfo.totalPay == null || _invoiceInfo.totalPay == 0)
                                {
                                    _totalPay.Text = "/";
                                }
                                else
                                {
                                    if (CRMOptions != null)
                                    {
                                        _totalPay.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(CRMOptions.DecmalTotalPay)), _invoiceInfo.totalPay);
                                    }
                                    else
                                    {
                                        _totalPay.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalPay);
                                    }
                                }
                            }
                        }
                    }
                    // The amount in words is copied as the header holds it. Only adjustment prints
                    // with style 1 or 2 replace it.
                    XRLabel _xrlbFinalAmountText = (XRLabel)report.FindControl("xrlbFinalAmountText", true);
                    if (_xrlbFinalAmountText != null)
                    {
                        _xrlbFinalAmountText.Text = _invoiceInfo.totalAmountWithVATInWords;
                        if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                        {
                            if (_invoiceSales.StyleAdjust == 1 || _invoiceSales.StyleAdjust == 2)
                            {
                                // An adjustment whose amount in words is empty or reads "Không
                                // đồng." prints "/" instead.
                                if (!string.IsNullOrEmpty(_invoiceInfo.totalAmountWithVATInWords) && _invoiceInfo.totalAmountWithVATInWords != "" && _invoiceInfo.totalAmountWithVATInWords != "Không đồng.")
                                {
                                    _xrlbFinalAmountText.Text = _invoiceInfo.totalAmountWithVATInWords;
                                }
                                else
                                {
                                    _xrlbFinalAmountText.Text = "/";
                                }
                            }
                        }
                    }
                    XRLabel _xrPageInfo = (XRLabel)this.report.FindControl("PageInfo", true);
                    // A handler is added to the page-number label each call; the label must exist
                    // in the template or this throws.
                    _xrPageInfo.PrintOnPage += _pageinfo_PrintOnPage;
                    #endregion
                    #region Tchat
                    XRLabel _xrlNguoiChuyenDoi = (XRLabel)this.report.FindControl("xrlNguoiChuyenDoi", true);
                    if (_xrlNguoiChuyenDoi != null)
                    {
                        // The converter name is cleared on every print.
                        _xrlNguoiChuyenDoi.Text = "";
                    }
                    XRLabel _xrlConvert = (XRLabel)this.report.FindControl("xrlConvert", true);
                    if (_xrlConvert != null)
                    {
                        _xrlConvert.Text = "";
                    }
                    // These two signer-name labels are cleared on every invoice, and the signature
                    // section below does not refill them.
                    XRLabel _xrlKyGhiRoHoTen = (XRLabel)this.report.FindControl("xrlKyGhiRoHoTen", true);
                    if (_xrlKyGhiRoHoTen != null)
                    {
                        _xrlKyGhiRoHoTen.Text = "";
                    }

                    XRLabel _xrlSiginFullName = (XRLabel)this.report.FindControl("xrlSiginFullName", true);
                    if (_xrlSiginFullName != null)
                    {
                        _xrlSiginFullName.Text = "";
                    }
                    #endregion
                    #region Hóa đơn điện tử
                    // Convert.ToBoolean makes a null flag count as unsigned, so no signature text
                    // or stamp is drawn for it.
                    if (System.Convert.ToBoolean(_invoiceSales.isSign) == true)
                    {
                        // The same blue, built from WPF RGB values and converted to a GDI color,
                        // is used for every signature text.
                        System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb(70, 70, 240);
                        System.Drawing.Color colorSign = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
                        #region Ky NGuoi ban
                        // The signature image is shown for every signed invoice, even when the
                        // signed XML is missing and the text labels below stay as the template has
                        // them.
                        XRPictureBox _xrImageSign = (XRPictureBox)this.report.FindControl("pictureBox_imageSign", true);
                        if (_xrImageSign != null)
                        {
                            _xrImageSign.Image = Properties.Resources.sign;
                            _xrImageSign.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        }

                        // The seller's signature block is filled only when the signed XML is
                        // stored, because the signing date is read from it.
                        if (_invoiceSalesXML.InvoiceXMLSign != null)
                        {

                            XRLabel _xrsignby = (XRLabel)this.report.FindControl("signby", true);
                            if (_xrsignby != null)
                            {
                                _xrsignby.Text = "Ðã được ký điện tử bởi";
                                // The final font pass may swap this family for one from FontLoader
                                // while keeping size 11 and bold.
                                _xrsignby.Font = new System.Drawing.Font("Times New Roman", 11, System.Drawing.FontStyle.Bold);
                                _xrsignby.ForeColor = colorSign;
                                _xrsignby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrsignbyen = (XRLabel)this.report.FindControl("signbyen", true);
                            if (_xrsignbyen != null)
                            {
                                _xrsignbyen.Text = "(Signed digitally by)";
                                // Italic and bold are combined as flags, so the English line is
                                // both.
                                _xrsignbyen.Font = new System.Drawing.Font("Times New Roman", 9, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold);
                                _xrsignbyen.ForeColor = colorSign;
                                _xrsignbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrCNDigitalSigntures = (XRLabel)this.report.FindControl("CNDigitalSigntures", true);
                            if (_xrCNDigitalSigntures != null)
                            {
                                // The signer name comes from the invoice first, then from the
                                // service's signer name, then from the service's seller legal
                                // name.
                                if(!string.IsNullOrEmpty(_invoiceSales.CNDigitalSigntures))
                                {
                                    _xrCNDigitalSigntures.Text = _invoiceSales.CNDigitalSigntures;
                                }
                                else
                                {
                                    // The service object is dereferenced only when the invoice has
                                    // no signer name, so it must be non-null in that case.
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        _xrCNDigitalSigntures.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        _xrCNDigitalSigntures.Text = _CRMIService.sellerLegalName;
                                    }
                                }
                                
                                _xrCNDigitalSigntures.Font = new System.Drawing.Font("Times New Roman", 11, System.Drawing.FontStyle.Bold);
                                _xrCNDigitalSigntures.ForeColor = colorSign;
                                _xrCNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrDateSign = (XRLabel)this.report.FindControl("DateSign", true);
                            if (_xrDateSign != null)
                            {
                                // The date is read from the stored signed XML, not from any
                                // invoice date field, so it reflects the signature itself.
                                DateTime signDate = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(_invoiceSalesXML.InvoiceXMLSign);
                                // Signatures dated from 2022-07-11 onward show time of day;
                                // earlier ones show only the date.
                                if (signDate >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    _xrDateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", signDate);
                                }
                                else
                                {
                                    _xrDateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", signDate);
                                }
                                _xrDateSign.Font = new System.Drawing.Font("Times New Roman", 9, System.Drawing.FontStyle.Bold);
                                _xrDateSign.ForeColor = colorSign;
                                _xrDateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrMaXacThuc = (XRLabel)this.report.FindControl("xrMaXacThuc", true);
                            if (_xrMaXacThuc != null)
                            {
                                // Throws if UrlSearch is missing from the app settings, because
                                // ToString is called on the result.
                                _xrMaXacThuc.Text = "Tra cứu hóa đơn điện tử tại trang web " + ConfigurationManager.AppSettings["UrlSearch"].ToString() + " - MTC:" + _invoiceSales.InvoiceSaleId.ToString("N").ToUpper() + "";
                            }
                        }
                        #endregion
                        #region Ky CQT
                        // The tax-authority stamp appears only for invoices with flag 3, status
                        // "Hoàn tất", an authority code and the authority's signed XML all
                        // present.
                        if (_invoiceSales.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceSales.FlagStatus == "Hoàn tất" && _invoiceSales.MCCQT != null && _invoiceSalesXML.InvoiceXMLSignCQT != null)
                        {
                            // The authority stamp reuses the same signature image as the seller.
                            XRPictureBox _xrImageSignCQT = (XRPictureBox)this.report.FindControl("pictureBox_imageSignCQT", true);
                            if (_xrImageSignCQT != null)
                            {
                                _xrImageSignCQT.Image = Properties.Resources.sign;
                                _xrImageSignCQT.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                            XRLabel _xrsignby = (XRLabel)this.report.FindControl("signbyCQT", true);
                            if (_xrsignby != null)
                            {
                                _xrsignby.Text = "Ðã được ký điện tử bởi";
                                _xrsignby.Font = new System.Drawing.Font("Times New Roman", 11, System.Drawing.FontStyle.Bold);
                                _xrsignby.ForeColor = colorSign;
                                _xrsignby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrsignbyen = (XRLabel)this.report.FindControl("signbyenCQT", true);
                            if (_xrsignbyen != null)
                            {
                                _xrsignbyen.Text = "(Signed digitally by)";
                                _xrsignbyen.Font = new System.Drawing.Font("Times New Roman", 9, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold);
                                _xrsignbyen.ForeColor = colorSign;
                                _xrsignbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrCNDigitalSigntures = (XRLabel)this.report.FindControl("CNDigitalSignturesCQT", true);
                            if (_xrCNDigitalSigntures != null)
                            {
                                // The authority name is read from the authority's signed XML, not
                                // from the invoice or the service.
                                var nameCQT = ControlerMessageRead.ReadMessagedInvoiceNameCQT(_invoiceSalesXML.InvoiceXMLSignCQT);
                                // When no authority name is read from the XML, the template's own
                                // text stays.
                                if (!string.IsNullOrEmpty(nameCQT))
                                {
                                    _xrCNDigitalSigntures.Text = nameCQT;
                                }
                                _xrCNDigitalSigntures.Font = new System.Drawing.Font("Times New Roman", 11, System.Drawing.FontStyle.Bold);
                                _xrCNDigitalSigntures.ForeColor = colorSign;
                                _xrCNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrDateSignCQT = (XRLabel)this.report.FindControl("DateSignCQT", true);
                            if (_xrDateSignCQT != null)
                            {
                                // The authority's signing date follows the same
                                // date-or-date-and-time threshold as the seller's.
                                DateTime dateTimeSigned = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(_invoiceSalesXML.InvoiceXMLSignCQT);
                                if (dateTimeSigned >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    _xrDateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", dateTimeSigned);
                                }
                                else
                                {
                                    _xrDateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", dateTimeSigned);
                                }
                                _xrDateSignCQT.Font = new System.Drawing.Font("Times New Roman", 9, System.Drawing.FontStyle.Bold);
                                _xrDateSignCQT.ForeColor = colorSign;
                                _xrDateSignCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                        }

                        #endregion
                    }
                    #endregion
                    #region Nguoi dieu chinh Ngươi bị điều chỉnh
                    // Without this label, the related-invoice lookups below are never made.
                    XRLabel _xrlInvoiceDesc = (XRLabel)this.report.FindControl("InvoiceDesc", true);
                    if (_xrlInvoiceDesc != null)
                    {
                        #region  Mô tả hóa đơn
                        // Types 0 and 1 get no description. Replacements (3) and adjustments (5,
                        // 9) name the related invoice when it is found; any other type, or a
                        // missing related invoice, shows the stored reference text.
                        if (_invoiceSales.AdjustmentType != 1 && _invoiceSales.AdjustmentType != 0)
                        {
                            // This default stays for every type other than 3, 5 and 9, and also
                            // when a related invoice is not found.
                            _xrlInvoiceDesc.Text = _invoiceSales.additionalReferenceDesc;
                            if (_invoiceSales.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                            {
                                //Thay the
                                var objectInvoiceLast = ControllerInvoice.GetInvoiceHasOriginalInvoiceSalesIReplacedPassive(_CRMServerId, _invoiceSales.InvoiceSaleId);
                                if (objectInvoiceLast != null)
                                {
                                    // The first character of the related series is printed as the
                                    // template number and the next six as the series. This needs a
                                    // series of at least seven characters, or Substring throws.
                                    _xrlInvoiceDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: " + objectInvoiceLast.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + objectInvoiceLast.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + objectInvoiceLast.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", objectInvoiceLast.DateCreate);
                                }
                                else
                                {
                                    _xrlInvoiceDesc.Text = _invoiceSales.additionalReferenceDesc;
                                }
                            }
                            else
                            {
                                //adjust
                                if (_invoiceSales.AdjustmentType == 5 || _invoiceSales.AdjustmentType == 9)
                                {
                                    // For adjustments the related invoice comes from a separate
                                    // lookup by this invoice's id. It is formatted with the same
                                    // series split and the same length rule.
                                    var objectInvoiceLast = ControllerInvoice.GetInvoiceHasOriginalInvoiceSalesAdjustIdPassive(_CRMServerId, _invoiceSales.InvoiceSaleId);
                                    if (objectInvoiceLast != null)
                                    {
                                        _xrlInvoiceDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: " + objectInvoiceLast.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + objectInvoiceLast.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + objectInvoiceLast.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", objectInvoiceLast.DateCreate);
                                    }
                                    else
                                    {
                                        _xrlInvoiceDesc.Text = _invoiceSales.additionalReferenceDesc;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Types 0 and 1 always clear the label, removing any designer text.
                            _xrlInvoiceDesc.Text = "";
                        }

                        #endregion
                    }
                    #endregion
                    #region Set Watermark
                    // Cancelled invoices (type 7) get a red diagonal "ĐÃ HỦY" on every page.
                    // Replaced invoices (type 3 marked passive) get "BỊ THAY THẾ". Both are drawn
                    // behind the content at half transparency.
                    if (_invoiceSales.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                    {
                        this.report.Watermark.Text = "ĐÃ HỦY";
                        this.report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                        this.report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                        this.report.Watermark.ForeColor = Color.Red;
                        this.report.Watermark.TextTransparency = 50;
                        this.report.Watermark.ShowBehind = true;
                        this.report.Watermark.PageRange = "All";
                    }
                    else
                    {
                        // Only passive replacements are marked. The replacing invoice of type 3
                        // prints without a watermark.
                        if (_invoiceSales.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceSales.PassiveInvoice == true)
                        {
                            this.report.Watermark.Text = "BỊ THAY THẾ";
                            this.report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            this.report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                            this.report.Watermark.ForeColor = Color.Red;
                            this.report.Watermark.TextTransparency = 50;
                            this.report.Watermark.ShowBehind = true;
                            this.report.Watermark.PageRange = "All";
                        }
                    }
                    #endregion
                    // A control of this name that is not a table makes the cast throw, even though
                    // a missing one is tolerated.
                    XRTable table = (XRTable)this.report.FindControl("xrTableDetail", true);
                    // The handler is attached only when the detail table exists, so templates
                    // without it skip the per-row logic.
                    if (table!=null)table.BeforePrint += _xrTableDetail_BeforePrint;
                }
            }
            //Set font
            foreach (XRControl cntrl in report.AllControls<XRControl>())
            {
                // Every control in the report, whether or not a template was found, gets its font
                // family swapped for the one FontLoader returns by name; controls whose family it
                // does not return keep their font. Size and style are carried over from the
                // existing font.
                System.Drawing.FontFamily fontFamily = FontLoader.GetFontFamily(cntrl.Font.FontFamily.Name);
                // A null family means FontLoader had nothing for that name, and the control keeps
                // its current font.
                if (fontFamily != null)
                {
                    System.Drawing.Font oldFont = cntrl.Font;
                    // Size and style come from the control's previous font, so signature labels
                    // keep their 9 or 11 point bold after the family swap.
                    cntrl.Font = new Font(fontFamily, oldFont.Size, oldFont.Style);
                }
            }
        }
    }
}
