namespace LandaTo.Forms
{
    partial class FrmCatalog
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCatalog));
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlProperties = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageImage = new System.Windows.Forms.TabPage();
            this.picReal = new System.Windows.Forms.PictureBox();
            this.tabPageTechnical = new System.Windows.Forms.TabPage();
            this.picTechnical = new System.Windows.Forms.PictureBox();
            this.cmbSerie = new System.Windows.Forms.ComboBox();
            this.cmbConductive = new System.Windows.Forms.ComboBox();
            this.cmbStream = new System.Windows.Forms.ComboBox();
            this.chkInsertToEnd = new System.Windows.Forms.CheckBox();
            this.chkZoomAll = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbTypes = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbProduct = new System.Windows.Forms.ComboBox();
            this.btnExport = new System.Windows.Forms.LinkLabel();
            this.tabControl1.SuspendLayout();
            this.tabPageImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picReal)).BeginInit();
            this.tabPageTechnical.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTechnical)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlProperties
            // 
            resources.ApplyResources(this.pnlProperties, "pnlProperties");
            this.pnlProperties.Name = "pnlProperties";
            this.pnlProperties.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageImage);
            this.tabControl1.Controls.Add(this.tabPageTechnical);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageImage
            // 
            this.tabPageImage.Controls.Add(this.picReal);
            resources.ApplyResources(this.tabPageImage, "tabPageImage");
            this.tabPageImage.Name = "tabPageImage";
            this.tabPageImage.UseVisualStyleBackColor = true;
            // 
            // picReal
            // 
            resources.ApplyResources(this.picReal, "picReal");
            this.picReal.Image = global::LandaTo.Properties.Resources.no_img;
            this.picReal.Name = "picReal";
            this.picReal.TabStop = false;
            this.picReal.Click += new System.EventHandler(this.picReal_Click);
            // 
            // tabPageTechnical
            // 
            this.tabPageTechnical.Controls.Add(this.picTechnical);
            resources.ApplyResources(this.tabPageTechnical, "tabPageTechnical");
            this.tabPageTechnical.Name = "tabPageTechnical";
            this.tabPageTechnical.UseVisualStyleBackColor = true;
            // 
            // picTechnical
            // 
            resources.ApplyResources(this.picTechnical, "picTechnical");
            this.picTechnical.Image = global::LandaTo.Properties.Resources.no_img;
            this.picTechnical.Name = "picTechnical";
            this.picTechnical.TabStop = false;
            this.picTechnical.Click += new System.EventHandler(this.picTechnical_Click);
            // 
            // cmbSerie
            // 
            this.cmbSerie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSerie.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSerie, "cmbSerie");
            this.cmbSerie.Name = "cmbSerie";
            this.cmbSerie.SelectedIndexChanged += new System.EventHandler(this.cmbSerie_SelectedIndexChanged);
            // 
            // cmbConductive
            // 
            this.cmbConductive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConductive.FormattingEnabled = true;
            resources.ApplyResources(this.cmbConductive, "cmbConductive");
            this.cmbConductive.Name = "cmbConductive";
            this.cmbConductive.SelectedIndexChanged += new System.EventHandler(this.cmbConductive_SelectedIndexChanged);
            // 
            // cmbStream
            // 
            this.cmbStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStream.FormattingEnabled = true;
            resources.ApplyResources(this.cmbStream, "cmbStream");
            this.cmbStream.Name = "cmbStream";
            this.cmbStream.SelectedIndexChanged += new System.EventHandler(this.cmbStream_SelectedIndexChanged);
            // 
            // chkInsertToEnd
            // 
            resources.ApplyResources(this.chkInsertToEnd, "chkInsertToEnd");
            this.chkInsertToEnd.Checked = true;
            this.chkInsertToEnd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInsertToEnd.Name = "chkInsertToEnd";
            this.chkInsertToEnd.UseVisualStyleBackColor = true;
            // 
            // chkZoomAll
            // 
            resources.ApplyResources(this.chkZoomAll, "chkZoomAll");
            this.chkZoomAll.Name = "chkZoomAll";
            this.chkZoomAll.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cmbTypes
            // 
            this.cmbTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTypes.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTypes, "cmbTypes");
            this.cmbTypes.Name = "cmbTypes";
            this.cmbTypes.DropDown += new System.EventHandler(this.AdjustWidthComboBox_DropDown);
            this.cmbTypes.SelectedIndexChanged += new System.EventHandler(this.cmbTypes_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbProduct
            // 
            this.cmbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProduct.FormattingEnabled = true;
            resources.ApplyResources(this.cmbProduct, "cmbProduct");
            this.cmbProduct.Name = "cmbProduct";
            this.cmbProduct.DropDown += new System.EventHandler(this.AdjustWidthComboBox_DropDown);
            this.cmbProduct.SelectedIndexChanged += new System.EventHandler(this.cmbProduct_SelectedIndexChanged);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.TabStop = true;
            this.btnExport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnExport_LinkClicked);
            // 
            // FrmCatalog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbProduct);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbTypes);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkZoomAll);
            this.Controls.Add(this.chkInsertToEnd);
            this.Controls.Add(this.cmbStream);
            this.Controls.Add(this.cmbConductive);
            this.Controls.Add(this.cmbSerie);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pnlProperties);
            this.Controls.Add(this.btnOK);
            this.Name = "FrmCatalog";
            this.tabControl1.ResumeLayout(false);
            this.tabPageImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picReal)).EndInit();
            this.tabPageTechnical.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTechnical)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox pnlProperties;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageImage;
        private System.Windows.Forms.PictureBox picReal;
        private System.Windows.Forms.TabPage tabPageTechnical;
        private System.Windows.Forms.PictureBox picTechnical;
        private System.Windows.Forms.ComboBox cmbSerie;
        private System.Windows.Forms.ComboBox cmbConductive;
        private System.Windows.Forms.ComboBox cmbStream;
        private System.Windows.Forms.CheckBox chkInsertToEnd;
        private System.Windows.Forms.CheckBox chkZoomAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbTypes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbProduct;
        private System.Windows.Forms.LinkLabel btnExport;
    }
}
