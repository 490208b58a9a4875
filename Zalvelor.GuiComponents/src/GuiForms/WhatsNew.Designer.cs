using System;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms {

    public partial class WhatsNew {
        #region Private fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkShowNextTime;
        private System.Windows.Forms.RichTextBox richWhatsNew;
        #endregion PRivate fields

        #region Construction and cleanup

        #region Clean up code


        /// <summary>
        /// <see cref="Control.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing"><see cref="Control.Dispose(bool)"/></param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Clean up code

        #endregion Construction and cleanup

        #region Methods

        private void InitializeComponent() {
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkShowNextTime = new System.Windows.Forms.CheckBox();
            this.richWhatsNew = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(208, 151);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(60, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // checkShowNextTime
            // 
            this.checkShowNextTime.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkShowNextTime.AutoSize = true;
            this.checkShowNextTime.Checked = true;
            this.checkShowNextTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShowNextTime.Location = new System.Drawing.Point(12, 127);
            this.checkShowNextTime.Name = "checkShowNextTime";
            this.checkShowNextTime.Size = new System.Drawing.Size(270, 17);
            this.checkShowNextTime.TabIndex = 1;
            this.checkShowNextTime.Text = "Show What\'s new window on next application start";
            this.checkShowNextTime.UseVisualStyleBackColor = true;
            // 
            // richWhatsNew
            // 
            this.richWhatsNew.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.richWhatsNew.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richWhatsNew.Location = new System.Drawing.Point(12, 14);
            this.richWhatsNew.Name = "richWhatsNew";
            this.richWhatsNew.ReadOnly = true;
            this.richWhatsNew.Size = new System.Drawing.Size(468, 107);
            this.richWhatsNew.TabIndex = 2;
            this.richWhatsNew.TabStop = false;
            this.richWhatsNew.Text = "";
            this.richWhatsNew.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richWhatsNew_LinkClicked);
            // 
            // WhatsNew
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(491, 180);
            this.Controls.Add(this.richWhatsNew);
            this.Controls.Add(this.checkShowNextTime);
            this.Controls.Add(this.buttonClose);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WhatsNew";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "What\'s ...";
            this.Load += new System.EventHandler(this.WhatsNew_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Methods
    }
}
