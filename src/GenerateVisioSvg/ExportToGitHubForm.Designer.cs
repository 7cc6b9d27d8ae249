namespace GenerateVisioSvg
{
    partial class ExportToGitHubForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToGitHubForm));
            this.labelRepository = new System.Windows.Forms.Label();
            this.tbRepository = new System.Windows.Forms.TextBox();
            this.labelToken = new System.Windows.Forms.Label();
            this.tbToken = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.comboBoxExtension = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbSupportFiles = new System.Windows.Forms.ComboBox();
            this.checkBoxOpenPublishedFile = new System.Windows.Forms.CheckBox();
            this.btnPublish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelRepository
            // 
            resources.ApplyResources(this.labelRepository, "labelRepository");
            this.labelRepository.Name = "labelRepository";
            // 
            // tbRepository
            // 
            resources.ApplyResources(this.tbRepository, "tbRepository");
            this.tbRepository.Name = "tbRepository";
            // 
            // labelToken
            // 
            resources.ApplyResources(this.labelToken, "labelToken");
            this.labelToken.Name = "labelToken";
            // 
            // tbToken
            // 
            resources.ApplyResources(this.tbToken, "tbToken");
            this.tbToken.Name = "tbToken";
            this.tbToken.UseSystemPasswordChar = true;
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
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
            // checkBoxOpenPublishedFile
            // 
            resources.ApplyResources(this.checkBoxOpenPublishedFile, "checkBoxOpenPublishedFile");
            this.checkBoxOpenPublishedFile.Name = "checkBoxOpenPublishedFile";
            this.checkBoxOpenPublishedFile.UseVisualStyleBackColor = true;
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
            // ExportToGitHubForm
            // 
            this.AcceptButton = this.btnPublish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPublish);
            this.Controls.Add(this.checkBoxOpenPublishedFile);
            this.Controls.Add(this.cbSupportFiles);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBoxExtension);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbToken);
            this.Controls.Add(this.labelToken);
            this.Controls.Add(this.tbRepository);
            this.Controls.Add(this.labelRepository);
            this.Name = "ExportToGitHubForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelRepository;
        private System.Windows.Forms.TextBox tbRepository;
        private System.Windows.Forms.Label labelToken;
        private System.Windows.Forms.TextBox tbToken;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.ComboBox comboBoxExtension;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbSupportFiles;
        private System.Windows.Forms.CheckBox checkBoxOpenPublishedFile;
        private System.Windows.Forms.Button btnPublish;
        private System.Windows.Forms.Button btnCancel;
    }
}
