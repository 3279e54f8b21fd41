using System;
using System.Windows.Forms;

namespace QCC_TOOL
{
    public partial class Form_Reg : Form
    {
        public Form_Reg()
        {
            InitializeComponent();
            this.Text = GlobalData.GlobalLanguage.xml_button_reg;
            this.labelreg.Text = GlobalData.GlobalLanguage.xml_labelreg;
            this.labelinfo.Text = GlobalData.GlobalLanguage.xml_reg_info;
            this.button_reg.Text = GlobalData.GlobalLanguage.xml_button_reg;
        }

        /// <summary>
        /// The machine code is built when the dialog opens rather than in the constructor, because
        /// Form_Main creates this form before its own licence check runs.
        /// </summary>
        private void Form_Reg_Load(object sender, EventArgs e)
        {
            Register.RegisterClass My = new Register.RegisterClass();
            textBoxCode.Text = My.CreateCode();
        }

        /// <summary>
        /// Only the code that belongs to this machine is stored. The owner then reruns its licence
        /// check through Refresh_Method, which hides its register button and unlocks auto-burn.
        /// </summary>
        private void button_reg_Click(object sender, EventArgs e)
        {
            Register.RegisterClass My = new Register.RegisterClass();
            string code = textBoxCode.Text;
            if (textBoxReg.Text == "")
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_input_reg;
            }
            else if (textBoxReg.Text != My.GetCode(code))
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_reg_ng;
            }
            else
            {
                My.SaveRegist(code, textBoxReg.Text);
                textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_reg_ok;
                ((Form_Main)this.Owner).Refresh_Method();
                this.Close();
            }
        }
    }
}
