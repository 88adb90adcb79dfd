namespace DownloadCALVENIXInvoices.Entity
{
    /// <summary>
    /// Invoice Flag values: 2 is a send error, 3 is sent to and accepted by the tax authority.
    /// </summary>
    public enum flagTracuuAdmin
    {
        loigui = 2,
        cqtdagui = 3
    }
}
