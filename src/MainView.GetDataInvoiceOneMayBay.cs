/*
 * Builds the printable form of one invoice by loading a stored report layout and filling it from
 * the invoice's saved data. The result is left in the form's report field, and the bound row count
 * in CountItem. ControllerInvoice supplies the template bytes, the XML record and the parsed
 * header and items. The method then finds layout controls by name and writes seller, buyer, dates,
 * QR text, totals, signature marks and a status watermark into them. Line items become the
 * report's DataSource, reshaped for some adjustments and expanded for extra fields. Page and
 * detail-row handlers are attached, and every control's font is finally swapped through
 * FontLoader.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

using DevExpress.XtraEditors;

using DownloadCALVENIXInvoices.Entity;
using DownloadCALVENIXInvoices.Controller;
using System.Globalization;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Returns nothing: the output is the report field, CountItem and the changes made to the
        /// passed entity. _CRMServerId picks the server for every ControllerInvoice lookup.
        /// _CRMIService is read only for the signer-name fallback on signed invoices. Exceptions
        /// from parsing, base64 decoding, casts or the required controls are not caught here and
        /// reach the caller. Only the two date labels and the four extra seller fields have their
        /// own catch blocks, and those swallow any error and leave the label with whatever text it
        /// already had.
        /// </summary>
        void GetDataInvoiceOneMayBay (ListInvoiceGTGTOne _invoiceGTGTOne, Guid _CRMServerId, CRMIService _CRMIService)
        {
            // This culture object is built for Vietnamese formatting, but the formatting below
            // passes CultureInfo.CurrentCulture, so the thread's culture decides the separators.
            CultureInfo cultra = new CultureInfo("vi-VN");
            // Stays null when the invoice stores no option text. Every number format below
            // branches on this value. Null selects fixed patterns such as "{0:#,0}" or
            // "{0:#,0.####}". A parsed option selects a pattern for each kind of amount: quantity,
            // price, amount, VAT, total pay, discount, other, service and planes. Each chosen
            // setting goes through Convert.ToInt32 before use, so it must convert to an integer.
            UsersCRMOption _usersCRMOption = null;
            if (_invoiceGTGTOne.CRMOptions != null)
            {
                // An empty but non-null option string still reaches this parser. What it returns
                // for that input decides whether the option-based patterns or the fixed patterns
                // apply for the rest of the method.
                _usersCRMOption = ControllerInvoice.StringtoCRMOptions(_invoiceGTGTOne.CRMOptions);
            }
            // CRMServiceId is nullable and is read with .Value. An invoice without a service id
            // therefore throws InvalidOperationException here, before any template or XML is
            // loaded.
            var TemplateCode = _invoiceGTGTOne.CRMServiceId.Value;
            var issuedDate = _invoiceGTGTOne.InvoiceIssuedDate.ToString();
            // The template is chosen by the service id stored on the invoice.
            CRMITemplateFile _CRMITemplateFile = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, TemplateCode);
            // The record carries the invoice header and the items as stored text, plus the
            // seller's signed XML and the tax authority's signed XML. The two XML fields decide
            // which signature marks are drawn near the end of the method.
            var _listInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            // The XML record is looked up on this server first, then at the destination server. If
            // both return null, the next line fails on a null reference, so one of them must
            // return it.
            if (_listInvoiceGTGTOneXML == null)
            {
                _listInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            }
            // The header parsed here feeds every label below: the form and series codes, seller
            // and buyer fields, all totals, the discount and its note, the invoice note, the
            // single VAT code and the amount in words.
            InvoiceInfo invoiceInfo = ControllerInvoice.StringtoInvoiceInfo(_listInvoiceGTGTOneXML.InvoiceInfo);
            // This list object is the one bound as DataSource in every case except adjustment type
            // 5 with style 1 or 2. The discount and note rows appended below, and the extra-field
            // rows inserted later, are therefore added to the very list the report prints from.
            List<InvoiceItemInfo> invoiceItemInfo = ControllerInvoice.ListInvoiceItemInfoJsonToList(_listInvoiceGTGTOneXML.InvoiceItemInfo);
            // Stays empty unless adjustment type 5 with style 1 or 2 applies. Only then is it
            // filled with string copies of the items, and it is bound in place of invoiceItemInfo.
            List<ControllerInvoice.InvoiceItemInfoAdujst1> invoiceItemInfoAdujst1 = new List<ControllerInvoice.InvoiceItemInfoAdujst1>();
            // With no stored template nothing is filled in. The font loop at the end then works on
            // whatever report this form already holds, which must not be null.
            if (_CRMITemplateFile != null)
            {
                // XtraReport.FromStream reads the whole layout while the stream is open.
                // Everything after it edits the loaded report in memory, so the stream only has to
                // live through the load.
                using (var ms = new MemoryStream(_CRMITemplateFile.TemplateFile))
                {
                    // Every control below is found by name and searched recursively. A name
                    // missing from the template makes FindControl return null; most fields check
                    // for that and are skipped. The cells bound to data without a check, PageInfo
                    // and xrTableDetail, must exist in every template, or a NullReferenceException
                    // stops the load.
                    report = DevExpress.XtraReports.UI.XtraReport.FromStream(ms, true);
                    // The form code and series are copied whenever their label exists, so a null
                    // value blanks the label's template text. The invoice number and the authority
                    // code below behave differently and keep the template text when their value is
                    // null.
                    var xrlbMauSoValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbMauSoValue", true);
                    if (xrlbMauSoValue != null)
                    {
                        // This value comes from the parsed XML header, not from the service id
                        // that chose the template above, so the printed form code follows the
                        // invoice data.
                        xrlbMauSoValue.Text = invoiceInfo.templateCode;
                    }
                    var xrlbKyHieuValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbKyHieuValue", true);
                    if (xrlbKyHieuValue != null)
                    {
                        xrlbKyHieuValue.Text = invoiceInfo.invoiceSeries;
                    }
                    // The number is read here, before the QR block further down, which may set a
                    // missing number to 0. A null number therefore leaves this label with its
                    // template text, while the QR text on the same page shows "0000000".
                    var xrlbSoValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbSoValue", true);
                    if (xrlbSoValue != null)
                    {
                        if (_invoiceGTGTOne.InvoiceNumber != null)
                        {
                            // "D7" pads the number with zeros to seven digits, for example 42
                            // becomes "0000042". The label keeps the template text when no number
                            // has been assigned yet.
                            xrlbSoValue.Text = _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7");
                        }
                    }
                    // Only a non-null authority code is written; an empty string still replaces
                    // the template text, while null keeps it.
                    var xrlbMaCQT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbMaCQT", true);
                    if (xrlbMaCQT != null)
                    {
                        if (_invoiceGTGTOne.MCCQT != null)
                        {
                            xrlbMaCQT.Text = _invoiceGTGTOne.MCCQT;
                        }
                    }
                    // The logo and blur flags work inversely: false means show the stored base64
                    // image, true clears it. LogoFile and PatternBlurredFile must be valid base64
                    // when their flag is false, or Convert.FromBase64String throws.
                    if (_CRMITemplateFile.Logo.Value == false)
                    {
                        // The picture box is looked up in each branch, so a template without
                        // xrptLogo ignores the logo setting entirely. StretchImage scales the
                        // decoded image to fill the box's bounds.
                        DevExpress.XtraReports.UI.XRPictureBox xrptLogo = (DevExpress.XtraReports.UI.XRPictureBox)report.FindControl("xrptLogo", true);
                        if (xrptLogo != null)
                        {
                            // Image.FromStream keeps reading from its stream for as long as the
                            // image is used, so the MemoryStream is handed over and not disposed
                            // here.
                            xrptLogo.Image = Image.FromStream(new MemoryStream(System.Convert.FromBase64String(_CRMITemplateFile.LogoFile)));
                            xrptLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        }
                    }
                    else
                    {
                        DevExpress.XtraReports.UI.XRPictureBox xrptLogo = (DevExpress.XtraReports.UI.XRPictureBox)report.FindControl("xrptLogo", true);
                        if (xrptLogo != null)
                        {
                            // Setting null also removes any image that was saved in the layout
                            // itself, so a true flag shows no logo even when the template carried
                            // one.
                            xrptLogo.Image = null;
                        }
                    }
                    // The background pattern uses the watermark image. The status text watermarks
                    // set near the end share this Watermark object and draw over it.
                    if (_CRMITemplateFile.Blurred.Value == false)
                    {
                        // Like Logo above, Blurred is read with .Value, so a null flag on the
                        // template record throws InvalidOperationException instead of picking a
                        // branch.
                        report.Watermark.Image = Image.FromStream(new MemoryStream(System.Convert.FromBase64String(_CRMITemplateFile.PatternBlurredFile)));
                    }
                    else
                    {
                        // Clearing the image here also overrides any watermark image stored with
                        // the layout. A status text watermark set later can still appear on its
                        // own.
                        report.Watermark.Image = null;
                    }
                    // Unless the token version is "V2", the printed creation date is replaced by
                    // the issue date. That way the date label below shows the issue date on these
                    // invoices. This writes to the entity passed in.
                    if (!string.IsNullOrEmpty(_invoiceGTGTOne.SignUSBTokenV) && _invoiceGTGTOne.SignUSBTokenV == "V2")
                    {

                    }
                    else
                    {
                        // The nullable issue date is copied as is, so a missing issue date also
                        // clears DateCreate. The non-held date labels then fall back to now. For
                        // "V2" tokens DateCreate keeps its stored value.
                        _invoiceGTGTOne.DateCreate = _invoiceGTGTOne.InvoiceIssuedDate;
                    }
                    try
                    {
                        // Held and ordinary dates share one text pattern; only the source date
                        // differs. For day 5 of month 3 the label reads "Ngày 05 Tháng 03 Năm "
                        // followed by the four-digit year and a trailing space. IsHoldDate is
                        // compared with == true, so a null value counts as not held.
                        var xrlbDate = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbDate", true);
                        if (xrlbDate != null)
                        {
                            // A held date prints the issue date, or now if it is missing.
                            // Otherwise the creation date set above is printed, again falling back
                            // to now. The whole block is wrapped so a template whose date label
                            // breaks formatting still prints.
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate.HasValue)
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} "
                                         , _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} "
                                         , DateTime.Now);
                                }
                            }
                            else
                            {
                                if (_invoiceGTGTOne.DateCreate.HasValue)
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} "
                                         , _invoiceGTGTOne.DateCreate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} "
                                        , DateTime.Now);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // string.Contains with a string argument is ordinal and case-sensitive. A
                        // template text with "Date" or "DATE" does not match and gets "(day)". The
                        // date sources and the fallback to now are the same as for the plain date
                        // label above.
                        var xrlbDateEN = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbDateEN", true);
                        if (xrlbDateEN != null)
                        {
                            // The bilingual date keeps the template's own wording. If the existing
                            // text mentions "date", the day part is labeled "(date)", otherwise
                            // "(day)". The template's initial text must be read before it is
                            // overwritten.
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate.HasValue)
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        // Trace: a template text such as "Ngày (date):" contains
                                        // "date", so the label becomes "Ngày (date) 05 Tháng
                                        // (month) 03 Năm (year) " plus the year. Template text
                                        // without that word gets "(day)" in the same place.
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} "
                                                 , _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} "
                                                  , _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }
                                }
                                else
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} "
                                                 , DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} "
                                                 , DateTime.Now);
                                    }
                                }
                            }
                            else
                            {
                                if (_invoiceGTGTOne.DateCreate.HasValue)
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} "
                                            , _invoiceGTGTOne.DateCreate.Value);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} "
                                            , _invoiceGTGTOne.DateCreate.Value);
                                    }
                                }
                                else
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} "
                                                , DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} "
                                                , DateTime.Now);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Seller name, tax code and address overwrite the template text whenever their
                    // labels exist, null values included. The contact fields that follow are
                    // written only when non-empty, so a placeholder in the template stays for a
                    // missing email, phone, fax or website.
                    var xrlbCompanyName = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyName", true);
                    if (xrlbCompanyName != null)
                    {
                        xrlbCompanyName.Text = invoiceInfo.sellerLegalName;
                    }
                    var xrlbCompanyTaxValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyTaxValue", true);
                    if (xrlbCompanyTaxValue != null)
                    {
                        xrlbCompanyTaxValue.Text = invoiceInfo.sellerTaxCode;
                    }
                    var xrlbCompanyAddressValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyAddressValue", true);
                    if (xrlbCompanyAddressValue != null)
                    {
                        xrlbCompanyAddressValue.Text = invoiceInfo.sellerAddressLine;
                    }
                    if (invoiceInfo.sellerEmail != "" && invoiceInfo.sellerEmail != null)
                    {
                        var xrlbEmail = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbEmail", true);
                        if (xrlbEmail != null)
                        {
                            xrlbEmail.Text = invoiceInfo.sellerEmail;
                        }
                    }
                    if (invoiceInfo.sellerPhoneNumber != "" && invoiceInfo.sellerPhoneNumber != null)
                    {
                        var xrlbCompanyPhoneValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyPhoneValue", true);
                        if (xrlbCompanyPhoneValue != null)
                        {
                            xrlbCompanyPhoneValue.Text = invoiceInfo.sellerPhoneNumber;
                        }
                    }
                    if (invoiceInfo.sellerFax != "" && invoiceInfo.sellerFax != null)
                    {
                        var xrlbCompanyFaxValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyFaxValue", true);
                        if (xrlbCompanyFaxValue != null)
                        {
                            xrlbCompanyFaxValue.Text = invoiceInfo.sellerFax;
                        }
                    }
                    if (invoiceInfo.sellerWebsite != "" && invoiceInfo.sellerWebsite != null)
                    {
                        var xrlbWebsite = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbWebsite", true);
                        if (xrlbWebsite != null)
                        {
                            xrlbWebsite.Text = invoiceInfo.sellerWebsite;
                        }
                    }
                    // This test checks for null only, unlike the contact fields above. Two empty
                    // strings still pass and print a single space. With account "123" and a null
                    // bank name the label reads "123 ", with a trailing space.
                    if (invoiceInfo.sellerBankAccount != null || invoiceInfo.sellerBankName != null)
                    {
                        var xrlbCompanyAccountValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCompanyAccountValue", true);
                        if (xrlbCompanyAccountValue != null)
                        {
                            // The account and the bank name print together, with one space between
                            // them. A null part is concatenated as empty.
                            xrlbCompanyAccountValue.Text = invoiceInfo.sellerBankAccount + " " + invoiceInfo.sellerBankName;
                        }
                    }
                    // The four extra seller fields are each wrapped on their own. A failure on one
                    // leaves the others and the rest of the report untouched.
                    try
                    {
                        // Each extra seller field is checked for null only, so an empty string
                        // still replaces the template text.
                        if (invoiceInfo.sellerInfoOther1 != null)
                        {
                            var xrlbSellerInfoOther1 = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbSellerInfoOther1", true);
                            if (xrlbSellerInfoOther1 != null)
                            {
                                xrlbSellerInfoOther1.Text = invoiceInfo.sellerInfoOther1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (invoiceInfo.sellerInfoOther2 != null)
                        {
                            var xrlbSellerInfoOther2 = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbSellerInfoOther2", true);
                            if (xrlbSellerInfoOther2 != null)
                            {
                                xrlbSellerInfoOther2.Text = invoiceInfo.sellerInfoOther2;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (invoiceInfo.sellerInfoOther3 != null)
                        {
                            var xrlbSellerInfoOther3 = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbSellerInfoOther3", true);
                            if (xrlbSellerInfoOther3 != null)
                            {
                                xrlbSellerInfoOther3.Text = invoiceInfo.sellerInfoOther3;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (invoiceInfo.sellerInfoOther4 != null)
                        {
                            var xrlbSellerInfoOther4 = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbSellerInfoOther4", true);
                            if (xrlbSellerInfoOther4 != null)
                            {
                                xrlbSellerInfoOther4.Text = invoiceInfo.sellerInfoOther4;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Buyer fields are guarded by null checks only. A null value leaves the
                    // template text, while an empty string clears it.
                    if (invoiceInfo.buyerContactPersonName != null)
                    {
                        var xrlbConsumerValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbConsumerValue", true);
                        if (xrlbConsumerValue != null)
                        {
                            xrlbConsumerValue.Text = invoiceInfo.buyerContactPersonName;
                        }
                    }
                    if (invoiceInfo.buyerLegalName != null)
                    {
                        var xrlbCusNameValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusNameValue", true);
                        if (xrlbCusNameValue != null)
                        {
                            xrlbCusNameValue.Text = invoiceInfo.buyerLegalName;
                        }
                    }
                    if (invoiceInfo.buyerTaxCode != null)
                    {
                        var xrlbCusTaxValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusTaxValue", true);
                        if (xrlbCusTaxValue != null)
                        {
                            xrlbCusTaxValue.Text = invoiceInfo.buyerTaxCode;
                        }
                    }
                    if (invoiceInfo.buyerAddressLine != null)
                    {
                        var xrlbCusAddressValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusAddressValue", true);
                        if (xrlbCusAddressValue != null)
                        {
                            xrlbCusAddressValue.Text = invoiceInfo.buyerAddressLine;
                        }
                    }
                    if (invoiceInfo.buyerPhoneNumber != null)
                    {
                        var xrlbCusPhoneValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusPhoneValue", true);
                        if (xrlbCusPhoneValue != null)
                        {
                            xrlbCusPhoneValue.Text = invoiceInfo.buyerPhoneNumber;
                        }
                    }
                    if (invoiceInfo.buyerEmail != null)
                    {
                        var xrlbCusEmailValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusEmailValue", true);
                        if (xrlbCusEmailValue != null)
                        {
                            xrlbCusEmailValue.Text = invoiceInfo.buyerEmail;
                        }
                    }
                    // The ID card number takes priority. When it is null or empty, the passport
                    // number is shown in the same label instead.
                    var xrlbCCCD = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCCCD", true);
                    if (xrlbCCCD != null)
                    {
                        xrlbCCCD.Text = invoiceInfo.CCCDan;
                        if (string.IsNullOrEmpty(xrlbCCCD.Text))
                        {
                            xrlbCCCD.Text = invoiceInfo.buyerSHChieu;
                        }
                    }
                    // The passport number is also written to its own label. When the ID card
                    // number is empty and the template has both labels, the passport number
                    // therefore appears twice. This label and xrlbMQHNSValue below are filled
                    // without a null test, so null values blank them.
                    var xrlbHoChieu = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbHoChieu", true);
                    if (xrlbHoChieu != null)
                    {
                        xrlbHoChieu.Text = invoiceInfo.buyerSHChieu;
                    }
                    var xrlbMQHNSValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbMQHNSValue", true);
                    if (xrlbMQHNSValue != null)
                    {
                        xrlbMQHNSValue.Text = invoiceInfo.buyerMDVQHNSach;
                    }
                    // Payment method and buyer bank account follow the buyer rule: only null keeps
                    // the template text.
                    if (invoiceInfo.paymentMethodName != null)
                    {
                        var xrlbCusPayValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusPayValue", true);
                        if (xrlbCusPayValue != null)
                        {
                            xrlbCusPayValue.Text = invoiceInfo.paymentMethodName;
                        }
                    }
                    if (invoiceInfo.buyerBankAccount != null)
                    {
                        var xrlbCusAccountValue = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbCusAccountValue", true);
                        if (xrlbCusAccountValue != null)
                        {
                            xrlbCusAccountValue.Text = invoiceInfo.buyerBankAccount;
                        }
                    }

                    if (invoiceInfo.buyerInfoOther != null)
                    {
                        // This control name has no xr prefix, unlike the other labels, so the
                        // template must use exactly "buyerInfoOther" for the value to land.
                        var buyerInfoOther = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("buyerInfoOther", true);
                        if (buyerInfoOther != null)
                        {
                            buyerInfoOther.Text = invoiceInfo.buyerInfoOther;
                        }
                    }

                    var QrCode = (DevExpress.XtraReports.UI.XRBarCode)report.FindControl("QrCode", true);
                    if (QrCode != null)
                    {
                        // The QR text needs a date and a number, so missing values are filled here
                        // with now and 0. This changes the entity itself, so later reads of
                        // InvoiceIssuedDate or InvoiceNumber in this method see the filled value.
                        // It only happens when the template has a QrCode control.
                        if (_invoiceGTGTOne.InvoiceIssuedDate == null)
                        {
                            _invoiceGTGTOne.InvoiceIssuedDate = DateTime.Now;
                        }
                        if (_invoiceGTGTOne.InvoiceNumber == null)
                        {
                            _invoiceGTGTOne.InvoiceNumber = 0;
                        }
                        // The QR text joins fields with ";" in a fixed order. For signed invoices
                        // only, a "|" part with the lookup code is added: the invoice id as 32
                        // uppercase hex digits with no dashes ("N" format). Unsigned copies carry
                        // no lookup code.
                        if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == false)
                        {
                            // Convert.ToBoolean maps a null isSign to false, so such an invoice
                            // takes this unsigned branch. Both option branches produce the same
                            // field order; only the patterns for total pay and VAT differ. The VAT
                            // setting used here, DecimalTaxGTGT, is the same one the
                            // totalAmountVAT label uses later, so the QR text and the printed VAT
                            // agree in decimals.
                            if (_usersCRMOption != null)
                            {
                                // With user options, the decimal places for the totals come from
                                // the user's settings through generatedecimailFotmat. Otherwise
                                // "#,0.##" keeps up to two decimals, so 1234567.5 prints as
                                // "1.234.567,5" when the current culture is vi-VN.
                                QrCode.Text = "MST Người bán  : " + invoiceInfo.sellerTaxCode
                                   + ";Mẫu số : " + invoiceInfo.templateCode
                                   + ";Ký hiệu : " + invoiceInfo.invoiceSeries
                                   + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7")
                                   + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), invoiceInfo.totalPay)
                                   + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT)
                                   + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // Without options the QR amounts keep up to two decimals, while
                                // the total labels below use "{0:#,0}" and round to whole units.
                                // When the current culture is vi-VN, an amount of 1500.75 reads
                                // "1.500,75" in the QR but "1.501" on the label.
                                QrCode.Text = "MST Người bán  : " + invoiceInfo.sellerTaxCode
                                   + ";Mẫu số : " + invoiceInfo.templateCode
                                   + ";Ký hiệu : " + invoiceInfo.invoiceSeries
                                   + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7")
                                   + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalPay)
                                   + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalAmountVAT)
                                   + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                        }
                        else
                        {
                            // In "dd/MM/yyyy" the "/" is the current culture's date separator, not
                            // a literal slash, so the date in the QR text follows the thread
                            // culture just like the amounts. "D7" pads but never truncates:
                            // 12345678 stays eight digits.
                            if (_usersCRMOption != null)
                            {
                                QrCode.Text = "MST Người bán  : " + invoiceInfo.sellerTaxCode
                                   + ";Mẫu số : " + invoiceInfo.templateCode
                                   + ";Ký hiệu : " + invoiceInfo.invoiceSeries
                                   + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7")
                                   + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), invoiceInfo.totalPay)
                                   + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT)
                                   + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy")
                                   + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                            else
                            {
                                // The lookup code in this branch is the same 32-character value
                                // later appended to xrMaXacThuc, so the QR text and the printed
                                // code match.
                                QrCode.Text = "MST Người bán  : " + invoiceInfo.sellerTaxCode
                                   + ";Mẫu số : " + invoiceInfo.templateCode
                                   + ";Ký hiệu : " + invoiceInfo.invoiceSeries
                                   + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7")
                                   + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalPay)
                                   + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalAmountVAT)
                                   + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy")
                                   + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                        }
                    }
                    // The pagination page break is hidden, so this layout runs without that forced
                    // break.
                    var pageBreakPagination = (DevExpress.XtraReports.UI.XRPageBreak)report.FindControl("pageBreakPagination", true);
                    // FindControl returns the base control type, and the explicit cast throws
                    // InvalidCastException if a control of another type carries this name. The
                    // same holds for every cast lookup in this method.
                    if (pageBreakPagination != null)
                    {
                        pageBreakPagination.Visible = false;
                    }
                    // The discount prints as an extra line item after the real items, with its
                    // amount in the pre-VAT column. It is added only for a positive total, so a
                    // zero or negative discount adds no row. This runs before the note row, so the
                    // discount always comes before the note.
                    if (invoiceInfo.totalDiscount != null
                        && invoiceInfo.totalDiscount > 0)
                    {
                        // Only the name and the pre-VAT amount are set, so every other column of
                        // this row holds the type's default values. Example: totalDiscount 50000
                        // with no note adds a row named "Chiết khấu" showing 50000 in the amount
                        // column.
                        InvoiceItemInfo itemInfoCKhau = new InvoiceItemInfo();
                        // A new Guid on every call gives this synthetic row an id that matches no
                        // stored item and differs each time the invoice is rendered.
                        itemInfoCKhau.InvoiceItemId = Guid.NewGuid();
                        // The discount note, when present, replaces the fixed name. The amount is
                        // the same in both branches.
                        if (invoiceInfo.DiscountNote != ""
                            && invoiceInfo.DiscountNote != null)
                        {
                            itemInfoCKhau.itemName = invoiceInfo.DiscountNote;
                            itemInfoCKhau.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                        }
                        else
                        {
                            itemInfoCKhau.itemName = "Chiết khấu";
                            itemInfoCKhau.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                        }
                        // The row is appended after all real items, so it is the last row, or the
                        // one just before the note row added next.
                        invoiceItemInfo.Add(itemInfoCKhau);
                    }
                    // The note becomes the last item row, in brackets, with no amounts. A null or
                    // empty note adds nothing.
                    if (invoiceInfo.invoiceNote != ""
                        && invoiceInfo.invoiceNote != null)
                    {
                        InvoiceItemInfo itemInfoNote = new InvoiceItemInfo();
                        itemInfoNote.InvoiceItemId = Guid.NewGuid();
                        // A note "abc" prints as "(abc)". The row has no line number or amounts,
                        // so only the product column shows text.
                        itemInfoNote.itemName = "(" + invoiceInfo.invoiceNote + ")";
                        invoiceItemInfo.Add(itemInfoNote);
                    }
                    // Adjustment type 5 with style 1 or 2 prints every item through a string copy.
                    // Null or zero numbers and empty texts show as "/" instead of 0 or blank. The
                    // discount and note rows added above take part too, so empty cells on those
                    // rows also print "/".
                    if (_invoiceGTGTOne.AdjustmentType == 5)
                    {
                        // Under type 5, style values other than 1 and 2 bind the raw items. Only
                        // these two styles get the "/" rendering for rows and totals.
                        if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            foreach (var item in invoiceItemInfo)
                            {
                                // Each copy holds strings only. Numbers are formatted here with
                                // the same options-or-defaults rule used for the labels, because
                                // the bound row holds text rather than a number.
                                ControllerInvoice.InvoiceItemInfoAdujst1 invoiceItemInfoAdujst = new ControllerInvoice.InvoiceItemInfoAdujst1();
                                invoiceItemInfoAdujst.InvoiceItemId = item.InvoiceItemId;
                                invoiceItemInfoAdujst.lineNumber = item.lineNumber;
                                invoiceItemInfoAdujst.itemName = item.itemName;
                                if (item.unitName == null || item.unitName == "")
                                {
                                    // The unit cell is bound without a format, so this "/" prints
                                    // unchanged.
                                    invoiceItemInfoAdujst.unitName = "/";
                                }
                                else
                                {
                                    invoiceItemInfoAdujst.unitName = item.unitName;
                                }
                                // The test is for null or exactly 0, so negative adjustment
                                // quantities keep their sign: -2 formats as "-2", while 0 becomes
                                // "/".
                                if (item.Quantities == null || item.Quantities == 0)
                                {
                                    invoiceItemInfoAdujst.Quantities = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.Quantities = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalQuantities)), item.Quantities);
                                    }
                                    else
                                    {
                                        // The default pattern keeps up to four decimals and drops
                                        // trailing zeros. When the current culture is vi-VN,
                                        // 1234.56789 prints "1.234,5679" and 2.50 prints "2,5".
                                        invoiceItemInfoAdujst.Quantities = string.Format(
                                           CultureInfo.CurrentCulture, "{0:#,0.####}", item.Quantities);
                                    }
                                }
                                if (item.unitPrice == null || item.unitPrice == 0)
                                {
                                    invoiceItemInfoAdujst.unitPrice = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.unitPrice = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalPrice)), item.unitPrice);
                                    }
                                    else
                                    {
                                        invoiceItemInfoAdujst.unitPrice = string.Format(
                                          CultureInfo.CurrentCulture, "{0:#,0.####}", item.unitPrice);
                                    }
                                }
                                // VAT and discount percentages have no user setting and always use
                                // up to two decimals: 10 prints "10", and 8.5 prints "8,5" under
                                // vi-VN.
                                if (item.vatPercentage == null || item.vatPercentage == 0)
                                {
                                    invoiceItemInfoAdujst.vatPercentage = "/";
                                }
                                else
                                {
                                    invoiceItemInfoAdujst.vatPercentage = string.Format(
                                        CultureInfo.CurrentCulture, "{0:#,0.##}", item.vatPercentage);
                                }
                                // The discount row added above carries its amount in this field,
                                // so the discount shows here. The note row has none and prints
                                // "/".
                                if (item.TotalAmountWithoutVat == null || item.TotalAmountWithoutVat == 0)
                                {
                                    invoiceItemInfoAdujst.TotalAmountWithoutVat = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.TotalAmountWithoutVat = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalAmount)), item.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        invoiceItemInfoAdujst.TotalAmountWithoutVat = string.Format(
                                           CultureInfo.CurrentCulture, "{0:#,0.##}", item.TotalAmountWithoutVat);
                                    }
                                }
                                if (item.discountPercentage == null || item.discountPercentage == 0)
                                {
                                    invoiceItemInfoAdujst.discountPercentage = "/";
                                }
                                else
                                {
                                    invoiceItemInfoAdujst.discountPercentage = string.Format(
                                        CultureInfo.CurrentCulture, "{0:#,0.##}", item.discountPercentage);
                                }
                                if (item.discountAmount == null || item.discountAmount == 0)
                                {
                                    invoiceItemInfoAdujst.discountAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.discountAmount = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item.discountAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfoAdujst.discountAmount = string.Format(
                                           CultureInfo.CurrentCulture, "{0:#,0.##}", item.discountAmount);
                                    }
                                }
                                // TotalAmount and vatAmount use DecimalTotalAmount and
                                // DecimalTaxGTGT, the same settings as the totalAmountWithoutVAT
                                // and totalAmountVAT labels further down.
                                if (item.TotalAmount == null || item.TotalAmount == 0)
                                {
                                    invoiceItemInfoAdujst.TotalAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.TotalAmount = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), item.TotalAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfoAdujst.TotalAmount = string.Format(
                                          CultureInfo.CurrentCulture, "{0:#,0.##}", item.TotalAmount);
                                    }
                                }
                                if (item.vatAmount == null || item.vatAmount == 0)
                                {
                                    invoiceItemInfoAdujst.vatAmount = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        invoiceItemInfoAdujst.vatAmount = string.Format(
                                            CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), item.vatAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfoAdujst.vatAmount = string.Format(
                                          CultureInfo.CurrentCulture, "{0:#,0.##}", item.vatAmount);
                                    }
                                }
                                // Text columns count only null or empty as blank; whitespace-only
                                // text is kept as is.
                                if (item.vatcode == null
                                    || item.vatcode == "")
                                {
                                    invoiceItemInfoAdujst.vatcode = "/";
                                }
                                else
                                {
                                    invoiceItemInfoAdujst.vatcode = item.vatcode;
                                }
                                if (item.itemCode == null
                                    || item.itemCode == "")
                                {
                                    invoiceItemInfoAdujst.itemCode = "/";
                                }
                                else
                                {
                                    invoiceItemInfoAdujst.itemCode = item.itemCode;
                                }
                                // Copies are appended in the original order, so the discount and
                                // note rows stay last.
                                invoiceItemInfoAdujst1.Add(invoiceItemInfoAdujst);
                            }
                            // CountItem follows the rows actually bound. It includes the discount
                            // and note rows.
                            report.DataSource = invoiceItemInfoAdujst1;
                            // CountItem is a member of the form, not a local. It is assigned in
                            // every branch that binds a DataSource and assigned again after any
                            // extra-field expansion.
                            CountItem = invoiceItemInfoAdujst1.Count;
                        }
                        else
                        {
                            // The raw list is bound here for type 5 with any other style. The
                            // extra-field expansion below is skipped as well, since it runs only
                            // when the type is not 5.
                            report.DataSource = invoiceItemInfo;
                            CountItem = invoiceItemInfo.Count;
                        }

                    }
                    else
                    {
                        // Every adjustment type other than 5 binds the item list directly, and the
                        // expansion below then works on that same list.
                        report.DataSource = invoiceItemInfo;
                        CountItem = invoiceItemInfo.Count;
                    }
                    // Each lookup tells whether the template has a column for one extra field.
                    // These same results decide both whether a field expands into its own row and
                    // whether its cell gets a binding below, so the two steps always agree.
                    var xrTableCellBKSPTVChuyen = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellBKSPTVChuyen", true);
                    var xrTableCellSKhung = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellSKhung", true);
                    var xrTableCellSMay = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellSMay", true);
                    var xrTableCellTNGHang = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellTNGHang", true);
                    var xrTableCellDCNGHang = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellDCNGHang", true);
                    var xrTableCellMSTNGHang = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellMSTNGHang", true);
                    var xrTableCellMDDNGHang = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellMDDNGHang", true);
                    // Expanding extra fields into rows changes the list already bound as
                    // DataSource, so it must run before the report builds its document. CountItem
                    // is counted again after the inserts, so the padding comes after the last row.
                    if (_invoiceGTGTOne.AdjustmentType != 5)
                    {
                        // This cast works only because, outside adjustment type 5, DataSource was
                        // set to the plain InvoiceItemInfo list above. Under type 5 with style 1
                        // or 2 the source holds InvoiceItemInfoAdujst1 rows, and this block is
                        // skipped.
                        var listItemInfo = report.DataSource as List<InvoiceItemInfo>;
                        // listItemInfo is the same instance as invoiceItemInfo, so inserts here
                        // change the bound DataSource directly.
                        for (int i = 0; i < listItemInfo.Count; i++)
                        {
                            // Only lines with Tchat 5 carry extra fields. Their ListHHDTrung must
                            // be non-null, because the foreach below enumerates it without a
                            // check.
                            if (listItemInfo[i].Tchat == 5)
                            {
                                var listHHDTrung = listItemInfo[i].ListHHDTrung;
                                // Position of the line that owns these extra fields. Each field
                                // placed as its own row goes right after the previous one, so the
                                // rows keep the order of ListHHDTrung under the owning line. The
                                // outer loop reads Count fresh each pass, so it then walks over
                                // the inserted rows too; they have no Tchat of 5 of their own, so
                                // none of them expands again.
                                int index = listItemInfo.IndexOf(listItemInfo[i]);
                                // Trace: lines A (Tchat 5, fields SKhung and SMay) and B, on a
                                // template without either column. index starts at A's position 0,
                                // so SKhung goes to 1 and SMay to 2. The list becomes A, "Số
                                // khung: …", "Số máy: …", B, and the count rises from 2 to 4. With
                                // both columns present the values are written onto A instead, and
                                // the list keeps two rows.
                                foreach (var item in listHHDTrung)
                                {
                                    // A new row object is made for every field but is inserted
                                    // only when the column is missing. It carries just the "label:
                                    // value" name, so its other cells are empty.
                                    InvoiceItemInfo invoiceItem = new InvoiceItemInfo();
                                    string itemname = "";
                                    // Each extra field goes into its table column when the
                                    // template has that cell. Without the cell it becomes a
                                    // separate "label: value" row under the line, so the data
                                    // still prints on templates without the column. A TTruong not
                                    // listed here is dropped.
                                    switch (item.TTruong)
                                    {
                                        // If one line lists the same TTruong twice and the column
                                        // exists, the later DLieu overwrites the earlier one on
                                        // the line. Without the column, both become separate rows.
                                        case "SKhung":
                                            if (xrTableCellSKhung != null)
                                            {
                                                // The value is written onto the owning line itself,
                                                // and the SKhung cell binding below prints it in
                                                // that line's row.
                                                listItemInfo[i].SKhung = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số khung";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                // Inserting at index + 1 pushes later lines down.
                                                // Advancing index makes the next field land after
                                                // this one: the first field goes to index + 1, the
                                                // second to index + 2.
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "SMay":
                                            if (xrTableCellSMay != null)
                                            {
                                                listItemInfo[i].SMay = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số máy";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "BKSPTVChuyen":
                                            if (xrTableCellBKSPTVChuyen != null)
                                            {
                                                listItemInfo[i].BKSPTVChuyen = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Biển kiểm soát phương tiện vận chuyển";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "TNGHang":
                                            if (xrTableCellTNGHang != null)
                                            {
                                                listItemInfo[i].TNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Tên người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "DCNGHang":
                                            if (xrTableCellDCNGHang != null)
                                            {
                                                listItemInfo[i].DCNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Địa chỉ người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "MSTNGHang":
                                            if (xrTableCellMSTNGHang != null)
                                            {
                                                listItemInfo[i].MSTNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "MST người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                        case "MDDNGHang":
                                            if (xrTableCellMDDNGHang != null)
                                            {
                                                listItemInfo[i].MDDNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Mã định danh người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                listItemInfo.Insert(index + 1, invoiceItem);
                                                index += 1;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // The recount includes every inserted row. Under adjustment type 5 the
                        // earlier count stands, because this block is skipped.
                        CountItem = listItemInfo.Count;
                    }
                    // Smart splitting lets content wider than the page be split at control edges
                    // instead of being clipped.
                    report.HorizontalContentSplitting = HorizontalContentSplitting.Smart;
                    // Bindings refer to fields by name. "lineNumber" and "itemName" must therefore
                    // exist on both row types that can be bound, InvoiceItemInfo and the
                    // adjustment copy, which sets both from the original item. The synthetic
                    // discount, note and extra-field rows never set lineNumber.
                    var xrTableCellSTT = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellSTT", true);
                    // The bindings are added here in code, not in the stored template. Adding them
                    // again to the same loaded report would stack a second binding on each cell.
                    xrTableCellSTT.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                        {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "lineNumber")
                        }
                        );
                    var xrTableCellProduction = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellProduction", true);
                    // itemName carries the real product names and also the discount name, the
                    // bracketed note and the "label: value" extra-field texts, so all of them
                    // print in this one column.
                    xrTableCellProduction.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                        {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "itemName")
                        }
                        );
                    // The extra-field cells are multiline so long values such as addresses wrap
                    // inside the cell.
                    if (xrTableCellBKSPTVChuyen != null)
                    {
                        xrTableCellBKSPTVChuyen.Multiline = true;
                        xrTableCellBKSPTVChuyen.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                       new DevExpress.XtraReports.UI.XRBinding("Text", null, "BKSPTVChuyen")
                      }
                      );
                    }
                    if (xrTableCellSKhung != null)
                    {
                        xrTableCellSKhung.Multiline = true;
                        xrTableCellSKhung.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "SKhung")
                      }
                      );
                    }
                    if (xrTableCellSMay != null)
                    {
                        xrTableCellSMay.Multiline = true;
                        xrTableCellSMay.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "SMay")
                      }
                      );
                    }
                    if (xrTableCellTNGHang != null)
                    {
                        xrTableCellTNGHang.Multiline = true;
                        xrTableCellTNGHang.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "TNGHang")
                      }
                      );
                    }
                    if (xrTableCellDCNGHang != null)
                    {
                        xrTableCellDCNGHang.Multiline = true;
                        xrTableCellDCNGHang.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "DCNGHang")
                      }
                      );
                    }
                    if (xrTableCellMSTNGHang != null)
                    {
                        xrTableCellMSTNGHang.Multiline = true;
                        xrTableCellMSTNGHang.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "MSTNGHang")
                      }
                      );
                    }
                    if (xrTableCellMDDNGHang != null)
                    {
                        xrTableCellMDDNGHang.Multiline = true;
                        xrTableCellMDDNGHang.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                      {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "MDDNGHang")
                      }
                      );
                    }

                    // unitName is bound without a format, so on adjustment copies the "/" text
                    // prints directly.
                    var xrTableCellUnitName = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellUnitName", true);
                    xrTableCellUnitName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                       {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "unitName")
                       }
                       );
                    // Binding format strings apply to numeric values. On the adjustment rows these
                    // fields are already strings, so the format has no effect there and the text
                    // from above prints as is.
                    if (_usersCRMOption != null)
                    {
                        // Only quantity, unit price and the pre-VAT amount get bindings in this
                        // method; the other item columns are not bound here. The settings match
                        // those used for the adjustment strings above, so both paths show the same
                        // decimals.
                        var xrTableCellQuantities = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        xrTableCellQuantities.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                           {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "Quantities", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32( _usersCRMOption.DecimalQuantities)))
                           }
                           );
                        var xrTableCellUnitPrice = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                          {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "unitPrice", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32( _usersCRMOption.DecimalPrice)))
                          }
                          );
                        var xrTableCellAmount = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                           {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "TotalAmountWithoutVat", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32( _usersCRMOption.DecimalAmount)))
                           }
                           );
                    }
                    else
                    {
                        // The binding patterns match the defaults used for the adjustment strings:
                        // four decimals for quantity and price, two for the amount. A discount row
                        // amount of 50000 therefore prints "50.000" under vi-VN.
                        var xrTableCellQuantities = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        xrTableCellQuantities.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                           {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "Quantities", "{0:#,0.####}")
                           }
                           );
                        var xrTableCellUnitPrice = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                          {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "unitPrice", "{0:#,0.####}")
                          }
                          );
                        var xrTableCellAmount = (DevExpress.XtraReports.UI.XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[]
                           {
                        new DevExpress.XtraReports.UI.XRBinding("Text", null, "TotalAmountWithoutVat", "{0:#,0.##}")
                           }
                           );
                    }
                    // For adjustment type 5 with style 1 or 2, an empty single VAT code prints as
                    // "/". Otherwise the code prints unchanged, even when it is empty.
                    var xrTaxOne = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrTaxOne", true);
                    // The label is filled before the adjustment test, and the inner else writes
                    // the same value again. Outside type 5 with style 1 or 2, a null code
                    // therefore clears the template text.
                    if (xrTaxOne != null)
                    {
                        xrTaxOne.Text = invoiceInfo.OneVATTaxCode;
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.OneVATTaxCode == null || invoiceInfo.OneVATTaxCode == "")
                                {
                                    xrTaxOne.Text = "/";
                                }
                                else
                                {
                                    xrTaxOne.Text = invoiceInfo.OneVATTaxCode;
                                }
                            }
                        }
                    }
                    var totalAmountVAT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalAmountVAT", true);
                    if (totalAmountVAT != null)
                    {
                        // When the single VAT code is "/" or "X", that code prints in place of the
                        // VAT amount. Without user options, "#,0" prints a whole number with group
                        // separators, for example 1500000 as "1.500.000" in vi-VN.
                        if (invoiceInfo.OneVATTaxCode == "/"
                            || invoiceInfo.OneVATTaxCode == "X")
                        {
                            // The codes are compared exactly, so a lowercase "x" or a padded " X"
                            // falls through to the numeric formatting.
                            totalAmountVAT.Text = invoiceInfo.OneVATTaxCode;
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT);
                            }
                            else
                            {
                                // "#,0" rounds to whole units before grouping: 1500000.6 prints
                                // "1.500.001" under vi-VN. A null total is formatted as an empty
                                // string.
                                totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalAmountVAT);
                            }
                        }
                        // On adjustment type 5 with style 1 or 2, a null or zero total prints "/";
                        // otherwise the value is formatted again as above. The same rule repeats
                        // for each total that follows.
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                // Here a null or zero total takes precedence over the "/" or "X"
                                // code. A zero VAT with code "X" therefore prints "/", not "X".
                                if (invoiceInfo.totalAmountVAT == null
                                    || invoiceInfo.totalAmountVAT == 0)
                                {
                                    totalAmountVAT.Text = "/";
                                }
                                else
                                {
                                    if (invoiceInfo.OneVATTaxCode == "/"
                                       || invoiceInfo.OneVATTaxCode == "X")
                                    {
                                        totalAmountVAT.Text = invoiceInfo.OneVATTaxCode;
                                    }
                                    else
                                    {
                                        if (_usersCRMOption != null)
                                        {
                                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT);
                                        }
                                        else
                                        {
                                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalAmountVAT);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    var totalAmountWithoutVAT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalAmountWithoutVAT", true);
                    if (totalAmountWithoutVAT != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            // This total uses DecimalTotalAmount, while the row amounts bound
                            // above use DecimalAmount, so the row values and the total can show
                            // different numbers of decimals.
                            totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), invoiceInfo.totalAmountWithoutVAT);
                        }
                        else
                        {
                            totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalAmountWithoutVAT);

                        }
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalAmountWithoutVAT == null
                                       || invoiceInfo.totalAmountWithoutVAT == 0)
                                {
                                    totalAmountWithoutVAT.Text = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), invoiceInfo.totalAmountWithoutVAT);
                                    }
                                    else
                                    {
                                        totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalAmountWithoutVAT);

                                    }
                                }
                            }
                        }
                    }
                    var totalPay = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalPay", true);
                    if (totalPay != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            // DecmalTotalPay is the same setting used for the QR total, so the
                            // printed and encoded totals carry the same decimals.
                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), invoiceInfo.totalPay);
                        }
                        else
                        {
                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalPay);

                        }
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalPay == null
                                    || invoiceInfo.totalPay == 0)
                                {
                                    totalPay.Text = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), invoiceInfo.totalPay);
                                    }
                                    else
                                    {
                                        totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalPay);

                                    }
                                }
                            }
                        }
                    }
                    var totalOther = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalOther", true);
                    if (totalOther != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            // A null totalOther formats to an empty string outside type 5 with
                            // style 1 or 2, and to "/" inside it. The service and planes totals
                            // below follow the same rule with their own settings.
                            totalOther.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalOther)), invoiceInfo.totalOther);
                        }
                        else
                        {
                            totalOther.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalOther);
                        }
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalOther == null
                                    || invoiceInfo.totalOther == 0)
                                {
                                    totalOther.Text = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalOther.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalOther)), invoiceInfo.totalOther);
                                    }
                                    else
                                    {
                                        totalOther.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalOther);
                                    }
                                }
                            }
                        }
                    }
                    var totalService = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalService", true);
                    if (totalService != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            totalService.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalService)), invoiceInfo.totalService);
                        }
                        else
                        {
                            totalService.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalService);
                        }
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalService == null
                                    || invoiceInfo.totalService == 0)
                                {
                                    totalService.Text = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalService.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalService)), invoiceInfo.totalService);
                                    }
                                    else
                                    {
                                        totalService.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalService);
                                    }
                                }
                            }
                        }
                    }
                    var totalPlanes = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("totalPlanes", true);
                    if (totalPlanes != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            totalPlanes.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalPlanes)), invoiceInfo.totalPlanes);
                        }
                        else
                        {
                            totalPlanes.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalPlanes);
                        }
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalPlanes == null
                                    || invoiceInfo.totalPlanes == 0)
                                {
                                    totalPlanes.Text = "/";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        totalPlanes.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalPlanes)), invoiceInfo.totalPlanes);
                                    }
                                    else
                                    {
                                        totalPlanes.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalPlanes);
                                    }
                                }
                            }
                        }
                    }
                    // A total in words that is empty or reads "Không đồng." is shown as "/" on
                    // these adjustment invoices.
                    var xrlbFinalAmountText = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbFinalAmountText", true);
                    if (xrlbFinalAmountText != null)
                    {
                        // The words are copied as stored, so outside type 5 with style 1 or 2 a
                        // null value clears the template text. The comparison with "Không đồng."
                        // is exact: a variant without the final period stays as text.
                        xrlbFinalAmountText.Text = invoiceInfo.totalAmountWithVATInWords;
                        if (_invoiceGTGTOne.AdjustmentType == 5)
                        {
                            if (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalAmountWithVATInWords == null
                                       || invoiceInfo.totalAmountWithVATInWords == ""
                                       || invoiceInfo.totalAmountWithVATInWords == "Không đồng.")
                                {
                                    xrlbFinalAmountText.Text = "/";
                                }
                                else
                                {
                                    xrlbFinalAmountText.Text = invoiceInfo.totalAmountWithVATInWords;
                                }
                            }
                        }
                    }

                    var pageinfo = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("PageInfo", true);
                    // The page number label is filled per page by _pageinfo_PrintOnPage when the
                    // document is built. Attaching the handler twice to the same report would run
                    // it twice.
                    pageinfo.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(_pageinfo_PrintOnPage);

                    // Visibility changes only when a box is checked. With neither box checked,
                    // each of these labels keeps the visibility saved in the template.
                    var xrlNguoiChuyenDoi = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlNguoiChuyenDoi", true);
                    if (xrlNguoiChuyenDoi != null)
                    {
                        // The plain PDF option hides the converter, conversion and signer labels,
                        // and the converted PDF option shows them. If both boxes are checked, the
                        // converted check runs last and wins.
                        if (checkEdit_DownloadPdf.Checked)
                            xrlNguoiChuyenDoi.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                            xrlNguoiChuyenDoi.Visible = true;
                    }

                    var xrlConvert = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlConvert", true);
                    if (xrlConvert != null)
                    {
                        if (checkEdit_DownloadPdf.Checked)
                            xrlConvert.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                            xrlConvert.Visible = true;
                    }

                    var xrlKyGhiRoHoTen = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlKyGhiRoHoTen", true);
                    if (xrlKyGhiRoHoTen != null)
                    {
                        if (checkEdit_DownloadPdf.Checked)
                            xrlKyGhiRoHoTen.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                            xrlKyGhiRoHoTen.Visible = true;
                    }
                    var xrlSiginFullName = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlSiginFullName", true);
                    if (xrlSiginFullName != null)
                    {
                        if (checkEdit_DownloadPdf.Checked)
                            xrlSiginFullName.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                            xrlSiginFullName.Visible = true;
                    }
                    // The heading text follows the same two boxes. With neither box checked it
                    // keeps the template's own text.
                    var xrlbHChuyendoi = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbHChuyendoi", true);
                    if (xrlbHChuyendoi != null)
                    {
                        if (checkEdit_DownloadPdf.Checked)
                            xrlbHChuyendoi.Text = "(BẢN THỂ HIỆN HÓA ĐƠN ĐIỆN TỬ)";
                        if (checkEdit_DownloadPdfConvert.Checked)
                            xrlbHChuyendoi.Text = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                    }
                    // The conversion date is filled only under the converted option. The plain
                    // option hides the label and leaves its text unchanged.
                    var xrlbChuyenDoiDate = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrlbChuyenDoiDate", true);
                    if (xrlbChuyenDoiDate != null)
                    {
                        if (checkEdit_DownloadPdf.Checked)
                            xrlbChuyenDoiDate.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            xrlbChuyenDoiDate.Visible = true;
                            // The conversion date falls back to now when none is stored.
                            if (_invoiceGTGTOne.DateInvoiceConvert != null)
                            {
                                // In a custom format "/" is the culture's date separator. Under
                                // vi-VN, day 5 of month 3 prints "Ngày chuyển đổi 05/03/" plus the
                                // year and a trailing space.
                                xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", _invoiceGTGTOne.DateInvoiceConvert.Value);
                            }
                            else
                            {
                                xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", DateTime.Now);
                            }
                        }
                    }
                    // Signature marks appear only for signed invoices that have signed XML. The
                    // blue color is built from WPF RGB values and copied into a System.Drawing
                    // color with its alpha, so it stays opaque.
                    if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == true)
                    {
                        // The picture box is looked up even when the signed XML is absent, but it
                        // is filled only inside the check below.
                        var xrptbSignImage = (DevExpress.XtraReports.UI.XRPictureBox)report.FindControl("pictureBox_imageSign", true);
                        // clr is reused for every seller and authority signature label, including
                        // those in the authority block below, so it is declared at the start of
                        // the signed branch.
                        var color = System.Windows.Media.Color.FromRgb(70, 70, 240);
                        var clr = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
                        // Without InvoiceXMLSign none of the seller marks are touched, so a signed
                        // invoice without signed XML prints the template's own placeholders. The
                        // authority check further down does not depend on this one.
                        if (_listInvoiceGTGTOneXML.InvoiceXMLSign != null)
                        {
                            if (xrptbSignImage != null)
                            {
                                // The same sign image from the application's resources serves both
                                // the seller mark and the authority mark.
                                xrptbSignImage.Image = Properties.Resources.sign;
                                xrptbSignImage.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                            var signby = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("signby", true);
                            if (signby != null)
                            {
                                // Text, font, colour and alignment are all set in code, so the
                                // template only has to place the label; its own styling is
                                // replaced.
                                signby.Text = "Ðã được ký điện tử bởi";
                                // A font is created for each label here. The font loop at the end
                                // of the method later swaps its family through FontLoader but
                                // keeps this size and style.
                                signby.Font = new System.Drawing.Font("Times New Roman", 11f, System.Drawing.FontStyle.Bold);
                                signby.ForeColor = clr;
                                signby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var signbyen = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("signbyen", true);
                            if (signbyen != null)
                            {
                                signbyen.Text = "(Signed digitally by)";
                                // The English line uses a smaller 9-point bold italic font under
                                // the 11-point Vietnamese line.
                                signbyen.Font = new System.Drawing.Font("Times New Roman", 9f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
                                signbyen.ForeColor = clr;
                                signbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var CNDigitalSigntures = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("CNDigitalSigntures", true);
                            if (CNDigitalSigntures != null)
                            {
                                // The signer name comes first from the invoice, then the service's
                                // own signer name, then the service's seller legal name.
                                if (!string.IsNullOrEmpty(_invoiceGTGTOne.CNDigitalSigntures))
                                {
                                    CNDigitalSigntures.Text = _invoiceGTGTOne.CNDigitalSigntures;
                                }
                                else
                                {
                                    // IsNullOrEmpty treats an empty signer name like a missing
                                    // one, so the next source is tried. Reaching this point reads
                                    // _CRMIService, so that argument must be non-null whenever the
                                    // invoice has no signer name of its own. The final fallback is
                                    // copied without a check.
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        CNDigitalSigntures.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        CNDigitalSigntures.Text = _CRMIService.sellerLegalName;
                                    }
                                }
                                CNDigitalSigntures.Font = new System.Drawing.Font("Times New Roman", 11f, System.Drawing.FontStyle.Bold);
                                CNDigitalSigntures.ForeColor = clr;
                                CNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var DateSign = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("DateSign", true);
                            if (DateSign != null)
                            {
                                if (_listInvoiceGTGTOneXML.InvoiceXMLSign != null)
                                {
                                    // The signing time comes from the seller's signed XML rather
                                    // than from any field on the invoice entity.
                                    var date = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(_listInvoiceGTGTOneXML.InvoiceXMLSign);
                                    // Signatures on or after the cutoff date show the time as
                                    // well. Earlier ones show only the day.
                                    if (date >= DateTime.Parse("2022-07-11 00:00:00"))
                                    {
                                        // In the time pattern, ":" is the culture's time separator
                                        // and HH uses the 24-hour clock, so an afternoon signature
                                        // shows, for example, 14:05:09 after the day.
                                        DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", date);
                                    }
                                    else
                                    {
                                        DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", date);
                                    }

                                    DateSign.Font = new System.Drawing.Font("Times New Roman", 9f, System.Drawing.FontStyle.Bold);
                                    DateSign.ForeColor = clr;
                                    DateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                            }
                            // The label is found only inside the signed branch, so an unsigned
                            // invoice shows the template text without any code.
                            var xrMaXacThuc = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("xrMaXacThuc", true);
                            if (xrMaXacThuc != null)
                            {
                                // The lookup code is appended to the label's template text, so the
                                // template must hold only the prefix. Running this again on the
                                // same report would append it twice.
                                xrMaXacThuc.Text = xrMaXacThuc.Text + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                        }

                        // The tax authority's marks need a finished status of "Hoàn tất", a tax
                        // code, and the authority's signed XML. This check sits inside the signed
                        // branch, so unsigned invoices never show it.
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceGTGTOne.FlagStatus == "Hoàn tất" && _invoiceGTGTOne.MCCQT != null && _listInvoiceGTGTOneXML.InvoiceXMLSignCQT != null)
                        {
                            // This branch needs InvoiceXMLSignCQT and does not need the seller's
                            // InvoiceXMLSign, so the authority marks can appear even when the
                            // seller marks stay blank.
                            var xrptbSignImageCQT = (DevExpress.XtraReports.UI.XRPictureBox)report.FindControl("pictureBox_imageSignCQT", true);
                            if (xrptbSignImageCQT != null)
                            {
                                xrptbSignImageCQT.Image = Properties.Resources.sign;
                                xrptbSignImageCQT.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                            var signbyCQT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("signbyCQT", true);
                            if (signbyCQT != null)
                            {
                                signbyCQT.Text = "Ðã được ký điện tử bởi";
                                signbyCQT.Font = new System.Drawing.Font("Times New Roman", 11f, System.Drawing.FontStyle.Bold);
                                signbyCQT.ForeColor = clr;
                                signbyCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var signbyenCQT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("signbyenCQT", true);
                            if (signbyenCQT != null)
                            {
                                signbyenCQT.Text = "(Signed digitally by)";
                                signbyenCQT.Font = new System.Drawing.Font("Times New Roman", 9f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
                                signbyenCQT.ForeColor = clr;
                                signbyenCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var CNDigitalSignturesCQT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("CNDigitalSignturesCQT", true);
                            if (CNDigitalSignturesCQT != null)
                            {
                                // An empty authority name leaves the template's text in place.
                                string cqtName = ControlerMessageRead.ReadMessagedInvoiceNameCQT(_listInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                if (!string.IsNullOrEmpty(cqtName))
                                {
                                    CNDigitalSignturesCQT.Text = cqtName;
                                }
                                // Styling is applied even when the authority name was empty and
                                // the template text was kept.
                                CNDigitalSignturesCQT.Font = new System.Drawing.Font("Times New Roman", 11f, System.Drawing.FontStyle.Bold);
                                CNDigitalSignturesCQT.ForeColor = clr;
                                CNDigitalSignturesCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                            var DateSignCQT = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("DateSignCQT", true);
                            if (DateSignCQT != null)
                            {
                                // The authority's time is read from InvoiceXMLSignCQT and uses the
                                // same cutoff and patterns as the seller's date above.
                                var dateCQT = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(_listInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                if (dateCQT >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    DateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", dateCQT);
                                }
                                else
                                {
                                    DateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", dateCQT);
                                }

                                DateSignCQT.Font = new System.Drawing.Font("Times New Roman", 9f, System.Drawing.FontStyle.Bold);
                                DateSignCQT.ForeColor = clr;
                                DateSignCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                        }
                    }
                    // The description is chosen by adjustment type. Types 0 and 1 clear it.
                    // Replacement and types 5 and 9 describe the referenced invoice when the
                    // lookup finds it. Every other type keeps additionalReferenceDesc.
                    var InvoiceDesc = (DevExpress.XtraReports.UI.XRLabel)report.FindControl("InvoiceDesc", true);
                    if (InvoiceDesc != null)
                    {
                        if (_invoiceGTGTOne.AdjustmentType != 1 && _invoiceGTGTOne.AdjustmentType != 0)
                        {
                            // This is the default text; the branches below overwrite it only when
                            // a referenced invoice is found.
                            InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                            if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                            {
                                var invoiceOriginal = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneIReplacedPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                // A series such as "1ABC123" splits into "1" and "ABC123";
                                // characters after the seventh are not printed. The referenced
                                // invoice's number is padded with "D7" like this invoice's own.
                                if (invoiceOriginal != null)
                                {
                                    // InvoiceSeries is read as one character and then six, so it
                                    // needs at least seven characters, or Substring throws.
                                    // InvoiceNumber must have a value here.
                                    InvoiceDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: "
                                        + invoiceOriginal.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn "
                                        + invoiceOriginal.InvoiceSeries.Substring(1, 6) + ", số hóa đơn "
                                        + invoiceOriginal.InvoiceNumber.Value.ToString("D7")
                                        + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", invoiceOriginal.DateCreate);
                                }
                                else
                                {
                                    InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                }
                            }
                            else
                            {
                                // Types 5 and 9 share the adjustment wording. Any other type
                                // outside 0, 1 and replacement keeps the stored description set
                                // above.
                                if (_invoiceGTGTOne.AdjustmentType == 5 || _invoiceGTGTOne.AdjustmentType == 9)
                                {
                                    var invoiceAdjsut = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneAdjustIdPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                    if (invoiceAdjsut != null)
                                    {
                                        InvoiceDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: "
                                        + invoiceAdjsut.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn "
                                        + invoiceAdjsut.InvoiceSeries.Substring(1, 6) + ", số hóa đơn "
                                        + invoiceAdjsut.InvoiceNumber.Value.ToString("D7")
                                        + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", invoiceAdjsut.DateCreate);
                                    }
                                    else
                                    {
                                        InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An empty string clears the template text for these invoices, so no
                            // leftover description prints.
                            InvoiceDesc.Text = "";
                        }
                    }
                    // The status watermark text replaces no image; the pattern image set above
                    // stays behind it. Flag 3 with adjustment type 7 prints "ĐÃ HỦY". Flag 3 with
                    // type 3 and a passive invoice prints "BỊ THAY THẾ". Flag 2 prints "HÓA ĐƠN
                    // LỖI".
                    if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui)
                    {
                        // Only one status text is applied per call. The replacement wording needs
                        // PassiveInvoice to be true, so a replacement invoice with PassiveInvoice
                        // false or null gets no text watermark.
                        if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                        {
                            // Each status sets its whole style itself: 45-point bold Verdana in
                            // red, transparency 50, drawn behind the content on all pages.
                            // ShowBehind keeps the invoice text readable on top.
                            report.Watermark.Text = "ĐÃ HỦY";
                            report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";

                        }
                        else
                        {
                            if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceGTGTOne.PassiveInvoice == true)
                            {
                                report.Watermark.Text = "BỊ THAY THẾ";
                                report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                                report.Watermark.Font = new Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                                report.Watermark.ForeColor = System.Drawing.Color.Red;
                                report.Watermark.TextTransparency = 50;
                                report.Watermark.ShowBehind = true;
                                report.Watermark.PageRange = "All";
                            }
                        }

                    }
                    else
                    {
                        // The error flag applies whatever the adjustment type. Any other flag
                        // leaves the watermark text as the template had it.
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.loigui)
                        {
                            report.Watermark.Text = "HÓA ĐƠN LỖI";
                            report.Watermark.TextDirection = DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }
                    }
                    var xrTableDetail = (DevExpress.XtraReports.UI.XRTable)report.FindControl("xrTableDetail", true);
                    // _xrTableDetail_BeforePrint runs for each detail row as it prints.
                    xrTableDetail.BeforePrint += new System.Drawing.Printing.PrintEventHandler(_xrTableDetail_BeforePrint);
                }
            }

            //ini font chữ đúng để load sẵn xuất PDF
            foreach (DevExpress.XtraReports.UI.XRControl c in report.AllControls<DevExpress.XtraReports.UI.XRControl>())
            {
                // Every control, including any with no template, is switched to the font family
                // FontLoader gives for its current family name. This keeps size and style, so the
                // fonts load before PDF export. Names it does not know keep their font.
                var customFont = FontLoader.GetFontFamily(c.Font.FontFamily.Name);
                if (customFont != null)
                {
                    var oldFont = c.Font;
                    // Each control gets its own new Font object. AllControls walks the whole
                    // control tree, so cells inside tables are included, along with the signature
                    // labels whose fonts were set above.
                    c.Font = new System.Drawing.Font(customFont, oldFont.Size, oldFont.Style);
                }
            }
        }
    }
}
