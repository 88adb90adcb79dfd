/*
 * Builds one printable invoice from a stored report layout. It fetches the layout for the
 * invoice's server and service, parses the header and line data from the stored invoice record,
 * fills each optional named control it finds, and then binds the line table. The line amounts go
 * through several ordered passes that add synthetic rows and recompute totals. After that, either
 * the numeric list or, for adjustment invoices, a string-typed copy of it becomes the data source.
 * Number formats come from the user's CRM options when they exist and from fixed patterns
 * otherwise. The method shares state with the form through report, CountItem, _usernameparent and
 * the two download checkboxes, and it writes defaults back into the invoice object it receives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Loads the stored report template for this invoice's service, fills the header, parties,
        /// lines, tax-rate totals, QR code, signature stamps and watermark, then binds the lines.
        /// It leaves the result in the report field and the row count in CountItem. If no template
        /// is found, nothing is loaded and only the final font pass runs on whatever report already
        /// holds.
        /// </summary>
        private void GetDataInvoiceNTS(ListInvoiceGTGT _invoiceGTGTs, Guid _CRMServerId, CRMIService _CRMIService)
        {
            CultureInfo culture = new CultureInfo("vi-VN");

            // UsersCRM stays null when the invoice carries no CRMOptions. Every formatting branch
            // below tests it and then falls back to a fixed pattern such as "{0:#,0.##}",
            // "{0:#,0.####}" or "{0:n0}". So the same invoice can print with different decimal
            // counts depending on whether options were stored with it.
            UsersCRMOption UsersCRM = null;

            if (_invoiceGTGTs.CRMOptions != null)
            {
                UsersCRM = ControllerInvoice.StringtoCRMOptions(_invoiceGTGTs.CRMOptions);
            }

            // CRMServiceId must have a value here, because .Value throws InvalidOperationException
            // on an empty nullable before any template lookup.
            Guid _CRMServiceId = _invoiceGTGTs.CRMServiceId.Value;
            string date = _invoiceGTGTs.InvoiceIssuedDate.ToString();
            // The layout is chosen by the pair of server id and service id. A null result skips
            // the whole filling block: no invoice data reaches any report, and the report field
            // keeps whatever it held before, which is then the only thing the final font pass
            // touches.
            CRMITemplateFile CRMITemp = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, _CRMServiceId);
            // The invoice data and its lines are read from this record, so it is assumed to exist.
            // InvoiceInfo and InvoiceItemInfo are dereferenced with no null check.
            ListInvoiceGTGTsXML listInvoice = ControllerInvoice.GetListInvoiceGTGTsXML(_CRMServerId, _invoiceGTGTs.InvoiceGTGTId);
            // The header values used below (seller, buyer, template code, series, tax-rate totals,
            // amount in words) all come from this parsed object, not from _invoiceGTGTs. Number,
            // dates, flags and adjustment type come from _invoiceGTGTs instead, so both sources
            // must describe the same invoice.
            InvoiceInfo invoiceInfo = ControllerInvoice.StringtoInvoiceInfo(listInvoice.InvoiceInfo);

            // invoiceItemInfos is the working list for the rest of the method. Synthetic discount,
            // cost and note rows are appended to it, its amount fields are rewritten in place, and
            // the tax-rate footer scans it for vatcode prefixes. The footer therefore sees the
            // synthetic rows too, although they carry no vatcode unless one is set on them.
            List<InvoiceItemInfo> invoiceItemInfos = ControllerInvoice.ListInvoiceItemInfoJsonToList(listInvoice.InvoiceItemInfo);

            // This list is filled only for adjustment types 5 and 9 with style 1 or 2, where each
            // row becomes a string-typed copy. In every other case it stays empty and the numeric
            // list is bound instead.
            List<ControllerInvoice.InvoiceItemInfoAdujst1> InvoiceInfoAdujst1 = new List<ControllerInvoice.InvoiceItemInfoAdujst1>();

            if (CRMITemp != null)
            {
                // The stream wraps the stored layout bytes. Everything that reads or fills the
                // report happens inside this using block, and the stream is disposed only when the
                // block ends.
                using (MemoryStream ms = new MemoryStream(CRMITemp.TemplateFile))
                {
                    // Each call replaces the report field with a fresh copy of the template. Texts
                    // appended later (such as xrMaXacThuc) therefore start from the template's own
                    // text every time.
                    report = XtraReport.FromStream(ms, true);

                    // FindControl returns null when the layout has no control with that name, so
                    // every label is optional and is written only when present. If a control
                    // exists under the name but is not an XRLabel, the cast throws
                    // InvalidCastException. Outside the try blocks below, that exception leaves
                    // the method.
                    XRLabel xrlbMaCQT = (XRLabel)report.FindControl("xrlbMaCQT", true);
                    if (xrlbMaCQT != null)
                    {
                        // A null authority code leaves the layout's own text in this label. The
                        // same code is one of the four conditions for the authority stamp further
                        // down.
                        if (_invoiceGTGTs.MCCQT != null)
                        {
                            xrlbMaCQT.Text = _invoiceGTGTs.MCCQT;
                        }
                        
                    }

                    // The template code and the series are written with no null check on the
                    // value. A missing value in the parsed data therefore still replaces the
                    // layout's own text, unlike the number below.
                    XRLabel xrlbMau = (XRLabel)report.FindControl("xrlbMauSoValue", true);
                    if (xrlbMau != null)
                    {
                        xrlbMau.Text = invoiceInfo.templateCode;
                    }

                    XRLabel xrlbKyHieu = (XRLabel)report.FindControl("xrlbKyHieuValue", true);
                    if (xrlbKyHieu != null)
                    {
                        xrlbKyHieu.Text = invoiceInfo.invoiceSeries;
                    }

                    XRLabel xrlbSo = (XRLabel)report.FindControl("xrlbSoValue", true);
                    if (xrlbSo != null)
                    {
                        // This label is set before the QR block writes 0 into a missing number. An
                        // unnumbered invoice therefore keeps the layout's text here, while its QR
                        // text shows "0000000". Moving the QR block above this line would change
                        // what prints here.
                        if (_invoiceGTGTs.InvoiceNumber != null)
                        {
                            // Pads the number to seven digits, so 42 prints as "0000042". The same
                            // padding is used in the QR text and the related-invoice line.
                            xrlbSo.Text = _invoiceGTGTs.InvoiceNumber.Value.ToString("D7");
                        }
                    }
                    // A Logo value of false means the stored logo is drawn, and true clears it.
                    // The nullable is read with .Value, so a null flag throws. LogoFile must be
                    // valid Base64 or Convert throws FormatException.
                    if (CRMITemp.Logo.Value == false)
                    {
                        // The logo control is optional. When the layout has none, the stored
                        // Base64 logo is never decoded, so a malformed LogoFile only throws for
                        // layouts that contain the picture box.
                        XRPictureBox picLogo = (XRPictureBox)report.FindControl("xrptLogo", true);

                        if (picLogo != null)
                        {

                            picLogo.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(CRMITemp.LogoFile)));
                            // StretchImage scales the decoded logo to the picture box's bounds
                            // without keeping its aspect ratio, so the layout's box size decides
                            // the printed shape.
                            picLogo.Sizing = ImageSizeMode.StretchImage;

                        }
                    }
                    else
                    {
                        // With a true Logo flag the picture box is cleared explicitly, so any
                        // image stored inside the layout itself is removed too.
                        XRPictureBox picLogo = (XRPictureBox)report.FindControl("xrptLogo", true);

                        if (picLogo != null)
                        {
                            picLogo.Image = null;
                        }
                    }
                  
                    // Same inverted flag as the logo: false puts the stored pattern image behind
                    // the page, and true removes it. A text watermark set further down can be
                    // shown together with this image.
                    if (CRMITemp.Blurred.Value == false)
                    {
                        // Unlike the logo, this image is decoded without first looking for a
                        // control, because the watermark belongs to the report. When Blurred is
                        // false, PatternBlurredFile must be valid Base64, or FormatException
                        // leaves the method. A null Blurred flag throws at .Value.
                        report.Watermark.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(CRMITemp.PatternBlurredFile)));
                    }
                    else
                    {
                        // Setting the image to null removes any pattern image that came with the
                        // layout.
                        report.Watermark.Image = null;
                    }
                   
                    // Any failure while filling the date is swallowed, which leaves the template's
                    // own text in the label.
                    try
                    {
                        // The two-digit "dd" and "MM" specifiers pad single digits, so day 5
                        // prints as "05" between the fixed words "Ngày", "Tháng" and "Năm". The
                        // trailing space is part of the text.
                        XRLabel xrlbDate = (XRLabel)report.FindControl("xrlbDate", true);
                        if (xrlbDate != null)
                        {
                            // With IsHoldDate the issued date is printed, otherwise the creation
                            // date. Either one falls back to the current time when missing.
                            if (_invoiceGTGTs.IsHoldDate == true)
                            {
                                // The issued date checked here may be filled with the current time
                                // later by the QR block. At this point a missing issued date falls
                                // back to DateTime.Now on its own, so both places agree only when
                                // they run in the same instant.
                                if (_invoiceGTGTs.InvoiceIssuedDate != null)
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTs.InvoiceIssuedDate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                            else
                            {
                                // Without IsHoldDate, the creation date is used even when an
                                // issued date exists. IsHoldDate == true treats a null flag as
                                // false.
                                if (_invoiceGTGTs.DateCreate != null)
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTs.DateCreate.Value);
                                }
                                else
                                {
                                    xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }

                        }
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        // Same choice of date as xrlbDate, but with English hints in parentheses
                        // after each Vietnamese word. A failure in this block is swallowed the
                        // same way, leaving the layout text.
                        XRLabel xrlbDateEN = (XRLabel)report.FindControl("xrlbDateEN", true);
                        if (xrlbDateEN != null)
                        {
                            if (_invoiceGTGTs.IsHoldDate == true)
                            {
                                if (_invoiceGTGTs.InvoiceIssuedDate != null)
                                {
                                    // The English wording is chosen from the template's existing
                                    // text, "(date)" if it already contains "date", otherwise
                                    // "(day)". This check must read the label before it is
                                    // overwritten.
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTs.InvoiceIssuedDate.Value);
                                    }
                                    else
                                    {
                                        // This is reached when the layout text has no lowercase
                                        // "date". The check is case-sensitive, so "Date" in the
                                        // layout also selects the "(day)" wording.
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTs.InvoiceIssuedDate.Value);
                                    }
                                }
                                else
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }

                            }
                            else
                            {
                                if (_invoiceGTGTs.DateCreate != null)
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTs.DateCreate.Value);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTs.DateCreate.Value);
                                    }
                                }
                                else
                                {
                                    if (xrlbDateEN.Text.Contains("date"))
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                    else
                                    {
                                        xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng(month) {0:MM} Năm (year) {0:yyyy} ", DateTime.Now);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // The delegate fields come from _usernameparent, not from the invoice, so
                    // every invoice shows the same delegate block.
                    XRLabel xrlbDelegateNameCustomer = (XRLabel)report.FindControl("xrlbDelegateNameCustomer", true);
                    // Each delegate label is written only when the layout has it. The value always
                    // comes from _usernameparent, which this method reads but never changes, so
                    // the same values repeat across every invoice rendered while that field holds
                    // the same object.
                    if (xrlbDelegateNameCustomer != null)
                    {
                        // A null value in _usernameparent is still written, replacing the layout's
                        // own text for this label.
                        xrlbDelegateNameCustomer.Text = _usernameparent.DelegateNameCustomer;
                    }

                    XRLabel xrlbDelegateTaxCode = (XRLabel)report.FindControl("xrlbDelegateTaxCode", true);
                    if (xrlbDelegateTaxCode != null)
                    {
                        xrlbDelegateTaxCode.Text = _usernameparent.DelegateTaxCode;
                    }

                    XRLabel xrlbDelegateAddress = (XRLabel)report.FindControl("xrlbDelegateAddress", true);
                    if (xrlbDelegateAddress != null)
                    {
                        xrlbDelegateAddress.Text = _usernameparent.DelegateAddress;
                    }

                    XRLabel xrlbDelegatePhone = (XRLabel)report.FindControl("xrlbDelegatePhone", true);
                    if (xrlbDelegatePhone != null)
                    {
                        xrlbDelegatePhone.Text = _usernameparent.DelegatePhone;
                    }

                    XRLabel xrlbDelegateEmail = (XRLabel)report.FindControl("xrlbDelegateEmail", true);
                    if (xrlbDelegateEmail != null)
                    {
                        xrlbDelegateEmail.Text = _usernameparent.DelegateEmail;
                    }

                    XRLabel xrlbDelegateFax = (XRLabel)report.FindControl("xrlbDelegateFax", true);
                    if (xrlbDelegateFax != null)
                    {
                        xrlbDelegateFax.Text = _usernameparent.DelegateFax;
                    }

                    XRLabel xrlbDelegateWebsite = (XRLabel)report.FindControl("xrlbDelegateWebsite", true);
                    if (xrlbDelegateWebsite != null)
                    {
                        xrlbDelegateWebsite.Text = _usernameparent.DelegateWebsite;
                    }
                    XRLabel xrlbDelegateAccountBank = (XRLabel)report.FindControl("xrlbDelegateAccountBank", true);
                    if (xrlbDelegateAccountBank != null)
                    {
                        xrlbDelegateAccountBank.Text = _usernameparent.DelegateAccountBank;
                    }
                    XRLabel xrlbDelegateOther1 = (XRLabel)report.FindControl("xrlbDelegateOther1", true);
                    if (xrlbDelegateOther1 != null)
                    {
                        xrlbDelegateOther1.Text = _usernameparent.DelegateOther1;
                    }
                    XRLabel xrlbDelegateOther2 = (XRLabel)report.FindControl("xrlbDelegateOther2", true);
                    if (xrlbDelegateOther2 != null)
                    {
                        xrlbDelegateOther2.Text = _usernameparent.DelegateOther2;
                    }

                    // Add information supplier
                    XRLabel xrlbCompanyName = (XRLabel)report.FindControl("xrlbCompanyName", true);
                    // The seller name, tax code and address are written unconditionally once their
                    // label exists. A null value in the parsed data still replaces the layout
                    // text.
                    if (xrlbCompanyName != null)
                    {
                        xrlbCompanyName.Text = invoiceInfo.sellerLegalName;
                    }

                    XRLabel xrlbCompanyTax = (XRLabel)report.FindControl("xrlbCompanyTaxValue", true);
                    if (xrlbCompanyTax != null)
                    {
                        xrlbCompanyTax.Text = invoiceInfo.sellerTaxCode;
                    }

                    XRLabel xrlbCompanyAddress = (XRLabel)report.FindControl("xrlbCompanyAddressValue", true);
                    if (xrlbCompanyAddress != null)
                    {
                        xrlbCompanyAddress.Text = invoiceInfo.sellerAddressLine;
                    }

                    // Email, phone, fax and website skip both null and empty values and leave the
                    // layout text in place. The name, tax code and address above have no such
                    // check.
                    if (invoiceInfo.sellerEmail != "" && invoiceInfo.sellerEmail != null)
                    {
                        XRLabel xrlbEmail = (XRLabel)report.FindControl("xrlbEmail", true);
                        if (xrlbEmail != null)
                        {
                            xrlbEmail.Text = invoiceInfo.sellerEmail;
                        }
                    }
                    if (invoiceInfo.sellerPhoneNumber != "" && invoiceInfo.sellerPhoneNumber != null)
                    {
                        XRLabel xrlbCompanyPhone = (XRLabel)report.FindControl("xrlbCompanyPhoneValue", true);
                        if (xrlbCompanyPhone != null)
                        {
                            xrlbCompanyPhone.Text = invoiceInfo.sellerPhoneNumber;
                        }
                    }
                    if (invoiceInfo.sellerFax != "" && invoiceInfo.sellerFax != null)
                    {
                        XRLabel xrlbCompanyFax = (XRLabel)report.FindControl("xrlbCompanyFaxValue", true);
                        if (xrlbCompanyFax != null)
                        {
                            xrlbCompanyFax.Text = invoiceInfo.sellerFax;
                        }
                    }
                    if (invoiceInfo.sellerWebsite != "" && invoiceInfo.sellerWebsite != null)
                    {
                        XRLabel xrlbWebsite = (XRLabel)report.FindControl("xrlbWebsite", true);
                        if (xrlbWebsite != null)
                        {
                            xrlbWebsite.Text = invoiceInfo.sellerWebsite;
                        }
                    }
                    // Only the account number is checked. String concatenation treats a null bank
                    // name as empty, so account "123" with no bank name prints as "123 " with a
                    // trailing space.
                    if (invoiceInfo.sellerBankAccount != null)
                    {
                        XRLabel xrlbCompanyAccount = (XRLabel)report.FindControl("xrlbCompanyAccountValue", true);
                        if (xrlbCompanyAccount != null)
                        {
                            xrlbCompanyAccount.Text = invoiceInfo.sellerBankAccount + " " + invoiceInfo.sellerBankName;
                        }
                    }

                    // These try blocks catch any failure around the four extra seller fields,
                    // including the cast throwing when the control with this name is not a label.
                    // In that case the layout text stays and rendering goes on.
                    try
                    {
                        if (invoiceInfo.sellerInfoOther1 != null)
                        {
                            XRLabel xrlbCompanyOther1 = (XRLabel)report.FindControl("xrlbSellerInfoOther1", true);
                            if (xrlbCompanyOther1 != null)
                            {
                                xrlbCompanyOther1.Text = invoiceInfo.sellerInfoOther1;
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
                            XRLabel xrlbCompanyOther2 = (XRLabel)report.FindControl("xrlbSellerInfoOther2", true);
                            if (xrlbCompanyOther2 != null)
                            {
                                xrlbCompanyOther2.Text = invoiceInfo.sellerInfoOther2;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (invoiceInfo.sellerInfoOther3 != null || invoiceInfo.sellerInfoOther3 != null)
                        {
                            XRLabel xrlbCompanyOther3 = (XRLabel)report.FindControl("xrlbSellerInfoOther3", true);
                            if (xrlbCompanyOther3 != null)
                            {
                                xrlbCompanyOther3.Text = invoiceInfo.sellerInfoOther3;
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
                            XRLabel xrlbCompanyOther4 = (XRLabel)report.FindControl("xrlbSellerInfoOther4", true);
                            if (xrlbCompanyOther4 != null)
                            {
                                xrlbCompanyOther4.Text = invoiceInfo.sellerInfoOther4;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    
                    // Buyer fields are written only when they are not null. An empty string still
                    // replaces the layout text, unlike the seller contact fields, which also skip
                    // empty values.
                    if (invoiceInfo.buyerContactPersonName != null)
                    {
                        XRLabel xrlbCusName = (XRLabel)report.FindControl("xrlbConsumerValue", true);
                        if (xrlbCusName != null)
                        {
                            xrlbCusName.Text = invoiceInfo.buyerContactPersonName;
                        }
                    }
                    // The buyer's legal name goes to the label named for the customer name, and
                    // the contact person's name above goes to the consumer label. The two are
                    // independent, and either may be empty.
                    if (invoiceInfo.buyerLegalName != null)
                    {
                        XRLabel xrlbCusDV = (XRLabel)report.FindControl("xrlbCusNameValue", true);
                        if (xrlbCusDV != null)
                        {
                            xrlbCusDV.Text = invoiceInfo.buyerLegalName;
                        }
                    }
                    if (invoiceInfo.buyerTaxCode != null)
                    {
                        XRLabel xrlbCusTax = (XRLabel)report.FindControl("xrlbCusTaxValue", true);
                        if (xrlbCusTax != null)
                        {
                            xrlbCusTax.Text = invoiceInfo.buyerTaxCode;
                        }
                    }
                    if (invoiceInfo.buyerAddressLine != null)
                    {
                        XRLabel xrlbCusAddress = (XRLabel)report.FindControl("xrlbCusAddressValue", true);
                        if (xrlbCusAddress != null)
                        {
                            xrlbCusAddress.Text = invoiceInfo.buyerAddressLine;
                        }
                    }
                    if (invoiceInfo.buyerPhoneNumber != null)
                    {
                        XRLabel xrlbPhoneCus = (XRLabel)report.FindControl("xrlbCusPhoneValue", true);
                        if (xrlbPhoneCus != null)
                        {
                            xrlbPhoneCus.Text = invoiceInfo.buyerPhoneNumber;
                        }
                    }
                    if (invoiceInfo.buyerEmail != null)
                    {
                        XRLabel xrlbCusTitle = (XRLabel)report.FindControl("xrlbCusEmailValue", true);
                        if (xrlbCusTitle != null)
                        {
                            xrlbCusTitle.Text = invoiceInfo.buyerEmail;
                        }
                    }
                    // The ID-card field falls back to the passport number when no ID-card number
                    // is present. The passport label below still gets the passport number on its
                    // own.
                    XRLabel xrlbCCCD = (XRLabel)report.FindControl("xrlbCCCD", true);
                    if (xrlbCCCD != null)
                    {
                        xrlbCCCD.Text = invoiceInfo.CCCDan;
                        if (string.IsNullOrEmpty(xrlbCCCD.Text))
                        {
                            xrlbCCCD.Text = invoiceInfo.buyerSHChieu;
                        }
                    }
                    XRLabel xrlbHoChieu = (XRLabel)report.FindControl("xrlbHoChieu", true);
                    if (xrlbHoChieu != null)
                    {
                        xrlbHoChieu.Text = invoiceInfo.buyerSHChieu;
                    }

                    // The budget-unit code is written without any check on the value, so a null
                    // value still overwrites this label.
                    XRLabel xrlbMQHNSach = (XRLabel)report.FindControl("xrlbMQHNSValue", true);
                    if (xrlbMQHNSach != null)
                    {
                        xrlbMQHNSach.Text = invoiceInfo.buyerMDVQHNSach;
                    }

                    if (invoiceInfo.paymentMethodName != null)
                    {
                        // The payment method name comes from the parsed invoice data and is
                        // written only when present. Otherwise the layout's default text stays.
                        XRLabel xrlbPayCus = (XRLabel)report.FindControl("xrlbCusPayValue", true);
                        if (xrlbPayCus != null)
                        {
                            xrlbPayCus.Text = invoiceInfo.paymentMethodName;
                        }
                    }
                    if (invoiceInfo.paymentMethodName != null)
                    {
                        XRLabel xrlbPayCus = (XRLabel)report.FindControl("xrlbCusPayValue", true);
                        if (xrlbPayCus != null)
                        {
                            xrlbPayCus.Text = invoiceInfo.paymentMethodName;
                        }
                    }
                    if (invoiceInfo.buyerBankAccount != null)
                    {
                        XRLabel xrlbAccountCus = (XRLabel)report.FindControl("xrlbCusAccountValue", true);
                        if (xrlbAccountCus != null)
                        {
                            xrlbAccountCus.Text = invoiceInfo.buyerBankAccount;
                        }
                    }

                    if (invoiceInfo.buyerInfoOther != null)
                    {
                        // This control is looked up by the plain name "buyerInfoOther", without
                        // the xrlb prefix the other labels use, so the layout must use exactly
                        // that name.
                        XRLabel xrlbbuyerInfoOther = (XRLabel)report.FindControl("buyerInfoOther", true);
                        if (xrlbbuyerInfoOther != null)
                        {
                            xrlbbuyerInfoOther.Text = invoiceInfo.buyerInfoOther;
                        }
                    }
                   // Create QRCODE

                    var barCode = (XRBarCode)report.FindControl("QrCode", true);
                    // The QR control is optional. When the layout has none, the invoice object is
                    // left without the default number and issued date written below, and the
                    // earlier date and number labels are unaffected either way.
                    if (barCode != null)
                    {
                        // The QR block writes defaults back into _invoiceGTGTs (issued date = now,
                        // number = 0), so the caller's object is changed. The number then prints
                        // as "0000000".
                        if(_invoiceGTGTs.InvoiceIssuedDate == null)
                        {
                            _invoiceGTGTs.InvoiceIssuedDate = DateTime.Now;
                        }
                        if(_invoiceGTGTs.InvoiceNumber == null)
                        {
                            _invoiceGTGTs.InvoiceNumber = 0;
                        }    
                        // An unsigned invoice gets the seller, template, series, number, totals
                        // and date only. A signed one also gets "|Mã tra cứu" plus the invoice
                        // Guid as 32 uppercase hex digits with no dashes.
                        if (Convert.ToBoolean(_invoiceGTGTs.isSign) == false)
                        {
                            // With CRM options, the total and the tax use the pattern that
                            // InvoiceUtils.generatedecimailFotmat returns for the user's decimal
                            // counts. Convert.ToInt32 turns a null option into 0. The fields are
                            // joined with ";" in a fixed order: seller tax code, template code,
                            // series, number, total payable, tax amount, date.
                            if (UsersCRM != null)
                            {
                                // Amounts are formatted with the thread's current culture, not the
                                // vi-VN culture created above. With "{0:#,0.##}", 1234567.5 prints
                                // as "1,234,567.5" under en-US and as "1.234.567,5" under vi-VN.
                                barCode.Text = $@"MST Người bán  : " + invoiceInfo.sellerTaxCode + ";Mẫu số : " + invoiceInfo.templateCode +
                                    ";Ký hiệu : " + invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTs.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecmalTotalPay)), invoiceInfo.totalPay) +
                                    ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTs.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // Without options, "{0:#,0.##}" keeps at most two decimals and
                                // drops trailing zeros, so 1000 prints as "1,000" and 12.50 as
                                // "12.5" under en-US. The date uses "dd/MM/yyyy", where "/" is the
                                // current culture's date separator.
                                barCode.Text = $@"MST Người bán  : " + invoiceInfo.sellerTaxCode + ";Mẫu số : " + invoiceInfo.templateCode +
                                    ";Ký hiệu : " + invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTs.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalPay) +
                                    ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTs.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                           
                        }
                        else
                        {
                            // Convert.ToBoolean returns false for a null isSign, so an invoice
                            // with no sign flag takes the unsigned branch above. Only a true flag
                            // reaches this branch with its lookup suffix.
                            if (UsersCRM != null)
                            {
                                barCode.Text = $@"MST Người bán  : " + invoiceInfo.sellerTaxCode + ";Mẫu số : " + invoiceInfo.templateCode +
                                    ";Ký hiệu : " + invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTs.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecmalTotalPay)), invoiceInfo.totalPay) +
                                    ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTs.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTs.InvoiceGTGTId.ToString("N").ToUpper();
                            }
                            else
                            {
                                barCode.Text = $@"MST Người bán  : " + invoiceInfo.sellerTaxCode + ";Mẫu số : " + invoiceInfo.templateCode +
                                    ";Ký hiệu : " + invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTs.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalPay) +
                                    ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTs.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTs.InvoiceGTGTId.ToString("N").ToUpper();
                            }
                        }
                        
                    }

                    // Hides the template's pagination page break, so the line table flows without
                    // that forced break.
                    var pageBreakPagination = (XRPageBreak)report.FindControl("pageBreakPagination", true);
                    if (pageBreakPagination != null)
                    {
                        pageBreakPagination.Visible = false;
                    }
                    // Add invoice detail
                    if (invoiceInfo.totalDiscount > 0 && !invoiceItemInfos.Where(i => Convert.ToDecimal(i.discountAmount) > 0).Any())
                    {
                        // This runs only when the invoice has a positive total discount and no
                        // line has a positive discountAmount; Convert.ToDecimal treats a null
                        // discountAmount as 0. For a total discount of 50, the row carries 50 as
                        // both its pre-VAT amount and its total. The row's own discountAmount is
                        // left unset, so later passes still see no discounted line.
                        InvoiceItemInfo DiscountAmountRow = new InvoiceItemInfo();
                        DiscountAmountRow.InvoiceItemId = Guid.NewGuid();
                        // An empty or null DiscountNote falls back to the generic label "Chiết
                        // khấu".
                        if (invoiceInfo.DiscountNote != "" && invoiceInfo.DiscountNote != null)
                        {
                            DiscountAmountRow.itemName = invoiceInfo.DiscountNote;
                            DiscountAmountRow.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                            DiscountAmountRow.TotalAmount = invoiceInfo.totalDiscount;
                        }
                        else
                        {
                            DiscountAmountRow.itemName = "Chiết khấu";
                            DiscountAmountRow.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                            DiscountAmountRow.TotalAmount = invoiceInfo.totalDiscount;
                        }
                        invoiceItemInfos.Add(DiscountAmountRow);
                    }
                    // Extra "other costs" and "service costs" rows are appended after the real
                    // lines. For adjustment types 5 and 9, a negative total also triggers its
                    // row, so reductions still appear.
                    if (invoiceInfo.totalOther > 0 || (invoiceInfo.totalOther < 0 && _invoiceGTGTs.AdjustmentType == 5) || (invoiceInfo.totalOther < 0 && _invoiceGTGTs.AdjustmentType == 9))
                    {
                        // For totalOther 30 the row is added with 30. For -30 it is added only
                        // under adjustment type 5 or 9. A null totalOther makes every comparison
                        // false, so no row is added.
                        InvoiceItemInfo TotalOtherRow = new InvoiceItemInfo();
                        TotalOtherRow.InvoiceItemId = Guid.NewGuid();
                        TotalOtherRow.itemName = "Chi phí khác";
                        TotalOtherRow.TotalAmountWithoutVat = invoiceInfo.totalOther;
                        TotalOtherRow.TotalAmount = invoiceInfo.totalOther;
                        invoiceItemInfos.Add(TotalOtherRow);
                    }
                    if (invoiceInfo.totalService > 0 || (invoiceInfo.totalService < 0 && _invoiceGTGTs.AdjustmentType == 5) || (invoiceInfo.totalService < 0 && _invoiceGTGTs.AdjustmentType == 9))
                    {
                        // Same rule as the other-costs row, applied to totalService. When both
                        // apply, the service row comes after the other-costs row, and both come
                        // after any discount row.
                        InvoiceItemInfo ServiceRow = new InvoiceItemInfo();
                        ServiceRow.InvoiceItemId = Guid.NewGuid();
                        ServiceRow.itemName = "Chi phí dịch vụ";
                        ServiceRow.TotalAmountWithoutVat = invoiceInfo.totalService;
                        ServiceRow.TotalAmount = invoiceInfo.totalService;
                        invoiceItemInfos.Add(ServiceRow);
                    }
                    // The invoice note becomes a row with a name in parentheses and no amounts.
                    // Every numeric cell for that row stays empty or null.
                    if (invoiceInfo.invoiceNote != "" && invoiceInfo.invoiceNote != null)
                    {
                        // The note row gets a fresh id and only a name. It is appended after every
                        // amount row, so it prints last in the table.
                        InvoiceItemInfo InvoiceNoteRow = new InvoiceItemInfo();
                        InvoiceNoteRow.InvoiceItemId = Guid.NewGuid();
                        InvoiceNoteRow.itemName = "(" + invoiceInfo.invoiceNote + ")";
                        invoiceItemInfos.Add(InvoiceNoteRow);
                    }


                    // The amount passes run in a fixed order. First, undiscounted lines get
                    // TotalAmount = pre-VAT amount. Next, the discount is taken off the pre-VAT
                    // amount when the template has a discount column. Then VAT is added.
                    // Reordering these passes changes the totals printed.
                    foreach (var item in invoiceItemInfos)
                    {
                        // Example: a line with pre-VAT 200 and no discount gets TotalAmount 200
                        // here, and 220 after the VAT pass adds vatAmount 20. A discounted line
                        // keeps whatever TotalAmount it arrived with until the later passes.
                        if (item.discountAmount == null || item.discountAmount == 0)
                        {
                            item.TotalAmount = item.TotalAmountWithoutVat;
                        }
                       
                    }
                    // With a discount column present, a line of 100 with discount 10 becomes 90
                    // before VAT. With VAT 9, the next pass gives TotalAmount 99.
                    XRTableCell discountAmount = (XRTableCell)report.FindControl("tableCellDiscountAmount", true);
                    // Whether the layout has this column decides how the discount is shown. With
                    // the column, it is subtracted inside each line here. Without it, it is
                    // summarized once, either in a footer label or as an extra row.
                    if (discountAmount != null)
                    {
                        foreach (var item in invoiceItemInfos)
                        {
                            if (item.TotalAmount != null && item.discountAmount != null)
                            {
                                // Only lines that already have a TotalAmount are reduced.
                                // Synthetic note rows, which have no TotalAmount, keep their
                                // pre-VAT value as it is.
                                item.TotalAmountWithoutVat = item.TotalAmountWithoutVat - item.discountAmount;

                            }                                                     
                        }                       
                    }
                    else
                    {
                        // Without a discount column, the total discount goes either to the footer
                        // label "totalDiscount" or, when the template has no such label, to an
                        // extra row. A zero discount adds no row, nor does one whose row was
                        // already added above.
                        if (invoiceInfo.totalDiscount != null)
                        {
                            // The row is built up front but added only in the branch where the
                            // layout has no "totalDiscount" label. In every other path it is
                            // simply dropped.
                            InvoiceItemInfo DiscountAmountRow = new InvoiceItemInfo();
                            DiscountAmountRow.InvoiceItemId = Guid.NewGuid();

                            XRLabel TotalDiscount = (XRLabel)report.FindControl("totalDiscount", true);
                            if (TotalDiscount != null)
                            {
                                // Adjustment type 5 with StyleAdjust 1 shows "/" instead of an
                                // amount.
                                if (_invoiceGTGTs.AdjustmentType == 5 && _invoiceGTGTs.StyleAdjust == 1)
                                {
                                    TotalDiscount.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        // The label uses the user's discount decimals. Without
                                        // options, "{0:#,0}" rounds to a whole number, so 1234.56
                                        // prints as "1,235" under en-US.
                                        TotalDiscount.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalDiscount)), invoiceInfo.totalDiscount);
                                    }
                                    else
                                    {
                                        TotalDiscount.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", invoiceInfo.totalDiscount);
                                    }
                                }
                            }
                            else
                            {
                                // Trace: total discount 50 with no discounted line was already
                                // turned into a row above, so the inner test is false and no
                                // second row appears. Total discount 50 with one line discounted
                                // by 5 adds a row here with 50 as its pre-VAT amount. A negative
                                // total discount also adds a row here.
                                if (invoiceInfo.totalDiscount != 0 && !(invoiceInfo.totalDiscount > 0 && !invoiceItemInfos.Where(i => Convert.ToDecimal(i.discountAmount) > 0).Any()))
                                {
                                    if (invoiceInfo.DiscountNote != "" && invoiceInfo.DiscountNote != null)
                                    {
                                        DiscountAmountRow.itemName = invoiceInfo.DiscountNote;
                                        DiscountAmountRow.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                                    }
                                    else
                                    {
                                        DiscountAmountRow.itemName = "Chiết khấu";
                                        DiscountAmountRow.TotalAmountWithoutVat = invoiceInfo.totalDiscount;
                                    }
                                    // This row sets only TotalAmountWithoutVat. It gets a
                                    // TotalAmount later only if the VAT pass finds a vatAmount on
                                    // it, or the after-tax pass finds both a total and a discount.
                                    invoiceItemInfos.Add(DiscountAmountRow);
                                }
                            }
                        }
                        else
                        {
                            if (invoiceInfo.totalDiscount == null)
                            {
                                XRLabel TotalDiscount = (XRLabel)report.FindControl("totalDiscount", true);
                                if (TotalDiscount != null)
                                {
                                    // A null total discount prints "0", or "/" for adjustment type
                                    // 5 with style 1.
                                    TotalDiscount.Text = "0";
                                    if (_invoiceGTGTs.AdjustmentType == 5 && _invoiceGTGTs.StyleAdjust == 1)
                                    {
                                        TotalDiscount.Text = "/";
                                    }
                                }

                            }
                        }
                    }

                    // Recomputes the gross amount only when both the pre-VAT amount and the VAT
                    // amount are present. Rows without VAT keep the value from the earlier passes.
                    foreach (var item in invoiceItemInfos)
                    {
                        if (item.TotalAmountWithoutVat != null && item.vatAmount != null)
                        {
                            // Example: pre-VAT 100 and vatAmount 8 give TotalAmount 108, whatever
                            // the earlier passes left in it. With a discount column, the pre-VAT
                            // value here is already discounted.
                            item.TotalAmount = item.TotalAmountWithoutVat + item.vatAmount;
                        }
                    }
                    // The after-tax cell is looked up by the same name used for its binding
                    // further down. Here only its presence matters.
                    XRTableCell totalAmountAfterTax = (XRTableCell)report.FindControl("xrTableCellAmountAfterTax", true);
                    // With a discount column the pre-VAT amount is already discounted above.
                    if (totalAmountAfterTax != null && discountAmount == null)
                    {
                        foreach (var item in invoiceItemInfos)
                        {
                            if (item.TotalAmount != null && item.discountAmount != null)
                            {
                                // This runs only when the layout has an after-tax cell but no
                                // discount column. The discount is then taken off only in the
                                // computed total, while the pre-VAT column keeps the undiscounted
                                // amount: pre-VAT 100, discount 10 and VAT 9 give 99. With a null
                                // vatAmount, nullable arithmetic makes the result null.
                                item.TotalAmount = (item.TotalAmountWithoutVat - item.discountAmount) + item.vatAmount;
                            }
                        }
                    }
                    // Check thông tin giá về dạng 1

                    if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                    {
                        // Style 1 or 2 switches the line table to the string-typed view built
                        // below, where every missing or zero value reads "/". Any other style
                        // keeps the numeric rows and their binding patterns.
                        if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                        {
                            foreach (var detail in invoiceItemInfos)
                            {
                                var newInvoice = new ControllerInvoice.InvoiceItemInfoAdujst1();
                                // Id, line number and name are copied as they are, so synthetic
                                // rows keep their generated ids and whatever line number they had,
                                // which is none unless set elsewhere.
                                newInvoice.InvoiceItemId = detail.InvoiceItemId;
                                newInvoice.lineNumber = detail.lineNumber;
                                newInvoice.itemName = detail.itemName;
                                // DateTime.MinValue is treated the same as a missing due date.
                                if (detail.DueDate == null || detail.DueDate == DateTime.MinValue)
                                {
                                    newInvoice.DueDate = "/";
                                }
                                else
                                {
                                    // The "/" in this pattern is the current culture's date
                                    // separator, so it prints as "/" under cultures such as vi-VN
                                    // and en-US.
                                    newInvoice.DueDate = string.Format("{0:dd/MM/yyyy}", detail.DueDate.Value);
                                }
                                if (String.IsNullOrEmpty(detail.LotNumber))
                                {
                                    newInvoice.LotNumber = "/";
                                }
                                else
                                {
                                    newInvoice.LotNumber = detail.LotNumber;
                                }
                                // Null and empty unit names both become "/", the same rule as for
                                // lot number, vatcode and item code.
                                if (detail.unitName == null || detail.unitName == "")
                                {
                                    newInvoice.unitName = "/";
                                }
                                else
                                {
                                    newInvoice.unitName = detail.unitName;
                                }
                                // A zero quantity is shown as "/" in this view, just like a
                                // missing one.
                                if (detail.Quantities == null || detail.Quantities == 0)
                                {
                                    newInvoice.Quantities = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        // Quantities and prices use the user's decimal counts.
                                        // Without options, "{0:#,0.####}" keeps up to four
                                        // decimals, so 1234.5678 prints as "1,234.5678" and 2.50
                                        // as "2.5" under en-US.
                                        newInvoice.Quantities = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalQuantities)), detail.Quantities);
                                    }
                                    else
                                    {
                                        newInvoice.Quantities = string.Format(CultureInfo.CurrentCulture, "{0:#,0.####}", detail.Quantities);
                                    }
                                }
                                if (detail.unitPrice == null || detail.unitPrice == 0)
                                {
                                    newInvoice.unitPrice = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        newInvoice.unitPrice = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalPrice)), detail.unitPrice);
                                    }
                                    else
                                    {
                                        newInvoice.unitPrice = string.Format(CultureInfo.CurrentCulture, "{0:#,0.####}", detail.unitPrice);
                                    }
                                }
                                if (detail.vatPercentage == null || detail.vatPercentage == 0)
                                {
                                    newInvoice.vatPercentage = "/";
                                }
                                else
                                {
                                    // VAT percentage keeps at most two decimals without trailing
                                    // zeros: 10 prints as "10" and 10.5 as "10.5". It has no CRM
                                    // option of its own.
                                    newInvoice.vatPercentage = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.vatPercentage);
                                }
                                if (detail.TotalAmountWithoutVat == null || detail.TotalAmountWithoutVat == 0)
                                {
                                    newInvoice.TotalAmountWithoutVat = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        newInvoice.TotalAmountWithoutVat = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalAmount)), detail.TotalAmountWithoutVat);
                                        // When the line has no discount, TotalAmount first copies
                                        // the pre-VAT text. It is overwritten further down
                                        // whenever the line's own TotalAmount is non-zero.
                                        if (detail.discountAmount == null || detail.discountAmount == 0)
                                        {
                                            newInvoice.TotalAmount = newInvoice.TotalAmountWithoutVat;
                                        }
                                    }
                                    else
                                    {
                                        newInvoice.TotalAmountWithoutVat = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.TotalAmountWithoutVat);
                                        if (detail.discountAmount == null || detail.discountAmount == 0)
                                        {
                                            newInvoice.TotalAmount = newInvoice.TotalAmountWithoutVat;
                                        }
                                    }
                                }

                                // A missing or zero discount percentage reads "/". The percentage
                                // and the amount below are checked separately, so a line may show
                                // one and "/" for the other.
                                if (detail.discountPercentage == null || detail.discountPercentage == 0)
                                {
                                    newInvoice.discountPercentage = "/";
                                }
                                else
                                {
                                    newInvoice.discountPercentage = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.discountPercentage);
                                }
                                if (detail.discountAmount == null || detail.discountAmount == 0)
                                {
                                    newInvoice.discountAmount = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        newInvoice.discountAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalDiscount)), detail.discountAmount);
                                    }
                                    else
                                    {
                                        newInvoice.discountAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.discountAmount);
                                    }
                                }
                                // Because TotalAmount is written after the pre-VAT copy above, a
                                // non-zero line total always wins. A zero or null total shows "/"
                                // even when the pre-VAT text was copied in.
                                if (detail.TotalAmount == null || detail.TotalAmount == 0)
                                {
                                    newInvoice.TotalAmount = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        newInvoice.TotalAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), detail.TotalAmount);
                                    }
                                    else
                                    {
                                        newInvoice.TotalAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.TotalAmount);
                                    }
                                }
                                if (detail.vatAmount == null || detail.vatAmount == 0)
                                {
                                    newInvoice.vatAmount = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        // In this view the VAT amount uses the user's VAT
                                        // decimals, the same option the VAT group labels in the
                                        // footer use.
                                        newInvoice.vatAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), detail.vatAmount);
                                    }
                                    else
                                    {
                                        newInvoice.vatAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", detail.vatAmount);
                                    }
                                }
                                // An empty vatcode becomes "/" only in this string view. The
                                // footer groups scan the numeric list, where empty codes match no
                                // group.
                                if (detail.vatcode == null || detail.vatcode == "")
                                {
                                    newInvoice.vatcode = "/";
                                }
                                else
                                {
                                    newInvoice.vatcode = detail.vatcode;
                                }
                                if (detail.itemCode == null || detail.itemCode == "")
                                {
                                    newInvoice.itemCode = "/";
                                }
                                else
                                {
                                    newInvoice.itemCode = detail.itemCode;
                                }
                                // One converted row is added per numeric row, in the same order,
                                // so the converted list has exactly as many rows as
                                // invoiceItemInfos at this point.
                                InvoiceInfoAdujst1.Add(newInvoice);
                            }

                            // CountItem is the number of rows given to the report, including the
                            // synthetic discount, cost and note rows.
                            report.DataSource = InvoiceInfoAdujst1;
                            CountItem = InvoiceInfoAdujst1.Count;
                        }
                        else
                        {
                            // Adjustment types 5 and 9 with any other style bind the numeric list
                            // directly, the same way ordinary invoices do below.
                            report.DataSource = invoiceItemInfos;
                            CountItem = invoiceItemInfos.Count;
                        }

                    }
                    else
                    {
                        report.DataSource = invoiceItemInfos;
                        CountItem = invoiceItemInfos.Count;
                    }
                 

                    // Each extra-field cell is looked up once here. Its presence decides both
                    // where the Tchat 5 fields go and whether a binding is added further down.
                    XRTableCell xrTableCellBKSPTVChuyen = (XRTableCell)report.FindControl("xrTableCellBKSPTVChuyen", true);
                    XRTableCell xrTableCellSKhung = (XRTableCell)report.FindControl("xrTableCellSKhung", true);
                    XRTableCell xrTableCellSMay = (XRTableCell)report.FindControl("xrTableCellSMay", true);
                    XRTableCell xrTableCellTNGHang = (XRTableCell)report.FindControl("xrTableCellTNGHang", true);
                    XRTableCell xrTableCellDCNGHang = (XRTableCell)report.FindControl("xrTableCellDCNGHang", true);
                    XRTableCell xrTableCellMSTNGHang = (XRTableCell)report.FindControl("xrTableCellMSTNGHang", true);
                    XRTableCell xrTableCellMDDNGHang = (XRTableCell)report.FindControl("xrTableCellMDDNGHang", true);
                    // Lines with Tchat 5 carry extra named fields (ListHHDTrung). A field goes
                    // into its own column when the template has that cell; otherwise it is
                    // inserted as a text row directly below the line. This runs only when
                    // DataSource is a List<InvoiceItemInfo>, so the converted string view for type
                    // 9 is skipped because the cast yields null.
                    if (_invoiceGTGTs.AdjustmentType != 5)
                    {
                        var invoiceItems = report.DataSource as List<InvoiceItemInfo>;
                        // The null check is part of the loop condition, so a converted string view
                        // ends the loop before any row is read.
                        for (int i = 0; invoiceItems != null && i < invoiceItems.Count; i++)
                        {
                            if (invoiceItems[i].Tchat == 5)
                            {
                                var listHHDTrung = invoiceItems[i].ListHHDTrung;
                                // index tracks the insertion point, so several extra rows keep their
                                // source order under the parent line. Rows are inserted into the
                                // list already bound, and CountItem is counted again after them.
                                int index = invoiceItems.IndexOf(invoiceItems[i]);
                                // For a Tchat 5 line, ListHHDTrung must not be null, because
                                // foreach over null throws NullReferenceException.
                                foreach (var item in listHHDTrung)
                                {
                                    var invoiceItem = new InvoiceItemInfo();
                                    var itemname = "";
                                    // A field name not listed below matches no case and is skipped
                                    // without any effect.
                                    switch (item.TTruong)
                                    {
                                        case "SKhung":
                                            if (xrTableCellSKhung != null)
                                            {
                                                // When the layout has a matching column, the value
                                                // is stored on the parent row itself and printed
                                                // through that column's binding, so no extra row is
                                                // inserted.
                                                invoiceItems[i].SKhung = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số khung";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                // The inserted row has only a name in the "label:
                                                // value" form, so every numeric cell for it stays
                                                // empty.
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }     
                                            break;
                                        case "SMay":
                                            if (xrTableCellSMay != null)
                                            {
                                                invoiceItems[i].SMay = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Số máy";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                            break;
                                        case "BKSPTVChuyen":
                                            if (xrTableCellBKSPTVChuyen != null)
                                            {
                                                invoiceItems[i].BKSPTVChuyen = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Biển kiểm soát phương tiện vận chuyển";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                            break;
                                        case "TNGHang":
                                            if (xrTableCellTNGHang != null)
                                            {
                                                invoiceItems[i].TNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Tên người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                            break;
                                        case "DCNGHang":
                                            if (xrTableCellDCNGHang != null)
                                            {
                                                invoiceItems[i].DCNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Địa chỉ người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                            break;
                                        case "MSTNGHang":
                                            if (xrTableCellMSTNGHang != null)
                                            {
                                                invoiceItems[i].MSTNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "MST người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                            break;
                                        case "MDDNGHang":
                                            if (xrTableCellMDDNGHang != null)
                                            {
                                                invoiceItems[i].MDDNGHang = item.DLieu;
                                            }
                                            else
                                            {
                                                itemname = "Mã định danh người gửi hàng";
                                                invoiceItem.itemName = itemname + ": " + item.DLieu;
                                                invoiceItems.Insert(index + 1, invoiceItem);
                                                index++;
                                            }
                                             break;
                                     }
                                }
                                CountItem = invoiceItems.Count;
                            }
                            
                        }
                    }                    

                    // Smart splitting lets wide content break across pages horizontally at control
                    // boundaries, instead of being cut off.
                    report.HorizontalContentSplitting = HorizontalContentSplitting.Smart;

                    // Several cells are used without a null check: xrTableCellSTT,
                    // xrTableCellProduction, xrTableCellUnitName, xrTableCellVat,
                    // xrTableCellQuantities, xrTableCellUnitPrice, xrTableCellAmount and PageInfo.
                    // A template missing any of them throws NullReferenceException.
                    XRTableCell xrTableCellNo = (XRTableCell)report.FindControl("xrTableCellSTT", true);
                    xrTableCellNo.TextAlignment = TextAlignment.TopCenter;
                    // Bindings refer to row properties by name, so whichever list is the data
                    // source must expose lineNumber, itemName and the other names used below.
                    xrTableCellNo.DataBindings.AddRange(new XRBinding[] {
                        new XRBinding("Text", null, "lineNumber")
                    });

                    XRTableCell xrTableCellItemName = (XRTableCell)report.FindControl("xrTableCellProduction", true);
                    // Multiline lets long names and the inserted "label: value" rows wrap inside
                    // the cell instead of running on one line.
                    xrTableCellItemName.Multiline = true;
                    xrTableCellItemName.DataBindings.AddRange(new XRBinding[] {
                        new XRBinding("Text", null, "itemName")
                    });
                    // Each extra-field column is bound only when the layout has it, matching the
                    // routing decision made above.
                    if (xrTableCellBKSPTVChuyen != null)
                    {
                        xrTableCellBKSPTVChuyen.Multiline = true;
                        xrTableCellBKSPTVChuyen.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "BKSPTVChuyen")
                        });
                    }
                    if (xrTableCellSKhung != null)
                    {
                        xrTableCellSKhung.Multiline = true;
                        xrTableCellSKhung.DataBindings.AddRange(new XRBinding[] {
                           new XRBinding("Text", null, "SKhung")
                        });
                    }
                    if (xrTableCellSMay != null)
                    {
                        xrTableCellSMay.Multiline = true;
                        xrTableCellSMay.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "SMay")
                        });
                    }
                    if (xrTableCellTNGHang != null)
                    {
                        xrTableCellTNGHang.Multiline = true;
                        xrTableCellTNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "TNGHang")
                        });
                    }
                    if (xrTableCellDCNGHang != null)
                    {
                        xrTableCellDCNGHang.Multiline = true;
                        xrTableCellDCNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "DCNGHang")
                        });
                    }
                    if (xrTableCellMSTNGHang != null)
                    {
                        xrTableCellMSTNGHang.Multiline = true;
                        xrTableCellMSTNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "MSTNGHang")
                        });
                    }
                    if (xrTableCellMDDNGHang != null)
                    {
                        xrTableCellMDDNGHang.Multiline = true;
                        xrTableCellMDDNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "MDDNGHang")
                        });
                    }
                    XRTableCell unitName = (XRTableCell)report.FindControl("xrTableCellUnitName", true);
                    // Unit names are top-centred like the line number. Both cells are required by
                    // this code.
                    unitName.TextAlignment = TextAlignment.TopCenter;
                    unitName.DataBindings.AddRange(new XRBinding[] {
                        new XRBinding("Text", null, "unitName")
                    });

                    if (xrTableCellBKSPTVChuyen != null)
                    {
                        xrTableCellBKSPTVChuyen.Multiline = true;
                        xrTableCellBKSPTVChuyen.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "BKSPTVChuyen")
                        });
                    }
                    if (xrTableCellSKhung != null)
                    {
                        xrTableCellSKhung.Multiline = true;
                        xrTableCellSKhung.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "SKhung")
                        });
                    }
                    if (xrTableCellSMay != null)
                    {
                        xrTableCellSMay.Multiline = true;
                        xrTableCellSMay.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "SMay")
                        });
                    }
                    if (xrTableCellTNGHang != null)
                    {
                        xrTableCellTNGHang.Multiline = true;
                        xrTableCellTNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "TNGHang")
                        });
                    }
                    if (xrTableCellDCNGHang != null)
                    {
                        xrTableCellDCNGHang.Multiline = true;
                        xrTableCellDCNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "DCNGHang")
                        });
                    }
                    if (xrTableCellMSTNGHang != null)
                    {
                        xrTableCellMSTNGHang.Multiline = true;
                        xrTableCellMSTNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "MSTNGHang")
                        });
                    }
                    if (xrTableCellMDDNGHang != null)
                    {
                        xrTableCellMDDNGHang.Multiline = true;
                        xrTableCellMDDNGHang.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "MDDNGHang")
                        });
                    }
                    XRTableCell xrTableCellVat = (XRTableCell)report.FindControl("xrTableCellVat", true);
                    // The VAT column shows the vatcode text rather than a percentage, so codes
                    // such as "KCT" print as they are.
                    xrTableCellVat.DataBindings.AddRange(new XRBinding[] {
                        new XRBinding("Text", null, "vatcode")
                    });

                    // The lot-number column is optional and is bound only when the layout has it.
                    XRTableCell xrTableCellLotNumber = (XRTableCell)report.FindControl("xrTableCellLotNumber", true);
                    if (xrTableCellLotNumber != null)
                    {
                        xrTableCellLotNumber.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "LotNumber")
                        });
                    }


                    XRTableCell xrTableCellDueDate = (XRTableCell)report.FindControl("xrTableCellDueDate", true);
                    if (xrTableCellDueDate != null)
                    {
                        // The due date gets the dd/MM/yyyy format in the binding. When the source
                        // is already a string, as in the converted view, the value passes through
                        // unchanged.
                        xrTableCellDueDate.DataBindings.AddRange(new XRBinding[] {
                             new XRBinding("Text", null, "DueDate", "{0:dd/MM/yyyy}")
                        });
                    }
                    // The number of decimals per column comes from the user's CRM options. Without
                    // options, fixed patterns apply: quantities and prices up to four decimals,
                    // and amounts up to two.
                    if (UsersCRM != null)
                    {
                        XRTableCell xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        // In the numeric list, these patterns format the values. In the converted
                        // view the values are already strings and pass through unchanged, as with
                        // the due date.
                        xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "Quantities", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalQuantities)))
                        });
                        XRTableCell xrTableCellUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "unitPrice", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalPrice)))
                        });
                        XRTableCell xrTableCellTaxes = (XRTableCell)report.FindControl("xrTableCellTaxes", true);
                        if (xrTableCellTaxes != null)
                        {
                            xrTableCellTaxes.DataBindings.AddRange(new XRBinding[] {
                               new XRBinding("Text", null, "vatAmount", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)))
                            });
                        }
                        // The after-tax and discount cells are optional, while the quantity, price
                        // and pre-VAT amount cells are required.
                        XRTableCell xrTableCellAmountAfterTax = (XRTableCell)report.FindControl("xrTableCellAmountAfterTax", true);
                        if (xrTableCellAmountAfterTax != null)
                        {
                            xrTableCellAmountAfterTax.DataBindings.AddRange(new XRBinding[] {
                             new XRBinding("Text", null, "TotalAmount", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)))
                         });
                        }
                        XRTableCell xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new XRBinding[] {
                             new XRBinding("Text", null, "TotalAmountWithoutVat", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalAmount)))
                         });
                        XRTableCell xrdiscountAmount = (XRTableCell)report.FindControl("tableCellDiscountAmount", true);
                        if (xrdiscountAmount != null)
                        {

                            xrdiscountAmount.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "discountAmount", InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalDiscount)))
                        });
                        }                       
                    }
                    else
                    {
                        XRTableCell xrTableCellQuantities = (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                        // Without options, quantities, prices, VAT and after-tax amounts keep up
                        // to four decimals, while the pre-VAT amount and the discount keep two.
                        xrTableCellQuantities.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "Quantities","{0:#,0.####}")
                        });
                        XRTableCell xrTableCellUnitPrice = (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                        xrTableCellUnitPrice.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "unitPrice", "{0:#,0.####}")
                        });
                        XRTableCell xrTableCellTaxes = (XRTableCell)report.FindControl("xrTableCellTaxes", true);
                        if (xrTableCellTaxes != null)
                        {
                            xrTableCellTaxes.DataBindings.AddRange(new XRBinding[] {
                               new XRBinding("Text", null, "vatAmount", "{0:#,0.####}")
                            });
                        }
                        XRTableCell xrTableCellAmountAfterTax = (XRTableCell)report.FindControl("xrTableCellAmountAfterTax", true);
                        if (xrTableCellAmountAfterTax != null)
                        {
                            xrTableCellAmountAfterTax.DataBindings.AddRange(new XRBinding[] {
                             new XRBinding("Text", null, "TotalAmount", "{0:#,0.####}")
                         });
                        }
                        XRTableCell xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                        xrTableCellAmount.DataBindings.AddRange(new XRBinding[] {
                             new XRBinding("Text", null, "TotalAmountWithoutVat", "{0:#,0.##}")
                         });
                        XRTableCell xrdiscountAmount = (XRTableCell)report.FindControl("tableCellDiscountAmount", true);
                        if (xrdiscountAmount != null)
                        {

                            xrdiscountAmount.DataBindings.AddRange(new XRBinding[] {
                            new XRBinding("Text", null, "discountAmount", "{0:#,0.##}")
                        });
                        }
                    }

                    XRLabel AmountWithoutVATKC = (XRLabel)report.FindControl("AmountWithoutVATKC", true);
                    if (AmountWithoutVATKC != null)
                    {
                        // The tax-rate footer groups lines by vatcode prefix. "/" or "KCT" form
                        // one group and "X" or "KKKNT" another; "0", "5", "8" and "10" each form
                        // their own group. A group with no matching line prints "/".
                        // StartsWith("0") does not match "10", so the 0% and 10% groups stay
                        // apart.
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("/") || Convert.ToString(i.vatcode).StartsWith("KCT"))).Any())
                        {
                            if (UsersCRM != null)
                            {
                                // Group pre-VAT totals come from the parsed invoice data, not from
                                // summing rows. This group and the X group use the VAT decimal
                                // option, while the 0, 5, 8 and 10 groups use the total-amount
                                // option.
                                AmountWithoutVATKC.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithoutVATKC);
                            }
                            else
                            {
                                AmountWithoutVATKC.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVATKC);
                            }                      
                        }
                        else
                        {
                            // When no line belongs to the group, the label reads "/" regardless of
                            // the stored total.
                            AmountWithoutVATKC.Text = "/";
                        }
                        // For adjustment types 5 and 9 with style 1 or 2, a null or zero group
                        // total is shown as "/" even when matching lines exist.
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVATKC == null || invoiceInfo.AmountWithoutVATKC == 0)
                                {
                                    AmountWithoutVATKC.Text = "/";
                                }
                            }
                        }

                    }
                    XRLabel AmountWithoutVATX = (XRLabel)report.FindControl("AmountWithoutVATX", true);
                    if (AmountWithoutVATX != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("X") || Convert.ToString(i.vatcode).StartsWith("KKKNT"))).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithoutVATX.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithoutVATX);
                            }
                            else
                            {
                                AmountWithoutVATX.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVATX);
                            }                             
                        }
                        else
                        {
                            AmountWithoutVATX.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVATX == null || invoiceInfo.AmountWithoutVATX == 0)
                                {
                                    AmountWithoutVATX.Text = "/";
                                }
                            }
                        }

                    }
                    XRLabel AmountWithoutVAT0 = (XRLabel)report.FindControl("AmountWithoutVAT0", true);
                    if (AmountWithoutVAT0 != null)
                    {
                        // The group test checks only whether some line's vatcode begins with the
                        // prefix. The printed value is the stored group total, so the numbers
                        // themselves are not checked against the lines.
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("0")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithoutVAT0.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.AmountWithoutVAT0);
                            }
                            else
                            {
                                AmountWithoutVAT0.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVAT0);
                            }                        
                        }
                        else
                        {
                            AmountWithoutVAT0.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVAT0 == null || invoiceInfo.AmountWithoutVAT0 == 0)
                                {
                                    AmountWithoutVAT0.Text = "/";
                                }
                            }
                        }

                    }

                    XRLabel AmountWithoutVAT5 = (XRLabel)report.FindControl("AmountWithoutVAT5", true);
                    if (AmountWithoutVAT5 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("5")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithoutVAT5.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.AmountWithoutVAT5);
                            }
                            else
                            {
                                AmountWithoutVAT5.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVAT5);
                            }                        
                        }
                        else
                        {
                            AmountWithoutVAT5.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVAT5 == null || invoiceInfo.AmountWithoutVAT5 == 0)
                                {
                                    AmountWithoutVAT5.Text = "/";
                                }
                            }
                        }
                    }
                    XRLabel AmountWithoutVAT8 = (XRLabel)report.FindControl("AmountWithoutVAT8", true);
                    if (AmountWithoutVAT8 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("8")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithoutVAT8.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.AmountWithoutVAT8);
                            }
                            else
                            {
                                AmountWithoutVAT8.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVAT8);
                            }                         
                        }
                        else
                        {
                            AmountWithoutVAT8.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVAT8 == null || invoiceInfo.AmountWithoutVAT8 == 0)
                                {
                                    AmountWithoutVAT8.Text = "/";
                                }
                            }
                        }

                    }
                    XRLabel AmountWithoutVAT10 = (XRLabel)report.FindControl("AmountWithoutVAT10", true);
                    if (AmountWithoutVAT10 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("10")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithoutVAT10.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.AmountWithoutVAT10);
                            }
                            else
                            {
                                AmountWithoutVAT10.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVAT10);
                            }                         
                        }
                        else
                        {
                            AmountWithoutVAT10.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVAT10 == null || invoiceInfo.AmountWithoutVAT10 == 0)
                                {
                                    AmountWithoutVAT10.Text = "/";
                                }
                            }
                        }

                    }

                    XRLabel totalAmountWithoutVAT = (XRLabel)report.FindControl("totalAmountWithoutVAT", true);
                    if (totalAmountWithoutVAT != null)
                    {
                        if (UsersCRM != null)
                        {
                            totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.totalAmountWithoutVAT);
                        }
                        else
                        {
                            // "{0:n0}" groups thousands and rounds away all decimals, so 1234567.6
                            // prints as "1,234,568" under en-US, unlike "{0:#,0.##}", which keeps
                            // them.
                            totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.totalAmountWithoutVAT);
                        }
                        // In the adjustment view, a zero or null total replaces the formatted text
                        // with "/". Otherwise the text from the first branch stays.
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalAmountWithoutVAT == null || invoiceInfo.totalAmountWithoutVAT == 0)
                                {
                                    totalAmountWithoutVAT.Text = "/";
                                }
                            }
                        }
                    }
                    XRLabel AmountVATKC = (XRLabel)report.FindControl("AmountVATKC", true);
                    if (AmountVATKC != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("/") || Convert.ToString(i.vatcode).StartsWith("KCT"))).Any())
                        {
                            // The groups matched here carry no VAT, so their VAT label is fixed at
                            // "0" whenever such a line exists.
                            AmountVATKC.Text = "0";
                        }
                        else
                        {
                            AmountVATKC.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountVATKC == null || invoiceInfo.AmountVATKC == 0)
                                {
                                    AmountVATKC.Text = "/";
                                }
                            }
                        }

                    }
                    XRLabel AmountVATX = (XRLabel)report.FindControl("AmountVATX", true);
                    if (AmountVATX != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("X") || Convert.ToString(i.vatcode).StartsWith("KKKNT"))).Any())
                        {
                            AmountVATX.Text = "0";
                        }
                        else
                        {
                            AmountVATX.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountVATX == null || invoiceInfo.AmountVATX == 0)
                                {
                                    AmountVATX.Text = "/";
                                }
                            }
                        }
                    }
                    XRLabel AmountVAT0 = (XRLabel)report.FindControl("AmountVAT0", true);
                    if (AmountVAT0 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("0")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                // VAT group amounts use the VAT decimal option, or "{0:n0}"
                                // without options.
                                AmountVAT0.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT0);
                            }
                            else
                            {
                                AmountVAT0.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT0);
                            }
                        }
                        else
                        {
                            AmountVAT0.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountVAT0 == null || invoiceInfo.AmountVAT0 == 0)
                                {
                                    AmountVAT0.Text = "/";
                                }
                            }
                        }
                    }
                    XRLabel AmountVAT5 = (XRLabel)report.FindControl("AmountVAT5", true);
                    if (AmountVAT5 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("5")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountVAT5.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT5);
                            }
                            else
                            {
                                AmountVAT5.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT5);
                            }
                        }
                        else
                        {
                            AmountVAT5.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                // In the adjustment view, a non-zero value is formatted again with
                                // the same pattern, so the result matches the first branch.
                                if (invoiceInfo.AmountVAT5 == null || invoiceInfo.AmountVAT5 == 0)
                                {
                                    AmountVAT5.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountVAT5.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT5);
                                    }
                                    else
                                    {
                                        AmountVAT5.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT5);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountVAT8 = (XRLabel)report.FindControl("AmountVAT8", true);
                    if (AmountVAT8 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("8")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountVAT8.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT8);
                            }
                            else
                            {
                                AmountVAT8.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT8);
                            }
                        }
                        else
                        {
                            AmountVAT8.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountVAT8 == null || invoiceInfo.AmountVAT8 == 0)
                                {
                                    AmountVAT8.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountVAT8.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT8);
                                    }
                                    else
                                    {
                                        AmountVAT8.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT8);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountVAT10 = (XRLabel)report.FindControl("AmountVAT10", true);
                    if (AmountVAT10 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("10")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountVAT10.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT10);
                            }
                            else
                            {
                                AmountVAT10.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT10);
                            }
                        }
                        else
                        {
                            AmountVAT10.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountVAT10 == null || invoiceInfo.AmountVAT10 == 0)
                                {
                                    AmountVAT10.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountVAT10.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountVAT10);
                                    }
                                    else
                                    {
                                        AmountVAT10.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountVAT10);
                                    }
                                }
                            }
                        }
                    }

                    XRLabel totalAmountVAT = (XRLabel)report.FindControl("totalAmountVAT", true);
                    if (totalAmountVAT != null)
                    {
                        if (UsersCRM != null)
                        {
                            // Total VAT uses the total-amount decimal option rather than the VAT
                            // option the group labels use, so the two can show different decimal
                            // counts.
                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.totalAmountVAT);
                        }
                        else
                        {
                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.totalAmountVAT);
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.totalAmountVAT == null || invoiceInfo.totalAmountVAT == 0)
                                {
                                    totalAmountVAT.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTotalAmount)), invoiceInfo.totalAmountVAT);
                                    }
                                    else
                                    {
                                        totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.totalAmountVAT);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountWithVATKC = (XRLabel)report.FindControl("AmountWithVATKC", true);
                    if (AmountWithVATKC != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("/") || Convert.ToString(i.vatcode).StartsWith("KCT"))).Any())
                        {
                            if (UsersCRM != null)
                            {
                                // This group has no VAT, so its with-VAT label shows the pre-VAT
                                // group total AmountWithoutVATKC.
                                AmountWithVATKC.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithoutVATKC);
                            }
                            else
                            {
                                AmountWithVATKC.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVATKC);
                            }                          
                        }
                        else
                        {
                            AmountWithVATKC.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithoutVATKC == null || invoiceInfo.AmountWithoutVATKC == 0)
                                {
                                    AmountWithVATKC.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVATKC.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithoutVATKC);
                                    }
                                    else
                                    {
                                        AmountWithVATKC.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithoutVATKC);
                                    }                                    
                                }
                            }
                        }

                    }
                    XRLabel AmountWithVATX = (XRLabel)report.FindControl("AmountWithVATX", true);
                    if (AmountWithVATX != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && (Convert.ToString(i.vatcode).StartsWith("X") || Convert.ToString(i.vatcode).StartsWith("KKKNT"))).Any())
                        {
                            if (UsersCRM != null)
                            {
                                // The X group's with-VAT label likewise shows AmountWithoutVATX
                                // when a matching line exists.
                                AmountWithVATX.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithoutVATX);
                            }
                            else
                            {
                                AmountWithVATX.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithoutVATX);
                            }                            
                        }
                        else
                        {
                            AmountWithVATX.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithVATX == null || invoiceInfo.AmountWithVATX == 0)
                                {
                                    AmountWithVATX.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVATX.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVATX);
                                    }
                                    else
                                    {
                                        AmountWithVATX.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceInfo.AmountWithVATX);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountWithVAT0 = (XRLabel)report.FindControl("AmountWithVAT0", true);
                    if (AmountWithVAT0 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("0")).Any())
                        {


                            if (UsersCRM != null)
                            {
                                // The 0, 5, 8 and 10 groups show their own with-VAT totals from
                                // the parsed invoice data, formatted with the VAT decimal option.
                                AmountWithVAT0.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT0);
                            }
                            else
                            {
                                AmountWithVAT0.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT0);
                            }                           
                        }
                        else
                        {

                            AmountWithVAT0.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithVAT0 == null || invoiceInfo.AmountWithVAT0 == 0)
                                {
                                    AmountWithVAT0.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVAT0.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT0);
                                    }
                                    else
                                    {
                                        AmountWithVAT0.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT0);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountWithVAT5 = (XRLabel)report.FindControl("AmountWithVAT5", true);
                    if (AmountWithVAT5 != null)
                    {
                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("5")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithVAT5.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT5);
                            }

                            else
                            {
                                AmountWithVAT5.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT5);
                            }                           
                        }
                        else
                        {
                            AmountWithVAT5.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithVAT5 == null || invoiceInfo.AmountWithVAT5 == 0)
                                {
                                    AmountWithVAT5.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVAT5.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT5);
                                    }
                                    else
                                    {
                                        AmountWithVAT5.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT5);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountWithVAT8 = (XRLabel)report.FindControl("AmountWithVAT8", true);
                    if (AmountWithVAT8 != null)
                    {


                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("8")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithVAT8.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT8);
                            }
                            else
                            {
                                AmountWithVAT8.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT8);
                            }                              
                        }
                        else
                        {
                            AmountWithVAT8.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithVAT8 == null || invoiceInfo.AmountWithVAT8 == 0)
                                {
                                    AmountWithVAT8.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVAT8.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT8);
                                    }
                                    else
                                    {
                                        AmountWithVAT8.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT8);
                                    }
                                }
                            }
                        }
                    }
                    XRLabel AmountWithVAT10 = (XRLabel)report.FindControl("AmountWithVAT10", true);
                    if (AmountWithVAT10 != null)
                    {


                        if (invoiceItemInfos.Where(i => !string.IsNullOrEmpty(i.vatcode) && Convert.ToString(i.vatcode).StartsWith("10")).Any())
                        {
                            if (UsersCRM != null)
                            {
                                AmountWithVAT10.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT10);
                            }
                            else
                            {
                                AmountWithVAT10.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT10);
                            }
                        }
                        else
                        {
                            AmountWithVAT10.Text = "/";
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (invoiceInfo.AmountWithVAT10 == null || invoiceInfo.AmountWithVAT10 == 0)
                                {
                                    AmountWithVAT10.Text = "/";
                                }
                                else
                                {
                                    if (UsersCRM != null)
                                    {
                                        AmountWithVAT10.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecimalTaxGTGT)), invoiceInfo.AmountWithVAT10);
                                    }
                                    else
                                    {
                                        AmountWithVAT10.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.AmountWithVAT10);
                                    }
                                }
                            }
                        }
                    }

                    XRLabel totalPay = (XRLabel)report.FindControl("totalPay", true);
                    if (totalPay != null)
                    {
                        if (UsersCRM != null)
                        {
                            // Total payable uses the DecmalTotalPay option, the same one the QR
                            // text uses, so the footer and the QR agree on decimals.
                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecmalTotalPay)), invoiceInfo.totalPay);
                        }
                        else
                        {
                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.totalPay);
                        }
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                                {
                                    if (invoiceInfo.totalPay == null || invoiceInfo.totalPay == 0)
                                    {
                                        totalPay.Text = "/";
                                    }
                                    else
                                    {
                                        if (UsersCRM != null)
                                        {
                                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(UsersCRM.DecmalTotalPay)), invoiceInfo.totalPay);
                                        }
                                        else
                                        {
                                            totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:n0}", invoiceInfo.totalPay);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    XRLabel xrlbFinalAmountText = (XRLabel)report.FindControl("xrlbFinalAmountText", true);
                    if (xrlbFinalAmountText != null)
                    {
                        // The amount in words is copied as stored. Nothing here converts the
                        // numeric total into words.
                        xrlbFinalAmountText.Text = invoiceInfo.totalAmountWithVATInWords;
                        if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                        {
                            if (_invoiceGTGTs.StyleAdjust == 1 || _invoiceGTGTs.StyleAdjust == 2)
                            {
                                // "Không đồng." is treated like an empty amount in words and shown
                                // as "/" in the adjustment view.
                                if (invoiceInfo.totalAmountWithVATInWords == null || invoiceInfo.totalAmountWithVATInWords == "" || invoiceInfo.totalAmountWithVATInWords == "Không đồng.")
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
                    // PageInfo text is set at print time by the handler, page by page.
                    XRLabel _pageinfo = (XRLabel)report.FindControl("PageInfo", true);
                    // The report is a fresh copy on every call, so the handler is attached once
                    // per loaded report and no earlier subscription carries over.
                    _pageinfo.PrintOnPage += new PrintOnPageEventHandler(_pageinfo_PrintOnPage);
                    XRLabel xrlNguoiChuyenDoi = (XRLabel)report.FindControl("xrlNguoiChuyenDoi", true);
                    if (xrlNguoiChuyenDoi != null)
                    {
                        // The two download checkboxes choose between the plain e-invoice view and
                        // the converted paper copy. If both are checked, the converted settings
                        // win because they are applied second.
                        if (checkEdit_DownloadPdf.Checked) xrlNguoiChuyenDoi.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) xrlNguoiChuyenDoi.Visible = true;
                    }
                    // When neither checkbox is checked, each of these controls keeps the
                    // visibility and text the layout gave it.
                    XRLabel xrlConvert = (XRLabel)report.FindControl("xrlConvert", true);
                    if (xrlConvert != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) xrlConvert.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) xrlConvert.Visible = true;
                    }
                    XRLabel xrlKyGhiRoHoTen = (XRLabel)report.FindControl("xrlKyGhiRoHoTen", true);
                    if (xrlKyGhiRoHoTen != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) xrlKyGhiRoHoTen.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) xrlKyGhiRoHoTen.Visible = true;
                    }
                    XRLabel xrlSiginFullName = (XRLabel)report.FindControl("xrlSiginFullName", true);
                    if (xrlSiginFullName != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) xrlSiginFullName.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked) xrlSiginFullName.Visible = true;
                    }
                    XRLabel xrlbHChuyendoi = (XRLabel)report.FindControl("xrlbHChuyendoi", true);
                    if (xrlbHChuyendoi != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) xrlbHChuyendoi.Text = "(BẢN THỂ HIỆN HÓA ĐƠN ĐIỆN TỬ)";
                        // The header caption follows the same rule and switches between the
                        // plain-view and converted-copy captions.
                        if (checkEdit_DownloadPdfConvert.Checked) xrlbHChuyendoi.Text = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                    }
                    XRLabel xrlbChuyenDoiDate = (XRLabel)report.FindControl("xrlbChuyenDoiDate", true);
                    if (xrlbChuyenDoiDate != null)
                    {
                        if (checkEdit_DownloadPdf.Checked) xrlbChuyenDoiDate.Visible = false;
                        if (checkEdit_DownloadPdfConvert.Checked)
                        {
                            xrlbChuyenDoiDate.Visible = true;
                            // The conversion date falls back to the current time when the invoice
                            // has no recorded conversion date.
                            if (_invoiceGTGTs.DateInvoiceConvert != null)
                            {
                                // Here "/" is plain text between separate format items, so it
                                // prints as "/" under any culture.
                                xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", _invoiceGTGTs.DateInvoiceConvert.Value);
                            }
                            else
                            {
                                xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", DateTime.Now);
                            }
                        }
                    }


                    // Signature stamps are drawn only for signed invoices and only when the signed
                    // XML is present. All stamp texts share one blue colour, RGB (70, 70, 240).
                    if (System.Convert.ToBoolean(_invoiceGTGTs.isSign) == true)
                    {
                        XRPictureBox xrPictureBox = (XRPictureBox)report.FindControl("pictureBox_imageSign", true);
                        // Color.FromRgb gives an opaque colour with alpha 255, which is copied
                        // into the System.Drawing colour the stamp labels use.
                        System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromRgb(70, 70, 240);
                        Color drawingColor = System.Drawing.Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
                        // Without the seller's signed XML, no seller stamp control is touched. The
                        // authority stamp below is checked on its own.
                        if (listInvoice.InvoiceXMLSign != null)
                        {
                            if (xrPictureBox != null)
                            {
                                // The stamp image is a resource bundled with the application,
                                // stretched to the control's size.
                                xrPictureBox.Image = DownloadCALVENIXInvoices.Properties.Resources.sign;
                                xrPictureBox.Sizing = ImageSizeMode.StretchImage;
                            }
                            XRLabel xrLabelsignby = (XRLabel)report.FindControl("signby", true);
                            if (xrLabelsignby != null)
                            {
                                xrLabelsignby.Text = "Ðã được ký điện tử bởi";
                                xrLabelsignby.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrLabelsignby.ForeColor = drawingColor;
                                xrLabelsignby.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsignbyen = (XRLabel)report.FindControl("signbyen", true);
                            if (xrLabelsignbyen != null)
                            {
                                xrLabelsignbyen.Text = "(Signed digitally by)";
                                xrLabelsignbyen.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                xrLabelsignbyen.ForeColor = drawingColor;
                                xrLabelsignbyen.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsinger = (XRLabel)report.FindControl("CNDigitalSigntures", true);
                            if (xrLabelsinger != null)
                            {
                                // The signer's name is taken in order from the invoice, then the
                                // service's signer name, then the seller's legal name.
                                if (!string.IsNullOrEmpty(_invoiceGTGTs.CNDigitalSigntures))
                                {
                                    xrLabelsinger.Text = _invoiceGTGTs.CNDigitalSigntures;
                                }
                                else
                                {
                                    // _CRMIService is read only when the invoice has no signer
                                    // name of its own, so it must not be null in that case.
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        xrLabelsinger.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        xrLabelsinger.Text = _CRMIService.sellerLegalName;
                                    }
                                }

                                xrLabelsinger.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrLabelsinger.ForeColor = drawingColor;
                                xrLabelsinger.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsignbyDate = (XRLabel)report.FindControl("DateSign", true);
                            if (xrLabelsignbyDate != null)
                            {
                                if (listInvoice.InvoiceXMLSign != null)
                                {
                                    // The signing time is read from the seller's signed XML by
                                    // ControlerMessageRead and then chooses the date-only or
                                    // date-and-time text.
                                    DateTime signTime = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(listInvoice.InvoiceXMLSign);
                                    // Signatures at or after a fixed cutoff show the time as well
                                    // as the date, and earlier ones show the date only. The cutoff
                                    // string is parsed with the current culture.
                                    if (signTime >= DateTime.Parse("2022-07-11 00:00:00"))
                                    {
                                        // In this pattern ":" and "/" are the current culture's
                                        // time and date separators, and HH is the 24-hour clock.
                                        xrLabelsignbyDate.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", signTime);
                                    }
                                    else
                                    {
                                        xrLabelsignbyDate.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", signTime);
                                    }
                                    xrLabelsignbyDate.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                    xrLabelsignbyDate.ForeColor = drawingColor;
                                    xrLabelsignbyDate.TextAlignment = TextAlignment.MiddleCenter;
                                }
                            }
                            XRLabel xrMaXacThuc = (XRLabel)report.FindControl("xrMaXacThuc", true);
                            if (xrMaXacThuc != null)
                            {
                                // Appends the lookup code to the template's own caption. The
                                // report is reloaded on each call, so the code is not appended
                                // twice.
                                xrMaXacThuc.Text += _invoiceGTGTs.InvoiceGTGTId.ToString("N").ToUpper();
                            }
                        }

                        // The tax-authority stamp needs all four conditions: Flag 3, status "Hoàn
                        // tất", an authority code, and the authority's signed XML.
                        if (_invoiceGTGTs.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceGTGTs.FlagStatus == "Hoàn tất" && _invoiceGTGTs.MCCQT != null && listInvoice.InvoiceXMLSignCQT != null)
                        {
                            // The authority stamp uses the same image, fonts and colour as the
                            // seller stamp, with controls whose names end in "CQT".
                            XRPictureBox xrPictureBoxcqt = (XRPictureBox)report.FindControl("pictureBox_imageSignCQT", true);
                            if (xrPictureBoxcqt != null)
                            {
                                xrPictureBoxcqt.Image = DownloadCALVENIXInvoices.Properties.Resources.sign;
                                xrPictureBoxcqt.Sizing = ImageSizeMode.StretchImage;
                            }
                            XRLabel xrLabelsignby = (XRLabel)report.FindControl("signbyCQT", true);
                            if (xrLabelsignby != null)
                            {
                                xrLabelsignby.Text = "Ðã được ký điện tử bởi";
                                xrLabelsignby.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrLabelsignby.ForeColor = drawingColor;
                                xrLabelsignby.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsignbyen = (XRLabel)report.FindControl("signbyenCQT", true);
                            if (xrLabelsignbyen != null)
                            {
                                xrLabelsignbyen.Text = "(Signed digitally by)";
                                xrLabelsignbyen.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                xrLabelsignbyen.ForeColor = drawingColor;
                                xrLabelsignbyen.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsinger = (XRLabel)report.FindControl("CNDigitalSignturesCQT", true);
                            if (xrLabelsinger != null)
                            {
                                // If no authority name can be read from the XML, the template's
                                // own text stays in place.
                                string nameCQT = ControlerMessageRead.ReadMessagedInvoiceNameCQT(listInvoice.InvoiceXMLSignCQT);
                                if (!string.IsNullOrEmpty(nameCQT))
                                {
                                    xrLabelsinger.Text = nameCQT;
                                }

                                xrLabelsinger.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                xrLabelsinger.ForeColor = drawingColor;
                                xrLabelsinger.TextAlignment = TextAlignment.MiddleCenter;
                            }
                            XRLabel xrLabelsignbyDate = (XRLabel)report.FindControl("DateSignCQT", true);
                            if (xrLabelsignbyDate != null)
                            {
                                // The authority's signing time comes from its own signed XML, and
                                // the same cutoff chooses between date-and-time and date-only
                                // text.
                                DateTime signTime = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(listInvoice.InvoiceXMLSignCQT);
                                if (signTime >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    xrLabelsignbyDate.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", signTime);
                                }
                                else
                                {
                                    xrLabelsignbyDate.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", signTime);
                                }
                                xrLabelsignbyDate.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                xrLabelsignbyDate.ForeColor = drawingColor;
                                xrLabelsignbyDate.TextAlignment = TextAlignment.MiddleCenter;
                            }
                        }
                    }
                    // Dien lien quan hoa Don
                    XRLabel xrlbDesc = (XRLabel)report.FindControl("InvoiceDesc", true);
                    if (xrlbDesc != null)
                    {
                        // Types 0 and 1 clear the description. Every other type starts from
                        // additionalReferenceDesc, which the lookups below may replace.
                        if (_invoiceGTGTs.AdjustmentType != 1 && _invoiceGTGTs.AdjustmentType != 0)
                        {
                            xrlbDesc.Text = _invoiceGTGTs.additionalReferenceDesc;
                            if (_invoiceGTGTs.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                            {
                                // For a replacement (type 3), the description names the replaced
                                // invoice. For types 5 and 9, it names the adjusted invoice
                                // instead. With no related invoice found, additionalReferenceDesc
                                // stays.
                                var invoiceReplaced = ControllerInvoice.GetInvoiceHasOriginalInvoiceNTSReplaceIdPassive(_CRMServerId, _invoiceGTGTs.InvoiceGTGTId);
                                if (invoiceReplaced != null)
                                {
                                    // The series is split as one character for the template code
                                    // and the next six for the series. It must therefore be at
                                    // least seven characters long, or Substring throws. For
                                    // example, "1C22TAA" gives "1" and "C22TAA".
                                    xrlbDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: " + invoiceReplaced.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + invoiceReplaced.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + invoiceReplaced.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", invoiceReplaced.DateCreate);
                                }
                            }
                            if (_invoiceGTGTs.AdjustmentType == 5 || _invoiceGTGTs.AdjustmentType == 9)
                            {
                            
                                var invoiceAdjusted = ControllerInvoice.GetInvoiceHasOriginalInvoiceNTSAdjustIdPassive(_CRMServerId, _invoiceGTGTs.InvoiceGTGTId);
                                if (invoiceAdjusted != null)
                                {
                                    // The adjusted invoice's series, number and creation date are
                                    // formatted the same way as for a replacement. Its
                                    // InvoiceNumber must have a value, because .Value throws on
                                    // null.
                                    xrlbDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: " + invoiceAdjusted.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + invoiceAdjusted.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + invoiceAdjusted.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", invoiceAdjusted.DateCreate);
                                }
                               
                            }
                        }
                        else
                        {
                            // For types 0 and 1 the label becomes empty, overriding any layout
                            // text.
                            xrlbDesc.Text = "";
                        }
                        
                    }
                    
                    #region Watermark

                    // The status watermark is "ĐÃ HỦY" for Flag 3 with type 7 and "BỊ THAY THẾ"
                    // for Flag 3 with a passive type-3 replacement. Flag 2 gets "HÓA ĐƠN LỖI".
                    // Every other invoice gets no text watermark.
                    if (_invoiceGTGTs.Flag == (int)flagTracuuAdmin.cqtdagui)
                    {
                        if (_invoiceGTGTs.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                        {
                            report.Watermark.Text = "ĐÃ HỦY";
                            // Each status uses the same styling: red bold Verdana at size 45 on a
                            // forward diagonal, drawn behind the content with transparency 50 on
                            // all pages.
                            report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new System.Drawing.Font("Verdana", 45, System.Drawing.FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";

                        }
                        else
                        {
                            // A type-3 invoice under Flag 3 that is not passive gets no text
                            // watermark.
                            if (_invoiceGTGTs.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceGTGTs.PassiveInvoice == true)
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
                    }
                    else
                    {
                        if (_invoiceGTGTs.Flag == (int)flagTracuuAdmin.loigui)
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
                    #endregion
                    XRTable xrTableInvoiceDetail = (XRTable)report.FindControl("xrTableDetail", true);
                    // The detail table's per-print handler is attached after the data source is
                    // set, so it runs against the final rows.
                    if (xrTableInvoiceDetail != null) xrTableInvoiceDetail.BeforePrint += _xrTableDetail_BeforePrint;
                }
            }
            // Swaps each control's font for one loaded by the same family name when FontLoader has
            // it, keeping size and style. Fonts that are not found stay as the template set them.
            foreach (XRControl e in report.AllControls<XRControl>())
            {
                // FontLoader is asked by family name. A null result leaves the control's font
                // unchanged.
                FontFamily family = FontLoader.GetFontFamily(e.Font.FontFamily.Name);
                if (family != null)
                {
                    Font font = e.Font;
                    // Only the family changes; size and style are copied from the old font.
                    e.Font = new Font(family, font.Size, font.Style);
                }
            }
        }
    }
}
