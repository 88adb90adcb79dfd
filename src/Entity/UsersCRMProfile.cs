/*
 * Holds one user's permission switches, keyed by the same UserCustomerId as UsersCRMCustomer and
 * linked back to it. Most switches come in groups: an area switch such as InvoiceGTGT, Delivery or
 * Users, followed by switches that carry the area name as a prefix, one per action. Every switch
 * is a nullable bool, so each has three states, and callers have to decide whether null counts as
 * allowed or denied; reading .Value on null throws.
 */
using System;

namespace DownloadCALVENIXInvoices.Entity
{
    public class UsersCRMProfile
    {
        public Guid UserCustomerId { get; set; }
        /// <summary>
        /// Picture may be null, and this class puts no size limit on it.
        /// </summary>
        public byte[] Picture { get; set; }
        public Nullable<System.DateTime> LastUpdatedDate { get; set; }
        public Nullable<bool> Approval { get; set; }
        /// <summary>
        /// InvoiceGTGT group; its signing switch is InvoiceGTGTSign, while the Sales and Delivery
        /// groups use IsSign, so search for the exact name.
        /// </summary>
        public Nullable<bool> InvoiceGTGT { get; set; }
        public Nullable<bool> InvoiceGTGTView { get; set; }
        public Nullable<bool> InvoiceGTGTAdd { get; set; }
        public Nullable<bool> InvoiceGTGTDelete { get; set; }
        public Nullable<bool> InvoiceGTGTEdit { get; set; }
        public Nullable<bool> InvoiceGTGTCancel { get; set; }
        public Nullable<bool> InvoiceGTGTAdjust { get; set; }
        public Nullable<bool> InvoiceGTGTReplace { get; set; }
        public Nullable<bool> InvoiceGTGTConvert { get; set; }
        public Nullable<bool> InvoiceGTGTSign { get; set; }
        public Nullable<bool> InvoiceGTGTDownload { get; set; }
        public Nullable<bool> InvoiceGTGTIsSend { get; set; }
        /// <summary>
        /// InvoiceSales has the same eleven actions as InvoiceGTGT, with Edit listed before Delete.
        /// </summary>
        public Nullable<bool> InvoiceSales { get; set; }
        public Nullable<bool> InvoiceSalesView { get; set; }
        public Nullable<bool> InvoiceSalesAdd { get; set; }
        public Nullable<bool> InvoiceSalesEdit { get; set; }
        public Nullable<bool> InvoiceSalesDelete { get; set; }
        public Nullable<bool> InvoiceSalesCancel { get; set; }
        public Nullable<bool> InvoiceSalesAdjust { get; set; }
        public Nullable<bool> InvoiceSalesReplace { get; set; }
        public Nullable<bool> InvoiceSalesConvert { get; set; }
        public Nullable<bool> InvoiceSalesIsSign { get; set; }
        public Nullable<bool> InvoiceSalesDownload { get; set; }
        public Nullable<bool> InvoiceSalesIsSend { get; set; }
        /// <summary>
        /// Delivery repeats the InvoiceSales action set under its own prefix.
        /// </summary>
        public Nullable<bool> Delivery { get; set; }
        public Nullable<bool> DeliveryView { get; set; }
        public Nullable<bool> DeliveryAdd { get; set; }
        public Nullable<bool> DeliveryEdit { get; set; }
        public Nullable<bool> DeliveryDelete { get; set; }
        public Nullable<bool> DeliveryCancel { get; set; }
        public Nullable<bool> DeliveryAdjust { get; set; }
        public Nullable<bool> DeliveryReplace { get; set; }
        public Nullable<bool> DeliveryConvert { get; set; }
        public Nullable<bool> DeliveryIsSign { get; set; }
        public Nullable<bool> DeliveryDownload { get; set; }
        public Nullable<bool> DeliveryIsSend { get; set; }
        /// <summary>
        /// Supplies and Customers drop the invoice actions and use View, Add, Edit and Delete
        /// together with Import and Export.
        /// </summary>
        public Nullable<bool> Supplies { get; set; }
        public Nullable<bool> SuppliesView { get; set; }
        public Nullable<bool> SuppliesAdd { get; set; }
        public Nullable<bool> SuppliesEdit { get; set; }
        public Nullable<bool> SuppliesDelete { get; set; }
        public Nullable<bool> SuppliesImport { get; set; }
        public Nullable<bool> SuppliesExport { get; set; }
        public Nullable<bool> Customers { get; set; }
        public Nullable<bool> CustomersView { get; set; }
        public Nullable<bool> CustomersAdd { get; set; }
        public Nullable<bool> CustomersEdit { get; set; }
        public Nullable<bool> CustomersDelete { get; set; }
        public Nullable<bool> CustomersImport { get; set; }
        public Nullable<bool> CustomersExport { get; set; }
        /// <summary>
        /// InvoiceIssuance through CancelListInvoice are single switches with no action variants.
        /// </summary>
        public Nullable<bool> InvoiceIssuance { get; set; }
        public Nullable<bool> DecisionInvoice { get; set; }
        public Nullable<bool> ContractInvoice { get; set; }
        public Nullable<bool> InvoiceIssuanceNotice { get; set; }
        public Nullable<bool> TemplateCode { get; set; }
        public Nullable<bool> CancelListInvoice { get; set; }
        /// <summary>
        /// Report, Helper, Users, Mail and DigitalSignatures each open a group whose members repeat
        /// the group name as a prefix.
        /// </summary>
        public Nullable<bool> Report { get; set; }
        public Nullable<bool> ReportListSold { get; set; }
        public Nullable<bool> ReportSituationUseInvoice { get; set; }
        public Nullable<bool> ReportListSoldBuyer { get; set; }
        public Nullable<bool> Helper { get; set; }
        public Nullable<bool> HelperContact { get; set; }
        public Nullable<bool> HelperUserManual { get; set; }
        public Nullable<bool> Users { get; set; }
        public Nullable<bool> UsersView { get; set; }
        public Nullable<bool> UsersAdd { get; set; }
        public Nullable<bool> UsersEdit { get; set; }
        public Nullable<bool> UsersDelete { get; set; }
        /// <summary>
        /// UsersPermition sits in the Users group next to the edit switches.
        /// </summary>
        public Nullable<bool> UsersPermition { get; set; }
        public Nullable<bool> Mail { get; set; }
        public Nullable<bool> MailView { get; set; }
        public Nullable<bool> MailAdd { get; set; }
        public Nullable<bool> MailEdit { get; set; }
        public Nullable<bool> MailDelete { get; set; }
        public Nullable<bool> DigitalSignatures { get; set; }
        public Nullable<bool> DigitalSignaturesView { get; set; }
        public Nullable<bool> DigitalSignaturesAdd { get; set; }
        public Nullable<bool> DigitalSignaturesDelete { get; set; }
        public Nullable<bool> DigitalSignaturesEdit { get; set; }
        /// <summary>
        /// DecimalOptions is a single switch outside every group.
        /// </summary>
        public Nullable<bool> DecimalOptions { get; set; }
        /// <summary>
        /// Navigation back to the customer, whose UsersCRMProfile property points the other way.
        /// </summary>
        public virtual UsersCRMCustomer UsersCRMCustomer { get; set; }
    }
}
