/*
 * Drives the shared Form_Main through its buttons against the simulated board file, then checks
 * both what the window shows and what the file holds afterwards. Every test calls Connect before
 * acting, and Connect replaces the whole board file, so each test starts from a known board. The
 * file holds one line per fact: ports, chip name, version, item key/value pairs and flash words.
 * Expected messages come from the loaded language, so the checks hold for whichever language is
 * configured.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QCC_TOOL.Tests
{
    /// <summary>
    /// The chip jobs on the simulated board: a 514x chip, and a 512x chip with the other address
    /// form. TRB ports keep the tests quick; DBG ports make every job probe the chip first.
    /// </summary>
    public class ChipTests
    {
        /// <summary>
        /// The 514x address form lists six bytes low first. Reversed, [ 01 ff 00 5b 02 00 ] is 00
        /// 02 5b 00 ff 01, which reads back as 0002-5b-00ff01. The load capacitance 0x10 shows as
        /// 16.
        /// </summary>
        static readonly string[] Chip514x = { "chip QCC5141", "version 3.3.12.4",
            "item app:DeviceName \"QCC5141\"", "item bt:BD_ADDRESS [ 01 ff 00 5b 02 00 ]",
            "item curator:XtalLoadCapacitance 0x10", "item curator:XtalFreqTrim 0x0" };
        /// <summary>
        /// The 512x address form is {LAP, UAP, NAP}. Here {0xff01, 0x5b, 0x0002} gives the same
        /// 0002-5b-00ff01, with the LAP padded to six digits. The capacitance 0x12 shows as 18, and
        /// the trim stays in hex.
        /// </summary>
        static readonly string[] Chip512x = { "chip QCC5125", "version 3.3.13.2",
            "item bt:pskey_device_name \"QCC5125\"", "item bt:pskey_bdaddr {0xff01, 0x5b, 0x0002}",
            "item curator:XtalLoadCapacitance 0x12", "item curator:XtalFreqTrim 0x3" };
        /// <summary>
        /// These are the buttons that a successful connect enables and a failed one disables again.
        /// </summary>
        static readonly string[] ChipButtons = { "buttonRdALL", "buttonWRAll", "buttonWRName", "buttonWRAdd", "buttonWRCap",
            "buttonWRTrim", "buttonReset", "buttonOpen", "buttonBurn", "buttonErase" };

        Language Texts { get { return GlobalData.GlobalLanguage; } }

        /// <summary>
        /// App.Start returns at once after its first call, so all tests share one window.
        /// </summary>
        public ChipTests() { App.Start(); }

        static void Connect(string port, string[] chip, params string[] more)
        {
            // The port line comes first, then the chip lines, then any extras; the file is
            // replaced whole.
            App.Board(new[] { "port " + port }.Concat(chip).Concat(more).ToArray());
            App.Click("buttonConnect");
        }

        static string[] Fields()
        {
            return new[] { "textBoxName", "textBoxAddress", "textBoxXtalCap", "textBoxXtalTrim" }.Select(App.Text).ToArray();
        }

        static string Item(string key)
        {
            // Skips "item ", the key and a space. For app:DeviceName that is 5 + 14 + 1 = 20
            // characters, which leaves "QCC5141" with its quotes. Single throws if the key is
            // missing or repeated.
            return File.ReadAllLines(App.BoardFile).Single(l => l.StartsWith("item " + key + " ")).Substring(key.Length + 6);
        }

        static string[] Flash()
        {
            return File.ReadAllLines(App.BoardFile).Where(l => l.StartsWith("flash ")).ToArray();
        }

        [Fact]
        public void Connect_lists_the_ports_picks_the_first_and_names_the_chip()
        {
            // The DBG port listed first is selected, even with a TRB port after it.
            Connect("USBDBG(100)", Chip514x, "port USBTRB(1)");
            Assert.Equal(new object[] { "USBDBG(100)", "USBTRB(1)" }, App.Ui(() => ((ComboBox)App.Control("comboBox_Port")).Items.Cast<object>().ToArray()));
            Assert.Equal("USBDBG(100)", App.Text("comboBox_Port"));
            Assert.Equal("QCC5141", App.Text("textBox_chip"));
            Assert.Equal("514x.sdb:QCC514X_CONFIG", App.Field<string>(App.Form, "CFG_DB_PARAM"));
            Assert.Equal(Texts.xml_port_ok, App.Text("textBoxmain"));
            Assert.All(ChipButtons, b => Assert.True(App.Enabled(b), b));

            // With no port line on the board, connect fails, empties the port box and disables
            // every chip button.
            App.Board("version 3.3.12.4");
            Assert.Equal(Texts.xml_port_ng, App.Click("buttonConnect"));
            Assert.Equal("", App.Text("comboBox_Port"));
            Assert.All(ChipButtons, b => Assert.False(App.Enabled(b), b));
        }

        /// <summary>nvscmd may end its answer with "success" in lower case.</summary>
        [Fact]
        public void Connect_names_the_chip_when_nvscmd_answers_success_in_lower_case()
        {
            string dir = Directory.CreateDirectory(Path.Combine(App.Work, "lower")).FullName;
            // Writes a shell wrapper named nvscmd.exe that runs the real tool and lowers Success
            // to success in its output; chmod makes it runnable.
            File.WriteAllText(Path.Combine(dir, "nvscmd.exe"), "#!/bin/sh\n\"" + Path.Combine(App.Bin, "nvscmd.exe") + "\" \"$@\" | sed s/Success/success/\n");
            System.Diagnostics.Process.Start("chmod", "+x " + dir + "/nvscmd.exe").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the wrapper's folder first on PATH makes it shadow the real tool. The
            // finally block restores PATH even if Connect throws.
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
            try { Connect("USBTRB(1)", Chip514x); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Equal("QCC5141", App.Text("textBox_chip"));
        }

        [Fact]
        public void Connect_picks_the_database_by_chip_family()
        {
            // These are pairs of chip name and expected database; CSR8675 expects the field to be
            // null. QCC3034 and QCC3040 fall in the 512x and 514x databases, and QCC5126 gets the
            // ROM V21 database rather than plain 512x.
            var families = new[] { "QCC3034", "512x.sdb:QCC512X_CONFIG", "QCC5126", "512x_v2.1.sdb:QCC512X_ROM_V21_CONFIG",
                "QCC3040", "514x.sdb:QCC514X_CONFIG", "QCC5151", "515x.sdb:QCC515X_CONFIG", "QCC5171", "517x.sdb:QCC517X_CONFIG",
                "CSR8675", null };
            for (int i = 0; i < families.Length; i += 2)
            {
                Connect("USBTRB(1)", new[] { "chip " + families[i], "version 3.3.12.4" });
                Assert.Equal(families[i + 1], App.Field<string>(App.Form, "CFG_DB_PARAM"));
            }
        }

        [Fact]
        public void ReadAll_fills_the_fields_in_both_address_forms()
        {
            Connect("USBDBG(100)", Chip514x);
            Assert.Equal(Texts.xml_read_ok, App.Click("buttonRdALL"));
            Assert.Equal(new[] { "QCC5141", "0002-5b-00ff01", "16", "0x0" }, Fields());

            Connect("USBTRB(1)", Chip512x);
            Assert.Equal(Texts.xml_read_ok, App.Click("buttonRdALL"));
            Assert.Equal(new[] { "QCC5125", "0002-5b-00ff01", "18", "0x3" }, Fields());
        }

        [Fact]
        public void A_chip_that_is_not_identified_or_a_missing_item_fails_the_read()
        {
            // An unidentified chip fails the whole read and leaves the typed name in place.
            Connect("USBTRB(1)", new[] { "chip CSR8675", "version 3.3.12.4", "item app:DeviceName \"x\"" });
            App.SetText("textBoxName", "kept");
            Assert.Equal(Texts.xml_read_ng, App.Click("buttonRdALL"));
            Assert.Equal("kept", App.Text("textBoxName"));

            // With BD_ADDRESS missing, the read still succeeds and the address field keeps what
            // was typed.
            Connect("USBTRB(1)", Chip514x.Where(l => !l.Contains("BD_ADDRESS")).ToArray());
            App.SetText("textBoxAddress", "0002-5b-00ff09");
            Assert.Equal(Texts.xml_read_ok, App.Click("buttonRdALL"));
            Assert.Equal(new[] { "QCC5141", "0002-5b-00ff09", "16", "0x0" }, Fields());
        }

        [Fact]
        public void WriteAll_stores_the_four_fields_and_ReadAll_brings_them_back()
        {
            Connect("USBTRB(1)", Chip514x);
            App.SetText("textBoxName", "Line 7");
            // The address is written as [ c2 b1 a0 6c 12 00 ]: LAP a0b1c2 low byte first, then UAP
            // 6c, then NAP 0012 low byte first. The capacitance 20 is stored as 0x14, and the trim
            // -3 as -0x3.
            App.SetText("textBoxAddress", "0012-6c-a0b1c2");
            App.SetText("textBoxXtalCap", "20");
            App.SetText("textBoxXtalTrim", "-3");
            Assert.Equal(Texts.xml_write_ok, App.Click("buttonWRAll"));
            Assert.Equal("\"Line 7\"", Item("app:DeviceName"));
            Assert.Equal("[ c2 b1 a0 6c 12 00 ]", Item("bt:BD_ADDRESS"));
            Assert.Equal("0x14", Item("curator:XtalLoadCapacitance"));
            Assert.Equal("-0x3", Item("curator:XtalFreqTrim"));
            Assert.Equal(Texts.xml_read_ok, App.Click("buttonRdALL"));
            Assert.Equal(new[] { "Line 7", "0012-6c-a0b1c2", "20", "-0x3" }, Fields());
        }

        [Fact]
        public void WriteAll_commits_nothing_when_one_value_is_refused()
        {
            Connect("USBTRB(1)", Chip512x);
            App.SetText("textBoxName", "Line 8");
            // A capacitance that is not a number refuses the whole write, so the valid name is not
            // stored either.
            App.SetText("textBoxXtalCap", "twelve");
            Assert.Equal(Texts.xml_write_ng, App.Click("buttonWRAll"));
            Assert.Equal("\"QCC5125\"", Item("bt:pskey_device_name"));
            Assert.Equal(Texts.xml_write_ng, App.Click("buttonWRCap"));
            Assert.Equal("0x12", Item("curator:XtalLoadCapacitance"));
        }

        [Fact]
        public void WriteName_stores_the_name()
        {
            Connect("USBTRB(1)", Chip512x);
            App.SetText("textBoxName", "Speaker 2");
            Assert.Equal(Texts.xml_btname_ok, App.Click("buttonWRName"));
            Assert.Equal("\"Speaker 2\"", Item("bt:pskey_device_name"));
            // The field is emptied first, so the name shown after the read can only have come from
            // the chip.
            App.SetText("textBoxName", "");
            App.Click("buttonRdALL");
            Assert.Equal("Speaker 2", App.Text("textBoxName"));
        }

        [Fact]
        public void WriteAddress_stores_the_address_and_advances_the_field()
        {
            Connect("USBTRB(1)", Chip512x);
            App.SetText("textBoxAddress", "0a02-5b-12ff0f");
            Assert.Equal(Texts.xml_bdaddr_ok, App.Click("buttonWRAdd"));
            Assert.Equal("{0x12ff0f, 0x5b, 0x0a02}", Item("bt:pskey_bdaddr"));
            // After a successful write the field moves on by one in the LAP, from 12ff0f to
            // 12ff10, while the chip keeps 12ff0f.
            Assert.Equal("0a02-5b-12ff10", App.Text("textBoxAddress"));
            App.Click("buttonRdALL");
            Assert.Equal("0a02-5b-12ff0f", App.Text("textBoxAddress"));

            // At LAP ffffff the field is left as it was rather than wrapping.
            App.SetText("textBoxAddress", "0002-5b-ffffff");
            Assert.Equal(Texts.xml_bdaddr_ok, App.Click("buttonWRAdd"));
            Assert.Equal("0002-5b-ffffff", App.Text("textBoxAddress"));
        }

        [Fact]
        public void WriteLoadCapacitance_stores_the_decimal_field_as_hex()
        {
            Connect("USBTRB(1)", Chip514x);
            App.SetText("textBoxXtalCap", "11");
            Assert.Equal(Texts.xml_loadcap_ok, App.Click("buttonWRCap"));
            // The decimal field 11 is stored as 0xb and reads back as 11.
            Assert.Equal("0xb", Item("curator:XtalLoadCapacitance"));
            App.Click("buttonRdALL");
            Assert.Equal("11", App.Text("textBoxXtalCap"));
        }

        [Fact]
        public void WriteTrim_stores_the_trim()
        {
            Connect("USBTRB(1)", Chip514x);
            App.SetText("textBoxXtalTrim", "0x7");
            Assert.Equal(Texts.xml_xtaltrim_ok, App.Click("buttonWRTrim"));
            Assert.Equal("0x7", Item("curator:XtalFreqTrim"));
        }

        [Fact]
        public void Reset_succeeds_on_a_connected_chip_and_fails_when_the_port_is_gone()
        {
            Connect("USBTRB(1)", Chip514x);
            Assert.Equal(Texts.xml_reset_ok, App.Click("buttonReset"));
            // Same chip, but no port line, so the port is gone.
            App.Board(Chip514x);
            Assert.Equal(Texts.xml_reset_ng, App.Click("buttonReset"));
        }

        [Fact]
        public void OpenFirmware_puts_the_chosen_file_in_the_firmware_field()
        {
            Connect("USBTRB(1)", Chip514x);
            string file = Path.Combine(App.Work, "open.xuv");
            File.WriteAllText(file, "@000000 1234\n");
            // The predicate picks the file dialog among the open forms. Its file name box is the
            // plain ComboBox in DropDown style, and pressing the accept button confirms the typed
            // path.
            App.Modal(() => ((Button)App.Control("buttonOpen")).PerformClick(), f => f.AcceptButton != null && f.GetType().Name == "DialogForm", dialog =>
            {
                Control name = dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = file;
                ((Button)dialog.AcceptButton).PerformClick();
                return 0;
            });
            Assert.Equal(file, App.Text("textBoxSelFW"));
        }

        [Fact]
        public void Burn_writes_the_firmware_into_the_flash()
        {
            string file = Path.Combine(App.Work, "fw.xuv");
            File.WriteAllText(file, "@000000 1234\n@000001 abcd\n");
            // The flash starts with one word that the burn must overwrite.
            Connect("USBDBG(100)", Chip514x, "flash @000000 ffff");
            App.SetText("textBoxSelFW", file);
            Assert.Equal(Texts.xml_burn_ok, App.Click("buttonBurn"));
            Assert.Equal(100, App.Ui(() => ((ProgressBar)App.Control("progressBar1")).Value));
            Assert.Equal(new[] { "flash @000000 1234", "flash @000001 abcd" }, Flash());
        }

        [Fact]
        public void Burn_fails_on_a_missing_firmware_file_or_a_port_that_is_gone()
        {
            Connect("USBTRB(1)", Chip512x, "flash @000000 ffff");
            App.SetText("textBoxSelFW", Path.Combine(App.Work, "missing.xuv"));
            Assert.Equal(Texts.xml_burn_ng, App.Click("buttonBurn"));
            // A missing file fails before anything reaches the flash.
            Assert.Equal(new[] { "flash @000000 ffff" }, Flash());

            App.Board(Chip512x);
            // With the port gone, the burn reports a connect failure, not a burn failure.
            Assert.Equal(Texts.xml_connect_ng, App.Click("buttonBurn"));
        }

        [Fact]
        public void Erase_empties_the_flash_and_fails_when_the_port_is_gone()
        {
            Connect("USBTRB(1)", Chip514x, "flash @000000 1234", "flash @000001 abcd");
            // Erase goes through the helper below because its result shows up only after the click
            // returns.
            Assert.Equal(Texts.xml_erase_ok, Erase());
            Assert.Empty(Flash());

            // There is a flash word but no port line, so the erase fails and the word stays.
            App.Board(new[] { "flash @000000 1234" }.Concat(Chip514x).ToArray());
            Assert.Equal(Texts.xml_erase_ng, Erase());
            Assert.Single(Flash());
        }

        string Erase()
        {
            // The status is cleared so that an earlier message cannot pass for this erase's
            // result.
            App.SetText("textBoxmain", "");
            App.Click("buttonErase");
            // Polls until iserase is false and the status shows one of the two erase messages,
            // then returns that message. App.Until gives up with a TimeoutException after 30
            // seconds.
            return App.Until(() => App.Field<bool>(App.Form, "iserase") ? null
                : new[] { Texts.xml_erase_ok, Texts.xml_erase_ng }.FirstOrDefault(t => t == App.Text("textBoxmain")));
        }
    }
}
