namespace QCC_TOOL
{
    partial class Form_Reg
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
            this.labelreg = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.labelinfo = new System.Windows.Forms.Label();
            this.textBoxReg = new System.Windows.Forms.TextBox();
            this.textBoxmain = new System.Windows.Forms.TextBox();
            this.button_reg = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelreg
            // 
            this.labelreg.AutoSize = true;
            this.labelreg.Location = new System.Drawing.Point(23, 20);
            this.labelreg.Name = "labelreg";
            this.labelreg.Size = new System.Drawing.Size(53, 12);
            this.labelreg.TabIndex = 0;
            this.labelreg.Text = "机器码：";
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(115, 17);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.ReadOnly = true;
            this.textBoxCode.Size = new System.Drawing.Size(219, 21);
            this.textBoxCode.TabIndex = 1;
            // 
            // labelinfo
            // 
            this.labelinfo.AutoSize = true;
            this.labelinfo.Location = new System.Drawing.Point(23, 52);
            this.labelinfo.Name = "labelinfo";
            this.labelinfo.Size = new System.Drawing.Size(53, 12);
            this.labelinfo.TabIndex = 2;
            this.labelinfo.Text = "注册码：";
            // 
            // textBoxReg
            // 
            this.textBoxReg.Location = new System.Drawing.Point(115, 49);
            this.textBoxReg.Name = "textBoxReg";
            this.textBoxReg.Size = new System.Drawing.Size(219, 21);
            this.textBoxReg.TabIndex = 3;
            // 
            // textBoxmain
            // 
            this.textBoxmain.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.textBoxmain.Location = new System.Drawing.Point(23, 82);
            this.textBoxmain.Name = "textBoxmain";
            this.textBoxmain.ReadOnly = true;
            this.textBoxmain.Size = new System.Drawing.Size(230, 21);
            this.textBoxmain.TabIndex = 5;
            this.textBoxmain.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // button_reg
            // 
            this.button_reg.Location = new System.Drawing.Point(259, 81);
            this.button_reg.Name = "button_reg";
            this.button_reg.Size = new System.Drawing.Size(75, 23);
            this.button_reg.TabIndex = 4;
            this.button_reg.Text = "注册";
            this.button_reg.UseVisualStyleBackColor = true;
            this.button_reg.Click += new System.EventHandler(this.button_reg_Click);
            // 
            // Form_Reg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 121);
            this.Controls.Add(this.button_reg);
            this.Controls.Add(this.textBoxmain);
            this.Controls.Add(this.textBoxReg);
            this.Controls.Add(this.labelinfo);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.labelreg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Reg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "注册";
            this.Load += new System.EventHandler(this.Form_Reg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelreg;
        private System.Windows.Forms.TextBox textBoxCode;
        private System.Windows.Forms.Label labelinfo;
        private System.Windows.Forms.TextBox textBoxReg;
        private System.Windows.Forms.TextBox textBoxmain;
        private System.Windows.Forms.Button button_reg;
    }
}
