/*
 * A WinForms user control that collects a connection name, a username and a password. Its
 * properties read and write the text boxes directly, and any edit to the three fields raises
 * PropertiesChanged so a host page can re-check its inputs. The event starts with an empty
 * handler, so raising it never needs a null check.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Zalvelor.GuiComponents.GuiForms.CommonWizardPages
{
    public class UserNamePasswordControl : UserControl, IUserNamePasswordControl
    {
        private IContainer components;
        private System.Windows.Forms.TextBox textConnectionName;
        private System.Windows.Forms.MaskedTextBox maskedTextPassword;
        private System.Windows.Forms.Label labelStarUserName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label labelSourceName;
        private System.Windows.Forms.Label labelStarPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textUsername;

        /// <summary>
        /// Event for username or password changed.
        /// </summary>
        public event ActionEventHandler PropertiesChanged = () => { };

        public UserNamePasswordControl()
        {
            // Every field stays null until this call creates the controls, so properties and
            // HideUsernameAndPasswordInput fail if used before it.
            InitializeComponent();
        }

        /// <summary>
        /// Only the credential inputs, their captions and their red required-field stars are
        /// hidden. The connection name row stays visible. The hidden boxes keep their text, so
        /// UserName and Password still return whatever they held.
        /// </summary>
        public void HideUsernameAndPasswordInput()
        {
            textUsername.Visible = false;
            lblUsername.Visible = false;
            labelStarUserName.Visible = false;
            maskedTextPassword.Visible = false;
            labelPassword.Visible = false;
            labelStarPassword.Visible = false;
        }

        /// <summary>
        /// Gets or sets the connection name.
        /// </summary>
        /// <value>The name of the connection.</value>
        public string ConnectionName
        {
            get { return textConnectionName.Text; }
            set { textConnectionName.Text = value; }
        }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get { return textUsername.Text; }
            set { textUsername.Text = value; }
        }

        /// <summary>
        /// Gets or sets the user name caption.
        /// </summary>
        /// <value>The caption.</value>
        public string UserNameCaption
        {
            get { return lblUsername.Text; }
            set { lblUsername.Text = value; }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return maskedTextPassword.Text; }
            set { maskedTextPassword.Text = value; }
        }

        /// <summary>
        /// Setting ConnectionName, UserName or Password from code also raises TextChanged when the
        /// text differs, so it fires PropertiesChanged just as typing does.
        /// </summary>
        private void textConnectionName_TextChanged(object sender, EventArgs e)
        {
            PropertiesChanged();
        }

        private void textUsername_TextChanged(object sender, EventArgs e)
        {
            PropertiesChanged();
        }

        private void maskedTextPassword_TextChanged(object sender, EventArgs e)
        {
            PropertiesChanged();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed through the base call. This branch only releases the
            // components container, when disposing is true and one exists.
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
            this.textConnectionName = new System.Windows.Forms.TextBox();
            this.maskedTextPassword = new System.Windows.Forms.MaskedTextBox();
            this.labelStarUserName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.labelSourceName = new System.Windows.Forms.Label();
            this.labelStarPassword = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textUsername = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.textConnectionName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.textConnectionName.Location = new System.Drawing.Point(95, 3);
            this.textConnectionName.Name = "textConnectionName";
            this.textConnectionName.Size = new System.Drawing.Size(160, 21);
            this.textConnectionName.TabIndex = 20;
            this.textConnectionName.TextChanged += new System.EventHandler(this.textConnectionName_TextChanged);
            this.maskedTextPassword.Culture = new System.Globalization.CultureInfo("");
            this.maskedTextPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.maskedTextPassword.Location = new System.Drawing.Point(95, 61);
            this.maskedTextPassword.Name = "maskedTextPassword";
            this.maskedTextPassword.PasswordChar = '*';
            this.maskedTextPassword.Size = new System.Drawing.Size(160, 21);
            this.maskedTextPassword.TabIndex = 22;
            this.maskedTextPassword.TextChanged += new System.EventHandler(this.maskedTextPassword_TextChanged);
            this.labelStarUserName.AutoSize = true;
            this.labelStarUserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelStarUserName.ForeColor = System.Drawing.Color.Red;
            this.labelStarUserName.Location = new System.Drawing.Point(-3, 34);
            this.labelStarUserName.Name = "labelStarUserName";
            this.labelStarUserName.Size = new System.Drawing.Size(13, 13);
            this.labelStarUserName.TabIndex = 24;
            this.labelStarUserName.Text = "*";
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label7.Location = new System.Drawing.Point(7, 5);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 13);
            this.label7.TabIndex = 26;
            this.label7.Text = "Source name";
            this.lblUsername.AutoSize = true;
            this.lblUsername.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblUsername.Location = new System.Drawing.Point(7, 34);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(55, 13);
            this.lblUsername.TabIndex = 27;
            this.lblUsername.Text = "Username";
            this.labelSourceName.AutoSize = true;
            this.labelSourceName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelSourceName.ForeColor = System.Drawing.Color.Red;
            this.labelSourceName.Location = new System.Drawing.Point(-3, 6);
            this.labelSourceName.Name = "labelSourceName";
            this.labelSourceName.Size = new System.Drawing.Size(13, 13);
            this.labelSourceName.TabIndex = 28;
            this.labelSourceName.Text = "*";
            this.labelStarPassword.AutoSize = true;
            this.labelStarPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelStarPassword.ForeColor = System.Drawing.Color.Red;
            this.labelStarPassword.Location = new System.Drawing.Point(-3, 64);
            this.labelStarPassword.Name = "labelStarPassword";
            this.labelStarPassword.Size = new System.Drawing.Size(13, 13);
            this.labelStarPassword.TabIndex = 23;
            this.labelStarPassword.Text = "*";
            this.labelPassword.AutoSize = true;
            this.labelPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelPassword.Location = new System.Drawing.Point(7, 64);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(53, 13);
            this.labelPassword.TabIndex = 25;
            this.labelPassword.Text = "Password";
            this.textUsername.Location = new System.Drawing.Point(95, 32);
            this.textUsername.Name = "textUsername";
            this.textUsername.Size = new System.Drawing.Size(160, 20);
            this.textUsername.TabIndex = 21;
            this.textUsername.TextChanged += new System.EventHandler(this.textUsername_TextChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textConnectionName);
            this.Controls.Add(this.maskedTextPassword);
            this.Controls.Add(this.labelStarUserName);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.labelSourceName);
            this.Controls.Add(this.labelStarPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textUsername);
            this.Name = "UserNamePasswordControl";
            this.Size = new System.Drawing.Size(314, 98);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
