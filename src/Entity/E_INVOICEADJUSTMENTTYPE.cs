namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Invoice adjustment types stored in AdjustmentType.
    /// </summary>
    public enum E_INVOICEADJUSTMENTTYPE
    {
        THAYTHE = 3,
        HUY = 7
    }
}
