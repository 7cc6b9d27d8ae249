using SvgExport.Properties;

namespace SvgExport
{
    partial class FormAbout
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            buttonOK = new System.Windows.Forms.Button();
            buttonOrderLicense = new System.Windows.Forms.Button();
            licenseInfo = new System.Windows.Forms.RichTextBox();
            buttonEnterLicense = new System.Windows.Forms.Button();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            tabControl = new System.Windows.Forms.TabControl();
            tabAbout = new System.Windows.Forms.TabPage();
            tabAppSettings = new System.Windows.Forms.TabPage();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            comboBoxLanguageLabel = new System.Windows.Forms.Label();
            comboBoxLanguage = new System.Windows.Forms.ComboBox();
            checkBoxEnableWebView2 = new System.Windows.Forms.CheckBox();
            checkBoxEnableLog = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            tabControl.SuspendLayout();
            tabAbout.SuspendLayout();
            tabAppSettings.SuspendLayout();
            SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // 
            // buttonOrderLicense
            // 
            resources.ApplyResources(buttonOrderLicense, "buttonOrderLicense");
            buttonOrderLicense.Name = "buttonOrderLicense";
            buttonOrderLicense.UseVisualStyleBackColor = true;
            buttonOrderLicense.Click += buttonOrderLicense_Click;
            // 
            // licenseInfo
            // 
            resources.ApplyResources(licenseInfo, "licenseInfo");
            licenseInfo.BackColor = System.Drawing.SystemColors.Window;
            licenseInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            licenseInfo.Name = "licenseInfo";
            licenseInfo.ReadOnly = true;
            licenseInfo.LinkClicked += licenseInfo_LinkClicked;
            // 
            // buttonEnterLicense
            // 
            resources.ApplyResources(buttonEnterLicense, "buttonEnterLicense");
            buttonEnterLicense.Name = "buttonEnterLicense";
            buttonEnterLicense.UseVisualStyleBackColor = true;
            buttonEnterLicense.Click += button1_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.About;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // tabControl
            // 
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Controls.Add(tabAbout);
            tabControl.Controls.Add(tabAppSettings);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            // 
            // tabAbout
            // 
            tabAbout.Controls.Add(licenseInfo);
            resources.ApplyResources(tabAbout, "tabAbout");
            tabAbout.Name = "tabAbout";
            tabAbout.UseVisualStyleBackColor = true;
            // 
            // tabAppSettings
            // 
            tabAppSettings.Controls.Add(label3);
            tabAppSettings.Controls.Add(label2);
            tabAppSettings.Controls.Add(label1);
            tabAppSettings.Controls.Add(linkLabel1);
            tabAppSettings.Controls.Add(comboBoxLanguageLabel);
            tabAppSettings.Controls.Add(comboBoxLanguage);
            tabAppSettings.Controls.Add(checkBoxEnableWebView2);
            tabAppSettings.Controls.Add(checkBoxEnableLog);
            resources.ApplyResources(tabAppSettings, "tabAppSettings");
            tabAppSettings.Name = "tabAppSettings";
            tabAppSettings.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(linkLabel1, "linkLabel1");
            linkLabel1.Name = "linkLabel1";
            linkLabel1.TabStop = true;
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // comboBoxLanguageLabel
            // 
            resources.ApplyResources(comboBoxLanguageLabel, "comboBoxLanguageLabel");
            comboBoxLanguageLabel.Name = "comboBoxLanguageLabel";
            // 
            // comboBoxLanguage
            // 
            comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLanguage.FormattingEnabled = true;
            resources.ApplyResources(comboBoxLanguage, "comboBoxLanguage");
            comboBoxLanguage.Name = "comboBoxLanguage";
            // 
            // checkBoxEnableWebView2
            // 
            resources.ApplyResources(checkBoxEnableWebView2, "checkBoxEnableWebView2");
            checkBoxEnableWebView2.Name = "checkBoxEnableWebView2";
            checkBoxEnableWebView2.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnableLog
            // 
            resources.ApplyResources(checkBoxEnableLog, "checkBoxEnableLog");
            checkBoxEnableLog.Name = "checkBoxEnableLog";
            checkBoxEnableLog.UseVisualStyleBackColor = true;
            // 
            // FormAbout
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabControl);
            Controls.Add(pictureBox1);
            Controls.Add(buttonOK);
            Controls.Add(buttonEnterLicense);
            Controls.Add(buttonOrderLicense);
            Name = "FormAbout";
            ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            tabControl.ResumeLayout(false);
            tabAbout.ResumeLayout(false);
            tabAppSettings.ResumeLayout(false);
            tabAppSettings.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonOrderLicense;
        private System.Windows.Forms.RichTextBox licenseInfo;
        private System.Windows.Forms.Button buttonEnterLicense;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabAbout;
        private System.Windows.Forms.TabPage tabAppSettings;
        private System.Windows.Forms.Label comboBoxLanguageLabel;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.CheckBox checkBoxEnableLog;
        private System.Windows.Forms.CheckBox checkBoxEnableWebView2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
