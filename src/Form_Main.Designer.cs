namespace QCC_TOOL
{
    partial class Form_Main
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
            this.buttonOpen = new System.Windows.Forms.Button();
            this.textBoxSelFW = new System.Windows.Forms.TextBox();
            this.buttonErase = new System.Windows.Forms.Button();
            this.comboBox_Port = new System.Windows.Forms.ComboBox();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.labelchip = new System.Windows.Forms.Label();
            this.labelbtadd = new System.Windows.Forms.Label();
            this.textBoxXtalTrim = new System.Windows.Forms.TextBox();
            this.labelbtxtal = new System.Windows.Forms.Label();
            this.labelbtname = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelbtcap = new System.Windows.Forms.Label();
            this.textBoxXtalCap = new System.Windows.Forms.TextBox();
            this.buttonRdALL = new System.Windows.Forms.Button();
            this.buttonWRAll = new System.Windows.Forms.Button();
            this.buttonWRName = new System.Windows.Forms.Button();
            this.buttonWRAdd = new System.Windows.Forms.Button();
            this.buttonWRTrim = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonBurn = new System.Windows.Forms.Button();
            this.buttonAutoBurn = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelport = new System.Windows.Forms.Label();
            this.textBoxmain = new System.Windows.Forms.TextBox();
            this.buttonWRCap = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.button_reg = new System.Windows.Forms.Button();
            this.textBox_chip = new System.Windows.Forms.TextBox();
            this.button_help = new System.Windows.Forms.Button();
            this.button_en = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(23, 255);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "打开";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // textBoxSelFW
            // 
            this.textBoxSelFW.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxSelFW.Location = new System.Drawing.Point(115, 255);
            this.textBoxSelFW.Name = "textBoxSelFW";
            this.textBoxSelFW.ReadOnly = true;
            this.textBoxSelFW.Size = new System.Drawing.Size(322, 21);
            this.textBoxSelFW.TabIndex = 1;
            // 
            // buttonErase
            // 
            this.buttonErase.Location = new System.Drawing.Point(249, 218);
            this.buttonErase.Name = "buttonErase";
            this.buttonErase.Size = new System.Drawing.Size(75, 23);
            this.buttonErase.TabIndex = 2;
            this.buttonErase.Text = "擦除";
            this.buttonErase.UseVisualStyleBackColor = true;
            this.buttonErase.Click += new System.EventHandler(this.ButtonErase_Click);
            // 
            // comboBox_Port
            // 
            this.comboBox_Port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Port.FormattingEnabled = true;
            this.comboBox_Port.Location = new System.Drawing.Point(57, 13);
            this.comboBox_Port.Name = "comboBox_Port";
            this.comboBox_Port.Size = new System.Drawing.Size(121, 20);
            this.comboBox_Port.TabIndex = 3;
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(115, 119);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(219, 21);
            this.textBoxAddress.TabIndex = 5;
            // 
            // labelchip
            // 
            this.labelchip.AutoSize = true;
            this.labelchip.Location = new System.Drawing.Point(191, 17);
            this.labelchip.Name = "labelchip";
            this.labelchip.Size = new System.Drawing.Size(35, 12);
            this.labelchip.TabIndex = 4;
            this.labelchip.Text = "芯片:";
            // 
            // labelbtadd
            // 
            this.labelbtadd.AutoSize = true;
            this.labelbtadd.Location = new System.Drawing.Point(33, 122);
            this.labelbtadd.Name = "labelbtadd";
            this.labelbtadd.Size = new System.Drawing.Size(65, 12);
            this.labelbtadd.TabIndex = 4;
            this.labelbtadd.Text = "蓝牙地址：";
            // 
            // textBoxXtalTrim
            // 
            this.textBoxXtalTrim.Location = new System.Drawing.Point(115, 183);
            this.textBoxXtalTrim.Name = "textBoxXtalTrim";
            this.textBoxXtalTrim.Size = new System.Drawing.Size(219, 21);
            this.textBoxXtalTrim.TabIndex = 5;
            // 
            // labelbtxtal
            // 
            this.labelbtxtal.AutoSize = true;
            this.labelbtxtal.Location = new System.Drawing.Point(33, 186);
            this.labelbtxtal.Name = "labelbtxtal";
            this.labelbtxtal.Size = new System.Drawing.Size(65, 12);
            this.labelbtxtal.TabIndex = 4;
            this.labelbtxtal.Text = "精调频偏：";
            // 
            // labelbtname
            // 
            this.labelbtname.AutoSize = true;
            this.labelbtname.Location = new System.Drawing.Point(33, 90);
            this.labelbtname.Name = "labelbtname";
            this.labelbtname.Size = new System.Drawing.Size(65, 12);
            this.labelbtname.TabIndex = 4;
            this.labelbtname.Text = "蓝牙名称：";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(115, 87);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(219, 21);
            this.textBoxName.TabIndex = 5;
            // 
            // labelbtcap
            // 
            this.labelbtcap.AutoSize = true;
            this.labelbtcap.Location = new System.Drawing.Point(33, 154);
            this.labelbtcap.Name = "labelbtcap";
            this.labelbtcap.Size = new System.Drawing.Size(65, 12);
            this.labelbtcap.TabIndex = 4;
            this.labelbtcap.Text = "粗调频偏：";
            // 
            // textBoxXtalCap
            // 
            this.textBoxXtalCap.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxXtalCap.Location = new System.Drawing.Point(115, 151);
            this.textBoxXtalCap.Name = "textBoxXtalCap";
            this.textBoxXtalCap.Size = new System.Drawing.Size(219, 21);
            this.textBoxXtalCap.TabIndex = 5;
            // 
            // buttonRdALL
            // 
            this.buttonRdALL.Location = new System.Drawing.Point(23, 218);
            this.buttonRdALL.Name = "buttonRdALL";
            this.buttonRdALL.Size = new System.Drawing.Size(75, 23);
            this.buttonRdALL.TabIndex = 6;
            this.buttonRdALL.Text = "读取参数";
            this.buttonRdALL.UseVisualStyleBackColor = true;
            this.buttonRdALL.Click += new System.EventHandler(this.ButtonRdALL_Click);
            // 
            // buttonWRAll
            // 
            this.buttonWRAll.Location = new System.Drawing.Point(136, 218);
            this.buttonWRAll.Name = "buttonWRAll";
            this.buttonWRAll.Size = new System.Drawing.Size(75, 23);
            this.buttonWRAll.TabIndex = 7;
            this.buttonWRAll.Text = "写入参数";
            this.buttonWRAll.UseVisualStyleBackColor = true;
            this.buttonWRAll.Click += new System.EventHandler(this.ButtonWRAll_Click);
            // 
            // buttonWRName
            // 
            this.buttonWRName.Location = new System.Drawing.Point(362, 85);
            this.buttonWRName.Name = "buttonWRName";
            this.buttonWRName.Size = new System.Drawing.Size(75, 23);
            this.buttonWRName.TabIndex = 6;
            this.buttonWRName.Text = "修改名称";
            this.buttonWRName.UseVisualStyleBackColor = true;
            this.buttonWRName.Click += new System.EventHandler(this.ButtonWRName_Click);
            // 
            // buttonWRAdd
            // 
            this.buttonWRAdd.Location = new System.Drawing.Point(362, 117);
            this.buttonWRAdd.Name = "buttonWRAdd";
            this.buttonWRAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonWRAdd.TabIndex = 6;
            this.buttonWRAdd.Text = "修改地址";
            this.buttonWRAdd.UseVisualStyleBackColor = true;
            this.buttonWRAdd.Click += new System.EventHandler(this.ButtonWRAdd_Click);
            // 
            // buttonWRTrim
            // 
            this.buttonWRTrim.Location = new System.Drawing.Point(362, 181);
            this.buttonWRTrim.Name = "buttonWRTrim";
            this.buttonWRTrim.Size = new System.Drawing.Size(75, 23);
            this.buttonWRTrim.TabIndex = 6;
            this.buttonWRTrim.Text = "精调频偏";
            this.buttonWRTrim.UseVisualStyleBackColor = true;
            this.buttonWRTrim.Click += new System.EventHandler(this.ButtonWRTrim_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(362, 218);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 2;
            this.buttonReset.Text = "复位";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.ButtonReset_Click);
            // 
            // buttonBurn
            // 
            this.buttonBurn.Font = new System.Drawing.Font("宋体", 12F);
            this.buttonBurn.Location = new System.Drawing.Point(23, 293);
            this.buttonBurn.Name = "buttonBurn";
            this.buttonBurn.Size = new System.Drawing.Size(75, 46);
            this.buttonBurn.TabIndex = 8;
            this.buttonBurn.Text = "烧录";
            this.buttonBurn.UseVisualStyleBackColor = true;
            this.buttonBurn.Click += new System.EventHandler(this.ButtonBurn_Click);
            // 
            // buttonAutoBurn
            // 
            this.buttonAutoBurn.Font = new System.Drawing.Font("宋体", 12F);
            this.buttonAutoBurn.Location = new System.Drawing.Point(136, 293);
            this.buttonAutoBurn.Name = "buttonAutoBurn";
            this.buttonAutoBurn.Size = new System.Drawing.Size(75, 46);
            this.buttonAutoBurn.TabIndex = 8;
            this.buttonAutoBurn.Text = "烧录++";
            this.buttonAutoBurn.UseVisualStyleBackColor = true;
            this.buttonAutoBurn.Click += new System.EventHandler(this.ButtonAutoBurn_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(23, 351);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(414, 23);
            this.progressBar1.TabIndex = 10;
            // 
            // labelport
            // 
            this.labelport.AutoSize = true;
            this.labelport.Location = new System.Drawing.Point(24, 17);
            this.labelport.Name = "labelport";
            this.labelport.Size = new System.Drawing.Size(35, 12);
            this.labelport.TabIndex = 4;
            this.labelport.Text = "端口:";
            // 
            // textBoxmain
            // 
            this.textBoxmain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxmain.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.textBoxmain.Font = new System.Drawing.Font("微软雅黑", 14.25F);
            this.textBoxmain.HideSelection = false;
            this.textBoxmain.Location = new System.Drawing.Point(23, 42);
            this.textBoxmain.Multiline = true;
            this.textBoxmain.Name = "textBoxmain";
            this.textBoxmain.ReadOnly = true;
            this.textBoxmain.Size = new System.Drawing.Size(414, 32);
            this.textBoxmain.TabIndex = 11;
            this.textBoxmain.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxmain.UseSystemPasswordChar = true;
            // 
            // buttonWRCap
            // 
            this.buttonWRCap.Location = new System.Drawing.Point(362, 149);
            this.buttonWRCap.Name = "buttonWRCap";
            this.buttonWRCap.Size = new System.Drawing.Size(75, 23);
            this.buttonWRCap.TabIndex = 14;
            this.buttonWRCap.Text = "粗调频偏";
            this.buttonWRCap.UseVisualStyleBackColor = true;
            this.buttonWRCap.Click += new System.EventHandler(this.ButtonWRCap_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(362, 12);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(75, 23);
            this.buttonConnect.TabIndex = 15;
            this.buttonConnect.Text = "端口初始化";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // button_reg
            // 
            this.button_reg.Location = new System.Drawing.Point(362, 293);
            this.button_reg.Name = "button_reg";
            this.button_reg.Size = new System.Drawing.Size(75, 23);
            this.button_reg.TabIndex = 17;
            this.button_reg.Text = "注册";
            this.button_reg.UseVisualStyleBackColor = true;
            this.button_reg.Click += new System.EventHandler(this.button_reg_Click);
            // 
            // textBox_chip
            // 
            this.textBox_chip.Location = new System.Drawing.Point(224, 13);
            this.textBox_chip.Name = "textBox_chip";
            this.textBox_chip.ReadOnly = true;
            this.textBox_chip.Size = new System.Drawing.Size(110, 21);
            this.textBox_chip.TabIndex = 18;
            // 
            // button_help
            // 
            this.button_help.Location = new System.Drawing.Point(249, 316);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(75, 23);
            this.button_help.TabIndex = 22;
            this.button_help.Text = "帮助";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.button_help_Click);
            // 
            // button_en
            // 
            this.button_en.Location = new System.Drawing.Point(362, 316);
            this.button_en.Name = "button_en";
            this.button_en.Size = new System.Drawing.Size(75, 23);
            this.button_en.TabIndex = 23;
            this.button_en.Text = "English";
            this.button_en.UseVisualStyleBackColor = true;
            this.button_en.Click += new System.EventHandler(this.button_en_Click);
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 391);
            this.Controls.Add(this.button_en);
            this.Controls.Add(this.button_help);
            this.Controls.Add(this.textBox_chip);
            this.Controls.Add(this.button_reg);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonWRCap);
            this.Controls.Add(this.textBoxmain);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonAutoBurn);
            this.Controls.Add(this.buttonBurn);
            this.Controls.Add(this.buttonWRAll);
            this.Controls.Add(this.buttonWRTrim);
            this.Controls.Add(this.buttonWRAdd);
            this.Controls.Add(this.buttonWRName);
            this.Controls.Add(this.buttonRdALL);
            this.Controls.Add(this.textBoxXtalCap);
            this.Controls.Add(this.textBoxXtalTrim);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.labelbtcap);
            this.Controls.Add(this.labelbtname);
            this.Controls.Add(this.labelbtxtal);
            this.Controls.Add(this.labelbtadd);
            this.Controls.Add(this.labelchip);
            this.Controls.Add(this.comboBox_Port);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonErase);
            this.Controls.Add(this.textBoxSelFW);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.labelport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QCC_Tool v2.0 - by galsadex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Main_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Main_Closed);
            this.Load += new System.EventHandler(this.Form_Main_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.TextBox textBoxSelFW;
        private System.Windows.Forms.Button buttonErase;
        private System.Windows.Forms.ComboBox comboBox_Port;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelchip;
        private System.Windows.Forms.Label labelbtadd;
        private System.Windows.Forms.TextBox textBoxXtalTrim;
        private System.Windows.Forms.Label labelbtxtal;
        private System.Windows.Forms.Label labelbtname;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelbtcap;
        private System.Windows.Forms.TextBox textBoxXtalCap;
        private System.Windows.Forms.Button buttonRdALL;
        private System.Windows.Forms.Button buttonWRAll;
        private System.Windows.Forms.Button buttonWRName;
        private System.Windows.Forms.Button buttonWRAdd;
        private System.Windows.Forms.Button buttonWRTrim;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonBurn;
        private System.Windows.Forms.Button buttonAutoBurn;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelport;
        private System.Windows.Forms.TextBox textBoxmain;
        private System.Windows.Forms.Button buttonWRCap;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button button_reg;
        private System.Windows.Forms.TextBox textBox_chip;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.Button button_en;
    }
}
