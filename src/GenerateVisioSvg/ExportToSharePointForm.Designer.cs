namespace GenerateVisioSvg
{
    partial class ExportToSharePointForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToSharePointForm));
            this.tbSiteUrl = new System.Windows.Forms.ComboBox();
            this.labelSite = new System.Windows.Forms.Label();
            this.btnPublish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbAuthenticationDetails = new System.Windows.Forms.GroupBox();
            this.linkLabelForceLogout = new System.Windows.Forms.LinkLabel();
            this.cbRememberPassword = new System.Windows.Forms.CheckBox();
            this.cbAuthentication = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.cbUseCurrentUserCredentials = new System.Windows.Forms.CheckBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.cbSupportFiles = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnAdvancedSettings = new System.Windows.Forms.Button();
            this.comboBoxExtension = new System.Windows.Forms.ComboBox();
            this.checkBoxOpenPublishedFile = new System.Windows.Forms.CheckBox();
            this.gbAuthenticationDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSiteUrl
            // 
            this.tbSiteUrl.FormattingEnabled = true;
            resources.ApplyResources(this.tbSiteUrl, "tbSiteUrl");
            this.tbSiteUrl.Name = "tbSiteUrl";
            this.tbSiteUrl.SelectedIndexChanged += new System.EventHandler(this.tbSiteUrl_SelectedIndexChanged);
            this.tbSiteUrl.TextUpdate += new System.EventHandler(this.tbSiteUrl_TextUpdate);
            // 
            // labelSite
            // 
            resources.ApplyResources(this.labelSite, "labelSite");
            this.labelSite.Name = "labelSite";
            // 
            // btnPublish
            // 
            resources.ApplyResources(this.btnPublish, "btnPublish");
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.UseVisualStyleBackColor = true;
            this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbAuthenticationDetails
            // 
            resources.ApplyResources(this.gbAuthenticationDetails, "gbAuthenticationDetails");
            this.gbAuthenticationDetails.Controls.Add(this.linkLabelForceLogout);
            this.gbAuthenticationDetails.Controls.Add(this.cbRememberPassword);
            this.gbAuthenticationDetails.Controls.Add(this.cbAuthentication);
            this.gbAuthenticationDetails.Controls.Add(this.label2);
            this.gbAuthenticationDetails.Controls.Add(this.btnConnect);
            this.gbAuthenticationDetails.Controls.Add(this.tbUsername);
            this.gbAuthenticationDetails.Controls.Add(this.cbUseCurrentUserCredentials);
            this.gbAuthenticationDetails.Controls.Add(this.tbPassword);
            this.gbAuthenticationDetails.Controls.Add(this.label4);
            this.gbAuthenticationDetails.Controls.Add(this.label3);
            this.gbAuthenticationDetails.Name = "gbAuthenticationDetails";
            this.gbAuthenticationDetails.TabStop = false;
            // 
            // linkLabelForceLogout
            // 
            resources.ApplyResources(this.linkLabelForceLogout, "linkLabelForceLogout");
            this.linkLabelForceLogout.Name = "linkLabelForceLogout";
            this.linkLabelForceLogout.TabStop = true;
            this.linkLabelForceLogout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelForceLogout_LinkClicked);
            // 
            // cbRememberPassword
            // 
            resources.ApplyResources(this.cbRememberPassword, "cbRememberPassword");
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.UseVisualStyleBackColor = true;
            // 
            // cbAuthentication
            // 
            resources.ApplyResources(this.cbAuthentication, "cbAuthentication");
            this.cbAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAuthentication.FormattingEnabled = true;
            this.cbAuthentication.Items.AddRange(new object[] {
            resources.GetString("cbAuthentication.Items"),
            resources.GetString("cbAuthentication.Items1"),
            resources.GetString("cbAuthentication.Items2"),
            resources.GetString("cbAuthentication.Items3"),
            resources.GetString("cbAuthentication.Items4")});
            this.cbAuthentication.Name = "cbAuthentication";
            this.cbAuthentication.SelectedIndexChanged += new System.EventHandler(this.cbAuthentication_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btConnect_Click);
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            // 
            // cbUseCurrentUserCredentials
            // 
            resources.ApplyResources(this.cbUseCurrentUserCredentials, "cbUseCurrentUserCredentials");
            this.cbUseCurrentUserCredentials.Name = "cbUseCurrentUserCredentials";
            this.cbUseCurrentUserCredentials.UseVisualStyleBackColor = true;
            this.cbUseCurrentUserCredentials.CheckedChanged += new System.EventHandler(this.cbUseCurrentUserCredentials_CheckedChanged);
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name = "txtFileName";
            // 
            // cbSupportFiles
            // 
            resources.ApplyResources(this.cbSupportFiles, "cbSupportFiles");
            this.cbSupportFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSupportFiles.FormattingEnabled = true;
            this.cbSupportFiles.Items.AddRange(new object[] {
            resources.GetString("cbSupportFiles.Items"),
            resources.GetString("cbSupportFiles.Items1"),
            resources.GetString("cbSupportFiles.Items2")});
            this.cbSupportFiles.Name = "cbSupportFiles";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnAdvancedSettings
            // 
            resources.ApplyResources(this.btnAdvancedSettings, "btnAdvancedSettings");
            this.btnAdvancedSettings.Name = "btnAdvancedSettings";
            this.btnAdvancedSettings.UseVisualStyleBackColor = true;
            this.btnAdvancedSettings.Click += new System.EventHandler(this.btnAdvancedSettings_Click);
            // 
            // comboBoxExtension
            // 
            resources.ApplyResources(this.comboBoxExtension, "comboBoxExtension");
            this.comboBoxExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExtension.FormattingEnabled = true;
            this.comboBoxExtension.Items.AddRange(new object[] {
            resources.GetString("comboBoxExtension.Items"),
            resources.GetString("comboBoxExtension.Items1")});
            this.comboBoxExtension.Name = "comboBoxExtension";
            // 
            // checkBoxOpenPublishedFile
            // 
            resources.ApplyResources(this.checkBoxOpenPublishedFile, "checkBoxOpenPublishedFile");
            this.checkBoxOpenPublishedFile.Name = "checkBoxOpenPublishedFile";
            this.checkBoxOpenPublishedFile.UseVisualStyleBackColor = true;
            // 
            // ExportToSharePointForm
            // 
            this.AcceptButton = this.btnPublish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.checkBoxOpenPublishedFile);
            this.Controls.Add(this.comboBoxExtension);
            this.Controls.Add(this.cbSupportFiles);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.gbAuthenticationDetails);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdvancedSettings);
            this.Controls.Add(this.btnPublish);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelSite);
            this.Controls.Add(this.tbSiteUrl);
            this.Name = "ExportToSharePointForm";
            this.ShowIcon = false;
            this.gbAuthenticationDetails.ResumeLayout(false);
            this.gbAuthenticationDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox tbSiteUrl;
        private System.Windows.Forms.Label labelSite;
        private System.Windows.Forms.Button btnPublish;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbAuthenticationDetails;
        private System.Windows.Forms.CheckBox cbRememberPassword;
        private System.Windows.Forms.ComboBox cbAuthentication;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.CheckBox cbUseCurrentUserCredentials;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.ComboBox cbSupportFiles;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnAdvancedSettings;
        private System.Windows.Forms.LinkLabel linkLabelForceLogout;
        private System.Windows.Forms.ComboBox comboBoxExtension;
        private System.Windows.Forms.CheckBox checkBoxOpenPublishedFile;
    }
}
