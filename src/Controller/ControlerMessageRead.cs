/*
 * Reads signing details from an invoice XML string: each method reparses the whole string, selects
 * the NBan or CQT block under /HDon/DSCKS, and walks its Signature element down to a signing time
 * or a certificate subject name.
 */
using System;
using System.Xml;

namespace DownloadCALVENIXInvoices.Controller
{
    public static class ControlerMessageRead
    {
        public static DateTime ReadMessagedInvoiceDateTimeSignNguoiBan(string xml)
        {
            XmlDocument doc = new XmlDocument(); doc.LoadXml(xml);
            // If the root is not HDon or any element on the path is missing, a null node makes the
            // indexer chain throw NullReferenceException.
            XmlNode xmlNode = doc.DocumentElement.SelectSingleNode("/HDon/DSCKS/NBan");
            // DateTime.Parse follows the current culture, so a SigningTime in another format
            // throws FormatException.
            DateTime datetimeSign = DateTime.Parse(xmlNode["Signature"]["Object"]["SignatureProperties"]["SignatureProperty"]["SigningTime"].InnerText);
            return datetimeSign;
        }
        public static string ReadMessagedInvoiceNameCQT(string xml)
        {
            XmlDocument doc = new XmlDocument(); doc.LoadXml(xml);

            XmlNode xmlNode = doc.DocumentElement.SelectSingleNode("/HDon/DSCKS/CQT");
            string nameCQT = xmlNode["Signature"]["KeyInfo"]["X509Data"]["X509SubjectName"].InnerText;
            return nameCQT;
        }

        public static DateTime ReadMessagedInvoiceDateTimeSignCQT(string xml)
        {
            XmlDocument doc = new XmlDocument(); doc.LoadXml(xml);
            XmlNode xmlNode = doc.DocumentElement.SelectSingleNode("/HDon/DSCKS/CQT");
            DateTime datetimeSign = DateTime.Parse(xmlNode["Signature"]["Object"]["SignatureProperties"]["SignatureProperty"]["SigningTime"].InnerText);
            return datetimeSign;
        }


    }

}
