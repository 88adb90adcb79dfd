/*
 * Part of a DevExpress form that picks a CRM server, queries invoice lists by number range and
 * series, and starts background workers for checking and downloading. On load the server combo box
 * is bound to the list from ControllerCRM.CRMServer, showing ManagerSite and giving CRMServerId as
 * its selected value. The check and download button handlers each copy combo box selections into
 * fields on the UI thread, lock part of the form, and start their worker only when it is idle.
 * GetListInvoiceOneToNumber fills one list per ticked status checkbox from ControllerInvoice, adds
 * the list sizes to a shared counter, and sets _check and _message when nothing was found.
 */
using DevExpress.Spreadsheet;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DownloadCALVENIXInvoices.Controller;
using DownloadCALVENIXInvoices.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DownloadCALVENIXInvoices
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region variable

        private XtraReport report;
        private UsersCRMCustomer _usernameparent;
        /// <summary>
        /// Holds the series Guid stored by the download button; new Guid() equals Guid.Empty, which
        /// is also what that handler stores when no series is selected.
        /// </summary>
        private Guid _comboxServiceSelectValue = new Guid();
        private string _comboxServiceSelectText;
        /// <summary>
        /// Set from the server combo box in the check handler, and passed as the server argument to
        /// every ControllerInvoice query in GetListInvoiceOneToNumber.
        /// </summary>
        private Guid _comboxSelectValue = new Guid();

        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement1;
        private DevExpress.XtraBars.TabFormPage tabFormPage1;
        private DevExpress.XtraLayout.LayoutControlGroup groupControl2item;
        private Label label1;
        private Label label2;
        private ComboBox comboBox_ListCRMServer;
        private Label label3;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Check;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl_Action;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_DownloadInvoice;
        private DevExpress.XtraEditors.SimpleButton simpleButton_DownloadInvoice;
        private Label label5;
        private Label label_AmountNumberDownload;
        private Label label4;
        private Label label_ViewInforAmountNumber;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl_Infomation;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_Infomation;
        private SpinEdit spinEdit_ToNumber;
        private SpinEdit spinEdit_FromNumber;
        private Label label6;
        private ComboBox comboBox_ListSeriInvoice;
        private DevExpress.XtraEditors.LabelControl labelControl_Handeling;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl_Handeling;

        private DevExpress.XtraEditors.ButtonEdit buttonEdit_Path;

        private Label label7;
        private DevExpress.XtraEditors.DateEdit dateEdit_FromDate;
        private DevExpress.XtraEditors.DateEdit dateEdit_ToDate;
        private Label label11;
        private Label label10;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DownloadXML;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DownloadPdf;
        private DevExpress.XtraEditors.RadioGroup radioGroup_SelectNumberOrDate;
        private DevExpress.XtraEditors.RadioGroup radioGroup_SelectDateType;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ChangeAccount;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private int AmountInvoiceDownload = 0;//Biến tạm để đếm số hóa đơn nạp vào List
        //Khởi tạo List để lưu các HĐ ở các trạng thái từ server hoặc database

        private List<ListInvoiceGTGTOne> _ListInvoiceOneHoanTat = new List<ListInvoiceGTGTOne>();
        /// <summary>
        /// Each GetListInvoiceOneToNumber call replaces the list for a ticked status with the new
        /// query result instead of appending to it, so earlier contents are dropped.
        /// </summary>
        private List<ListInvoiceGTGTOne> _ListInvoiceOneHuy = new List<ListInvoiceGTGTOne>();
        private List<ListInvoiceGTGTOne> _ListInvoiceOneLoi = new List<ListInvoiceGTGTOne>();
        private List<ListInvoiceGTGT> _ListInvoiceNTSHoanTat = new List<ListInvoiceGTGT>();
        private List<ListInvoiceGTGT> _ListInvoiceNTSHuy = new List<ListInvoiceGTGT>();
        private List<ListInvoiceGTGT> _ListInvoiceNTSLoi = new List<ListInvoiceGTGT>();
        private List<ListInvoiceSale> _ListInvoiceSaleHoanTat = new List<ListInvoiceSale>();
        private List<ListInvoiceSale> _ListInvoiceSaleHuy = new List<ListInvoiceSale>();
        private List<ListInvoiceSale> _ListInvoiceSaleLoi = new List<ListInvoiceSale>();

        //Gia trị truyền vào
        /// <summary>
        /// số bắt đầu
        /// </summary>
        private int _fromNumber = 0;

        /// <summary>
        /// số kết thúc
        /// </summary>
        private int _toNumber = 0;

        /// <summary>
        /// mã số thuế người bán
        /// </summary>
        private string _sellerTaxCode = "";

        /// <summary>
        /// Kí hiệu thông
        /// </summary>
        private string _invoiceSeri = "";

        private Guid _parentCustomerId = Guid.Empty;
        private DateTime _datedateEdit_FromDate;
        private DateTime _datedateEdit_ToDate;
        private DevExpress.XtraEditors.CheckEdit checkEdit_HDLoi;
        private DevExpress.XtraEditors.CheckEdit checkEdit_HDDaHuy;
        private DevExpress.XtraEditors.CheckEdit checkEdit_HDHoanTat;
        /// <summary>
        /// Started by simpleButton_Check_Click when it is not already busy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker_Check;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBar_Check;
        private DevExpress.XtraEditors.LabelControl labelControl_Check;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Download;
        private DevExpress.XtraEditors.SimpleButton simpleButton_CancelAction;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DownloadPdfConvert;

        private int CountItem = 0;
        private int linenumber = 0;
        private int demSoDong = 1;
        /// <summary>
        /// Starts true; GetListInvoiceOneToNumber sets it to false, together with _message, when
        /// the ticked statuses return no invoices.
        /// </summary>
        private bool _check = true;
        private string _message = "";
        private string AmountNumberDownload = "";
        private bool _checkUpProcess = false;
        private Label label_CompanyName;
        private DevExpress.XtraEditors.SimpleButton simpleButton_PrintInvoice;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Print;
        private DevExpress.XtraEditors.TextEdit textEdit_MST;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.ButtonEdit textEdit_MSTBuyer;
        private DevExpress.XtraEditors.CheckEdit checkEdit_MSTBuyer;
        private DevExpress.XtraEditors.SimpleButton simpleButtonExportExcel;
        private System.ComponentModel.BackgroundWorker backgroundWorker_ExportExcel;
        private System.ComponentModel.IContainer components = null;

        #endregion variable

        public MainView()
        {
            InitializeComponent();
            // A new CultureInfo is built from the current culture's name because the instance
            // already on the thread can be read-only, while this copy can be changed. With the
            // separators below, 1234.5 formats on this thread as "1.234,5", and parsing expects
            // the same form. Only the current thread's culture is replaced here.
            var culture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            culture.NumberFormat.NumberDecimalSeparator = ",";
            culture.NumberFormat.NumberGroupSeparator = ".";
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        private void InitializeBindings()
        {
        }

        #region Tab kiểm tra tải HĐ

        private void simpleButton_Check_Click(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is already running, so
            // a repeated click during a check does nothing.
            if (!this.backgroundWorker_Check.IsBusy)
            {
                //Disable chi tiết thông tin action
                xtraTabControl_Infomation.Enabled = false;
                //Visible labeltrạng thái hành động
                labelControl_Check.Visible = true;
                marqueeProgressBar_Check.Visible = true;
                labelControl_Check.Text = "Bắt đầu kiểm tra";
                // The selection is read on the UI thread and kept in _comboxSelectValue, which
                // GetListInvoiceOneToNumber later passes to ControllerInvoice.
                _comboxSelectValue = (Guid)comboBox_ListCRMServer.SelectedValue;
                // The value 10 reaches the worker's DoWork handler as its argument.
                this.backgroundWorker_Check.RunWorkerAsync(10);
            }
        }

        /// <summary>
        /// Rewrites one named connection string in the executable's own config file, then reloads
        /// that section so later ConfigurationManager.ConnectionStrings lookups in this process see
        /// the new value instead of the cached one. Removing the key before adding it leaves a
        /// single entry under that name, whether or not it existed before.
        /// </summary>
        public static void EditConnectionString(string key, string value)
        {
            //Open App.Config of executable
            System.Configuration.Configuration config =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Remove 'connectionStrings' section from the 'config' object.
            config.ConnectionStrings.ConnectionStrings.Remove(key);
            // Add a 'connectionString' element to the 'connectionStrings' section.
            config.ConnectionStrings.ConnectionStrings.Add(new
                ConnectionStringSettings(key, value));
            // Save the configuration file.
            config.Save(ConfigurationSaveMode.Modified);
            // Force a reload of a changed section.
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        private void MainView_Load(object sender, EventArgs e)
        {
            // Load danh sách các link truy cập theo CRM
            List<CRMServer> crmServers = DownloadCALVENIXInvoices.Controller.ControllerCRM.CRMServer();
            // DisplayMember and ValueMember are set after DataSource, so SelectedValue gives each
            // CRMServer's CRMServerId, which the check handler casts to Guid.
            comboBox_ListCRMServer.DataSource = crmServers;
            comboBox_ListCRMServer.DisplayMember = "ManagerSite";
            comboBox_ListCRMServer.ValueMember = "CRMServerId";

            // Blocks the UI thread for about one second in total (10 sleeps of 100 ms) before the
            // form is first shown.
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Queries invoices numbered from _fromNumber to _toNumber in series _invoiceSeri, making
        /// one query per ticked status checkbox. The parameters shadow the fields of the same name,
        /// so those three fields are not read here, but _sellerTaxCode is read from its field.
        /// Returns true only when the ticked queries found nothing, after setting _check to false
        /// and filling _message.
        /// </summary>
        private bool GetListInvoiceOneToNumber(int _fromNumber, int _toNumber, string _invoiceSeri)
        {
            //TH0: Check hoàn tất
            if(checkEdit_HDHoanTat.Checked == true)
            {
                this._ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);
                // An empty first result triggers the second query, the AtServerDestinationHoanTat
                // method. The Huy and Loi branches below instead try their second query only when
                // the first returns null.
                if(this._ListInvoiceOneHoanTat.Count == 0)
                {
                    this._ListInvoiceOneHoanTat = ControllerInvoice.GetListInvoiceOneToNumberHoanTatAtServerDestinationHoanTat(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);

                }
                // Counts are added to AmountInvoiceDownload, which this method never resets. For
                // example, 3 completed and 2 cancelled invoices raise it by 5.
                this.AmountInvoiceDownload += this._ListInvoiceOneHoanTat.Count;
            }
            //TH1: Check có hủy đơn
            if (checkEdit_HDDaHuy.Checked == true)
            {
                this._ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuy(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);
                if(this._ListInvoiceOneHuy == null)
                {
                    this._ListInvoiceOneHuy = ControllerInvoice.GetListInvoiceOneToNumberHuyAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);
                }
                this.AmountInvoiceDownload += this._ListInvoiceOneHuy.Count;
            }
            //TH2: Có hóa lỗi
            if (checkEdit_HDLoi.Checked == true)
            {
                this._ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoi(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);
                if(this._ListInvoiceOneLoi == null)
                {
                    this._ListInvoiceOneLoi = ControllerInvoice.GetListInvoiceOneToNumberLoiAtServerDestination(_comboxSelectValue, _fromNumber, _toNumber, _invoiceSeri, this._sellerTaxCode);
                }
                this.AmountInvoiceDownload += this._ListInvoiceOneLoi.Count;
            }
            // The test uses the running total. With no box ticked the total is unchanged, so
            // starting from 0 it stays 0 and the method reports nothing found.
            if (AmountInvoiceDownload == 0)
            {
                this._check = false;
                this._message = "Không tìm thấy HĐ nào cần tải";
                return true;
            }
            else
                return false;
        }

        private void simpleButton_DownloadInvoice_Click(object sender, EventArgs e)
        {
            // This uses the same idle check as the check button, because a second RunWorkerAsync
            // on a busy worker would throw.
            if (!this.backgroundWorker_Download.IsBusy)
            {
                //Disable chi tiết thông tin action
                xtraTabControl_Action.Enabled = false;
                //Visible và enable button Hủy tải hóa đơn.
                this.simpleButton_CancelAction.Visible = true;
                // The cancel button is shown, enabled and relabelled each time a download starts
                // here.
                this.simpleButton_CancelAction.Enabled = true;
                this.simpleButton_CancelAction.Text = "Hủy tải hóa đơn";

                // The series id and text are captured on the UI thread for the download worker,
                // like the server id in the check handler. No selection gives the empty Guid, whose
                // service the worker does not find.
                _comboxServiceSelectValue = (Guid?)comboBox_ListSeriInvoice.SelectedValue ?? Guid.Empty;
                _comboxServiceSelectText = comboBox_ListSeriInvoice.Text;
                // As in the check handler, 10 becomes the DoWork argument. xtraTabControl_Action
                // is disabled above, and nothing in this handler turns it back on.
                this.backgroundWorker_Download.RunWorkerAsync(10);
            }
        }

        #endregion Tab kiểm tra tải HĐ
    }
}
