namespace GenerateVisioSvg
{
    partial class ExportToSharePointAdvancedSettingsForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToSharePointAdvancedSettingsForm));
            this.comboBoxAssetsLibrary = new System.Windows.Forms.ComboBox();
            this.comboBoxPagesLibrary = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.checkBoxSpUseModernPage = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textSpWebPartPageTitle = new System.Windows.Forms.TextBox();
            this.checkBoxSpTopNavLink = new System.Windows.Forms.CheckBox();
            this.checkBoxSpLeftNavLink = new System.Windows.Forms.CheckBox();
            this.checkBoxSpWebPartWidth = new System.Windows.Forms.TextBox();
            this.checkBoxSpWebPartEnableWidth = new System.Windows.Forms.CheckBox();
            this.checkBoxSpWebPartHeight = new System.Windows.Forms.TextBox();
            this.checkBoxSpWebPartEnableHeight = new System.Windows.Forms.CheckBox();
            this.checkBoxSpWebPartEnableTitle = new System.Windows.Forms.CheckBox();
            this.textSpWebPartTitle = new System.Windows.Forms.TextBox();
            this.checkBoxSpWebPartPage = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // comboBoxAssetsLibrary
            // 
            resources.ApplyResources(this.comboBoxAssetsLibrary, "comboBoxAssetsLibrary");
            this.comboBoxAssetsLibrary.FormattingEnabled = true;
            this.comboBoxAssetsLibrary.Name = "comboBoxAssetsLibrary";
            // 
            // comboBoxPagesLibrary
            // 
            resources.ApplyResources(this.comboBoxPagesLibrary, "comboBoxPagesLibrary");
            this.comboBoxPagesLibrary.FormattingEnabled = true;
            this.comboBoxPagesLibrary.Name = "comboBoxPagesLibrary";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // checkBoxSpUseModernPage
            // 
            resources.ApplyResources(this.checkBoxSpUseModernPage, "checkBoxSpUseModernPage");
            this.checkBoxSpUseModernPage.Name = "checkBoxSpUseModernPage";
            this.checkBoxSpUseModernPage.UseVisualStyleBackColor = true;
            this.checkBoxSpUseModernPage.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textSpWebPartPageTitle
            // 
            this.textSpWebPartPageTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textSpWebPartPageTitle, "textSpWebPartPageTitle");
            this.textSpWebPartPageTitle.Name = "textSpWebPartPageTitle";
            // 
            // checkBoxSpTopNavLink
            // 
            resources.ApplyResources(this.checkBoxSpTopNavLink, "checkBoxSpTopNavLink");
            this.checkBoxSpTopNavLink.Name = "checkBoxSpTopNavLink";
            this.checkBoxSpTopNavLink.UseVisualStyleBackColor = true;
            this.checkBoxSpTopNavLink.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // checkBoxSpLeftNavLink
            // 
            resources.ApplyResources(this.checkBoxSpLeftNavLink, "checkBoxSpLeftNavLink");
            this.checkBoxSpLeftNavLink.Name = "checkBoxSpLeftNavLink";
            this.checkBoxSpLeftNavLink.UseVisualStyleBackColor = true;
            this.checkBoxSpLeftNavLink.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // checkBoxSpWebPartWidth
            // 
            this.checkBoxSpWebPartWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.checkBoxSpWebPartWidth, "checkBoxSpWebPartWidth");
            this.checkBoxSpWebPartWidth.Name = "checkBoxSpWebPartWidth";
            // 
            // checkBoxSpWebPartEnableWidth
            // 
            resources.ApplyResources(this.checkBoxSpWebPartEnableWidth, "checkBoxSpWebPartEnableWidth");
            this.checkBoxSpWebPartEnableWidth.Name = "checkBoxSpWebPartEnableWidth";
            this.checkBoxSpWebPartEnableWidth.UseVisualStyleBackColor = true;
            this.checkBoxSpWebPartEnableWidth.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // checkBoxSpWebPartHeight
            // 
            this.checkBoxSpWebPartHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.checkBoxSpWebPartHeight, "checkBoxSpWebPartHeight");
            this.checkBoxSpWebPartHeight.Name = "checkBoxSpWebPartHeight";
            // 
            // checkBoxSpWebPartEnableHeight
            // 
            resources.ApplyResources(this.checkBoxSpWebPartEnableHeight, "checkBoxSpWebPartEnableHeight");
            this.checkBoxSpWebPartEnableHeight.Name = "checkBoxSpWebPartEnableHeight";
            this.checkBoxSpWebPartEnableHeight.UseVisualStyleBackColor = true;
            this.checkBoxSpWebPartEnableHeight.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // checkBoxSpWebPartEnableTitle
            // 
            resources.ApplyResources(this.checkBoxSpWebPartEnableTitle, "checkBoxSpWebPartEnableTitle");
            this.checkBoxSpWebPartEnableTitle.Name = "checkBoxSpWebPartEnableTitle";
            this.checkBoxSpWebPartEnableTitle.UseVisualStyleBackColor = true;
            this.checkBoxSpWebPartEnableTitle.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // textSpWebPartTitle
            // 
            this.textSpWebPartTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textSpWebPartTitle, "textSpWebPartTitle");
            this.textSpWebPartTitle.Name = "textSpWebPartTitle";
            // 
            // checkBoxSpWebPartPage
            // 
            resources.ApplyResources(this.checkBoxSpWebPartPage, "checkBoxSpWebPartPage");
            this.checkBoxSpWebPartPage.Name = "checkBoxSpWebPartPage";
            this.checkBoxSpWebPartPage.UseVisualStyleBackColor = true;
            this.checkBoxSpWebPartPage.CheckedChanged += new System.EventHandler(this.checkBoxSpTopNavLink_CheckedChanged);
            // 
            // ExportToSharePointAdvancedSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.checkBoxSpUseModernPage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textSpWebPartPageTitle);
            this.Controls.Add(this.checkBoxSpTopNavLink);
            this.Controls.Add(this.checkBoxSpLeftNavLink);
            this.Controls.Add(this.checkBoxSpWebPartWidth);
            this.Controls.Add(this.checkBoxSpWebPartEnableWidth);
            this.Controls.Add(this.checkBoxSpWebPartHeight);
            this.Controls.Add(this.checkBoxSpWebPartEnableHeight);
            this.Controls.Add(this.checkBoxSpWebPartEnableTitle);
            this.Controls.Add(this.textSpWebPartTitle);
            this.Controls.Add(this.checkBoxSpWebPartPage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.comboBoxAssetsLibrary);
            this.Controls.Add(this.comboBoxPagesLibrary);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Name = "ExportToSharePointAdvancedSettingsForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportToSharePointAdvancedSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.ExportToSharePointAdvancedSettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ComboBox comboBoxAssetsLibrary;
        private System.Windows.Forms.ComboBox comboBoxPagesLibrary;
        private System.Windows.Forms.CheckBox checkBoxSpUseModernPage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textSpWebPartPageTitle;
        private System.Windows.Forms.CheckBox checkBoxSpTopNavLink;
        private System.Windows.Forms.CheckBox checkBoxSpLeftNavLink;
        private System.Windows.Forms.TextBox checkBoxSpWebPartWidth;
        private System.Windows.Forms.CheckBox checkBoxSpWebPartEnableWidth;
        private System.Windows.Forms.TextBox checkBoxSpWebPartHeight;
        private System.Windows.Forms.CheckBox checkBoxSpWebPartEnableHeight;
        private System.Windows.Forms.CheckBox checkBoxSpWebPartEnableTitle;
        private System.Windows.Forms.TextBox textSpWebPartTitle;
        private System.Windows.Forms.CheckBox checkBoxSpWebPartPage;
    }
}
