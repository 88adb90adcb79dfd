using System;

namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Decimal places per display field for one parent customer, keyed by ParentCustomerId. A null
    /// value means no setting is stored for that field, and the caller must pick a default.
    /// </summary>
    public class UsersCRMOption
    {
        public Guid ParentCustomerId { get; set; }
        public Nullable<int> DecimalQuantities { get; set; }
        public Nullable<int> DecimalPrice { get; set; }
        public Nullable<int> DecimalAmount { get; set; }
        public Nullable<int> DecimalTotalAmount { get; set; }
        public Nullable<int> DecimalDiscount { get; set; }
        public Nullable<int> DecimalTaxGTGT { get; set; }
        public Nullable<int> DecimalService { get; set; }
        /// <summary>
        /// The Decmal spelling must match the names in the stored CRMOptions JSON, so renaming loses the values.
        /// </summary>
        public Nullable<int> DecmalOther { get; set; }
        public Nullable<int> DecmalPlanes { get; set; }
        public Nullable<int> DecmalTotalPay { get; set; }
    }
    
}
