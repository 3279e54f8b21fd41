/*
 * Checks, through the running main form, that without a licence the register button stays shown
 * and the auto-burn button stays off, even after Connect succeeds on a described board, and that
 * the register dialog shows this machine's code and refuses an empty or a wrong code. The second
 * test does all its dialog work inside the App.Modal callback and closes the dialog there, handing
 * its three texts back for comparison afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QCC_TOOL.Tests
{
    /// <summary>
    /// The licence stays in force: these tests start and stay behind it, and enter no valid code.
    /// </summary>
    public class RegisterTests
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so App.Start runs before every test here.
        /// </summary>
        public RegisterTests() { App.Start(); }

        [Fact]
        public void Without_a_licence_the_register_button_shows_and_BurnPlusPlus_stays_locked_after_Connect()
        {
            Assert.True(App.AtStart["button_reg"].Single().Item3);
            Assert.False(App.AtStart["buttonAutoBurn"].Single().Item2);
            // Connect is clicked only after App.Board has described a port, chip and version, so
            // the port-ok message is expected rather than the no-port one.
            App.Board("port USBTRB(1)", "chip QCC5141", "version 3.3.12.4");
            Assert.Equal(GlobalData.GlobalLanguage.xml_port_ok, App.Click("buttonConnect"));
            Assert.True(App.Enabled("buttonBurn"));
            Assert.False(App.Enabled("buttonAutoBurn"));
            Assert.True(App.Ui(() => App.Control("button_reg").Visible));
        }

        [Fact]
        public void Register_shows_the_machine_code_and_refuses_an_empty_or_wrong_code()
        {
            Register.RegisterClass licence = new Register.RegisterClass();
            string machine = licence.CreateCode();
            // The callback returns the texts in the order code, empty, wrong, matching the
            // expected array built from the machine code and the two language messages.
            string[] shown = App.Modal(() => ((Button)App.Control("button_reg")).PerformClick(), f => f is Form_Reg, dialog =>
            {
                string code = App.Field<TextBox>(dialog, "textBoxCode").Text;
                Button register = App.Field<Button>(dialog, "button_reg");
                register.PerformClick();
                string empty = App.Field<TextBox>(dialog, "textBoxmain").Text;
                // The first click happens before the test sets textBoxReg, which gives the empty
                // case; a well-formed but wrong code is then entered and textBoxmain is read
                // again.
                App.Field<TextBox>(dialog, "textBoxReg").Text = "0000-0000-0000-0000";
                register.PerformClick();
                string wrong = App.Field<TextBox>(dialog, "textBoxmain").Text;
                dialog.Close();
                return new[] { code, empty, wrong };
            });
            Language texts = GlobalData.GlobalLanguage;
            Assert.Equal(new[] { machine, texts.xml_input_reg, texts.xml_reg_ng }, shown);
            // The same wrong code is also checked directly against the licence class, apart from
            // the dialog.
            Assert.False(licence.BoolRegist(machine, "0000-0000-0000-0000"));
            Assert.False(App.Enabled("buttonAutoBurn"));
        }
    }
}
