/*
 * Builds the printable form of one invoice and leaves it in the form's shared `report` field
 * instead of returning it. The method reads the invoice's option string, its template file and its
 * stored invoice JSON through ControllerInvoice, loads the template, and fills its labels, item
 * table, totals, signature marks and status stamp. Item rows come from the stored JSON.
 * Pseudo-rows for discount, other costs, service fee and note are added, then rows are either
 * turned into all-string rows or expanded with detail rows before the cell bindings are attached.
 * The form's download checkboxes choose the display-copy or converted-copy wording, and CountItem
 * plus two event handlers tie the result to the rest of the form.
 */
namespace DownloadCALVENIXInvoices
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraReports.UI;
    using DownloadCALVENIXInvoices;
    using DownloadCALVENIXInvoices.Controller;
    using DownloadCALVENIXInvoices.Entity;
    using DownloadCALVENIXInvoices.Properties;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using System.Windows.Forms;
    using System.Windows.Media;

    public partial class MainView : XtraForm
    {

        /// <summary>
        /// Fills the report field from an invoice's stored template and data: it loads the
        /// template, sets header, seller and buyer fields, builds the item rows, binds the table
        /// cells, sets the totals and signature marks, and stamps a status watermark. It also
        /// writes back to `_invoiceGTGTOne`: DateCreate, InvoiceIssuedDate and InvoiceNumber can
        /// change, so callers see the defaults this method fills in.
        /// </summary>
        private void GetDataInvoiceOneDuoc(
            ListInvoiceGTGTOne _invoiceGTGTOne, Guid _CRMServerId, CRMIService _CRMIService)
        {
            System.Globalization.CultureInfo vi = new CultureInfo("vi-VN");
            // usersCRMOption stays null when the invoice has no option string. Every number format
            // below then uses a fixed fallback pattern instead of the one generatedecimailFotmat
            // builds from a configured decimal count. Only this variable decides between the two
            // paths, so a missing option string changes how every price, quantity and total
            // prints.
            UsersCRMOption usersCRMOption = null;
            if (_invoiceGTGTOne.CRMOptions != null)
            {
                // StringtoCRMOptions turns the stored option string into the decimal settings read
                // later: DecmalTotalPay, DecimalTaxGTGT, DecimalQuantities, DecimalPrice,
                // DecimalAmount, DecimalDiscount and DecimalTotalAmount. Each is passed through
                // Convert.ToInt32 before it reaches generatedecimailFotmat, so it must hold
                // something that converts to an integer.
                usersCRMOption = ControllerInvoice.StringtoCRMOptions(_invoiceGTGTOne.CRMOptions);
            }

            Guid? CRMServiceId = _invoiceGTGTOne.CRMServiceId;
            // `.Value` throws when CRMServiceId is null, so the invoice must carry a service id.
            // That id is the template key passed to GetCRMITemplateFile.
            Guid templateID = CRMServiceId.Value;

            String issuedDate = _invoiceGTGTOne.InvoiceIssuedDate.ToString();

            // The template lookup is keyed by server and service id. A null result skips the whole
            // fill block below, so `report` is not reassigned by this call and only the final font
            // pass touches it.
            CRMITemplateFile cRMITemplateFile = ControllerInvoice.GetCRMITemplateFile(_CRMServerId, templateID);

            // InvoiceGTGTOneId keys the stored record that holds both the invoice JSON and the
            // signed XML. The same record later supplies InvoiceXMLSign for the seller signing
            // time and InvoiceXMLSignCQT for the authority name and signing time, so the signature
            // section depends on which server answered.
            ListInvoiceGTGTOneXML listInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXML(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            // The XML is looked up locally first, then on the destination server. If both lookups
            // return null, the InvoiceInfo read on the next statement throws.
            if (listInvoiceGTGTOneXML == null)
            {
                listInvoiceGTGTOneXML = ControllerInvoice.GetListInvoiceGTGTOneXMLAtServerDestination(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
            }

            // Every later field comes from this parsed JSON, not from `_invoiceGTGTOne`, except
            // the number, tax-authority code, dates and flags.
            InvoiceInfo _invoiceInfo = ControllerInvoice.StringtoInvoiceInfo(listInvoiceGTGTOneXML.InvoiceInfo);
            // The item list is deserialized from the same stored record. Pseudo-rows are appended
            // to this list and detail rows are inserted into it. In the ordinary path it also
            // becomes the report's DataSource, so every change to it shows up in print.
            List<InvoiceItemInfo> _invoiceItemInfo = ControllerInvoice.ListInvoiceItemInfoJsonToList(listInvoiceGTGTOneXML.InvoiceItemInfo);
            // This list is filled only in the layout for adjustment type 5 with style 1 or 2, with
            // one string-valued row per item. Otherwise it stays empty.
            List<ControllerInvoice.InvoiceItemInfoAdujst1> _invoiceItemInfo1 = new List<ControllerInvoice.InvoiceItemInfoAdujst1>();

                // Everything below happens only when a template exists. The font pass after this
                // block still reads the report field.
                if (cRMITemplateFile != null)
                {
                    // The template bytes are wrapped in a stream only to load the layout. The
                    // using block disposes the stream at its end, after every fill step inside it
                    // has run.
                    using (MemoryStream memoryStream = new MemoryStream(cRMITemplateFile.TemplateFile))
                    {
                        // Assigning `report` here replaces whatever report was loaded before.
                        // Every FindControl call below searches this new instance, so controls
                        // bound on an earlier invoice are never touched again.
                        report = XtraReport.FromStream(memoryStream, true);

                        // Each template field is optional: when FindControl returns null, that
                        // part of the layout keeps its template text. The hard cast still throws
                        // if a control with this name exists but is not an XRLabel.
                        XRLabel xrlbMauSoValue = (XRLabel)report.FindControl("xrlbMauSoValue", true);
                        if (xrlbMauSoValue != null)
                        {
                            // Template code and series come from the parsed JSON, while the number
                            // and the authority code below come from the invoice record. The
                            // header can therefore mix the two sources.
                            xrlbMauSoValue.Text = _invoiceInfo.templateCode;
                        }

                        XRLabel xrlbKyHieuValue = (XRLabel)report.FindControl("xrlbKyHieuValue", true);
                        if (xrlbKyHieuValue != null)
                        {
                            xrlbKyHieuValue.Text = _invoiceInfo.invoiceSeries;
                        }

                        XRLabel xrlbSoValue = (XRLabel)report.FindControl("xrlbSoValue", true);
                        // "D7" pads the number to seven digits, for example 42 becomes "0000042".
                        if (xrlbSoValue != null && _invoiceGTGTOne.InvoiceNumber != null) { xrlbSoValue.Text = _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7"); }


                        // The authority code label is written only when MCCQT is present. An
                        // invoice not yet coded by the authority keeps whatever text the template
                        // holds for this label.
                        XRLabel xrlbMaCQT = (XRLabel)report.FindControl("xrlbMaCQT", true);
                        if (xrlbMaCQT != null)
                        {
                            if (_invoiceGTGTOne.MCCQT != null) { xrlbMaCQT.Text = _invoiceGTGTOne.MCCQT; }
                        }

                        // A Logo value of true clears the picture, and false loads LogoFile from
                        // base64. `.Value` throws if the flag is null.
                        if (!cRMITemplateFile.Logo.Value)
                        {
                            // The logo is decoded from base64 and read by Image.FromStream. If
                            // LogoFile is null or not valid base64, Convert.FromBase64String
                            // throws and the method stops here with the report half filled.
                            XRPictureBox pictureBox_imageLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                            if (pictureBox_imageLogo != null)
                            {
                                pictureBox_imageLogo.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(cRMITemplateFile.LogoFile)));
                                // StretchImage makes the logo fill the whole picture box whatever
                                // its aspect ratio, so the box size in the template decides the
                                // printed size.
                                pictureBox_imageLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }
                        }
                        else
                        {
                            XRPictureBox pictureBox_imageLogo = (XRPictureBox)report.FindControl("xrptLogo", true);
                            if (pictureBox_imageLogo != null)
                            {
                                // Clearing the image also removes any logo saved inside the
                                // template layout itself, not just one set by an earlier call.
                                pictureBox_imageLogo.Image = null;
                            }
                        }

                        // Same inverted rule for the background pattern image. The text stamps set
                        // further down use this same Watermark object.
                        if (!cRMITemplateFile.Blurred.Value)
                        {
                            // The background pattern is decoded the same way as the logo, so a
                            // null or invalid PatternBlurredFile throws at this point.
                            report.Watermark.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(cRMITemplateFile.PatternBlurredFile)));
                        }
                        else
                        {
                            // Setting the image to null removes a pattern saved with the template,
                            // which leaves only a text stamp, if one is set later, on the
                            // watermark.
                            report.Watermark.Image = null;
                        }

                        // Only the exact string "V2" keeps the stored DateCreate. A null, an empty
                        // string or any other version falls through to the overwrite.
                        if (!string.IsNullOrEmpty(_invoiceGTGTOne.SignUSBTokenV) && _invoiceGTGTOne.SignUSBTokenV == "V2")
                        {
                        }
                        else
                        {
                            // This must run before the date labels are built. Unless the invoice
                            // was signed with token version "V2", DateCreate is replaced by the
                            // issue date, so the non-held-date branch below prints the issue date
                            // as well.
                            _invoiceGTGTOne.DateCreate = _invoiceGTGTOne.InvoiceIssuedDate;
                        }

                        // Each date label is filled inside its own try block whose catch ignores
                        // every exception. A failure while finding or formatting one label leaves
                        // that label with its template text, while the steps after it still run.
                        try
                        {
                            // With IsHoldDate true the label shows InvoiceIssuedDate, otherwise
                            // DateCreate, which after the step above equals the issue date unless
                            // the token version is V2. Either branch falls back to DateTime.Now
                            // when its date is null, so an invoice with no date prints the day it
                            // was downloaded.
                            XRLabel xrlbDate = (XRLabel)report.FindControl("xrlbDate", true);
                            if (xrlbDate != null)
                            {
                                if (_invoiceGTGTOne.IsHoldDate == true)
                                {
                                    if (_invoiceGTGTOne.InvoiceIssuedDate != null) { xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value); }
                                    else xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                                else
                                {
                                    if (_invoiceGTGTOne.DateCreate != null) { xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value); }
                                    else xrlbDate.Text = string.Format("Ngày {0:dd} Tháng {0:MM} Năm {0:yyyy} ", DateTime.Now);
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                        try
                        {
                            // The bilingual date label makes the same choice between issue date,
                            // DateCreate and the current time as xrlbDate. It adds English words
                            // in parentheses and picks between two English wordings.
                            XRLabel xrlbDateEN = (XRLabel)report.FindControl("xrlbDateEN", true);
                            if (xrlbDateEN != null)
                            {
                                if (_invoiceGTGTOne.IsHoldDate == true)
                                {
                                    if (_invoiceGTGTOne.InvoiceIssuedDate != null)
                                    {
                                        // The template's own wording picks the variant. The check
                                        // reads the label text before it is replaced, so it must
                                        // stay ahead of the assignment.
                                        if (xrlbDateEN.Text.Contains("date"))
                                        {
                                            xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
                                        }
                                        else
                                        {
                                            xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.InvoiceIssuedDate.Value);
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
                                    if (_invoiceGTGTOne.DateCreate != null)
                                    {
                                        if (xrlbDateEN.Text.Contains("date"))
                                        {
                                            xrlbDateEN.Text = string.Format("Ngày (date) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
                                        }
                                        else
                                        {
                                            xrlbDateEN.Text = string.Format("Ngày (day) {0:dd} Tháng (month) {0:MM} Năm (year) {0:yyyy} ", _invoiceGTGTOne.DateCreate.Value);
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

                        //Thông tin người bán

                        XRLabel xrlbCompanyName = (XRLabel)report.FindControl("xrlbCompanyName", true);
                        // Seller name, tax code and address are written without a value check, so
                        // a null from the JSON replaces the template placeholder. The contact
                        // fields further down, by contrast, keep the placeholder when their value
                        // is missing.
                        if (xrlbCompanyName != null) { xrlbCompanyName.Text = _invoiceInfo.sellerLegalName; }

                        XRLabel xrlbCompanyTaxValue = (XRLabel)report.FindControl("xrlbCompanyTaxValue", true);
                        if (xrlbCompanyTaxValue != null) { xrlbCompanyTaxValue.Text = _invoiceInfo.sellerTaxCode; }

                        // The address comes from sellerAddressLine in the invoice JSON. Like the
                        // name and tax code, it reflects the seller data stored with the invoice,
                        // not any current company record.
                        XRLabel xrlbCompanyAddressValue = (XRLabel)report.FindControl("xrlbCompanyAddressValue", true);
                        if (xrlbCompanyAddressValue != null) { xrlbCompanyAddressValue.Text = _invoiceInfo.sellerAddressLine; }

                        // The email, phone, fax and website labels are filled only when the value is set.
                        if (_invoiceInfo.sellerEmail != "" && _invoiceInfo.sellerEmail != null)
                        {
                            // The lookup sits inside the guard, so an empty or null email leaves
                            // this label exactly as the template has it. If the template shows a
                            // sample address there, that sample stays in print.
                            XRLabel xrlbEmail = (XRLabel)report.FindControl("xrlbEmail", true);
                            if (xrlbEmail != null) { xrlbEmail.Text = _invoiceInfo.sellerEmail; }
                        }

                        if (_invoiceInfo.sellerPhoneNumber != "" && _invoiceInfo.sellerPhoneNumber != null)
                        {
                            // The phone, fax and website blocks follow the same rule as the email:
                            // a non-empty value replaces the label text, and anything else leaves
                            // the template text untouched.
                            XRLabel xrlbCompanyPhoneValue = (XRLabel)report.FindControl("xrlbCompanyPhoneValue", true);
                            if (xrlbCompanyPhoneValue != null) { xrlbCompanyPhoneValue.Text = _invoiceInfo.sellerPhoneNumber; }
                        }

                        if (_invoiceInfo.sellerFax != "" && _invoiceInfo.sellerFax != null)
                        {
                            XRLabel xrlbCompanyFaxValue = (XRLabel)report.FindControl("xrlbCompanyFaxValue", true);
                            if (xrlbCompanyFaxValue != null) { xrlbCompanyFaxValue.Text = _invoiceInfo.sellerFax; }
                        }

                        if (_invoiceInfo.sellerWebsite != "" && _invoiceInfo.sellerWebsite != null)
                        {
                            XRLabel xrlbWebsite = (XRLabel)report.FindControl("xrlbWebsite", true);
                            if (xrlbWebsite != null) { xrlbWebsite.Text = _invoiceInfo.sellerWebsite; }
                        }

                        // The account label is filled when either part is present. A null part
                        // becomes an empty string in the concatenation: an account of "123" with
                        // no bank name prints "123 " with a trailing space, and a bank name alone
                        // prints with a leading space.
                        if (_invoiceInfo.sellerBankAccount != null || _invoiceInfo.sellerBankName != null)
                        {
                            XRLabel xrlbCompanyAccountValue = (XRLabel)report.FindControl("xrlbCompanyAccountValue", true);
                            if (xrlbCompanyAccountValue != null)
                            {
                                // Account and bank name are joined by a single space.
                                xrlbCompanyAccountValue.Text = _invoiceInfo.sellerBankAccount + " " + _invoiceInfo.sellerBankName;
                            }
                        }

                        // The four extra seller fields are each wrapped in a try block with an
                        // empty catch. A failed lookup or cast on one of them is ignored, and the
                        // others are still filled.
                        try
                        {
                            if (_invoiceInfo.sellerInfoOther1 != null)
                            {
                                // The label is looked up only when sellerInfoOther1 is not null.
                                // An empty string still overwrites the template text here, because
                                // this guard tests for null only.
                                XRLabel xrlbSellerInfoOther1 = (XRLabel)report.FindControl("xrlbSellerInfoOther1", true);
                                if (xrlbSellerInfoOther1 != null)
                                {
                                    xrlbSellerInfoOther1.Text = _invoiceInfo.sellerInfoOther1;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        try
                        {
                            if (_invoiceInfo.sellerInfoOther2 != null)
                            {
                                XRLabel xrlbSellerInfoOther2 = (XRLabel)report.FindControl("xrlbSellerInfoOther2", true);
                                if (xrlbSellerInfoOther2 != null)
                                {
                                    xrlbSellerInfoOther2.Text = _invoiceInfo.sellerInfoOther2;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        try
                        {
                            if (_invoiceInfo.sellerInfoOther3 != null)
                            {
                                XRLabel xrlbSellerInfoOther3 = (XRLabel)report.FindControl("xrlbSellerInfoOther3", true);
                                if (xrlbSellerInfoOther3 != null)
                                {
                                    xrlbSellerInfoOther3.Text = _invoiceInfo.sellerInfoOther3;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }

                        try
                        {
                            if (_invoiceInfo.sellerInfoOther4 != null)
                            {
                                XRLabel xrlbSellerInfoOther4 = (XRLabel)report.FindControl("xrlbSellerInfoOther4", true);
                                if (xrlbSellerInfoOther4 != null)
                                {
                                    xrlbSellerInfoOther4.Text = _invoiceInfo.sellerInfoOther4;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }



                        //Thông tin người mua

                        if (_invoiceInfo.buyerContactPersonName != null)
                        {
                            // Buyer fields skip only null values, so an empty string from the JSON
                            // still clears the template placeholder. This differs from the seller
                            // contact fields, which also skip empty strings.
                            XRLabel xrlbConsumerValue = (XRLabel)report.FindControl("xrlbConsumerValue", true);
                            if (xrlbConsumerValue != null) { xrlbConsumerValue.Text = _invoiceInfo.buyerContactPersonName; }
                        }

                        if (_invoiceInfo.buyerLegalName != null)
                        {
                            // The buyer's legal name and the contact person above go to separate
                            // labels. A template that has only one of the two prints just that
                            // one.
                            XRLabel xrlbCusNameValue = (XRLabel)report.FindControl("xrlbCusNameValue", true);
                            if (xrlbCusNameValue != null) { xrlbCusNameValue.Text = _invoiceInfo.buyerLegalName; }
                        }


                        if (_invoiceInfo.buyerTaxCode != null)
                        {
                            // The buyer tax code is copied as a string with no formatting, so any
                            // leading zeros in the stored value are kept as they are.
                            XRLabel xrlbCusTaxValue = (XRLabel)report.FindControl("xrlbCusTaxValue", true);
                            if (xrlbCusTaxValue != null) { xrlbCusTaxValue.Text = _invoiceInfo.buyerTaxCode; }
                        }

                        if (_invoiceInfo.buyerAddressLine != null)
                        {
                            XRLabel xrlbCusAddressValue = (XRLabel)report.FindControl("xrlbCusAddressValue", true);
                            if (xrlbCusAddressValue != null) { xrlbCusAddressValue.Text = _invoiceInfo.buyerAddressLine; }
                        }

                        if (_invoiceInfo.buyerPhoneNumber != null)
                        {
                            XRLabel xrlbCusPhoneValue = (XRLabel)report.FindControl("xrlbCusPhoneValue", true);
                            if (xrlbCusPhoneValue != null) { xrlbCusPhoneValue.Text = _invoiceInfo.buyerPhoneNumber; }
                        }
                        // The ID-card label falls back to the passport number when the card number
                        // is null or empty. The passport label is still filled separately.
                        XRLabel xrlbCCCD = (XRLabel)report.FindControl("xrlbCCCD", true);

                        if (xrlbCCCD != null)
                        {
                            // Example: CCCDan "" and buyerSHChieu "B123" give an ID label of
                            // "B123", while CCCDan "0790" gives "0790" whatever the passport
                            // holds. The fallback check reads the label text after the assignment,
                            // so it also catches a null card number.
                            xrlbCCCD.Text = _invoiceInfo.CCCDan;

                            if (string.IsNullOrEmpty(xrlbCCCD.Text)) { xrlbCCCD.Text = _invoiceInfo.buyerSHChieu; }
                        }

                        XRLabel xrlbHoChieu = (XRLabel)report.FindControl("xrlbHoChieu", true);
                        // The passport label is written without a null check on the value. A null
                        // passport number therefore replaces the template text, unlike most buyer
                        // fields.
                        if (xrlbHoChieu != null) { xrlbHoChieu.Text = _invoiceInfo.buyerSHChieu; }

                        XRLabel xrlbMQHNSValue = (XRLabel)report.FindControl("xrlbMQHNSValue", true);
                        // buyerMDVQHNSach is assigned without a value check, the same way as the
                        // passport label, so this label is always overwritten when it exists.
                        if (xrlbMQHNSValue != null) { xrlbMQHNSValue.Text = _invoiceInfo.buyerMDVQHNSach; }

                        if (_invoiceInfo.buyerEmail != null)
                        {
                            XRLabel xrlbCusEmailValue = (XRLabel)report.FindControl("xrlbCusEmailValue", true);
                            // The buyer email is copied unchanged when not null. No format check
                            // happens here.
                            if (xrlbCusEmailValue != null) { xrlbCusEmailValue.Text = _invoiceInfo.buyerEmail; }
                        }

                        if (_invoiceInfo.paymentMethodName != null)
                        {
                            XRLabel xrlbCusPayValue = (XRLabel)report.FindControl("xrlbCusPayValue", true);
                            // paymentMethodName is the display text stored in the JSON. It is
                            // printed as it is, with no mapping from a payment code.
                            if (xrlbCusPayValue != null) { xrlbCusPayValue.Text = _invoiceInfo.paymentMethodName; }
                        }

                        if (_invoiceInfo.buyerBankAccount != null)
                        {
                            XRLabel xrlbCusAccountValue = (XRLabel)report.FindControl("xrlbCusAccountValue", true);
                            // Only the buyer's account number is printed. Unlike the seller label,
                            // no bank name is appended.
                            if (xrlbCusAccountValue != null) { xrlbCusAccountValue.Text = _invoiceInfo.buyerBankAccount; }
                        }

                        if (_invoiceInfo.buyerInfoOther != null)
                        {
                            // This control is found by the name "buyerInfoOther", not with the
                            // xrlb prefix the other labels use, so a template must use exactly
                            // that name to show the field.
                            XRLabel buyerInfoOther = (XRLabel)report.FindControl("buyerInfoOther", true);
                            if (buyerInfoOther != null)
                            {
                                buyerInfoOther.Text = _invoiceInfo.buyerInfoOther;
                            }
                        }

                        XRBarCode QrCode = (XRBarCode)report.FindControl("QrCode", true);
                        if (QrCode != null)
                        {
                            // These defaults stop the `.Value` calls in the QR text from throwing.
                            // They also change the invoice object itself, so a missing number is
                            // later treated as 0 and a missing date as the current time.
                            if (_invoiceGTGTOne.InvoiceIssuedDate == null) { _invoiceGTGTOne.InvoiceIssuedDate = DateTime.Now; }
                            // From here on the invoice object has a non-null number and issue date
                            // whenever the template has a QR control. Later steps that read
                            // InvoiceNumber, such as the number printed on a template without
                            // xrlbSoValue, then see 0 rather than null.
                            if (_invoiceGTGTOne.InvoiceNumber == null) { _invoiceGTGTOne.InvoiceNumber = 0; }
                            // QR payload is fields joined by ';'. A signed invoice also gets "|Mã
                            // tra cứu : " plus its id in "N" form, upper-cased: 32 hex digits with
                            // no dashes.
                            if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == false)
                            {
                                // generatedecimailFotmat builds the format string from the
                                // option's decimal count. Without options the fallback
                                // "{0:#,0.##}" shows at most two decimals, for example 1234567.5
                                // becomes "1,234,567.5" under an en-US culture.
                                if (usersCRMOption != null) { QrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecmalTotalPay)), _invoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy"); }
                                else QrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                // Signed and unsigned payloads differ only in the trailing lookup
                                // code. The seven fields keep the same order: seller tax code,
                                // template code, series, seven-digit number, total pay, VAT amount
                                // and issue date. Convert.ToBoolean turns a null isSign into
                                // false, which selects the unsigned text.
                                if (usersCRMOption != null)
                                {
                                    // Example: tax code "0101", template "1", series "C22TAA" and
                                    // number 42 start the payload with "MST Người bán  : 0101;Mẫu
                                    // số : 1;Ký hiệu : C22TAA;Số : 0000042". The totals use the
                                    // same decimal settings as the printed total labels, so the QR
                                    // amounts match what the page shows.
                                    QrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecmalTotalPay)), _invoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                                }
                                else
                                {
                                    // Without options, both amounts in the QR use "{0:#,0.##}",
                                    // which keeps up to two decimals. The printed total labels
                                    // round to whole units instead, so the QR text can show
                                    // decimals that the page rounds away.
                                    QrCode.Text = "MST Người bán  : " + _invoiceInfo.sellerTaxCode + ";Mẫu số : " + _invoiceInfo.templateCode + ";Ký hiệu : " + _invoiceInfo.invoiceSeries + ";Số : " + _invoiceGTGTOne.InvoiceNumber.Value.ToString("D7") + ";Tổng tiền TT : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalPay) + ";Số tiền thuế : " + string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", _invoiceInfo.totalAmountVAT) + ";Ngày : " + _invoiceGTGTOne.InvoiceIssuedDate.Value.ToString("dd/MM/yyyy") + "|Mã tra cứu : " + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper();
                                }

                            }
                        }

                        XRPageBreak xrPageBreak = (XRPageBreak)report.FindControl("pageBreakPagination", true);
                        // Hiding this page break stops the template from forcing a new page at
                        // that point when it prints. Templates without the control are unaffected.
                        if (xrPageBreak != null) { xrPageBreak.Visible = false; }

                        // The discount, other costs, service fee and note are appended as
                        // pseudo-rows after the real items so they print at the bottom of the item
                        // table. These rows get a fresh id and a name only; the amount is set only
                        // for the money rows.
                        if (_invoiceInfo.totalDiscount > 0)
                        {
                            // The discount row is named after DiscountNote when it is non-empty,
                            // or "Chiết khấu" otherwise. Both branches carry the same amount:
                            // totalDiscount 50000 with no note gives a row "Chiết khấu" with
                            // amount 50000 in the column bound to TotalAmountWithoutVat.
                            InvoiceItemInfo _discount = new InvoiceItemInfo();
                            // The new Guid keeps each pseudo-row distinct from the real items. No
                            // lineNumber, unit, quantity or price is set on these rows, so those
                            // columns show whatever their unset values print as, or "/" in the
                            // adjustment layout.
                            _discount.InvoiceItemId = Guid.NewGuid();

                            if (_invoiceInfo.DiscountNote != "" && _invoiceInfo.DiscountNote != null)
                            {
                                _discount.itemName = _invoiceInfo.DiscountNote;
                                _discount.TotalAmountWithoutVat = _invoiceInfo.totalDiscount;
                            }
                            else
                            {
                                _discount.itemName = "Chiết khấu";
                                _discount.TotalAmountWithoutVat = _invoiceInfo.totalDiscount;
                            }
                            _invoiceItemInfo.Add(_discount);
                        }

                        // The other-cost and service-fee rows use a strict "> 0" test, so a zero
                        // or negative total adds no row. Rows are appended in a fixed order:
                        // discount, other costs, service fee, then note.
                        if (_invoiceInfo.totalOther > 0)
                        {
                            InvoiceItemInfo _other = new InvoiceItemInfo();
                            _other.InvoiceItemId = Guid.NewGuid();
                            _other.itemName = "Chi phí khác";
                            _other.TotalAmountWithoutVat = _invoiceInfo.totalOther;
                            _invoiceItemInfo.Add(_other);
                        }

                        if (_invoiceInfo.totalService > 0)
                        {
                            InvoiceItemInfo _service = new InvoiceItemInfo();
                            _service.InvoiceItemId = Guid.NewGuid();
                            _service.itemName = "Phí dịch vụ";
                            _service.TotalAmountWithoutVat = _invoiceInfo.totalService;
                            _invoiceItemInfo.Add(_service);
                        }

                        // The note row is added only for a non-empty invoiceNote, and it is always
                        // the last pseudo-row, so the note prints below every amount row.
                        if (_invoiceInfo.invoiceNote != "" && _invoiceInfo.invoiceNote != null)
                        {
                            InvoiceItemInfo _note = new InvoiceItemInfo();
                            _note.InvoiceItemId = Guid.NewGuid();
                            // The note row carries only a name in parentheses. With no amounts it
                            // shows empty cells, or "/" in the adjustment layout.
                            _note.itemName = "(" + _invoiceInfo.invoiceNote + ")";
                            _invoiceItemInfo.Add(_note);
                        }

                        // For adjustment type 5 with style 1 or 2, each row is copied into an
                        // all-string form. Any null, empty or zero value prints as "/" instead of
                        // a blank or 0, so a reader can tell a field that was left out on purpose.
                        if (_invoiceGTGTOne.AdjustmentType == 5 && (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2))
                        {
                            // The loop keeps the source order, so the string rows follow the same
                            // sequence as the items and the pseudo-rows appended above. Nothing is
                            // filtered out.
                            foreach (InvoiceItemInfo invoiceItemInfo in _invoiceItemInfo)
                            {
                                ControllerInvoice.InvoiceItemInfoAdujst1 invoiceItemInfo1 = new ControllerInvoice.InvoiceItemInfoAdujst1();
                                invoiceItemInfo1.InvoiceItemId = invoiceItemInfo.InvoiceItemId;
                                invoiceItemInfo1.lineNumber = invoiceItemInfo.lineNumber;
                                invoiceItemInfo1.itemName = invoiceItemInfo.itemName;
                                // Unit, lot, VAT code and item code print "/" when missing. A
                                // pseudo-row such as "Chi phí khác" therefore shows "/" in every
                                // column except its name and amount.
                                if (invoiceItemInfo.unitName == null || invoiceItemInfo.unitName == "") { invoiceItemInfo1.unitName = "/"; }
                                else
                                    invoiceItemInfo1.unitName = invoiceItemInfo.unitName;

                                // DateTime.MinValue is handled like null, since an unset date
                                // stored as the minimum would otherwise print as 01/01/0001.
                                if (invoiceItemInfo.DueDate == null || invoiceItemInfo.DueDate == DateTime.MinValue) { invoiceItemInfo1.DueDate = "/"; }
                                else
                                    invoiceItemInfo1.DueDate = string.Format("{0:dd/MM/yyyy}", invoiceItemInfo.DueDate.Value);

                                if (string.IsNullOrEmpty(invoiceItemInfo.LotNumber)) { invoiceItemInfo1.LotNumber = "/"; }
                                else
                                    invoiceItemInfo1.LotNumber = invoiceItemInfo.LotNumber;

                                // Quantity uses the DecimalQuantities setting when options exist.
                                // Otherwise "{0:#,0.####}" keeps up to four decimals: 2.5 prints
                                // "2.5" and 1.23456 prints "1.2346" under an en-US culture.
                                if (invoiceItemInfo.Quantities == null || invoiceItemInfo.Quantities == 0) { invoiceItemInfo1.Quantities = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.Quantities = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalQuantities)), invoiceItemInfo.Quantities);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.Quantities = string.Format(CultureInfo.CurrentCulture, "{0:#,0.####}", invoiceItemInfo.Quantities);
                                    }
                                }

                                // Unit price follows the same rule with DecimalPrice: a zero price
                                // prints "/", and without options up to four decimals are kept.
                                if (invoiceItemInfo.unitPrice == null || invoiceItemInfo.unitPrice == 0) { invoiceItemInfo1.unitPrice = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.unitPrice = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalPrice)), invoiceItemInfo.unitPrice);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.unitPrice = string.Format(CultureInfo.CurrentCulture, "{0:#,0.####}", invoiceItemInfo.unitPrice);
                                    }
                                }

                                // The VAT percentage always uses the fixed "{0:#,0.##}" pattern,
                                // whatever the options say. For example 10 prints "10" and 8.5
                                // prints "8.5", while 0 or null prints "/".
                                if (invoiceItemInfo.vatPercentage == null || invoiceItemInfo.vatPercentage == 0) { invoiceItemInfo1.vatPercentage = "/"; }
                                else
                                {
                                    invoiceItemInfo1.vatPercentage = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.vatPercentage);
                                }

                                // The amount before VAT uses DecimalAmount. The discount,
                                // other-cost and service pseudo-rows get their value printed in
                                // this column because their amount was stored in
                                // TotalAmountWithoutVat.
                                if (invoiceItemInfo.TotalAmountWithoutVat == null || invoiceItemInfo.TotalAmountWithoutVat == 0) { invoiceItemInfo1.TotalAmountWithoutVat = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.TotalAmountWithoutVat = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalAmount)), invoiceItemInfo.TotalAmountWithoutVat);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.TotalAmountWithoutVat = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.TotalAmountWithoutVat);
                                    }
                                }

                                // The discount percentage always uses the fixed two-decimal
                                // pattern, like the VAT percentage, so its decimal count cannot be
                                // configured.
                                if (invoiceItemInfo.discountPercentage == null || invoiceItemInfo.discountPercentage == 0) { invoiceItemInfo1.discountPercentage = "/"; }
                                else
                                {
                                    invoiceItemInfo1.discountPercentage = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.discountPercentage);
                                }

                                // The discount amount uses DecimalDiscount when options exist.
                                // This is the only place that setting is read.
                                if (invoiceItemInfo.discountAmount == null || invoiceItemInfo.discountAmount == 0) { invoiceItemInfo1.discountAmount = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.discountAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalDiscount)), invoiceItemInfo.discountAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.discountAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.discountAmount);
                                    }
                                }

                                // The total with VAT uses DecimalTotalAmount, the same setting the
                                // totalAmountWithoutVAT label uses further down.
                                if (invoiceItemInfo.TotalAmount == null || invoiceItemInfo.TotalAmount == 0) { invoiceItemInfo1.TotalAmount = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.TotalAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTotalAmount)), invoiceItemInfo.TotalAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.TotalAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.TotalAmount);
                                    }
                                }

                                // The line VAT amount uses DecimalTaxGTGT, the same setting as the
                                // VAT total label and the VAT figure in the QR text, so all three
                                // show the same number of decimals.
                                if (invoiceItemInfo.vatAmount == null || invoiceItemInfo.vatAmount == 0) { invoiceItemInfo1.vatAmount = "/"; }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        invoiceItemInfo1.vatAmount = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTaxGTGT)), invoiceItemInfo.vatAmount);
                                    }
                                    else
                                    {
                                        invoiceItemInfo1.vatAmount = string.Format(CultureInfo.CurrentCulture, "{0:#,0.##}", invoiceItemInfo.vatAmount);
                                    }
                                }

                                // An empty VAT code prints "/", the same placeholder the tax-code
                                // label gets in this layout.
                                if (invoiceItemInfo.vatcode == null || invoiceItemInfo.vatcode == "") { invoiceItemInfo1.vatcode = "/"; }
                                else
                                    invoiceItemInfo1.vatcode = invoiceItemInfo.vatcode;

                                // Item code gets the same null-or-empty test, so a pseudo-row
                                // always shows "/" here.
                                if (invoiceItemInfo.itemCode == null || invoiceItemInfo.itemCode == "") { invoiceItemInfo1.itemCode = "/"; }
                                else
                                    invoiceItemInfo1.itemCode = invoiceItemInfo.itemCode;

                                _invoiceItemInfo1.Add(invoiceItemInfo1);
                            }
                            // CountItem follows whichever list became the data source, so it
                            // includes the discount, other-cost, service and note rows added
                            // above.
                            report.DataSource = _invoiceItemInfo1;
                            CountItem = _invoiceItemInfo1.Count;
                        }
                        else
                        {
                            // This branch also handles type 5 invoices whose style is not 1 or 2.
                            // Those rows keep their raw values and, because the expansion below
                            // requires a type other than 5, they also get no detail rows.
                            report.DataSource = _invoiceItemInfo;
                            CountItem = _invoiceItemInfo.Count;
                        }


                        // The detail cells are looked up once, before the rows are expanded.
                        // Whether each one exists decides between filling a column and adding a
                        // row, and the same lookups are reused for binding below.
                        XRTableCell xrTableCellBKSPTVChuyen = (XRTableCell) report.FindControl("xrTableCellBKSPTVChuyen", true);

                        XRTableCell xrTableCellSKhung = (XRTableCell) report.FindControl("xrTableCellSKhung", true);

                        XRTableCell xrTableCellSMay = (XRTableCell) report.FindControl("xrTableCellSMay", true);

                        XRTableCell xrTableCellTNGHang = (XRTableCell) report.FindControl("xrTableCellTNGHang", true);

                        XRTableCell xrTableCellDCNGHang =
                            (XRTableCell) report.FindControl("xrTableCellDCNGHang", true);

                        XRTableCell xrTableCellMSTNGHang =
                            (XRTableCell) report.FindControl("xrTableCellMSTNGHang", true);

                        XRTableCell xrTableCellMDDNGHang =
                            (XRTableCell) report.FindControl("xrTableCellMDDNGHang", true);

                        // Item details are expanded only when AdjustmentType is not 5, and a null
                        // AdjustmentType counts as "not 5". Adjustment invoices of type 5 keep
                        // their rows as they are.
                        if (_invoiceGTGTOne.AdjustmentType != 5 || _invoiceGTGTOne.AdjustmentType == null)
                        {
                            // In this branch DataSource was set to the `InvoiceItemInfo` list, so
                            // the cast gets back that same list. Rows inserted into it therefore
                            // show up in the report.
                            _invoiceItemInfo = (report.DataSource as List<InvoiceItemInfo>);
                            // The loop reads Count on every pass, so it also walks over the
                            // inserted rows. Those rows are new objects whose Tchat is never set
                            // here, so only rows carrying Tchat 5 expand.
                            for (var i = 0; i < _invoiceItemInfo.Count; i++)
                            {
                                // The test compares the row's Tchat with 5. Any other value,
                                // including rows from the JSON that carry no Tchat, leaves the row
                                // and its position unchanged.
                                if (_invoiceItemInfo[i].Tchat == 5)
                                {
                                    // ListHHDTrung holds the detail entries, each with a field
                                    // name in TTruong and a value in DLieu. A Tchat 5 row whose
                                    // list is null makes the foreach below throw.
                                    var _listDetails = _invoiceItemInfo[i].ListHHDTrung;

                                    // `_index` is where the next detail row goes. It grows with
                                    // each insertion so several details stay in their original
                                    // order under their parent row. For example, with the parent
                                    // at 2, the first detail goes to 3 and the second to 4.
                                    var _index = _invoiceItemInfo.IndexOf(_invoiceItemInfo[i]);

                                    // For each detail field, a template cell named after it gets
                                    // the value on the parent row. When the template has no such
                                    // cell, the value is printed instead as an extra row "label:
                                    // value" under the parent.
                                    foreach (var item in _listDetails)
                                    {
                                        // A blank row object is created for every detail. It is
                                        // inserted only in the branches where the template lacks
                                        // the matching cell, so when the cell exists it is
                                        // discarded.
                                        InvoiceItemInfo _invoiceItemInfoAdd = new InvoiceItemInfo();

                                            string itemNameAdd = "";

                                            // Only the seven names handled below are recognised.
                                            // Any other TTruong falls to the default case and its
                                            // value is neither stored on the parent nor printed as
                                            // a row.
                                            switch (item.TTruong)
                                            {
                                                case "SKhung":
                                                    if (xrTableCellSKhung != null)
                                                    {
                                                        // With a matching cell, the value goes on the
                                                        // parent's property of the same name. The binding
                                                        // below then shows it on the parent's own line, and
                                                        // the row count does not change.
                                                        _invoiceItemInfo[i].SKhung = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Số khung";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        // Inserting after the parent shifts every later row
                                                        // down by one, but the parent stays at i, so
                                                        // `_invoiceItemInfo[i]` still names it for the next
                                                        // detail. Example: with the parent at 2 and no cells
                                                        // for SKhung or SMay, "Số khung: …" lands at 3, "Số
                                                        // máy: …" at 4, and the old row 3 moves to 5.
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "SMay":
                                                    if (xrTableCellSMay != null)
                                                    {
                                                        _invoiceItemInfo[i].SMay = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Số máy";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "BKSPTVChuyen":
                                                    if (xrTableCellBKSPTVChuyen != null)
                                                    {
                                                        // The plate-number detail follows the same pattern
                                                        // as SKhung: the cell if present, otherwise an
                                                        // inserted row starting with the full Vietnamese
                                                        // label text.
                                                        _invoiceItemInfo[i].BKSPTVChuyen = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Biển kiểm soát phương tiện vận chuyển";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "TNGHang":
                                                    if (xrTableCellTNGHang != null)
                                                    {
                                                        // The four shipper fields (name, address, tax code,
                                                        // identifier) each have their own cell name and
                                                        // label. A template can show some of them in columns
                                                        // while the rest become extra rows under the same
                                                        // parent.
                                                        _invoiceItemInfo[i].TNGHang = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Tên người gửi hàng";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "DCNGHang":
                                                    if (xrTableCellDCNGHang != null)
                                                    {
                                                        _invoiceItemInfo[i].DCNGHang = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Địa chỉ người gửi hàng";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "MSTNGHang":
                                                    if (xrTableCellMSTNGHang != null)
                                                    {
                                                        _invoiceItemInfo[i].MSTNGHang = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "MST người gửi hàng";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                case "MDDNGHang":
                                                    if (xrTableCellMDDNGHang != null)
                                                    {
                                                        _invoiceItemInfo[i].MDDNGHang = item.DLieu;
                                                    }
                                                    else
                                                    {
                                                        itemNameAdd = "Mã định danh người gửi hàng";
                                                        _invoiceItemInfoAdd.itemName = itemNameAdd + ": " + item.DLieu;
                                                        _invoiceItemInfo.Insert(_index + 1, _invoiceItemInfoAdd);
                                                        _index++;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                       


                                    }
                                }
                            }
                            // CountItem is recounted after expansion, so it includes the inserted
                            // detail rows. For example, three items of which one has two details
                            // placed as rows give a count of 5.
                            CountItem = _invoiceItemInfo.Count;
                        }


                        // Smart splitting lets a table wider than the page break between cells
                        // rather than through them.
                        report.HorizontalContentSplitting = DevExpress.XtraPrinting.HorizontalContentSplitting.Smart;


                        XRTableCell xrTableCellSTT = (XRTableCell)report.FindControl("xrTableCellSTT", true);
                        // This cell is bound without a null check, so every template must contain
                        // it. Bindings use the property name on each row object, so the same names
                        // work for both row types.
                        xrTableCellSTT.DataBindings.Add(new XRBinding("Text", null, "lineNumber"));

                        XRTableCell xrTableCellProduction =
                            (XRTableCell)report.FindControl("xrTableCellProduction", true);
                        // itemName also carries the pseudo-row labels, the parenthesised note and
                        // the "label: value" text of inserted detail rows, so this column shows
                        // all extra rows. Like the STT cell, it is bound without a null check.
                        xrTableCellProduction.DataBindings.Add(new XRBinding("Text", null, "itemName"));

                        if (xrTableCellBKSPTVChuyen != null)
                        {
                            // Multiline lets a detail value that contains line breaks print on
                            // several lines inside the cell instead of one line.
                            xrTableCellBKSPTVChuyen.Multiline = true;
                            xrTableCellBKSPTVChuyen.DataBindings.Add(new XRBinding("Text", null, "BKSPTVChuyen"));
                        }

                        if (xrTableCellSKhung != null)
                        {
                            xrTableCellSKhung.Multiline = true;
                            xrTableCellSKhung.DataBindings.Add(new XRBinding("Text", null, "SKhung"));
                        }

                        if (xrTableCellSMay != null)
                        {
                            xrTableCellSMay.Multiline = true;
                            xrTableCellSMay.DataBindings.Add(new XRBinding("Text", null, "SMay"));
                        }

                        if (xrTableCellTNGHang != null)
                        {
                            xrTableCellTNGHang.Multiline = true;
                            xrTableCellTNGHang.DataBindings.Add(new XRBinding("Text", null, "TNGHang"));
                        }

                        if (xrTableCellDCNGHang != null)
                        {
                            xrTableCellDCNGHang.Multiline = true;
                            xrTableCellDCNGHang.DataBindings.Add(new XRBinding("Text", null, "DCNGHang"));
                        }

                        if (xrTableCellMSTNGHang != null)
                        {
                            xrTableCellMSTNGHang.Multiline = true;
                            xrTableCellMSTNGHang.DataBindings.Add(new XRBinding("Text", null, "MSTNGHang"));
                        }

                        if (xrTableCellMDDNGHang != null)
                        {
                            xrTableCellMDDNGHang.Multiline = true;
                            xrTableCellMDDNGHang.DataBindings.Add(new XRBinding("Text", null, "MDDNGHang"));
                        }

                        XRTableCell xrTableCellUnitName = (XRTableCell)report.FindControl("xrTableCellUnitName", true);
                        // Unit, lot and due-date cells are bound without null checks, so a
                        // template missing any of them makes the method throw here.
                        xrTableCellUnitName.DataBindings.Add(new XRBinding("Text", null, "unitName"));

                        XRTableCell xrTableCellLotNumber =
                            (XRTableCell)report.FindControl("xrTableCellLotNumber", true);
                        xrTableCellLotNumber.DataBindings.Add(new XRBinding("Text", null, "LotNumber"));

                        XRTableCell xrTableCellDueDate = (XRTableCell)report.FindControl("xrTableCellDueDate", true);
                        // The date format only applies to DateTime values. In the adjustment
                        // layout DueDate is already a formatted string and passes through
                        // unchanged.
                        xrTableCellDueDate.DataBindings.Add(new XRBinding("Text", null, "DueDate", "{0:dd/MM/yyyy}"));

                        // When options exist, the decimal counts for quantity, price and amount
                        // each come from their own setting. Otherwise quantity and price keep up
                        // to four decimals and the amount up to two.
                        if (usersCRMOption != null)
                        {
                            // When options exist, each cell gets the pattern
                            // generatedecimailFotmat builds from its own setting. In the
                            // adjustment layout these properties are already formatted strings, so
                            // the pattern has no effect and the "/" placeholders show through.
                            XRTableCell xrTableCellQuantities =
                                (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                            xrTableCellQuantities.DataBindings.Add(new XRBinding("Text", null, "Quantities",
                                InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalQuantities))));

                            XRTableCell xrTableCellUnitPrice =
                                (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                            xrTableCellUnitPrice.DataBindings.Add(new XRBinding("Text", null, "unitPrice",
                                InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalPrice))));

                            XRTableCell xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                            xrTableCellAmount.DataBindings.Add(new XRBinding("Text", null, "TotalAmountWithoutVat",
                                InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalAmount))));
                        }
                        else
                        {
                            // The fallback binds fixed patterns: four optional decimals for
                            // quantity and price, two for the amount. Example under en-US: an
                            // amount of 1234.5 prints "1,234.5" and a price of 0.12345 prints
                            // "0.1235".
                            XRTableCell xrTableCellQuantities =
                                (XRTableCell)report.FindControl("xrTableCellQuantities", true);
                            xrTableCellQuantities.DataBindings.Add(new XRBinding("Text", null, "Quantities", "{0:#,0.####}"));

                            XRTableCell xrTableCellUnitPrice =
                                (XRTableCell)report.FindControl("xrTableCellUnitPrice", true);
                            xrTableCellUnitPrice.DataBindings.Add(new XRBinding("Text", null, "unitPrice", "{0:#,0.####}"));

                            XRTableCell xrTableCellAmount = (XRTableCell)report.FindControl("xrTableCellAmount", true);
                            xrTableCellAmount.DataBindings.Add(new XRBinding("Text", null, "TotalAmountWithoutVat", "{0:#,0.##}"));
                        }

                        XRLabel xrTaxOne = (XRLabel)report.FindControl("xrTaxOne", true);
                        if (xrTaxOne != null)
                        {
                            // For ordinary invoices a null tax code is assigned as is. Only the
                            // adjustment layout replaces null or empty with "/".
                            xrTaxOne.Text = _invoiceInfo.OneVATTaxCode;

                            // In this layout the assignment just above is repeated, with an empty
                            // or null code turned into "/", so only the placeholder case really
                            // changes the text.
                            if (_invoiceGTGTOne.AdjustmentType == 5 &&
                                (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            )
                            {
                                if (_invoiceInfo.OneVATTaxCode == null || _invoiceInfo.OneVATTaxCode == "")
                                {
                                    xrTaxOne.Text = "/";
                                }
                                else
                                    xrTaxOne.Text = _invoiceInfo.OneVATTaxCode;
                            }
                        }

                        XRLabel totalAmountVAT = (XRLabel)report.FindControl("totalAmountVAT", true);
                        if (totalAmountVAT != null)
                        {
                            // A tax code of "/" or "X" is printed as the VAT total instead of an
                            // amount, so an exempt or not-applicable invoice shows the code rather
                            // than 0.
                            if (_invoiceInfo.OneVATTaxCode == "/" || _invoiceInfo.OneVATTaxCode == "X")
                            {
                                totalAmountVAT.Text = _invoiceInfo.OneVATTaxCode;
                            }
                            else
                            {
                                if (usersCRMOption != null)
                                {
                                    // With options, the VAT total uses DecimalTaxGTGT, matching
                                    // the VAT amount in the QR text and in the item rows.
                                    totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT);
                                }
                                else
                                {
                                    // Without options, totals use "{0:#,0}", which rounds to whole
                                    // units. The item table fallback keeps two decimals.
                                    totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountVAT);
                                }
                            }

                            // In the type 5, style 1 or 2 layout, this block runs after the
                            // general one and overrides it. A null or zero VAT total prints "/",
                            // and otherwise the same code-or-amount rule applies again.
                            if (_invoiceGTGTOne.AdjustmentType == 5 &&
                                (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            )
                            {
                                // A zero VAT total prints "/" even when the tax code is "/" or
                                // "X", because this test runs before the code check.
                                if (_invoiceInfo.totalAmountVAT == null || _invoiceInfo.totalAmountVAT == 0)
                                {
                                    totalAmountVAT.Text = "/";
                                }
                                else
                                {
                                    if (_invoiceInfo.OneVATTaxCode == "/" || _invoiceInfo.OneVATTaxCode == "X")
                                    {
                                        totalAmountVAT.Text = _invoiceInfo.OneVATTaxCode;
                                    }
                                    else
                                    {
                                        if (usersCRMOption != null)
                                        {
                                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTaxGTGT)), _invoiceInfo.totalAmountVAT);
                                        }
                                        else
                                        {
                                            totalAmountVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountVAT);
                                        }
                                    }
                                }
                            }
                        }

                        XRLabel totalAmountWithoutVAT = (XRLabel)report.FindControl("totalAmountWithoutVAT", true);
                        if (totalAmountWithoutVAT != null)
                        {
                            if (usersCRMOption != null)
                            {
                                // The amount before VAT follows the same two-pass rule as the VAT
                                // total, but with no tax-code check. Without options, 1234567.8
                                // prints "1,234,568" under en-US.
                                totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTotalAmount)), _invoiceInfo.totalAmountWithoutVAT);
                            }
                            else
                            {
                                totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountWithoutVAT);
                            }

                            if (_invoiceGTGTOne.AdjustmentType == 5 &&
                                (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            )
                            {
                                // In the adjustment layout, an adjustment that leaves this amount
                                // unchanged, stored as 0, prints "/" instead of "0".
                                if (_invoiceInfo.totalAmountWithoutVAT == null || _invoiceInfo.totalAmountWithoutVAT == 0)
                                {
                                    totalAmountWithoutVAT.Text = "/";
                                }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecimalTotalAmount)), _invoiceInfo.totalAmountWithoutVAT);
                                    }
                                    else
                                    {
                                        totalAmountWithoutVAT.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalAmountWithoutVAT);
                                    }
                                }
                            }
                        }

                        XRLabel totalPay = (XRLabel)report.FindControl("totalPay", true);
                        if (totalPay != null)
                        {
                            if (usersCRMOption != null)
                            {
                                // The amount to pay uses DecmalTotalPay, the same setting as the
                                // total in the QR text, so the label and the QR amount agree when
                                // options exist.
                                totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecmalTotalPay)), _invoiceInfo.totalPay);
                            }
                            else
                            {
                                // Without options this label rounds to whole units, while the QR
                                // fallback keeps up to two decimals. A total of 1000.5 prints
                                // "1,001" here under en-US, while the QR shows "1,000.5".
                                totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalPay);
                            }

                            if (_invoiceGTGTOne.AdjustmentType == 5 &&
                                (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            )
                            {
                                if (_invoiceInfo.totalPay == null || _invoiceInfo.totalPay == 0)
                                {
                                    totalPay.Text = "/";
                                }
                                else
                                {
                                    if (usersCRMOption != null)
                                    {
                                        totalPay.Text = string.Format(CultureInfo.CurrentCulture, InvoiceUtils.generatedecimailFotmat(Convert.ToInt32(usersCRMOption.DecmalTotalPay)), _invoiceInfo.totalPay);
                                    }
                                    else
                                    {
                                        totalPay.Text = string.Format(CultureInfo.CurrentCulture, "{0:#,0}", _invoiceInfo.totalPay);
                                    }
                                }
                            }
                        }

                        XRLabel xrlbFinalAmountText =
                            (XRLabel)report.FindControl("xrlbFinalAmountText", true);
                        if (xrlbFinalAmountText != null)
                        {
                            // The amount in words is taken as stored in the JSON. It is never
                            // derived from totalPay here, so the words and the figure agree only
                            // if the stored data does.
                            xrlbFinalAmountText.Text = _invoiceInfo.totalAmountWithVATInWords;

                            if (_invoiceGTGTOne.AdjustmentType == 5 &&
                                (_invoiceGTGTOne.StyleAdjust == 1 || _invoiceGTGTOne.StyleAdjust == 2)
                            )
                            {
                                // "Không đồng." is the amount-in-words text for zero, so in the
                                // adjustment layout it is treated like an empty value and printed
                                // as "/".
                                if (_invoiceInfo.totalAmountWithVATInWords == null || _invoiceInfo.totalAmountWithVATInWords == ""
                                    || _invoiceInfo.totalAmountWithVATInWords == "Không đồng.")
                                {
                                    xrlbFinalAmountText.Text = "/";
                                }
                                else
                                {
                                    xrlbFinalAmountText.Text = _invoiceInfo.totalAmountWithVATInWords;
                                }
                            }
                        }

                        XRLabel PageInfo = (XRLabel)report.FindControl("PageInfo", true);
                        // Page numbering is left to the PrintOnPage handler. The label is used
                        // without a null check, so the template must have "PageInfo".
                        PageInfo.PrintOnPage += _pageinfo_PrintOnPage;

                        XRLabel xrlNguoiChuyenDoi = (XRLabel)report.FindControl("xrlNguoiChuyenDoi", true);
                        if (xrlNguoiChuyenDoi != null)
                        {
                            // If both checkboxes are ticked, the convert setting wins because it
                            // is applied second. If neither is ticked, the template's own
                            // visibility stays.
                            if (checkEdit_DownloadPdf.Checked) xrlNguoiChuyenDoi.Visible = false;
                            if (checkEdit_DownloadPdfConvert.Checked) xrlNguoiChuyenDoi.Visible = true;
                        }

                        // The converter label, the "sign and write full name" caption and the
                        // signer full name all follow the same checkbox rule as xrlNguoiChuyenDoi.
                        // They show only on the converted copy, and a template's own setting stays
                        // when neither box is ticked.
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
                            // The title distinguishes the plain electronic display copy from a
                            // paper copy converted from the electronic invoice, using the same
                            // checkbox rule as above.
                            if (checkEdit_DownloadPdf.Checked) xrlbHChuyendoi.Text = "(BẢN THỂ HIỆN HÓA ĐƠN ĐIỆN TỬ)";
                            if (checkEdit_DownloadPdfConvert.Checked) xrlbHChuyendoi.Text = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                        }

                        XRLabel xrlbChuyenDoiDate = (XRLabel)report.FindControl("xrlbChuyenDoiDate", true);
                        if (xrlbChuyenDoiDate != null)
                        {
                            if (checkEdit_DownloadPdf.Checked) xrlbChuyenDoiDate.Visible = false;
                            if (checkEdit_DownloadPdfConvert.Checked)
                            {
                                // The conversion date appears only on the converted copy. Its
                                // "dd/MM/yyyy" text is assembled from three separate format parts,
                                // so the layout does not depend on the current culture's date
                                // pattern.
                                xrlbChuyenDoiDate.Visible = true;

                                // Without a stored conversion date, the current date is printed.
                                if (_invoiceGTGTOne.DateInvoiceConvert != null) { xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", _invoiceGTGTOne.DateInvoiceConvert.Value); }
                                else xrlbChuyenDoiDate.Text = string.Format("Ngày chuyển đổi {0:dd}/{0:MM}/{0:yyyy} ", DateTime.Now);
                            }
                        }

                        // Signature marks are drawn only for signed invoices. The tax-authority
                        // block inside this branch needs the seller signature branch as well.
                        if (Convert.ToBoolean(_invoiceGTGTOne.isSign) == true)
                        {
                            XRPictureBox pictureBox_imageSign = (XRPictureBox)report.FindControl("pictureBox_imageSign", true);
                            if (pictureBox_imageSign != null)
                            {
                                // Resources.sign is the same embedded image later used for the
                                // authority mark, so both signature blocks show the same picture,
                                // stretched to their boxes.
                                pictureBox_imageSign.Image = Resources.sign;
                                pictureBox_imageSign.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                            }

                            // FromRgb gives an opaque color, with A equal to 255. Copying the
                            // channels into a System.Drawing color lets all signature labels share
                            // the same blue.
                            System.Windows.Media.Color rgbcolor = System.Windows.Media.Color.FromRgb(70, 70, 240);
                            // newColor is built once and shared by every signature label in this
                            // branch, including the authority block, so changing the RGB values
                            // here recolors all of them.
                            System.Drawing.Color newColor = System.Drawing.Color.FromArgb(rgbcolor.A, rgbcolor.R, rgbcolor.G, rgbcolor.B);

                            XRLabel signby = (XRLabel)report.FindControl("signby", true);
                            if (signby != null)
                            {
                                signby.Text = "Ðã được ký điện tử bởi";
                                // The fonts set here and on the other signature labels are only a
                                // starting point. The font pass at the end can still swap the
                                // family while keeping size 11 and the bold style.
                                signby.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                signby.ForeColor = newColor;
                                signby.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel signbyen = (XRLabel)report.FindControl("signbyen", true);
                            if (signbyen != null)
                            {
                                signbyen.Text = "(Signed digitally by)";
                                signbyen.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                signbyen.ForeColor = newColor;
                                signbyen.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel CNDigitalSigntures = (XRLabel)report.FindControl("CNDigitalSigntures", true);
                            if (CNDigitalSigntures != null)
                            {
                                // Signer name order: the invoice's own signer, then the service's
                                // signer, then the seller's legal name.
                                if (!string.IsNullOrEmpty(_invoiceGTGTOne.CNDigitalSigntures))
                                {
                                    CNDigitalSigntures.Text = _invoiceGTGTOne.CNDigitalSigntures;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(_CRMIService.CNDigitalSigntures))
                                    {
                                        CNDigitalSigntures.Text = _CRMIService.CNDigitalSigntures;
                                    }
                                    else
                                    {
                                        // When the invoice and the service both lack a signer, the
                                        // seller's legal name from the service record is printed.
                                        // _CRMIService must not be null whenever the invoice's own
                                        // signer is empty.
                                        CNDigitalSigntures.Text = _CRMIService.sellerLegalName;
                                    }
                                }

                                CNDigitalSigntures.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                CNDigitalSigntures.ForeColor = newColor;
                                CNDigitalSigntures.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel DateSign = (XRLabel)report.FindControl("DateSign", true);
                            if (DateSign != null)
                            {
                                // The signing time comes from the signed XML, not from the invoice
                                // record. Signatures on or after the fixed cutoff show the time of
                                // day, and earlier ones show the date only.
                                DateTime createDate = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignNguoiBan(listInvoiceGTGTOneXML.InvoiceXMLSign);
                                if (createDate >= DateTime.Parse("2022-07-11 00:00:00"))
                                {
                                    // A signature on or after the cutoff shows hours, minutes and
                                    // seconds after the date, for example "Ký ngày: …14:05:09". An
                                    // earlier one shows only the day, month and year.
                                    DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", createDate);
                                }
                                else
                                {
                                    DateSign.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", createDate);
                                }

                                DateSign.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                DateSign.ForeColor = newColor;
                                DateSign.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            }

                            XRLabel xrMaXacThuc = (XRLabel)report.FindControl("xrMaXacThuc", true);
                            // The "UrlSearch" app setting must exist, since `.ToString()` on a
                            // missing key throws. MTC uses the same 32-digit upper-case id as the
                            // QR text.
                            if (xrMaXacThuc != null) { xrMaXacThuc.Text = "Tra cứu hóa đơn điện tử tại trang web " + ConfigurationManager.AppSettings["UrlSearch"].ToString() + " - MTC:" + _invoiceGTGTOne.InvoiceGTGTOneId.ToString("N").ToUpper() + ""; }

                            // The tax-authority signature is shown only for invoices with Flag 3
                            // whose status text is exactly "Hoàn tất", that have an authority
                            // code, and whose stored XML carries the authority signature.
                            if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui && _invoiceGTGTOne.FlagStatus == "Hoàn tất" && _invoiceGTGTOne.MCCQT != null && listInvoiceGTGTOneXML.InvoiceXMLSignCQT != null)
                            {
                                // The authority mark reuses the seller block's image, blue color,
                                // fonts and centered alignment, so both signature blocks look
                                // alike. It is drawn only when every one of the four conditions
                                // above holds.
                                XRPictureBox pictureBox_imageSignCQT = (XRPictureBox)report.FindControl("pictureBox_imageSignCQT", true);
                                if (pictureBox_imageSignCQT != null)
                                {
                                    pictureBox_imageSignCQT.Image = Resources.sign;
                                    pictureBox_imageSignCQT.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                                }

                                XRLabel signbyCQT = (XRLabel)report.FindControl("signbyCQT", true);
                                if (signbyCQT != null)
                                {
                                    signbyCQT.Text = "Ðã được ký điện tử bởi";
                                    signbyCQT.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                    signbyCQT.ForeColor = newColor;
                                    signbyCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }

                                XRLabel signbyenCQT = (XRLabel)report.FindControl("signbyenCQT", true);
                                if (signbyenCQT != null)
                                {
                                    signbyenCQT.Text = "(Signed digitally by)";
                                    signbyenCQT.Font = new Font("Times New Roman", 9, FontStyle.Bold | FontStyle.Italic);
                                    signbyenCQT.ForeColor = newColor;
                                    signbyenCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }


                                XRLabel CNDigitalSigntureCQT = (XRLabel)report.FindControl("CNDigitalSignturesCQT", true);
                                if (CNDigitalSigntureCQT != null)
                                {
                                    // The authority's name is read from InvoiceXMLSignCQT, which
                                    // the guard above checked for null, so the reader always
                                    // receives a stored XML string here.
                                    string nameCQT = ControlerMessageRead.ReadMessagedInvoiceNameCQT(listInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                    // If no authority name can be read, the template's placeholder
                                    // text is left as it is.
                                    if (!string.IsNullOrEmpty(nameCQT))
                                    {
                                        CNDigitalSigntureCQT.Text = nameCQT;
                                    }

                                    CNDigitalSigntureCQT.Font = new Font("Times New Roman", 11, FontStyle.Bold);
                                    CNDigitalSigntureCQT.ForeColor = newColor;
                                    CNDigitalSigntureCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }

                                XRLabel DateSignCQT = (XRLabel)report.FindControl("DateSignCQT", true);
                                if (DateSignCQT != null)
                                {
                                    // The authority signing time comes from its own XML and uses
                                    // the same cutoff rule as the seller date, so the two dates
                                    // can differ in format when the signatures fall on either side
                                    // of the cutoff.
                                    DateTime createDate = ControlerMessageRead.ReadMessagedInvoiceDateTimeSignCQT(listInvoiceGTGTOneXML.InvoiceXMLSignCQT);
                                    if (createDate >= DateTime.Parse("2022-07-11 00:00:00"))
                                    {
                                        DateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy HH:mm:ss}", createDate);
                                    }
                                    else
                                    {
                                        DateSignCQT.Text = "Ký ngày: " + string.Format("{0:dd/MM/yyyy}", createDate);
                                    }

                                    DateSignCQT.Font = new Font("Times New Roman", 9, FontStyle.Bold);
                                    DateSignCQT.ForeColor = newColor;
                                    DateSignCQT.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                            }
                        }

                        XRLabel InvoiceDesc = (XRLabel)report.FindControl("InvoiceDesc", true);
                        if (InvoiceDesc != null)
                        {
                            // Adjustment types 0 and 1 get an empty description. Other types start
                            // from the stored reference text, and types 3, 5 and 9 replace it with
                            // a sentence built from the linked invoice when that invoice is found.
                            if (_invoiceGTGTOne.AdjustmentType != 1 && _invoiceGTGTOne.AdjustmentType != 0)
                            {
                                // Any adjustment type other than 0 and 1 starts with the stored
                                // reference text. Only the replacement and type 5 or 9 paths can
                                // overwrite it with a built sentence.
                                InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE)
                                {
                                    // This looks up the invoice that this one replaced. Example:
                                    // series "1C22TAA", number 42 gives "ký hiệu mẫu số: 1, ký
                                    // hiệu hóa đơn C22TAA, số hóa đơn 0000042" followed by the
                                    // linked invoice's DateCreate. InvoiceNumber.Value throws if
                                    // the linked invoice has no number.
                                    ListInvoiceGTGTOne _invoiceReplaced = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneIReplacedPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                    if (_invoiceReplaced != null)
                                    {
                                        // The series is split as its first character, the template
                                        // number, followed by the six-character symbol. It must be
                                        // at least seven characters long, or Substring throws.
                                        InvoiceDesc.Text = "Thay thế cho hóa đơn ký hiệu mẫu số: " + _invoiceReplaced.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _invoiceReplaced.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + _invoiceReplaced.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", _invoiceReplaced.DateCreate);
                                    }
                                    else
                                    {
                                        // When no replaced invoice is found, the stored reference
                                        // text stays, which is the same text already assigned
                                        // above.
                                        InvoiceDesc.Text = _invoiceGTGTOne.additionalReferenceDesc;
                                    }
                                }
                                else
                                {
                                    if (_invoiceGTGTOne.AdjustmentType == 5 || _invoiceGTGTOne.AdjustmentType == 9)
                                    {
                                        // Adjustment types 5 and 9 share one lookup of the
                                        // adjusted invoice and one sentence built the same way as
                                        // the replacement text, with the same series-length and
                                        // number requirements.
                                        ListInvoiceGTGTOne _invoiceAdjusted = ControllerInvoice.GetInvoiceHasOriginalInvoiceOneAdjustIdPassive(_CRMServerId, _invoiceGTGTOne.InvoiceGTGTOneId);
                                        if (_invoiceAdjusted != null)
                                        {
                                            InvoiceDesc.Text = "Điều chỉnh cho hóa đơn ký hiệu mẫu số: " + _invoiceAdjusted.InvoiceSeries.Substring(0, 1) + ", ký hiệu hóa đơn " + _invoiceAdjusted.InvoiceSeries.Substring(1, 6) + ", số hóa đơn " + _invoiceAdjusted.InvoiceNumber.Value.ToString("D7") + string.Format(", ngày {0:dd}/{0:MM}/{0:yyyy}", _invoiceAdjusted.DateCreate);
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
                                // Types 0 and 1 clear the label, so any sample text in the
                                // template never prints for them.
                                InvoiceDesc.Text = "";
                            }
                        }

                        // Status stamps are red diagonal text behind the content on every page.
                        // Flag 3 stamps "ĐÃ HỦY" for type 7, or "BỊ THAY THẾ" for type 3 when it
                        // is passive. Flag 2 stamps "HÓA ĐƠN LỖI".
                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.cqtdagui)
                        {
                            if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.HUY)
                            {
                                // PageRange "All" stamps every page, and a transparency of 50
                                // leaves the items readable under the text.
                                report.Watermark.Text = "ĐÃ HỦY";
                                // The text stamp goes on the same Watermark object whose Image was
                                // set from the pattern file above. Setting Text here does not
                                // clear that Image.
                                report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                                report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                                report.Watermark.ForeColor = System.Drawing.Color.Red;
                                report.Watermark.TextTransparency = 50;
                                report.Watermark.ShowBehind = true;
                                report.Watermark.PageRange = "All";
                            }
                            else
                            {
                                if (_invoiceGTGTOne.AdjustmentType == (int)E_INVOICEADJUSTMENTTYPE.THAYTHE && _invoiceGTGTOne.PassiveInvoice == true)
                                {
                                    // The replaced stamp needs both the THAYTHE adjustment type
                                    // and PassiveInvoice true. A replacing invoice of the same
                                    // type with PassiveInvoice false gets no stamp.
                                    report.Watermark.Text = "BỊ THAY THẾ";
                                    report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                                    report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                                    report.Watermark.ForeColor = System.Drawing.Color.Red;
                                    report.Watermark.TextTransparency = 50;
                                    report.Watermark.ShowBehind = true;
                                    report.Watermark.PageRange = "All";
                                }
                            }

                        }

                        if (_invoiceGTGTOne.Flag == (int)flagTracuuAdmin.loigui)
                        {
                            // This check is separate from the cqtdagui block. Since Flag holds a
                            // single value, at most one of the two blocks writes a stamp, and an
                            // invoice with any other flag prints with no text watermark.
                            report.Watermark.Text = "HÓA ĐƠN LỖI";
                            report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                            report.Watermark.Font = new Font("Verdana", 45, FontStyle.Bold);
                            report.Watermark.ForeColor = System.Drawing.Color.Red;
                            report.Watermark.TextTransparency = 50;
                            report.Watermark.ShowBehind = true;
                            report.Watermark.PageRange = "All";

                        }

                        XRTable xrTableDetail = (XRTable)report.FindControl("xrTableDetail", true);
                        // Per-row layout is left to the BeforePrint handler. The table is used
                        // without a null check, so every template must contain "xrTableDetail".
                        xrTableDetail.BeforePrint += _xrTableDetail_BeforePrint;
                    }
                }


            // This runs after the template has been filled, so it also covers fonts set above.
            // Each control whose font family FontLoader can provide gets that family, with the
            // original size and style kept. Controls it cannot match keep their font.
            foreach (var control in report.AllControls<XRControl>())
            {
                System.Drawing.FontFamily _fontFamily = FontLoader.GetFontFamily(control.Font.FontFamily.Name);
                if (_fontFamily != null)
                {
                    // A new Font is built instead of changing the old one, because a
                    // System.Drawing Font cannot be modified after creation. The old font is read
                    // first so its size and style carry over to the new family.
                    Font oldFont = control.Font;
                    control.Font = new Font(_fontFamily, oldFont.Size, oldFont.Style);
                }
            }




        }

        
    }



}
