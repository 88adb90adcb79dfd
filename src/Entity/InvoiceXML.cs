/*
 * Flattens one invoice document into a single row of strings, one property per element. The
 * properties are grouped by name prefix: TTChung, NDHDon with its NBan and NMua sub-groups,
 * DSHHDVu and HHDVu, TToan, TTCQT, then the signature fields. Every property, amounts and dates
 * included, is a string, so any sum or comparison needs parsing first, and a missing value is null
 * rather than zero. HHDVu has one set of item fields, so one row stores at most one item's values
 * in these columns.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DownloadCALVENIXInvoices.Entity
{
    public  class InvoiceXML
    {
        /// <summary>
        /// InvoicecID is the only Guid property and the [Key]; every other member is text.
        /// </summary>
        [Key]
        public Guid InvoicecID { get; set; }
        public string HDon { get; set; }
        public string DLHDonID { get; set; }
        public string TTChung { get; set; }
        public string TTChungPBan { get; set; }
        public string TTChungTHDon { get; set; }
        public string TTChungKHMSHDon { get; set; }
        public string TTChungKHHDon { get; set; }
        public string TTChungSHDon { get; set; }
        public string TTChungTDLap { get; set; }
        public string TTChungTChat { get; set; }
        public string TTChungTChatHTHDBTThe { get; set; }
        public string TTChungTChatTDLHDBTThe { get; set; }
        public string TTChungTChatKHMSHDBTThe { get; set; }
        public string TTChungTChatKHHDBTThe { get; set; }
        public string TTChungTChatSHDBTThe { get; set; }
        public string TTChungDVTTe { get; set; }
        public string TTChungTGia { get; set; }
        /// <summary>
        /// The NDHDonNBan and NDHDonNMua groups mirror each other in name, tax code, address,
        /// phone, email, fax and bank account. The NMua group has no plain TTKhac member and adds
        /// HTTToan, so code treating both parties alike must allow for the difference.
        /// </summary>
        public string NDHDon { get; set; }
        public string NDHDonNBan { get; set; }
        public string NDHDonNBanTen { get; set; }
        public string NDHDonNBanMST { get; set; }
        public string NDHDonNBanDChi { get; set; }
        public string NDHDonNBanTTKhac { get; set; }
        public string NDHDonNBanTTKhacPhone { get; set; }
        public string NDHDonNBanTTKhacEmail { get; set; }
        public string NDHDonNBanTTKhacFax { get; set; }
        public string NDHDonNBanTTKhacAccountBank { get; set; }
        public string NDHDonNMua { get; set; }
        public string NDHDonNMuaTen { get; set; }
        public string NDHDonNMuaMST { get; set; }
        public string NDHDonNMuaDChi { get; set; }
        public string NDHDonNMuaTTKhacPhone { get; set; }
        public string NDHDonNMuaTTKhacEmail { get; set; }
        public string NDHDonNMuaTTKhacFax { get; set; }
        public string NDHDonNMuaTTKhacAccountBank { get; set; }
        public string NDHDonNMuaTTKhacHTTToan { get; set; }
        public string DSHHDVu { get; set; }
        public string HHDVu { get; set; }
        public string HHDVuTChat { get; set; }
        public string HHDVuSTT { get; set; }
        public string HHDVuTen { get; set; }
        public string HHDVuDVTinh { get; set; }
        public string HHDVuSLuong { get; set; }
        public string HHDVuDGia { get; set; }
        public string HHDVuTLCKhau { get; set; }
        public string HHDVuSTCKhau { get; set; }
        public string HHDVuThTien { get; set; }
        public string HHDVuTSuat { get; set; }
        public string HHDVuTTKhac { get; set; }
        public string TToan { get; set; }
        /// <summary>
        /// Per-rate totals come in trios of TSuat, TThue and ThTien that share a suffix: 0, 5, 10,
        /// KC and One. Code that walks the rates must name all five suffixes, and the One trio's
        /// last member is spelled ThTienone.
        /// </summary>
        public string TSuat0 { get; set; }
        public string TThue0 { get; set; }
        public string ThTien0 { get; set; }
        public string TSuat5 { get; set; }
        public string TThue5 { get; set; }
        public string ThTien5 { get; set; }
        public string TSuat10 { get; set; }
        public string TThue10 { get; set; }
        public string ThTien10 { get; set; }
        public string TSuatKC { get; set; }
        public string TThueKC { get; set; }
        public string ThTienKC { get; set; }
        public string TSuatOne { get; set; }
        public string TThueOne { get; set; }
        public string ThTienone { get; set; }
        /// <summary>
        /// The TToan members after the rate trios are separate strings for the overall figures.
        /// Nothing in this class derives them from the per-rate trios or checks them against those
        /// trios.
        /// </summary>
        public string TToanTgTHHDVu { get; set; }
        public string TToanTTCKTMai { get; set; }
        public string TToanTLPhi { get; set; }
        public string TToanTPhi { get; set; }
        public string TToanTgTTTBSo { get; set; }
        public string TToanTgTTTBChu { get; set; }
        public string TTKhac { get; set; }
        /// <summary>
        /// The TTCQT group repeats the KHMSHDon, KHHDon, SHDon and TDLap names already under
        /// TTChung, and TDLap also stands alone below. These are separate strings that this class
        /// does not keep in step.
        /// </summary>
        public string TTCQT { get; set; }
        public string TTCQTID { get; set; }
        public string TTCQTMCCQT { get; set; }
        public string TTCQTMSTNBan { get; set; }
        public string TTCQTKHMSHDon { get; set; }
        public string TTCQTKHHDon { get; set; }
        public string TTCQTSHDon { get; set; }
        public string TTCQTTDLap { get; set; }
        public string TTCQTSignature { get; set; }
        public string TDLap { get; set; }
        /// <summary>
        /// Signatures are stored as text in separate NBan, NMua and TCT fields, beside the DSCKS
        /// and CCKSKhac strings.
        /// </summary>
        public string DSCKS { get; set; }
        public string CCKSKhac { get; set; }
        public string NBanSignature { get; set; }
        public string NMuaSignature { get; set; }
        public string TCTSignature { get; set; }

        public InvoiceXML()
        {

        }
    }
}
