namespace DownloadCALVENIXInvoices
{
    partial class FormMaHoa
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textEdit_Chuoi = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_Equal = new DevExpress.XtraEditors.TextEdit();
            this.Chuỗi = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.button_MaHoa = new System.Windows.Forms.Button();
            this.button_GiaiMa = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Chuoi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Equal.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit_Chuoi
            // 
            this.textEdit_Chuoi.Location = new System.Drawing.Point(69, 9);
            this.textEdit_Chuoi.Name = "textEdit_Chuoi";
            this.textEdit_Chuoi.Size = new System.Drawing.Size(629, 22);
            this.textEdit_Chuoi.TabIndex = 0;
            // 
            // textEdit_Equal
            // 
            this.textEdit_Equal.Location = new System.Drawing.Point(69, 37);
            this.textEdit_Equal.Name = "textEdit_Equal";
            this.textEdit_Equal.Size = new System.Drawing.Size(629, 22);
            this.textEdit_Equal.TabIndex = 1;
            // 
            // Chuỗi
            // 
            this.Chuỗi.Location = new System.Drawing.Point(12, 40);
            this.Chuỗi.Name = "Chuỗi";
            this.Chuỗi.Size = new System.Drawing.Size(40, 15);
            this.Chuỗi.TabIndex = 3;
            this.Chuỗi.Text = "Kết quả";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(37, 15);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Nguồn";
            // 
            // button_MaHoa
            // 
            this.button_MaHoa.Location = new System.Drawing.Point(69, 65);
            this.button_MaHoa.Name = "button_MaHoa";
            this.button_MaHoa.Size = new System.Drawing.Size(80, 29);
            this.button_MaHoa.TabIndex = 4;
            this.button_MaHoa.Text = "Mã hóa";
            this.button_MaHoa.UseVisualStyleBackColor = true;
            this.button_MaHoa.Click += new System.EventHandler(this.button_MaHoa_Click);
            // 
            // button_GiaiMa
            // 
            this.button_GiaiMa.Location = new System.Drawing.Point(165, 65);
            this.button_GiaiMa.Name = "button_GiaiMa";
            this.button_GiaiMa.Size = new System.Drawing.Size(80, 29);
            this.button_GiaiMa.TabIndex = 4;
            this.button_GiaiMa.Text = "Giải mã";
            this.button_GiaiMa.UseVisualStyleBackColor = true;
            this.button_GiaiMa.Click += new System.EventHandler(this.button_GiaiMa_Click);
            // 
            // FormMaHoa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(710, 261);
            this.Controls.Add(this.button_GiaiMa);
            this.Controls.Add(this.button_MaHoa);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.Chuỗi);
            this.Controls.Add(this.textEdit_Equal);
            this.Controls.Add(this.textEdit_Chuoi);
            this.Name = "FormMaHoa";
            this.Text = "FormMaHoa";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Chuoi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Equal.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit textEdit_Chuoi;
        private DevExpress.XtraEditors.TextEdit textEdit_Equal;
        private DevExpress.XtraEditors.LabelControl Chuỗi;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.Button button_MaHoa;
        private System.Windows.Forms.Button button_GiaiMa;
        
    }
}
