/*
 * Builds a printable DevExpress report for one invoice by loading its service's template and
 * filling it from the invoice's stored data. Data flows from the invoice row through
 * ControllerInvoice lookups (the template file, the XML row, the decoded InvoiceInfo and the item
 * list) into named template controls. It then goes into a row list that becomes the report's data
 * source. The method writes the form-level `report` and CountItem fields and reads the two
 * download checkboxes, so callers should read those fields only after it returns. The order is
 * fixed: totals and extra rows are built before the data source is assigned, and bindings and
 * print handlers are attached after it.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DownloadCALVENIXInvoices.Entity;
using DevExpress.XtraReports.UI;
using static DownloadCALVENIXInvoices.Controller.ControllerInvoice;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Properties;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region
        /// <summary>
        /// Fills the stored template of one invoice's service into the shared `report` field, then
        /// sets CountItem from the rows bound to the detail band. When the service has no template
        /// file, `report` is not reloaded and only the font pass at the end runs. The template must
        /// contain PageInfo, xrTableDetail, xrTableCellSTT, xrTableCellProduction,
        /// xrTableCellUnitName, xrTableCellQuantities, xrTableCellUnitPrice and xrTableCellAmount.
        /// These are cast or used without a null check, so loading stops with an exception if any
        /// of them is absent.
        /// </summary>
        private void GetDataInvoiceOneFCR(Entity.ListInvoiceGTGTOne _invoiceGTGTOne, Guid _CRMServerId, CRMIService _CRMIService)
        {
            // Amounts use Vietnamese number formatting: "." groups thousands and "," separates
            // decimals. Example: 1234567.5 with "{0:#,0.##}" becomes "1.234.567,5".
            CultureInfo culture = new CultureInfo("vi-VN");

            // Stays null when the invoice carries no options string. Every amount below tests this
            // for null and then uses fixed format patterns instead of configured decimal counts.
            // Null options are therefore a normal path through the method, and each formatting
            // site has a matching fallback branch that has to be kept in step when formats change.
            Entity.UsersCRMOption _usersCRMOption = null;
            if (_invoiceGTGTOne.CRMOptions != null)
            {
                // Parses the options string into the decimal-count settings for quantities, price,
                // amount, discount, VAT and totals. The format calls below each pass one of these
                // through Convert.ToInt32 to InvoiceUtils.generatedecimailFotmat, whose result is
                // used as the format string. Convert.ToInt32 turns a null setting into 0.
                _usersCRMOption = ControllerInvoice.StringtoCRMOptions(_invoiceGTGTOne.CRMOptions);
            }

            // Receives the service id that picks the template file on the next call, and nothing
            // else in the method uses it.
            Guid _CRMServiceId;
            // CRMServiceId must have a value, because .Value throws on a null nullable.
            _CRMServiceId = _invoiceGTGTOne.CRMServiceId.Value;

            // Looks up the template bytes together with the Logo, Blurred, LogoFile and
            // PatternBlurredFile values for this server and service pair. A null result skips the
            // whole template block, so no label is filled. The report's DataSource and CountItem
            // then keep whatever values an earlier call left in them.
            var _CRMITemplateFile = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, _CRMServiceId);

            Entity.ListInvoiceGTGTOneXML _ListInvoiceGTGTOneXML;
            // The XML row holds the invoice as serialized text. InvoiceInfo carries the header and
            // totals, and InvoiceItemInfo carries the lines. InvoiceXMLSign and InvoiceXMLSignCQT
            // hold the signed XML that the signature section reads later. It is fetched even when
            // no template exists, so a missing row still fails before the template check.
            _ListInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);

            // When the XML row is not found on the given server, the destination server is tried
            // next. If both return null, reading InvoiceInfo below throws.
            if (_ListInvoiceGTGTOneXML == null)
            {
                _ListInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            }

            // Decoded once and read throughout. The seller, buyer, tax-code, total and in-words
            // fields all come from this object. The invoice number, dates, flags, signing state
            // and adjustment fields come from the _invoiceGTGTOne row instead, which is why both
            // objects are consulted side by side below.
            Entity.InvoiceInfo _InvoiceInfo = ControllerInvoice.StringtoInvoiceInfo(_ListInvoiceGTGTOneXML.InvoiceInfo);

            // This list is changed in place later on. The service line may be removed or have its
            // amount cleared. Discount, other-charge, service and note rows are appended, and
            // transport rows are inserted. Its final order is the order in which rows print, so
            // any new step that adds rows has to respect where it runs in the sequence.
            List<Entity.InvoiceItemInfo> _InvoiceItemInfo = ControllerInvoice.ListInvoiceItemInfoJsonToList(_ListInvoiceGTGTOneXML.InvoiceItemInfo);
            // Filled only for adjustment invoices, where each row is held as preformatted strings
            // so the grid can print "/" for blanks. For every other invoice it stays empty and is
            // never bound.
            List<InvoiceItemInfoAdujst1> _InvoiceItemInfoAdjust1 = new List<InvoiceItemInfoAdujst1>();
            // All filling of labels, totals, rows and bindings is inside this check. Outside it
            // only the font pass at the end runs, against whatever `report` currently holds.
            if (_CRMITemplateFile != null)
            {
                // TemplateFile has to be a non-null byte array, because the MemoryStream
                // constructor throws on null and nothing here catches that.
                using (var ms = new MemoryStream(_CRMITemplateFile.TemplateFile))
                {
                    // The report is built entirely from the template bytes inside this using
                    // block. The stream is disposed once the block ends, so all loading has to
                    // happen here.
                    report = DevExpress.XtraReports.UI.XtraReport.FromStream(ms, true);

                    // Header fields are looked up by control name with a recursive search through
                    // all bands. A template without a given label skips that field, so templates
                    // may carry any subset of the optional labels. The template code from
                    // InvoiceInfo fills xrlbMauSoValue, and the series fills xrlbKyHieuValue the
                    // same way.
                    XRLabel _xrlbTemplateCode = report.FindControl("xrlbMauSoValue", true) as XRLabel;
                    if (_xrlbTemplateCode != null)
                    {
                        _xrlbTemplateCode.Text = _InvoiceInfo.templateCode;
                    }

                    XRLabel _xrlbInvoiceSeries = report.FindControl("xrlbKyHieuValue", true) as XRLabel;
                    if (_xrlbInvoiceSeries != null)
                    {
                        _xrlbInvoiceSeries.Text = _InvoiceInfo.invoiceSeries;
                    }

                    // Unlike the `as` lookups around it, this uses a direct cast. A control of
                    // another type under this name would throw InvalidCastException, while a
                    // missing control gives null and is skipped by the check below.
                    XRLabel _xrlbInvoiceNumber = (XRLabel)report.FindControl("xrlbSoValue", true);
                    if (_xrlbInvoiceNumber != null)
                    {
                        // This runs before the QR block sets a missing number to 0, so the header
                        // keeps the template's placeholder while the QR text shows "0000000". When
                        // a number is present it is zero-padded by "D7": 42 prints "0000042" and
                        // 1234567 prints "1234567".
                        if (_invoiceGTGTOne.InvoiceNumber != null)
                        {
                            _xrlbInvoiceNumber.Text = _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7");
                        }
                    }

                    // The MCCQT value replaces the template text only when the template has the
                    // label and the invoice has a non-null value. Otherwise the template text
                    // remains as designed.
                    XRLabel _xrlbMCCQT = (XRLabel)report.FindControl("xrlbMaCQT", true);
                    if (_xrlbMCCQT != null)
                    {
                        if (_invoiceGTGTOne.MCCQT != null)
                        {
                            _xrlbMCCQT.Text = _invoiceGTGTOne.MCCQT;
                        }
                    }

                    // A Logo value of false loads the stored base64 logo stretched into xrptLogo,
                    // and true clears the picture. Both branches need Logo to have a value.
                    if (_CRMITemplateFile.Logo.Value == false)
                    {
                        // LogoFile has to hold valid base64 image data. A null or malformed value
                        // throws from Convert.FromBase64String or Image.FromStream, and because
                        // this part is not inside a try block the whole load stops here.
                        XRPictureBox pictureBoxlogo = report.FindControl("xrptLogo", true) as XRPictureBox;
                        if (pictureBoxlogo != null)
                        {
                            // The decoded bytes become a GDI+ image through a second MemoryStream.
                            // StretchImage then fills the picture box whatever the logo's aspect
                            // ratio, so a logo with a different shape than the box is distorted
                            // rather than letterboxed.
                            pictureBoxlogo.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(_CRMITemplateFile.LogoFile)));
                            pictureBoxlogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        }
                    }
                    else
                    {
                        XRPictureBox pictureBoxlogo = report.FindControl("xrptLogo", true) as XRPictureBox;
                        if (pictureBoxlogo != null)
                        {
                            pictureBoxlogo.Image = null;
                        }
                    }


                    // Blurred follows the same rule: false puts the stored background pattern in
                    // as the watermark image, and true removes it. The status text watermark set
                    // further down is added on top of this image.
                    if (_CRMITemplateFile.Blurred.Value == false)
                    {
                        // PatternBlurredFile is decoded the same way as the logo, and bad base64
                        // throws and stops the load. The resulting image sits on the report's
                        // Watermark, which the status text watermark further down shares.
                        report.Watermark.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(_CRMITemplateFile.PatternBlurredFile)));
                    }
                    else
                    {
                        report.Watermark.Image = null;
                    }

                    // Declared outside the try, so the lookup itself is also covered by the catch.
                    // Within this method the label is used only inside that try.
                    XRLabel _xrlbDate = null;
                    try
                    {
                        _xrlbDate = report.FindControl("xrlbDate", true) as XRLabel;
                        if (_xrlbDate != null)
                        {
                            // With IsHoldDate the header shows the issue date; otherwise it shows
                            // the creation date. Either date falls back to the current time when
                            // missing. Any failure while filling the label is swallowed, so the
                            // template text stays.
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate != null)
                                {
                                    // Each part is zero-padded, so day 5 of month 3 prints "Ngày
                                    // 05 Tháng 03 Năm " followed by the four-digit year, and the
                                    // text ends with a space. The same pattern is used for all
                                    // four Vietnamese date variants.
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);

                                }
                                else
                                {
                                    // DateTime.Now is the local machine time at the moment of
                                    // loading, so an invoice with no issue date shows a different
                                    // date each time it is rendered.
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                            else
                            {
                                // Reached when IsHoldDate is false or unset, because only an exact
                                // true takes the branch above.
                                if (_invoiceGTGTOne.DateCreate != null)
                                {
                                    _xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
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

                    // The bilingual date label follows the same rule as the Vietnamese one: the
                    // issue date with IsHoldDate, the creation date otherwise, and the current
                    // time as fallback. Its own try keeps a failure here from affecting the
                    // Vietnamese label or anything after it.
                    XRLabel _xrlbDateEN = null;
                    try
                    {
                        _xrlbDateEN = report.FindControl("xrlbDateEN", true) as XRLabel;
                        if (_xrlbDateEN != null)
                        {
                            if (_invoiceGTGTOne.IsHoldDate == true)
                            {
                                if (_invoiceGTGTOne.InvoiceIssuedDate != null)
                                {
                                    // Keeps the label's own English wording. A template whose text
                                    // already says "date" gets "(date)", and any other gets
                                    // "(day)".
                                    if (_xrlbDateEN.Text.Contains("date"))
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }
                                    else
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                    }

                                }
                                else
                                {
                                    if (_xrlbDateEN.Text.Contains("date"))
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }

                                }
                            }
                            else
                            {
                                if (_invoiceGTGTOne.DateCreate != null)
                                {
                                    // Contains is case-sensitive and reads the template's text
                                    // before it is overwritten. A template whose text says "Date"
                                    // but not "date" therefore gets the "(day)" wording.
                                    if (_xrlbDateEN.Text.Contains("date"))
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                    }
                                    else
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                    }

                                }
                                else
                                {
                                    if (_xrlbDateEN.Text.Contains("date"))
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        _xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }

                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    // Seller name, tax code and address are copied without a null or empty check.
                    // A null or empty value in InvoiceInfo is assigned as it is and replaces the
                    // template text of that label.
                    XRLabel _xrlbCompanyName = report.FindControl("xrlbCompanyName", true) as XRLabel;
                    if (_xrlbCompanyName != null)
                    {
                        _xrlbCompanyName.Text = _InvoiceInfo.sellerLegalName;
                    }

                    XRLabel _xrlbCompanyTaxValue = report.FindControl("xrlbCompanyTaxValue", true) as XRLabel;
                    if (_xrlbCompanyTaxValue != null)
                    {
                        _xrlbCompanyTaxValue.Text = _InvoiceInfo.sellerTaxCode;
                    }

                    XRLabel _xrlbCompanyAddressValue = report.FindControl("xrlbCompanyAddressValue", true) as XRLabel;
                    if (_xrlbCompanyAddressValue != null)
                    {
                        _xrlbCompanyAddressValue.Text = _InvoiceInfo.sellerAddressLine;
                    }

                    // Email, phone, fax and website are written only when they are not null and
                    // not empty. Otherwise the template's placeholder text stays, unlike the
                    // seller name fields above, which are always overwritten when the label
                    // exists.
                    if (_InvoiceInfo.sellerEmail != "" && _InvoiceInfo.sellerEmail != null)
                    {
                        XRLabel _xrlbEmail = report.FindControl("xrlbEmail", true) as XRLabel;
                        if (_xrlbEmail != null)
                        {
                            _xrlbEmail.Text = _InvoiceInfo.sellerEmail;
                        }
                    }

                    if (_InvoiceInfo.sellerPhoneNumber != "" && _InvoiceInfo.sellerPhoneNumber != null)
                    {
                        XRLabel _xrlbCompanyPhoneValue = report.FindControl("xrlbCompanyPhoneValue", true) as XRLabel;
                        if (_xrlbCompanyPhoneValue != null)
                        {
                            _xrlbCompanyPhoneValue.Text = _InvoiceInfo.sellerPhoneNumber;
                        }
                    }

                    if (_InvoiceInfo.sellerFax != "" && _InvoiceInfo.sellerFax != null)
                    {
                        XRLabel _xrlbCompanyFaxValue = report.FindControl("xrlbCompanyFaxValue", true) as XRLabel;
                        if (_xrlbCompanyFaxValue != null)
                        {
                            _xrlbCompanyFaxValue.Text = _InvoiceInfo.sellerFax;
                        }
                    }

                    if (_InvoiceInfo.sellerWebsite != "" && _InvoiceInfo.sellerWebsite != null)
                    {
                        XRLabel _xrlbWebsite = report.FindControl("xrlbWebsite", true) as XRLabel;
                        if (_xrlbWebsite != null)
                        {
                            _xrlbWebsite.Text = _InvoiceInfo.sellerWebsite;
                        }
                    }

                    // Written when either bank field is present. Concatenation treats a missing
                    // one as empty, so an account "123" with no bank name gives "123 " with a
                    // trailing space, and a bank name alone gives a leading space.
                    if (_InvoiceInfo.sellerBankAccount != null || _InvoiceInfo.sellerBankName != null)
                    {
                        XRLabel _xrlbCompanyAccountValue = report.FindControl("xrlbCompanyAccountValue", true) as XRLabel;
                        if (_xrlbCompanyAccountValue != null)
                        {
                            _xrlbCompanyAccountValue.Text = _InvoiceInfo.sellerBankAccount + " " + _InvoiceInfo.sellerBankName;
                        }
                    }

                    // Each of the four extra seller fields sits in its own try, so a failure on
                    // one does not stop the others or the rest of the load.
                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther1 != null)
                        {
                            XRLabel _xrlbSellerInfoOther1 = report.FindControl("xrlbSellerInfoOther1", true) as XRLabel;
                            if (_xrlbSellerInfoOther1 != null)
                            {
                                _xrlbSellerInfoOther1.Text = _InvoiceInfo.sellerInfoOther1;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther2 != null)
                        {
                            XRLabel _xrlbSellerInfoOther2 = report.FindControl("xrlbSellerInfoOther2", true) as XRLabel;
                            if (_xrlbSellerInfoOther2 != null)
                            {
                                _xrlbSellerInfoOther2.Text = _InvoiceInfo.sellerInfoOther2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther3 != null)
                        {
                            XRLabel _xrlbSellerInfoOther3 = report.FindControl("xrlbSellerInfoOther3", true) as XRLabel;
                            if (_xrlbSellerInfoOther3 != null)
                            {
                                _xrlbSellerInfoOther3.Text = _InvoiceInfo.sellerInfoOther3;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        if (_InvoiceInfo.sellerInfoOther4 != null)
                        {
                            XRLabel _xrlbSellerInfoOther4 = report.FindControl("xrlbSellerInfoOther4", true) as XRLabel;
                            if (_xrlbSellerInfoOther4 != null)
                            {
                                _xrlbSellerInfoOther4.Text = _InvoiceInfo.sellerInfoOther4;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    // Buyer fields are written only when not null. An empty string still replaces
                    // the template text, because only null is tested here, unlike the seller
                    // contact fields above.
                    if (_InvoiceInfo.buyerContactPersonName != null)
                    {
                        XRLabel _xrlbBuyerContactPersonName = report.FindControl("xrlbConsumerValue", true) as XRLabel;
                        if (_xrlbBuyerContactPersonName != null)
                        {
                            _xrlbBuyerContactPersonName.Text = _InvoiceInfo.buyerContactPersonName;
                        }
                    }

                    if (_InvoiceInfo.buyerLegalName != null)
                    {
                        XRLabel _xrlbCusNameValue = report.FindControl("xrlbCusNameValue", true) as XRLabel;
                        if (_xrlbCusNameValue != null)
                        {
                            _xrlbCusNameValue.Text = _InvoiceInfo.buyerLegalName;
                        }
                    }

                    if (_InvoiceInfo.buyerTaxCode != null)
                    {
                        XRLabel _xrlbCusTaxValue = report.FindControl("xrlbCusTaxValue", true) as XRLabel;
                        if (_xrlbCusTaxValue != null)
                        {
                            _xrlbCusTaxValue.Text = _InvoiceInfo.buyerTaxCode;
                        }
                    }

                    if (_InvoiceInfo.buyerAddressLine != null)
                    {
                        XRLabel _xrlbCusAddressValue = report.FindControl("xrlbCusAddressValue", true) as XRLabel;
                        if (_xrlbCusAddressValue != null)
                        {
                            _xrlbCusAddressValue.Text = _InvoiceInfo.buyerAddressLine;
                        }
                    }

                    if (_InvoiceInfo.buyerPhoneNumber != null)
                    {
                        XRLabel _xrCusPhoneValue = report.FindControl("xrlbCusPhoneValue", true) as XRLabel;
                        if (_xrCusPhoneValue != null)
                        {
                            _xrCusPhoneValue.Text = _InvoiceInfo.buyerPhoneNumber;
                        }
                    }

                    if (_InvoiceInfo.buyerEmail != null)
                    {
                        XRLabel _xrlbCusEmailValue = report.FindControl("xrlbCusEmailValue", true) as XRLabel;
                        if (_xrlbCusEmailValue != null)
                        {
                            _xrlbCusEmailValue.Text = _InvoiceInfo.buyerEmail;
                        }
                    }

                    // The ID-card field falls back to the passport number when the ID number is
                    // null or empty. The passport then also shows in xrlbHoChieu if the template
                    // has that label.
                    XRLabel _xrlbCCCD = report.FindControl("xrlbCCCD", true) as XRLabel;
                    if (_xrlbCCCD != null)
                    {
                        _xrlbCCCD.Text = _InvoiceInfo.CCCDan;
                        if (string.IsNullOrEmpty(_xrlbCCCD.Text))
                        {
                            _xrlbCCCD.Text = _InvoiceInfo.buyerSHChieu;
                        }
                    }

                    // Assigned with no null check, so a null passport number is written as it is
                    // and the template text of xrlbHoChieu is replaced.
                    XRLabel _xrlbHoChieu = report.FindControl("xrlbHoChieu", true) as XRLabel;
                    if (_xrlbHoChieu != null)
                    {
                        _xrlbHoChieu.Text = _InvoiceInfo.buyerSHChieu;
                    }

                    // buyerMDVQHNSach is copied as it is, with no null check, whenever the
                    // template has this label.
                    XRLabel _xrlbMQHNSValue = report.FindControl("xrlbMQHNSValue", true) as XRLabel;
                    if (_xrlbMQHNSValue != null)
                    {
                        _xrlbMQHNSValue.Text = _InvoiceInfo.buyerMDVQHNSach;
                    }


                    // paymentMethodName is written into xrlbCusPayValue here, and the same value
                    // is written again by the next block.
                    if (_InvoiceInfo.paymentMethodName != null)
                    {
                        XRLabel _xrlbCusPayValue = report.FindControl("xrlbCusPayValue", true) as XRLabel;
                        if (_xrlbCusPayValue != null)
                        {
                            _xrlbCusPayValue.Text = _InvoiceInfo.paymentMethodName;
                        }
                    }

                    if (_InvoiceInfo.paymentMethodName != null)
                    {
                        XRLabel _xrlbCusPayValue = report.FindControl("xrlbCusPayValue", true) as XRLabel;
                        if (_xrlbCusPayValue != null)
                        {
                            _xrlbCusPayValue.Text = _InvoiceInfo.paymentMethodName;
                        }
                    }

                    // The label is set from buyerBankAccount on both branches, so a null account
                    // gives the label null text.
                    if (_InvoiceInfo.buyerBankAccount != null)
                    {
                        XRLabel _xrlbCusAccountValue = report.FindControl("xrlbCusAccountValue", true) as XRLabel;
                        if (_xrlbCusAccountValue != null)
                        {
                            _xrlbCusAccountValue.Text = _InvoiceInfo.buyerBankAccount;
                        }
                    }
                    else
                    {
                        XRLabel _xrlbCusAccountValue = report.FindControl("xrlbCusAccountValue", true) as XRLabel;
                        if (_xrlbCusAccountValue != null)
                        {
                            _xrlbCusAccountValue.Text = _InvoiceInfo.buyerBankAccount;
                        }
                    }

                    // Unlike the account field above, a null buyerInfoOther is written as an
                    // explicit empty string, so the template's placeholder never shows.
                    if (_InvoiceInfo.buyerInfoOther != null)
                    {
                        XRLabel _xrlbCusInfoOrther = report.FindControl("xrlbCusInfoOrther", true) as XRLabel;
                        if (_xrlbCusInfoOrther != null)
                        {
                            _xrlbCusInfoOrther.Text = _InvoiceInfo.buyerInfoOther;
                        }

                    }
                    else
                    {
                        XRLabel _xrlbCusInfoOrther = report.FindControl("xrlbCusInfoOrther", true) as XRLabel;
                        if (_xrlbCusInfoOrther != null)
                        {
                            _xrlbCusInfoOrther.Text = "";
                        }
                    }

                    // A template without a QR control skips this whole block. That includes the
                    // writes of a default issue date and number back onto the invoice object, so
                    // those writes depend on the template's design.
                    XRBarCode _QrCode = report.FindControl("QrCode", true) as XRBarCode;
                    if (_QrCode != null)
                    {
                        // A missing issue date or number is written back onto the passed-in
                        // invoice object (now, and 0) before the QR text is built. The caller
                        // therefore sees these values afterwards, and the QR then shows number
                        // "0000000".
                        if (!_invoiceGTGTOne.InvoiceIssuedDate.HasValue)
                        {
                            _invoiceGTGTOne.InvoiceIssuedDate = DateTime.Now;
                        }

                        if (!_invoiceGTGTOne.InvoiceNumber.HasValue)
                        {
                            _invoiceGTGTOne.InvoiceNumber = 0;
                        }
             
                        // The QR text joins seller tax code, template code, series, a seven-digit
                        // number, total payable, VAT amount and issue date with ";". Only signed
                        // invoices also append "|Mã tra cứu" followed by the invoice id as 32
                        // upper-case hex digits (Guid format "N"). Example: number 123 becomes
                        // "0000123".
                        if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == false)
                        {
                            // With options, total pay and VAT use the DecmalTotalPay and
                            // DecimalTaxGTGT counts through the format helper, always under vi-VN.
                            // The date part is always day/month/year with slashes, independent of
                            // the culture passed to the amounts.
                            if (_usersCRMOption != null)
                            {
                                _QrCode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";Mẫu số : " + _InvoiceInfo.templateCode + ";Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " +
                                                string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay)
                                                + ";Số tiền thuế : " + string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // The fallback pattern keeps up to two decimals under vi-VN. A
                                // total of 1234.5 prints "1.234,5", a whole 1000 prints "1.000",
                                // and a null amount formats as empty text.
                                _QrCode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";Mẫu số : " + _InvoiceInfo.templateCode + ";Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " +
                                                 string.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                        }
                        else
                        {
                            // The signed branch builds the same fields and then adds the lookup
                            // suffix from the current invoice's InvoiceGTGTOneId.
                            if (_usersCRMOption != null)
                            {
                                _QrCode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";Mẫu số : " + _InvoiceInfo.templateCode + ";Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " +
                                                string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay)
                                                + ";Số tiền thuế : " + string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                            else
                            {
                                _QrCode.Text = "MST Người bán  : " + _InvoiceInfo.sellerTaxCode + ";Mẫu số : " + _InvoiceInfo.templateCode + ";Ký hiệu : " + _InvoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " +
                                                 string.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(culture, "{0:#,0.##}", _InvoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                        }
                    }

                    // The template's pagination break is hidden so the detail rows flow on without
                    // a forced page break.
                    XRPageBreak _xrPageBreak = report.FindControl("pageBreakPagination", true) as XRPageBreak;
                    if (_xrPageBreak != null)
                    {
                        _xrPageBreak.Visible = false;
                    }
                    // A typed decimal zero used for the nullable comparisons below. Comparing a
                    // null decimal? with it gives false, which is why several tests also check for
                    // null explicitly.
                    decimal _zero = 0;
                    // Starts at zero so that the selling-amount subtraction below leaves the
                    // discounted total unchanged when no service line is found. Example:
                    // totalAmountWithoutVATDiscount 1.100.000 with a service line of 100.000
                    // prints 1.000.000; with no service line it prints 1.100.000.
                    decimal? _totalservice = _zero;
                    // The service line is searched only when the template has totalServiceCoVAT.
                    // Without that label the item list is left untouched, the service line prints
                    // as an ordinary row, and _totalservice stays zero.
                    XRLabel _xrlbtotalServiceCoVAT = report.FindControl("totalServiceCoVAT", true) as XRLabel;
                    if (_xrlbtotalServiceCoVAT != null)
                    {
                        // An adjustment of type 5 with StyleAdjust 1 prints "/" in every total
                        // field. This same pair of conditions decides "/" for the selling amount,
                        // discount, tax rate, VAT, pre-tax total, total payable and amount in
                        // words below.
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            // In the full-slash case the items are not searched, so any service
                            // line stays among the rows and _totalservice remains zero.
                            _xrlbtotalServiceCoVAT.Text = "/";
                        }
                        else
                        {
                            // This default applies when no service line matches, so the label
                            // reads "0" rather than keeping its template text.
                            _xrlbtotalServiceCoVAT.Text = "0";
                            // Looks for the service-fee line among the items, and only the first
                            // match is used because of the break. A line with StyleAdjust 0 is
                            // taken out of the item list so it does not print as a row; its amount
                            // goes to the totalServiceCoVAT label instead. On an adjustment line
                            // (StyleAdjust 1 or 2) flagged checkService, the row stays, but its
                            // amount is cleared so the adjustment grid shows "/" for it.
                            foreach (var item1 in _InvoiceItemInfo)
                            {
                                if (item1.StyleAdjust == 0)
                                {
                                    // The service line's pre-tax amount is kept for the
                                    // selling-amount subtraction further down. If that amount is
                                    // null, _totalservice becomes null and the selling amount
                                    // formats as empty text.
                                    _totalservice = item1.TotalAmountWithoutVat;
                                    if (_usersCRMOption != null)
                                    {
                                        // Uses the discount decimal count, not the amount count,
                                        // even though the value is a line amount. The other
                                        // service and selling totals below do the same.
                                        _xrlbtotalServiceCoVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item1.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        // The fallback pattern has no decimals and rounds, so
                                        // 99999.6 prints "100.000" under vi-VN.
                                        _xrlbtotalServiceCoVAT.Text = string.Format(culture, "{0:#,0}", item1.TotalAmountWithoutVat);
                                    }

                                    // Removing from the list inside the foreach is allowed only
                                    // because the break right after it leaves the loop before the
                                    // enumerator moves on. Dropping the break would throw on the
                                    // next iteration.
                                    _InvoiceItemInfo.Remove(item1);
                                    break;
                                }
                                else if ((item1.StyleAdjust == 1 || item1.StyleAdjust == 2) && (item1.checkService == true))
                                {
                                    _totalservice = item1.TotalAmountWithoutVat;
                                    if (_usersCRMOption != null)
                                    {
                                        _xrlbtotalServiceCoVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item1.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        _xrlbtotalServiceCoVAT.Text = string.Format(culture, "{0:#,0}", item1.TotalAmountWithoutVat);
                                    }

                                    // Clearing the amount rather than removing the row keeps it in
                                    // the item list. When the rows are converted for an
                                    // adjustment, this null amount then prints "/".
                                    item1.TotalAmountWithoutVat = null;
                                    break;
                                }
                            }
                        }

                    }

                    // Like the service label, this total is skipped when the template lacks
                    // totalSellingAmount. It depends on _totalservice having been set by the
                    // search above, so the two blocks must keep this order.
                    XRLabel _xrlbtotalSellingAmount = report.FindControl("totalSellingAmount", true) as XRLabel;
                    if (_xrlbtotalSellingAmount != null)
                    {
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrlbtotalSellingAmount.Text = "/";
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                // The service amount picked out above is taken out of the
                                // discounted pre-tax total. If either operand is null, the
                                // nullable subtraction gives null and the label is formatted as
                                // empty text.
                                _xrlbtotalSellingAmount.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalAmountWithoutVATDiscount - _totalservice);
                            }
                            else
                            {
                                _xrlbtotalSellingAmount.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVATDiscount - _totalservice);
                            }
                        }
                    }
                    // A non-null discount goes into the template's totalDiscount label when there
                    // is one. Otherwise it is appended as an extra item row, but only when it is
                    // not zero. The row is named from DiscountNote, or "Chiết khấu" when that note
                    // is empty.
                    if (_InvoiceInfo.totalDiscount != null)
                    {
                        // The discount row is created up front but added to the list only in the
                        // branch where the template has no totalDiscount label. Otherwise it is
                        // discarded. Its new Guid gives it an item id distinct from the real
                        // lines.
                        Entity.InvoiceItemInfo _InvoiceItemInfoDiscount = new Entity.InvoiceItemInfo();
                        _InvoiceItemInfoDiscount.InvoiceItemId = Guid.NewGuid();
                        XRLabel _xrlbtotalDiscount = report.FindControl("totalDiscount", true) as XRLabel;
                        if (_xrlbtotalDiscount != null)
                        {
                            if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                            {
                                _xrlbtotalDiscount.Text = "/";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    _xrlbtotalDiscount.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalDiscount);
                                }
                                else
                                {
                                    // Fallback rounds the discount to whole units, for example
                                    // 15000.7 prints "15.001".
                                    _xrlbtotalDiscount.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalDiscount);
                                }
                            }

                        }
                        else
                        {
                            // Inside this branch totalDiscount is already known to be non-null, so
                            // the test reduces to "not zero", and a zero discount adds no row.
                            if ((_InvoiceInfo.totalDiscount == _zero || _InvoiceInfo.totalDiscount == null) == false)
                            {
                                if (_InvoiceInfo.DiscountNote != "" && _InvoiceInfo.DiscountNote != null)
                                {
                                    _InvoiceItemInfoDiscount.itemName = _InvoiceInfo.DiscountNote;
                                    _InvoiceItemInfoDiscount.TotalAmountWithoutVat = _InvoiceInfo.totalDiscount;
                                }
                                else
                                {
                                    _InvoiceItemInfoDiscount.itemName = "Chiết khấu";
                                    _InvoiceItemInfoDiscount.TotalAmountWithoutVat = _InvoiceInfo.totalDiscount;
                                }
                                // Appended at the end, so it prints after every item line. The
                                // other-charge, service and note rows that follow are added after
                                // it in that order.
                                _InvoiceItemInfo.Add(_InvoiceItemInfoDiscount);
                            }
                        }
                    }
                    else
                    {
                        // This else runs only when totalDiscount is null, so the check always
                        // passes. The label then shows "0", or "/" in the full-slash adjustment
                        // case.
                        if (_InvoiceInfo.totalDiscount == null)
                        {
                            XRLabel _xrlbtotalDiscount = report.FindControl("totalDiscount", true) as XRLabel;
                            if (_xrlbtotalDiscount != null)
                            {
                                _xrlbtotalDiscount.Text = "0";
                                if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                                {
                                    _xrlbtotalDiscount.Text = "/";
                                }
                            }
                        }
                    }
                    // Other charges have no label of their own, so any non-zero amount always
                    // becomes an extra row named "Chi phí khác".
                    if (_InvoiceInfo.totalOther != _zero && _InvoiceInfo.totalOther != null)
                    {
                        // Only id, name and amount are set on this row, so its other fields keep
                        // the type's defaults. In the adjustment grid those empty fields print
                        // "/".
                        Entity.InvoiceItemInfo _InvoiceItemInfoOther = new Entity.InvoiceItemInfo();
                        _InvoiceItemInfoOther.InvoiceItemId = Guid.NewGuid();
                        _InvoiceItemInfoOther.itemName = "Chi phí khác";
                        _InvoiceItemInfoOther.TotalAmountWithoutVat = _InvoiceInfo.totalOther;
                        _InvoiceItemInfo.Add(_InvoiceItemInfoOther);
                    }

                    // The service fee follows the same rule as the discount. It is shown in the
                    // totalService label when the template has one; otherwise a non-zero fee
                    // becomes a "Phí dịch vụ" row.
                    if (_InvoiceInfo.totalService != null)
                    {
                        // As with the discount, the row object is built first and added only when
                        // the template has no totalService label and the fee is not zero.
                        Entity.InvoiceItemInfo _InvoiceItemInfoService = new Entity.InvoiceItemInfo();
                        _InvoiceItemInfoService.InvoiceItemId = Guid.NewGuid();
                        XRLabel _xrlbtotalService = report.FindControl("totalService", true) as XRLabel;
                        if (_xrlbtotalService != null)
                        {
                            if (_usersCRMOption != null)
                            {
                                // Unlike the other totals, this label has no type-5 adjustment
                                // rule, so it shows the formatted fee even when the other totals
                                // show "/".
                                _xrlbtotalService.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), _InvoiceInfo.totalService);
                            }
                            else
                            {
                                _xrlbtotalService.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalService);
                            }
                        }
                        else
                        {
                            if ((_InvoiceInfo.totalService == _zero || _InvoiceInfo.totalService == null) == false)
                            {
                                _InvoiceItemInfoService.itemName = "Phí dịch vụ";
                                _InvoiceItemInfoService.TotalAmountWithoutVat = _InvoiceInfo.totalService;
                                _InvoiceItemInfo.Add(_InvoiceItemInfoService);
                            }
                        }
                    }
                    else
                    {
                        // With no service fee the label shows "/", not "0".
                        if (_InvoiceInfo.totalService == null)
                        {
                            XRLabel _xrlbtotalService = report.FindControl("totalService", true) as XRLabel;
                            if (_xrlbtotalService != null)
                            {
                                _xrlbtotalService.Text = "/";
                            }
                        }
                    }

                    // The invoice note is added after the discount, other-charge and service rows.
                    // It therefore prints as the last row, wrapped in parentheses. Example: note
                    // "giao tại kho" prints "(giao tại kho)".
                    if (_InvoiceInfo.invoiceNote != "" && _InvoiceInfo.invoiceNote != null)
                    {
                        // The note row carries only an id and a wrapped name. In the adjustment
                        // grid its empty unit, quantity, price, amount and code fields therefore
                        // all print "/".
                        Entity.InvoiceItemInfo _InvoiceItemInfoNote = new Entity.InvoiceItemInfo();
                        _InvoiceItemInfoNote.InvoiceItemId = Guid.NewGuid();
                        _InvoiceItemInfoNote.itemName = "(" + _InvoiceInfo.invoiceNote + ")";
                        _InvoiceItemInfo.Add(_InvoiceItemInfoNote);
                    }

                    // For adjustment invoices (type 5, StyleAdjust 1 or 2), every row is turned
                    // into preformatted strings. Null, empty or zero values then print as "/"
                    // instead of 0. The report is then bound to this string list rather than to
                    // the raw items.
                    if (_invoiceGTGTOne.AdjustmentType == 5 && (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2))
                    {
                        // Every row is converted, including the appended discount, other-charge,
                        // service and note rows. The raw list is not changed by this conversion.
                        foreach (var item in _InvoiceItemInfo)
                        {
                            // The converted row holds strings, so the values reach the report
                            // cells already formatted with vi-VN separators or as "/".
                            InvoiceItemInfoAdujst1 _InvoiceItemInfoAdjust = new InvoiceItemInfoAdujst1();
                            // Id and line number are copied as they are. Bound line-number cells
                            // keep the original numbering, and rows that were added above have no
                            // line number.
                            _InvoiceItemInfoAdjust.InvoiceItemId = item.InvoiceItemId;
                            _InvoiceItemInfoAdjust.lineNumber = item.lineNumber;
                            _InvoiceItemInfoAdjust.itemName = item.itemName;
                            // In the adjustment grid, an empty unit and a zero or missing
                            // quantity, price, VAT rate, discount, amount or tax code all print
                            // "/". A real zero therefore looks the same as a blank.
                            if (item.unitName == null || item.unitName == "")
                            {
                                _InvoiceItemInfoAdjust.unitName = "/";
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.unitName = item.unitName;
                            }

                            // Example with no options: a quantity of 2.5 prints "2,5", 1234 prints
                            // "1.234", and zero or null prints "/".
                            if(item.Quantities != null && item.Quantities != 0 )
                            {
                                if (_usersCRMOption != null)
                                {
                                    // The configured quantity decimals take the place of the
                                    // four-decimal fallback.
                                    _InvoiceItemInfoAdjust.Quantities = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalQuantities)), item.Quantities);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.Quantities = string.Format(culture, "{0:#,0.####}", item.Quantities);
                                }
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.Quantities = "/";
                            }

                            // Price follows the quantity rule. Without options up to four decimals
                            // are kept, so 15000.125 prints "15.000,125".
                            if(item.unitPrice != null && item.unitPrice != 0)
                            {
                                if (_usersCRMOption != null)
                                {
                                    _InvoiceItemInfoAdjust.unitPrice = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalPrice)), item.unitPrice);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.unitPrice = string.Format(culture, "{0:#,0.####}", item.unitPrice);
                                }
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.unitPrice = "/";
                            }

                            // The rate always uses a fixed two-decimal pattern with no configured
                            // count, so 10 prints "10" and 5.25 prints "5,25".
                            if (item.vatPercentage != null && item.vatPercentage != 0)
                            {
                                _InvoiceItemInfoAdjust.vatPercentage = string.Format(culture, "{0:#,0.##}", item.vatPercentage);
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.vatPercentage = "/";
                            }

                            // Only a null amount prints "/" here, so an amount of zero still
                            // prints as 0. The service line whose amount was cleared above shows
                            // "/".
                            if (item.TotalAmountWithoutVat == null)
                            {
                                _InvoiceItemInfoAdjust.TotalAmountWithoutVat = "/";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    _InvoiceItemInfoAdjust.TotalAmountWithoutVat = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalAmount)), item.TotalAmountWithoutVat);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.TotalAmountWithoutVat = string.Format(culture, "{0:#,0.##}", item.TotalAmountWithoutVat);
                                }
                            }

                            // Discount percentage uses the same fixed two-decimal pattern as the
                            // VAT rate.
                            if (item.discountPercentage != null && item.discountPercentage != 0)
                            {
                                _InvoiceItemInfoAdjust.discountPercentage = string.Format(culture, "{0:#,0.##}", item.discountPercentage);
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.discountPercentage = "/";
                            }

                            // Discount amounts use the DecimalDiscount count from the options, the
                            // same setting as the invoice-level discount label.
                            if (item.discountAmount != null && item.discountAmount != 0)
                            {
                                if (_usersCRMOption != null)
                                {
                                    _InvoiceItemInfoAdjust.discountAmount = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalDiscount)), item.discountAmount);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.discountAmount = string.Format(culture, "{0:#,0.##}", item.discountAmount);
                                }
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.discountAmount = "/";
                            }

                            // The line total with VAT uses the DecimalTotalAmount count, the same
                            // setting as the invoice's pre-tax total label.
                            if (item.TotalAmount != null && item.TotalAmount != 0)
                            {
                                if (_usersCRMOption != null)
                                {
                                    _InvoiceItemInfoAdjust.TotalAmount = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), item.TotalAmount);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.TotalAmount = string.Format(culture, "{0:#,0.##}", item.TotalAmount);
                                }
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.TotalAmount = "/";
                            }

                            // Line VAT uses the DecimalTaxGTGT count, like the VAT total label and
                            // the VAT field in the QR text.
                            if (item.vatAmount != null && item.vatAmount != 0)
                            {
                                if (_usersCRMOption != null)
                                {
                                    _InvoiceItemInfoAdjust.vatAmount = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), item.vatAmount);
                                }
                                else
                                {
                                    _InvoiceItemInfoAdjust.vatAmount = string.Format(culture, "{0:#,0.##}", item.vatAmount);
                                }
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.vatAmount = "/";
                            }

                            // An empty tax code prints "/". Any other code, such as "X", is copied
                            // as it is and is not translated the way the invoice-level rate label
                            // does below.
                            if (item.vatcode == "" || item.vatcode == null)
                            {
                                _InvoiceItemInfoAdjust.vatcode = "/";
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.vatcode = item.vatcode;
                            }

                            // Item codes follow the same rule, with empty or null printed as "/".
                            if (item.itemCode == "" || item.itemCode == null)
                            {
                                _InvoiceItemInfoAdjust.itemCode = "/";
                            }
                            else
                            {
                                _InvoiceItemInfoAdjust.itemCode = item.itemCode;
                            }

                            _InvoiceItemInfoAdjust1.Add(_InvoiceItemInfoAdjust);
                        }
                        // No later step inserts rows for type 5, because the transport loop below
                        // is skipped for it, so this count equals the number of printed rows.
                        report.DataSource = _InvoiceItemInfoAdjust1;
                        CountItem = _InvoiceItemInfoAdjust1.Count;
                    }
                    else
                    {
                        // The raw list object itself becomes the data source. Later changes to
                        // that list, such as the inserted transport rows, are therefore what the
                        // report prints.
                        report.DataSource = _InvoiceItemInfo;
                        CountItem = _InvoiceItemInfo.Count;
                    }

                    // These optional column cells are looked up once. Whether each is null decides
                    // both where a transport field is placed in the loop below and whether its
                    // binding is added later.
                    XRTableCell _xrTableCellBKSPTVChuyen = report.FindControl("xrTableCellBKSPTVChuyen", true) as XRTableCell;
                    XRTableCell _xrTableCellSKhung = report.FindControl("xrTableCellSKhung", true) as XRTableCell;
                    XRTableCell _xrTableCellSMay = report.FindControl("xrTableCellSMay", true) as XRTableCell;
                    XRTableCell _xrTableCellTNGHang = report.FindControl("xrTableCellTNGHang", true) as XRTableCell;
                    XRTableCell _xrTableCellDCNGHang = report.FindControl("xrTableCellDCNGHang", true) as XRTableCell;
                    XRTableCell _xrTableCellMSTNGHang = report.FindControl("xrTableCellMSTNGHang", true) as XRTableCell;
                    XRTableCell _xrTableCellMDDNGHang = report.FindControl("xrTableCellMDDNGHang", true) as XRTableCell;

                    // This is reached only when the data source is the raw item list, so the cast
                    // returns the same list filled above. Each row with Tchat 5 carries extra
                    // transport or consignor fields in ListHHDTrung. A field goes into its own
                    // column when the template has that cell. Otherwise it is inserted as a
                    // separate text row right under the item.
                    if (_invoiceGTGTOne.AdjustmentType != 5)
                    {
                        // Must run after DataSource is assigned, and only outside adjustment type
                        // 5, because it depends on the data source being the raw item list.
                        _InvoiceItemInfo = report.DataSource as List<Entity.InvoiceItemInfo>;
                        // The Count is read again on every pass, so rows inserted below an item
                        // are also visited by this loop.
                        for (int i = 0; i < _InvoiceItemInfo.Count; i++)
                        {
                            // Only rows with Tchat 5 are expanded. Rows inserted below them never
                            // set Tchat, so they are not expanded again when the loop reaches
                            // them.
                            if (_InvoiceItemInfo[i].Tchat == 5)
                            {
                                // ListHHDTrung is enumerated without a null check, so a Tchat 5
                                // row has to carry a list, even if it is empty.
                                var _ListHHDTrung = _InvoiceItemInfo[i].ListHHDTrung;
                                // Marks where the next inserted text row goes. It is moved down
                                // after each insert, so several extra fields keep their order
                                // under the parent item. Example: frame number, then engine
                                // number, print as the two rows just below the item.
                                int _index = _InvoiceItemInfo.IndexOf(_InvoiceItemInfo[i]);
                                // Each entry names its field in TTruong and its value in DLieu. A
                                // TTruong that matches no case falls through the switch and is
                                // dropped.
                                foreach (var item in _ListHHDTrung)
                                {
                                    // A new row is allocated for every entry, but it is inserted
                                    // only when its field has no column in the template.
                                    Entity.InvoiceItemInfo _InvoiceItemInfoAdd = new Entity.InvoiceItemInfo();
                                    string ItemName;
                                    switch (item.TTruong)
                                    {
                                        case "SKhung":
                                            if (_xrTableCellSKhung != null)
                                            {
                                                // With the column present, the value is stored on
                                                // the parent row and printed through the SKhung
                                                // binding added later, so no extra row appears.
                                                _InvoiceItemInfo[i].SKhung = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "Số khung";
                                                // Example: DLieu "ABC123" inserts a row whose only
                                                // text is "Số khung: ABC123", shown in the
                                                // product-name column with all other cells empty.
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                // Inserting at _index + 1 moves later rows down by
                                                // one. The loop's i still points at the parent row,
                                                // because every insert lands after it.
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                // Moves the insert point past the new row, so the
                                                // next inserted field goes below it and the rows
                                                // keep the order of ListHHDTrung.
                                                _index += 1;
                                            }
                                            break;

                                        case "SMay":
                                            if (_xrTableCellSMay != null)
                                            {
                                                _InvoiceItemInfo[i].SMay = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "Số máy";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;

                                        case "BKSPTVChuyen":
                                            if (_xrTableCellBKSPTVChuyen != null)
                                            {
                                                _InvoiceItemInfo[i].BKSPTVChuyen = item.DLieu;
                                            }
                                            else
                                            {
                                                // Same pattern as the frame number: without a
                                                // BKSPTVChuyen cell, this label text prefixes the
                                                // value in an inserted row.
                                                ItemName = "Biển kiểm soát phương tiện vận chuyển";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;

                                        case "TNGHang":
                                            if (_xrTableCellTNGHang != null)
                                            {
                                                _InvoiceItemInfo[i].TNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "Tên người gửi hàng";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;

                                        case "DCNGHang":
                                            if (_xrTableCellDCNGHang != null)
                                            {
                                                _InvoiceItemInfo[i].DCNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "Địa chỉ người gửi hàng";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;

                                        case "MSTNGHang":
                                            if (_xrTableCellMSTNGHang != null)
                                            {
                                                _InvoiceItemInfo[i].MSTNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "MST người gửi hàng";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;

                                        case "MDDNGHang":
                                            if (_xrTableCellMDDNGHang != null)
                                            {
                                                _InvoiceItemInfo[i].MDDNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                ItemName = "Mã định danh người gửi hàng";
                                                _InvoiceItemInfoAdd.itemName = ItemName + ": " + item.DLieu;
                                                _InvoiceItemInfo.Insert(_index + 1, _InvoiceItemInfoAdd);
                                                _index += 1;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Recounted after the inserts, so CountItem includes the added text rows.
                        // For a non-type-5 invoice this replaces the count set when the data
                        // source was assigned.
                        CountItem = _InvoiceItemInfo.Count;
                    }
                    // Smart horizontal splitting lets content too wide for one page width be split
                    // across pages.
                    report.HorizontalContentSplitting = DevExpress.XtraPrinting.HorizontalContentSplitting.Smart;
                    // A binding with a null data source reads from the report's DataSource
                    // assigned above, taking lineNumber from each row object. This holds whether
                    // that source is the raw items or the adjustment strings.
                    XRTableCell _xrTableCellSTT = report.FindControl("xrTableCellSTT", true) as XRTableCell;
                    // Bindings are added in code, not in the template, and each binding reads a
                    // property of the row objects by name. The raw items and the adjustment
                    // strings must therefore share these property names.
                    _xrTableCellSTT.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "lineNumber") });

                    XRTableCell _xrTableCellProduction = report.FindControl("xrTableCellProduction", true) as XRTableCell;
                    // Multiline lets item names that contain line breaks print on several lines
                    // inside the cell.
                    _xrTableCellProduction.Multiline = true;
                    _xrTableCellProduction.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "itemName") });

                    // Each optional transport column is bound only when the template has it. These
                    // property names exist on the raw item type, where the loop above stored the
                    // values.
                    if (_xrTableCellBKSPTVChuyen != null)
                    {
                        _xrTableCellBKSPTVChuyen.Multiline = true;
                        _xrTableCellBKSPTVChuyen.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "BKSPTVChuyen") });
                    }

                    if (_xrTableCellSKhung != null)
                    {
                        _xrTableCellSKhung.Multiline = true;
                        _xrTableCellSKhung.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SKhung") });
                    }

                    if (_xrTableCellSMay != null)
                    {
                        _xrTableCellSMay.Multiline = true;
                        _xrTableCellSMay.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SMay") });
                    }

                    if (_xrTableCellTNGHang != null)
                    {
                        _xrTableCellTNGHang.Multiline = true;
                        _xrTableCellTNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TNGHang") });
                    }

                    if (_xrTableCellDCNGHang != null)
                    {
                        _xrTableCellDCNGHang.Multiline = true;
                        _xrTableCellDCNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DCNGHang") });
                    }

                    if (_xrTableCellMSTNGHang != null)
                    {
                        _xrTableCellMSTNGHang.Multiline = true;
                        _xrTableCellMSTNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MSTNGHang") });
                    }

                    if (_xrTableCellMDDNGHang != null)
                    {
                        _xrTableCellMDDNGHang.Multiline = true;
                        _xrTableCellMDDNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MDDNGHang") });
                    }

                    XRTableCell _xrTableCellUnitName = report.FindControl("xrTableCellUnitName", true) as XRTableCell;
                    // unitName is bound without a format string, so the raw unit name, or "/" for
                    // adjustment rows, prints as it is.
                    _xrTableCellUnitName.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitName") });

                    if (_xrTableCellBKSPTVChuyen != null)
                    {
                        _xrTableCellBKSPTVChuyen.Multiline = true;
                        _xrTableCellBKSPTVChuyen.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "BKSPTVChuyen") });
                    }

                    if (_xrTableCellSKhung != null)
                    {
                        _xrTableCellSKhung.Multiline = true;
                        _xrTableCellSKhung.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SKhung") });
                    }

                    if (_xrTableCellSMay != null)
                    {
                        _xrTableCellSMay.Multiline = true;
                        _xrTableCellSMay.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "SMay") });
                    }

                    if (_xrTableCellTNGHang != null)
                    {
                        _xrTableCellTNGHang.Multiline = true;
                        _xrTableCellTNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TNGHang") });
                    }

                    if (_xrTableCellDCNGHang != null)
                    {
                        _xrTableCellDCNGHang.Multiline = true;
                        _xrTableCellDCNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DCNGHang") });
                    }

                    if (_xrTableCellMSTNGHang != null)
                    {
                        _xrTableCellMSTNGHang.Multiline = true;
                        _xrTableCellMSTNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MSTNGHang") });
                    }

                    if (_xrTableCellMDDNGHang != null)
                    {
                        _xrTableCellMDDNGHang.Multiline = true;
                        _xrTableCellMDDNGHang.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "MDDNGHang") });
                    }

                    // With user options, quantity, price and amount columns use the configured
                    // number of decimals. Without them, quantity and price show up to four
                    // decimals and amount up to two.
                    if (_usersCRMOption != null)
                    {
                        XRTableCell _xrTableCellQuantities = report.FindControl("xrTableCellQuantities", true) as XRTableCell;
                        // The format string is applied by the binding as each row prints. Raw
                        // numeric quantities are therefore formatted at print time with the
                        // configured decimals, while adjustment rows arrive as text.
                        _xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Quantities", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalQuantities))) });

                        XRTableCell _xrTableCellUnitPrice = report.FindControl("xrTableCellUnitPrice", true) as XRTableCell;
                        _xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitPrice", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalPrice))) });

                        XRTableCell _xrTableCellAmount = report.FindControl("xrTableCellAmount", true) as XRTableCell;
                        _xrTableCellAmount.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TotalAmountWithoutVat", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalAmount))) });
                    }
                    else
                    {
                        XRTableCell _xrTableCellQuantities = report.FindControl("xrTableCellQuantities", true) as XRTableCell;
                        // Fallback patterns keep up to four decimals for quantity and price and up
                        // to two for amount. Unlike the string.Format calls above, no vi-VN
                        // culture is passed to these bindings.
                        _xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Quantities", "{0:#,0.####}") });

                        XRTableCell _xrTableCellUnitPrice = report.FindControl("xrTableCellUnitPrice", true) as XRTableCell;
                        _xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "unitPrice", "{0:#,0.####}") });

                        XRTableCell _xrTableCellAmount = report.FindControl("xrTableCellAmount", true) as XRTableCell;
                        _xrTableCellAmount.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "TotalAmountWithoutVat", "{0:#,0.##}") });
                    }

                    // A single VAT-rate label for the whole invoice. It is skipped when the
                    // template has no xrTaxOne.
                    XRLabel _xrLabelxrTaxRateNameValue = report.FindControl("xrTaxOne", true) as XRLabel;
                    if (_xrLabelxrTaxRateNameValue != null)
                    {
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrLabelxrTaxRateNameValue.Text = "/";
                        }
                        else
                        {
                            // Tax code "/" prints "KCT" and "X" prints "KKKNT". For these codes,
                            // and for an empty code, the labels xrLabel1 and xrPhanTramTS are
                            // hidden; any other code prints as it is.
                            if (_InvoiceInfo.OneVATTaxCode != null && _InvoiceInfo.OneVATTaxCode != "")
                            {
                                if (_InvoiceInfo.OneVATTaxCode == "/")
                                {
                                    XRLabel _xrLabel1 = report.FindControl("xrLabel1", true) as XRLabel;
                                    XRLabel _xrPhanTramTS = report.FindControl("xrPhanTramTS", true) as XRLabel;
                                    if (_xrLabel1 != null)
                                    {
                                        _xrLabel1.Visible = false;
                                    }
                                    if (_xrPhanTramTS != null)
                                    {
                                        _xrPhanTramTS.Visible = false;
                                    }
                                    _xrLabelxrTaxRateNameValue.Text = "KCT";
                                }
                                else if (_InvoiceInfo.OneVATTaxCode == "X")
                                {
                                    XRLabel _xrLabel1 = report.FindControl("xrLabel1", true) as XRLabel;
                                    XRLabel _xrPhanTramTS = report.FindControl("xrPhanTramTS", true) as XRLabel;
                                    if (_xrLabel1 != null)
                                    {
                                        _xrLabel1.Visible = false;
                                    }
                                    if (_xrPhanTramTS != null)
                                    {
                                        _xrPhanTramTS.Visible = false;
                                    }
                                    _xrLabelxrTaxRateNameValue.Text = "KKKNT";
                                }
                                else
                                {
                                    // Any other code, such as a percentage value, prints as
                                    // stored, and xrLabel1 and xrPhanTramTS keep their template
                                    // visibility.
                                    _xrLabelxrTaxRateNameValue.Text = _InvoiceInfo.OneVATTaxCode;
                                }
                            }
                            else
                            {
                                XRLabel _xrLabel1 = report.FindControl("xrLabel1", true) as XRLabel;
                                XRLabel _xrPhanTramTS = report.FindControl("xrPhanTramTS", true) as XRLabel;
                                // A null or empty code blanks the rate label instead of keeping
                                // its template text.
                                _xrLabelxrTaxRateNameValue.Text = "";
                                if (_xrLabel1 != null)
                                {
                                    _xrLabel1.Visible = false;
                                }
                                if (_xrPhanTramTS != null)
                                {
                                    _xrPhanTramTS.Visible = false;
                                }
                            }
                        }
                    }

                    XRLabel _xrTotalAmountVAT = report.FindControl("totalAmountVAT", true) as XRLabel;
                    if (_xrTotalAmountVAT != null)
                    {
                        // VAT prints 0 for the codes "/" and "X" whatever the stored amount. The
                        // type-5 adjustment rules afterwards override this: "/" for StyleAdjust 1,
                        // and "0" for a null or zero amount with StyleAdjust 2.
                        if (_InvoiceInfo.OneVATTaxCode == "/" || _InvoiceInfo.OneVATTaxCode == "X")
                        {
                            // Example: code "X" with a stored VAT of 50000 still prints "0", and
                            // the stored amount is not shown.
                            _xrTotalAmountVAT.Text = "0";
                        }
                        else
                        {
                            if (_usersCRMOption != null)
                            {
                                _xrTotalAmountVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT);
                            }
                            else
                            {
                                // Fallback rounds VAT to whole units, while the QR text above
                                // formats the same amount with up to two decimals.
                                _xrTotalAmountVAT.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountVAT);
                            }
                        }

                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrTotalAmountVAT.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // With StyleAdjust 2 a null or zero VAT prints "0" rather than the
                            // formatted value, so a null amount does not show as empty text.
                            if (_InvoiceInfo.totalAmountVAT == null || _InvoiceInfo.totalAmountVAT == 0)
                            {
                                _xrTotalAmountVAT.Text = "0";
                            }
                            else
                            {
                                if (_InvoiceInfo.OneVATTaxCode == "/" || _InvoiceInfo.OneVATTaxCode == "X")
                                {
                                    _xrTotalAmountVAT.Text = "0";
                                }
                                else
                                {
                                    if (_usersCRMOption != null)
                                    {
                                        _xrTotalAmountVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTaxGTGT)), _InvoiceInfo.totalAmountVAT);
                                    }
                                    else
                                    {
                                        _xrTotalAmountVAT.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountVAT);
                                    }
                                }
                            }
                        }
                    }

                    XRLabel _xrLabeltotalAmountWithoutVAT = report.FindControl("totalAmountWithoutVAT", true) as XRLabel;
                    if (_xrLabeltotalAmountWithoutVAT != null)
                    {
                        // The pre-tax total uses the DecimalTotalAmount count, the same setting as
                        // the line totals with VAT in the adjustment grid.
                        if (_usersCRMOption != null)
                        {
                            _xrLabeltotalAmountWithoutVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), _InvoiceInfo.totalAmountWithoutVAT);
                        }
                        else
                        {
                            _xrLabeltotalAmountWithoutVAT.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVAT);
                        }

                        // The amount is formatted first, then the type-5 adjustment cases replace
                        // it. For StyleAdjust 2 a null total shows "0".
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrLabeltotalAmountWithoutVAT.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            if (_InvoiceInfo.totalAmountWithoutVAT == null)
                            {
                                _xrLabeltotalAmountWithoutVAT.Text = "0";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    _xrLabeltotalAmountWithoutVAT.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecimalTotalAmount)), _InvoiceInfo.totalAmountWithoutVAT);
                                }
                                else
                                {
                                    _xrLabeltotalAmountWithoutVAT.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalAmountWithoutVAT);
                                }
                            }
                        }
                    }

                    XRLabel _xrLabelxrTotalPay = report.FindControl("totalPay", true) as XRLabel;
                    if (_xrLabelxrTotalPay != null)
                    {
                        if (_usersCRMOption != null)
                        {
                            // Total payable uses the DecmalTotalPay count, the same count the QR
                            // text uses for this amount.
                            _xrLabelxrTotalPay.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay);
                        }
                        else
                        {
                            _xrLabelxrTotalPay.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalPay);
                        }

                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrLabelxrTotalPay.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // For StyleAdjust 2 both null and zero show "0". Without the
                            // adjustment a null total formats as empty text instead.
                            if (_InvoiceInfo.totalPay == null || _InvoiceInfo.totalPay == 0)
                            {
                                _xrLabelxrTotalPay.Text = "0";
                            }
                            else
                            {
                                if (_usersCRMOption != null)
                                {
                                    _xrLabelxrTotalPay.Text = string.Format(culture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(_usersCRMOption.DecmalTotalPay)), _InvoiceInfo.totalPay);
                                }
                                else
                                {
                                    _xrLabelxrTotalPay.Text = string.Format(culture, "{0:#,0}", _InvoiceInfo.totalPay);
                                }
                            }
                        }
                    }

                    XRLabel _xrETotalAmountWithVATInWords = report.FindControl("xrlbFinalAmountText", true) as XRLabel;
                    if (_xrETotalAmountWithVATInWords != null)
                    {
                        // The amount in words is copied as stored. It is not derived from the
                        // numeric total, so the two can only match if the stored data does.
                        _xrETotalAmountWithVATInWords.Text = _InvoiceInfo.totalAmountWithVATInWords;
                        if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 1)
                        {
                            _xrETotalAmountWithVATInWords.Text = "/";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == 5 && _invoiceGTGTOne.StyleAdjust == 2)
                        {
                            // For StyleAdjust 2 an empty amount in words is printed as "Không
                            // đồng.".
                            if (_InvoiceInfo.totalAmountWithVATInWords == null || _InvoiceInfo.totalAmountWithVATInWords == "" || _InvoiceInfo.totalAmountWithVATInWords == "Không đồng.")
                            {
                                _xrETotalAmountWithVATInWords.Text = "Không đồng.";
                            }
                            else
                            {
                                _xrETotalAmountWithVATInWords.Text = _InvoiceInfo.totalAmountWithVATInWords;
                            }
                        }
                    }

                    XRLabel _xrlbPageInfo = (XRLabel)report.FindControl("PageInfo", true);
                    // The handler is attached to the label found in the freshly loaded template,
                    // so each load attaches it to a new control.
                    _xrlbPageInfo.PrintOnPage += new PrintOnPageEventHandler(this._pageinfo_PrintOnPage);

                    // These lookups use direct casts, so a control of another type under the name
                    // would throw. A missing control gives null and is skipped.
                    XRLabel _xrlbNguoiChuyenDoi = (XRLabel)report.FindControl("xrlNguoiChuyenDoi", true);
                    if (_xrlbNguoiChuyenDoi != null)
                    {
                        // The two checkboxes pick the display copy or the conversion copy. The
                        // conversion checks come second, so they win if both are ticked. If
                        // neither is ticked, the template's own visibility and text are kept.
                        if (checkEdit_DownloadPdf.Checked) _xrlbNguoiChuyenDoi.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) _xrlbNguoiChuyenDoi.Visible = true;
                    }
                    XRLabel _xrlbConvert = (XRLabel)report.FindControl("xrlConvert", true);
                    if (_xrlbConvert != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) _xrlbConvert.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) _xrlbConvert.Visible = true;
                    }
                    XRLabel _xrlKyGhiRoHoTen = (XRLabel)report.FindControl("xrlKyGhiRoHoTen", true);
                    if (_xrlKyGhiRoHoTen != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) _xrlKyGhiRoHoTen.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) _xrlKyGhiRoHoTen.Visible = true;
                    }
                    XRLabel _xrlSiginFullName = (XRLabel)report.FindControl("xrlSiginFullName", true);
                    if (_xrlSiginFullName != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) _xrlSiginFullName.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) _xrlSiginFullName.Visible = true;
                    }
                    XRLabel _xrlbHChuyendoi = (XRLabel)report.FindControl("xrlbHChuyendoi", true);
                    if (_xrlbHChuyendoi != null)
                    {
                        // The subtitle states whether this is the e-invoice display copy or a
                        // paper conversion copy.
                        if (checkEdit_DownloadPdf.Checked) _xrlbHChuyendoi.Text = "(BẢN THỂ HIỆN HÓA ĐƠN ĐIỆN TỬ)";
                        if (checkEdit_DownloadPdfConvert.Checked) _xrlbHChuyendoi.Text = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                    }
                    XRLabel _xrlbChuyenDoiDate = (XRLabel)report.FindControl("xrlbChuyenDoiDate", true);
                    if (_xrlbChuyenDoiDate != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) _xrlbChuyenDoiDate.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            _xrlbChuyenDoiDate.Visible = true;
                            // The conversion date falls back to the current date when the invoice
                            // has none.
                            if (_invoiceGTGTOne.DateInvoiceConvert != null)
                            {
                                // Printed as day/month/year with slashes, so day 7 of month 9
                                // prints "Ngày chuyển đổi 07/09/" followed by the four-digit year
                                // and a trailing space.
                                _xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", _invoiceGTGTOne.DateInvoiceConvert.Value);

                            }
                            else
                            {
                                _xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", DateTime.Now);
                            }
                        }
                    }
                    // Convert.ToBoolean maps a null isSign to false, so the signature section runs
                    // only when the invoice is explicitly marked signed.
                    if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == true)
                    {
                        // Looked up before the XML check but used only when signed XML exists for
                        // the invoice.
                        XRPictureBox _pictureBoxSign = report.FindControl("pictureBox_imageSign", true) as XRPictureBox;
                        // Signature marks use one shared blue. FromRgb gives full opacity, so the
                        // drawing colour is opaque too.
                        System.Windows.Media.Color ec = System.Windows.Media.Color.FromRgb(70, 70, 240);
                        // Converted from a WPF colour to a GDI+ colour because label ForeColor
                        // takes System.Drawing.Color, keeping all four channels.
                        System.Drawing.Color color = System.Drawing.Color.FromArgb(ec.A, ec.R, ec.G, ec.B);
                        // Seller signature marks are drawn only when signed XML exists for the
                        // invoice.
                        if (_ListInvoiceGTGTOneXML.InvoiceXMLSign != null)
                        {
                            if (_pictureBoxSign != null)
                            {
                                // The same built-in resource image marks both the seller and the
                                // tax-authority signatures. It comes from the application's
                                // resources, not from the template.
                                _pictureBoxSign.Image = Resources.sign;
                                _pictureBoxSign.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }

                            XRLabel _xrlbsignby = report.FindControl("signby", true) as XRLabel;
                            if (_xrlbsignby != null)
                            {
                                // Each signature label gets fixed text, font, colour and centring
                                // in code, replacing the template's styling. The font pass at the
                                // end may still swap the family.
                                _xrlbsignby.Text = "Ðã được ký điện tử bởi";
                                _xrlbsignby.Font = new System.Drawing.Font("Times New Roman", 11, FontStyle.Bold);
                                _xrlbsignby.ForeColor = color;
                                _xrlbsignby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrlbsignbyen = report.FindControl("signbyen", true) as XRLabel;
                            if (_xrlbsignbyen != null)
                            {
                                _xrlbsignbyen.Text = "(Signed digitally by)";
                                _xrlbsignbyen.Font = new System.Drawing.Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                _xrlbsignbyen.ForeColor = color;
                                _xrlbsignbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrlbSellerLegalNameCloudCA = report.FindControl("CNDigitalSigntures", true) as XRLabel;
                            if (_xrlbSellerLegalNameCloudCA != null)
                            {

                                // Signer name order: the invoice's own certificate name, then the
                                // service's certificate name, then the service's seller legal
                                // name.
                                if (!string.IsNullOrEmpty(_invoiceGTGTOne.CNDigitalSigntures))
                                {
                                    _xrlbSellerLegalNameCloudCA.Text = _invoiceGTGTOne.CNDigitalSigntures;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        _xrlbSellerLegalNameCloudCA.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        // Last fallback reads sellerLegalName from the service
                                        // object passed in. _CRMIService must therefore be
                                        // non-null whenever the invoice has no certificate name of
                                        // its own.
                                        _xrlbSellerLegalNameCloudCA.Text = _CRMIService.sellerLegalName;
                                    }
                                }

                                _xrlbSellerLegalNameCloudCA.Font = new System.Drawing.Font("Times New Roman", 11, FontStyle.Bold);
                                _xrlbSellerLegalNameCloudCA.ForeColor = color;
                                _xrlbSellerLegalNameCloudCA.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }


                            XRLabel _xrlbDateSign = report.FindControl("DateSign", true) as XRLabel;
                            if (_xrlbDateSign != null)
                            {
                                if (_ListInvoiceGTGTOneXML.InvoiceXMLSign != null)
                                {
                                    // The signing time is read from the signed XML. Signatures at
                                    // or after the cutoff in the code show date and time; earlier
                                    // ones show the date only.
                                    DateTime dateTime_sign = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(_ListInvoiceGTGTOneXML.InvoiceXMLSign);
                                    // A signature exactly at the cutoff counts as on or after it
                                    // and shows the time as well, since the test is >=.
                                    if (dateTime_sign >= DateTime.Parse("2022-07-11 00:00:00"))
                                    {
                                        // Time is printed in 24-hour form, so a signature at
                                        // 14:05:09 shows "14:05:09" after the date.
                                        _xrlbDateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", dateTime_sign);
                                    }
                                    else
                                    {
                                        _xrlbDateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", dateTime_sign);
                                    }
                                    _xrlbDateSign.Font = new System.Drawing.Font("Times New Roman", 9, FontStyle.Bold);
                                    _xrlbDateSign.ForeColor = color;
                                    _xrlbDateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                            }

                            // `+=` keeps whatever prefix the template label holds and appends the
                            // 32-character id. Each load starts from a fresh template, so repeated
                            // loads do not pile up ids.
                            XRLabel _xrMaXacThuc = (XRLabel)report.FindControl("xrMaXacThuc", true);
                            if (_xrMaXacThuc != null)
                            {
                                // Appends the invoice's lookup code (its id, upper-cased) to the
                                // label's existing template text, as the other loaders do.
                                _xrMaXacThuc.Text += _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                            }
                        }
                        // The tax-authority signature block appears only for a completed
                        // submission. That means Flag 3, FlagStatus "Hoàn tất", a tax-authority
                        // code present and the authority's signed XML stored.
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceGTGTOne.FlagStatus == "Hoàn tất" && _invoiceGTGTOne.MCCQT != null && _ListInvoiceGTGTOneXML.InvoiceXMLSignCQT != null)
                        {
                            // The tax-authority block needs a signed invoice but not the seller's
                            // signed XML, so it can appear without the seller marks.
                            XRPictureBox _pictureBoxSignCQT = report.FindControl("pictureBox_imageSignCQT", true) as XRPictureBox;
                            if (_pictureBoxSignCQT != null)
                            {
                                _pictureBoxSignCQT.Image = Resources.sign;
                                _pictureBoxSignCQT.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }

                            XRLabel _xrlbsignbyCQT = report.FindControl("signbyCQT", true) as XRLabel;
                            if (_xrlbsignbyCQT != null)
                            {
                                _xrlbsignbyCQT.Text = "Ðã được ký điện tử bởi";
                                _xrlbsignbyCQT.Font = new System.Drawing.Font("Times New Roman", 11, FontStyle.Bold);
                                _xrlbsignbyCQT.ForeColor = color;
                                _xrlbsignbyCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrlbsignbyenCQT = report.FindControl("signbyenCQT", true) as XRLabel;
                            if (_xrlbsignbyenCQT != null)
                            {
                                _xrlbsignbyenCQT.Text = "(Signed digitally by)";
                                _xrlbsignbyenCQT.Font = new System.Drawing.Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                _xrlbsignbyenCQT.ForeColor = color;
                                _xrlbsignbyenCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel _xrlbNameCQT = report.FindControl("CNDigitalSignturesCQT", true) as XRLabel;
                            if (_xrlbNameCQT != null)
                            {
                                // The authority's name is read from its signed XML, not from the
                                // invoice row or the service.
                                string Name_CQT = ControlerMessageRead.ReadMessagedInvoiceNameCQT(_ListInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                // When no authority name is found in the XML, the template's own
                                // text stays in the label.
                                if (!String.IsNullOrEmpty(Name_CQT))
                                {
                                    _xrlbNameCQT.Text = Name_CQT;
                                }

                                _xrlbNameCQT.Font = new System.Drawing.Font("Times New Roman", 11, FontStyle.Bold);
                                _xrlbNameCQT.ForeColor = color;
                                _xrlbNameCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;

                            }

                            XRLabel _xrlbDateSignCQT = report.FindControl("DateSignCQT", true) as XRLabel;
                            if (_xrlbDateSignCQT != null)
                            {
                                // Same cutoff rule as the seller date, applied to the signing time
                                // read from the authority's XML.
                                DateTime dateTime_sign = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(_ListInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                if (dateTime_sign >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    _xrlbDateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", dateTime_sign);
                                }
                                else
                                {
                                    _xrlbDateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", dateTime_sign);
                                }
                                _xrlbDateSignCQT.Font = new System.Drawing.Font("Times New Roman", 9, FontStyle.Bold);
                                _xrlbDateSignCQT.ForeColor = color;
                                _xrlbDateSignCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }
                        }
                    }

                    // The description is cleared for adjustment types 0 and 1 and filled for every
                    // other type.
                    XRLabel _xrlInvoiceDesc = report.FindControl("InvoiceDesc", true) as XRLabel;
                    if (_xrlInvoiceDesc != null)
                    {
                        if (_invoiceGTGTOne.AdjustmentType != 1 && (_invoiceGTGTOne.AdjustmentType != 0))
                        {
                            // This text is a default that the lookups below may replace. For types
                            // other than THAYTHE, 5 and 9 it stays as the final description.
                            _xrlInvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
      
                            // For a replacement invoice the description names the original. The
                            // original's series is split into its first character (template
                            // number) and the next six characters. Example: "1C22TAA" gives "1"
                            // and "C22TAA". The series needs at least seven characters, or
                            // Substring throws.
                            if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                            {
                                // The replaced original is looked up on the current server only,
                                // without the destination-server fallback used for the XML row.
                                var _InvoiceHasOriginalInvoiceOneIReplacedPassives = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneIReplacedPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                if (_InvoiceHasOriginalInvoiceOneIReplacedPassives != null)
                                {
                                    // The original's InvoiceNumber must have a value, since .Value
                                    // throws on null. A null DateCreate formats as empty parts,
                                    // leaving ", ngày //".
                                    _xrlInvoiceDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: " + _InvoiceHasOriginalInvoiceOneIReplacedPassives.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _InvoiceHasOriginalInvoiceOneIReplacedPassives.InvoiceSeries.Substring(1, 6)
                                    + ", số hóa đơn " + _InvoiceHasOriginalInvoiceOneIReplacedPassives.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", _InvoiceHasOriginalInvoiceOneIReplacedPassives.DateCreate);
                                }
                                else
                                {
                                    _xrlInvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                }
                            }
                            else if (_invoiceGTGTOne.AdjustmentType == 5 || _invoiceGTGTOne.AdjustmentType == 9)
                            {
                                // Types 5 and 9 share one wording and describe the original found
                                // here as adjusted.
                                var _InvoiceHasOriginalInvoiceOneAdjustIdPassives = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneAdjustIdPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                if (_InvoiceHasOriginalInvoiceOneAdjustIdPassives != null)
                                {
                                    _xrlInvoiceDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: " + _InvoiceHasOriginalInvoiceOneAdjustIdPassives.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _InvoiceHasOriginalInvoiceOneAdjustIdPassives.InvoiceSeries.Substring(1, 6)
                                  + ", số hóa đơn " + _InvoiceHasOriginalInvoiceOneAdjustIdPassives.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", _InvoiceHasOriginalInvoiceOneAdjustIdPassives.DateCreate);
                                }
                                else
                                {
                                    _xrlInvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                }
                            }
                        }
                        else
                        {
                            _xrlInvoiceDesc.Text = "";
                        }
                    }

                    // Status watermarks: Flag 3 with type 7 marks "ĐÃ HỦY", and Flag 3 with type 3
                    // on a passive invoice marks "BỊ THAY THẾ". Flag 2 marks "HÓA ĐƠN LỖI". Each
                    // is red diagonal text at half transparency, drawn behind the content on every
                    // page.
                    if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui)
                    {
                        // HUY and THAYTHE are compared to AdjustmentType by their integer values.
                        if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                        {
                            report.Watermark.Text = "ĐÃ HỦY";
                            report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new System.Drawing.Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }
                        else if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceGTGTOne.PassiveInvoice == true)
                        {
                            report.Watermark.Text = "BỊ THAY THẾ";
                            report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new System.Drawing.Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }
                    }
                    else
                    {
                        // Any other Flag value leaves the watermark text untouched, so only the
                        // image set from Blurred applies.
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.loigui)
                        {
                            report.Watermark.Text = "HÓA ĐƠN LỖI";
                            report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new System.Drawing.Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";
                        }
                    }

                    // Each load reads a new report from the template bytes, so the handler is
                    // attached once to each report instance.
                    XRTable _xrTableDetail = report.FindControl("xrTableDetail", true) as XRTable;
                    // The detail-row BeforePrint handler is attached here, after the data source
                    // and the bindings are set.
                    _xrTableDetail.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this._xrTableDetail_BeforePrint);
                }
            }

            // Runs last, so fonts set in code above (such as the Times New Roman signature fonts)
            // are also swapped. Every control whose family FontLoader can supply gets that family,
            // with its size and style kept. This loop sits outside the template block, so it also
            // runs on whatever report was loaded before when the service has no template.
            foreach (var control in report.AllControls<XRControl>())
            {
                // FontLoader.GetFontFamily is asked for the control's current family by name. A
                // null answer leaves that control's font unchanged.
                var fontFamily = FontLoader.GetFontFamily(control.Font.FontFamily.Name);
                if (fontFamily != null)
                {
                    var font = control.Font;
                    // Size and style come from the old font, so only the family changes.
                    control.Font = new System.Drawing.Font(fontFamily, font.Size, font.Style);
                }
            }
        }

        #endregion
    }
}
