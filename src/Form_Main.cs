/*
 * Drives a desktop tool for Bluetooth chips on debug ports. It lists ports, identifies the chip,
 * reads and writes the device name, address and crystal settings through the TestEngine config
 * cache, flashes firmware through TestFlash, and erases flash by running nvscmd.exe. A connect
 * fills comboBox_Port, textBox_chip, CFG_DB_PARAM and bluesuite_ver_num, which later reads, writes
 * and burns depend on, and button_on_off keeps device buttons disabled until it has run. Each
 * engine handler opens a handle into the shared static Handle, runs a chain of status checks,
 * reports through textBoxmain and progressBar1, and closes the handle. Field values persist
 * between runs in QCC_Tool.xml, loaded on start and saved on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Configuration;

namespace QCC_TOOL
{
    public partial class Form_Main : Form
    {
        /// <summary>
        /// Success value for the TestEngine calls (open, config cache, reset); every engine result
        /// below is compared against it.
        /// </summary>
        const short TE_OK = 1;   // Successful operation
        /// <summary>
        /// Success value for the TestFlash calls used in ButtonBurn_Click, which report success as
        /// zero rather than one, so the two constants are not interchangeable.
        /// </summary>
        const short TFL_OK = 0;   // Successful operation
        /// <summary>
        /// Engine handle shared by all engine handlers; each one overwrites it with openTestEngine
        /// and closes it before returning.
        /// </summary>
        static uint Handle;
        /// <summary>
        /// Registration dialog created once with the form and reused by button_reg_Click on every
        /// press.
        /// </summary>
        Form_Reg f2 = new Form_Reg();
        System.Threading.Mutex mutex; // kept for the form's life, so the name stays owned
        /// <summary>
        /// Re-entry guard for ButtonBurn_Click: Delay pumps window messages during a burn, so
        /// without it a second click could start another burn while the first is still polling
        /// progress.
        /// </summary>
        bool isburn=false;
        /// <summary>
        /// Same guard for ButtonAutoBurn_Click, which itself calls ButtonBurn_Click and
        /// ButtonWRAdd_Click.
        /// </summary>
        bool isburn_add = false;
        /// <summary>
        /// Erase guard, set and cleared inside EraseThreadMethod on the worker thread rather than
        /// in the click handler.
        /// </summary>
        bool iserase = false;
        /// <summary>
        /// Each CFG_DB_PARAM_* constant is a candidate argument for teConfigCacheInit;
        /// selet_sdb_version copies one of them into CFG_DB_PARAM based on the detected chip name.
        /// </summary>
        private const string CFG_DB_PARAM_512x = "512x.sdb:QCC512X_CONFIG";//SDB_FILENAME+":"+SDB_KEY - SDB_KEY may be excluded if file contains only one value
        private const string CFG_DB_PARAM_512x_v21 = "512x_v2.1.sdb:QCC512X_ROM_V21_CONFIG";
        private const string CFG_DB_PARAM_514x = "514x.sdb:QCC514X_CONFIG";
        private const string CFG_DB_PARAM_515x = "515x.sdb:QCC515X_CONFIG";
        private const string CFG_DB_PARAM_517x = "517x.sdb:QCC517X_CONFIG";
        /// <summary>
        /// Stays null until selet_sdb_version runs after a connect, and also when no chip pattern
        /// matches. Every engine handler compares it with the two 512x constants to choose key
        /// names and value formats, so any other value, null included, takes the non-512x branch.
        /// </summary>
        private string CFG_DB_PARAM = null;
        private const ushort unused = 0; // This field is unused, set to 0
        private const string strnull = null;//SDB
        /// <summary>
        /// Set to 1 by Form_Main_Load when the registration check passes; button_on_off enables
        /// buttonAutoBurn only in that case.
        /// </summary>
        ushort key_success = 0;
        /// <summary>
        /// Derived from the engine version string in buttonConnect_Click and zero before any
        /// connect; ButtonBurn_Click calls flSetSubsysBank when it is below 16 and
        /// flSetSubsysChipSel otherwise.
        /// </summary>
        ushort bluesuite_ver_num=0;
        /// <summary>
        /// Port snapshot handed to EraseThreadMethod as a boxed object so the worker thread never
        /// reads comboBox_Port itself; ButtonErase_Click fills only trb, dbg and portstr.
        /// </summary>
        public struct Burn
        {
            /// <summary>
            /// trb and dbg hold IndexOf results on the port text, so -1 means the marker is absent
            /// and any other value is its position.
            /// </summary>
            public int trb;
            public int dbg;
            public string portstr;
            public string filestr;
            public bool qcc512x_check;
            public bool qcc512x_v21_check;
            public bool qcc514x_check;
            public bool address_check;
            public bool burn_check;
            public string add_address;
        }
        public Form_Main()
        {
            // SetLanguage runs before the mutex check so button_help already carries the localized
            // caption that decides the warning's language below.
            InitializeComponent();
            SetLanguage();
            bool newmutex;
            // Requests initial ownership of a named mutex; newmutex comes back false when another
            // running instance already holds that name.
            mutex = new System.Threading.Mutex(true, "QCC_Tool_mutex", out newmutex);
            if (!newmutex)
            {
        
                // The warning's language is picked by comparing the help button's exact caption;
                // if the language data gives neither string, no message appears before the exit.
                if (button_help.Text == "帮助")
                    MessageBox.Show("工具已运行！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (button_help.Text == "Help")
                    MessageBox.Show("The tool is running!", "Warn", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Ends the whole process with code 1 from inside the constructor, so a second
                // instance never shows its window.
                System.Environment.Exit(1);
            }
        }

        /// <summary>
        /// Copies captions from GlobalData.GlobalLanguage onto labels and buttons; button_en is not
        /// touched here because Form_Main_Load sets it from the Language setting.
        /// </summary>
        private void SetLanguage()
        {
                this.labelport.Text = GlobalData.GlobalLanguage.xml_labelport;
                this.labelchip.Text = GlobalData.GlobalLanguage.xml_labelchip;
                this.buttonConnect.Text = GlobalData.GlobalLanguage.xml_buttonConnect;
                this.labelbtname.Text = GlobalData.GlobalLanguage.xml_labelbtname;
                this.labelbtadd.Text = GlobalData.GlobalLanguage.xml_labelbtadd;
                this.labelbtcap.Text = GlobalData.GlobalLanguage.xml_labelbtcap;
                this.labelbtxtal.Text = GlobalData.GlobalLanguage.xml_labelbtxtal;

                this.buttonWRName.Text = GlobalData.GlobalLanguage.xml_buttonWRName;
                this.buttonWRAdd.Text = GlobalData.GlobalLanguage.xml_buttonWRAdd;
                this.buttonWRCap.Text = GlobalData.GlobalLanguage.xml_buttonWRCap;
                this.buttonWRTrim.Text = GlobalData.GlobalLanguage.xml_buttonWRTrim;
                this.buttonRdALL.Text = GlobalData.GlobalLanguage.xml_buttonRdALL;
                this.buttonWRAll.Text = GlobalData.GlobalLanguage.xml_buttonWRAll;
                this.buttonErase.Text = GlobalData.GlobalLanguage.xml_buttonErase;
                this.buttonReset.Text = GlobalData.GlobalLanguage.xml_buttonReset;
                this.buttonOpen.Text = GlobalData.GlobalLanguage.xml_buttonOpen;
                this.buttonBurn.Text = GlobalData.GlobalLanguage.xml_buttonBurn;
                this.buttonAutoBurn.Text = GlobalData.GlobalLanguage.xml_buttonAutoBurn;
                this.button_help.Text = GlobalData.GlobalLanguage.xml_button_help;
                this.button_reg.Text = GlobalData.GlobalLanguage.xml_button_reg;
        }
        /// <summary>
        /// Reruns the whole Load sequence: QCC_Tool.xml is read again and overwrites the four text
        /// boxes with saved values, and the registration and button states are re-evaluated.
        /// </summary>
        public void Refresh_Method()
        {  
            Form_Main_Load(null, null);
        }

        private void Form_Main_Load(object sender, EventArgs e)
        {
            //读配置
            try
            {
                // Fills the name, address, load capacitance and trim boxes from QCC_Tool.xml in
                // the working directory.
                readxml();
            }
            catch (Exception)
            {
                // newxml writes a default file only when none exists, then the read is retried; a
                // file that exists but cannot be loaded is left as is, and the retry raises the
                // failure out of this handler.
                newxml();
                readxml();
            }
            //读language
            Configuration config = ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
            // The Language app setting holds the current language and button_en shows the other
            // one, which button_en_Click reads to decide what to store; a missing setting makes
            // the indexer return null and .Value throw.
            if (config.AppSettings.Settings["Language"].Value == "qcc_tool_en")
            {
                this.button_en.Text = "中文";
            }
            if (config.AppSettings.Settings["Language"].Value == "qcc_tool_cn")
            {
                this.button_en.Text = "English";
            }
            config.Save(); //切记保存配置文件
            //校验按钮
            Register.RegisterClass My = new Register.RegisterClass();
            try
            {
                // A true result hides the register button and sets key_success; false shows the
                // button and keeps auto-burn disabled even after a port is found.
                if (My.BoolRegist(My.CreateCode(), My.GetCode(My.CreateCode())))
                {
                    this.button_reg.Hide();
                    this.key_success = 1;
                }
                else
                {
                    this.button_reg.Show();
                    this.key_success = 0;
                    buttonAutoBurn.Enabled = false;
                }
            }
            catch
            {
                // Any exception from the registration code disables connecting, so the port list
                // stays empty and button_on_off below disables every device button.
                this.buttonConnect.Enabled = false;
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_net_version;
            }
            // Runs last so the port-dependent states override what the registration branch set,
            // except that auto-burn is only ever switched on there.
            this.button_on_off();
        }
        private void button_on_off()
        {
            // comboBox_Port is a drop-down list, so its text is empty until buttonConnect_Click
            // has added ports and selected one.
            if (this.comboBox_Port.Text == "")
            {
                this.buttonAutoBurn.Enabled = false;
                this.buttonBurn.Enabled = false;
                this.buttonWRAdd.Enabled = false;
                this.buttonWRAll.Enabled = false;
                this.buttonWRCap.Enabled = false;
                this.buttonWRName.Enabled = false;
                this.buttonWRTrim.Enabled = false;
                this.buttonErase.Enabled = false;
                this.buttonOpen.Enabled = false;
                this.buttonReset.Enabled = false;
                this.buttonRdALL.Enabled = false;
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_port_ng;
            }
            else
            {
                this.buttonBurn.Enabled = true;
                this.buttonWRAdd.Enabled = true;
                this.buttonWRName.Enabled = true;
                this.buttonWRCap.Enabled = true;
                this.buttonWRTrim.Enabled = true;
                this.buttonWRAll.Enabled = true;
                this.buttonErase.Enabled = true;
                this.buttonOpen.Enabled = true;
                this.buttonReset.Enabled = true;
                this.buttonRdALL.Enabled = true;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_port_ok;
                textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                // Auto-burn is only switched on here, never off, so the disabled state set in
                // Form_Main_Load persists while key_success is 0.
                if (this.key_success == 1)
                {
                    this.buttonAutoBurn.Enabled = true;
                }
            }
        }
        //#############################################################################
        //#############################################################################
        //#############################################################################
        private void ButtonOpen_Click(object sender, EventArgs e)
        {
            // Only records the chosen path in textBoxSelFW; the firmware file itself is read later
            // by flReadProgramFiles when burning.
            progressBar1.Value = 0;
            OpenFileDialog dia = new OpenFileDialog();
            dia.Filter = "firmware|*.xuv";
            if (dia.ShowDialog() == DialogResult.OK)
            {
                textBoxSelFW.Text = dia.FileName;
            }
        }

        /// <summary>
        /// Reads name, address, load capacitance and trim from the device's config cache into the
        /// boxes; each item is read on its own, so a failed item leaves its box unchanged while the
        /// others still update.
        /// </summary>
        private void ButtonRdALL_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_reading;
            // Delay pumps messages so the new status text and colour are painted before the
            // blocking engine calls that follow.
            Delay(10);
            int flag;
            int type = 0;
            // Every digit in the port text is joined into one string, e.g. text whose digits are 1
            // then 00 yields 100.
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            // type stays 0 unless TRB or DBG appears after the first character of the port text,
            // since the test is IndexOf greater than 0.
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                // Polls identifychip up to five times, one second apart, stopping at the first
                // success; after five failures the handler continues anyway.
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);//打开CSR串口
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);//数据库初始化
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);//读sdb至config cache
            }
            if (flag == TE_OK)
            {
                // One 512-character buffer is reused for all four reads; keyLength is overwritten
                // by each call's out parameter.
                StringBuilder keyValue = new StringBuilder(512);
                uint keyLength = 512;

                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "bt:pskey_device_name", keyValue, out keyLength);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "app:DeviceName", keyValue, out keyLength);
                if (flag == TE_OK)
                {
                    string a = keyValue.ToString();
                    // The stored name carries one wrapping character on each side (the write
                    // handlers add double quotes), which this Substring strips; a value shorter
                    // than two characters makes Substring throw.
                    textBoxName.Text = a.Substring(1, a.Length - 2);
                }
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "bt:pskey_bdaddr", keyValue, out keyLength);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "bt:BD_ADDRESS", keyValue, out keyLength);
                if (flag == TE_OK)
                {
                    string s = keyValue.ToString();
                    // The 512x form is three comma-separated hex fields, low part first, with each
                    // field after the first starting with one separator character before 0x so
                    // Substring(3) skips it: {0x00ff01, 0x5b, 0x0002} becomes 0002-5b-00ff01,
                    // PadLeft restoring dropped leading zeros.
                    if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    {
                        string[] array_address;
                        array_address = s.Split(',');
                        string[] array_address1;
                        array_address1 = array_address[2].Split('}');
                        textBoxAddress.Text = array_address1[0].Substring(3).PadLeft(4, '0') + "-" + array_address[1].Substring(3, 2) + "-" + array_address[0].Substring(3).PadLeft(6, '0');
                    }
                    else
                    {
                        // The other form is space-separated bytes, least significant first, in
                        // tokens 1 to 6: [ 01 ff 00 5b 02 00 ] becomes 0002-5b-00ff01; fewer than
                        // seven tokens makes the indexing throw.
                        string[] array_address;
                        array_address = s.Split(' ');
                        textBoxAddress.Text = array_address[6] + array_address[5] + "-" + array_address[4] + "-" + array_address[3] + array_address[2] + array_address[1];
                    }
                }
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)// 512x
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "curator:XtalLoadCapacitance", keyValue, out keyLength);
                else// 514x,515x,517x
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "curator:XtalLoadCapacitance", keyValue, out keyLength);
                if (flag == TE_OK)
                {
                    string s = keyValue.ToString();
                    // The stored value is parsed as hex and shown in decimal, e.g. 10 is displayed
                    // as 16; the write handlers send the box text as typed.
                    int s1 = System.Convert.ToInt32(s, 16);
                    textBoxXtalCap.Text = s1.ToString();
                }
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "curator:XtalFreqTrim", keyValue, out keyLength);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheReadItem(Handle, "curator:XtalFreqTrim", keyValue, out keyLength);
                if (flag == TE_OK)
                {
                    // The trim is shown exactly as the engine returns it, with no conversion.
                    textBoxXtalTrim.Text = keyValue.ToString();
                }
                // Success is reported once the cache itself was read, even when a single item read
                // above failed.
                textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_ok;
                progressBar1.Value = 100;
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_ng;
            }
            // Reached on every path, so the handle is closed even when init or the cache read
            // failed.
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Writes all four boxes into the cache and commits them with one teConfigCacheWrite; each
        /// step runs only while flag is still TE_OK, so the first failure skips the rest and
        /// nothing is committed.
        /// </summary>
        private void ButtonWRAll_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_writing;
            Delay(10);
            int flag;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);
            }
            if (flag == TE_OK)
            {
                // The name is sent wrapped in double quotes, which ButtonRdALL strips again when
                // reading it back.
                string s = textBoxName.Text;
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:pskey_device_name", "\"" + s + "\"");
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "app5:DeviceName", "\"" + s + "\"");

            }
            if (flag == TE_OK)
            {
                string s = textBoxAddress.Text;
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                {
                    // The address box must hold the 14-character form NNNN-UU-LLLLLL:
                    // 0002-5b-00ff01 becomes {0x00ff01,0x5b,0x0002}; shorter text makes Substring
                    // throw.
                    string s1 = "{0x" + s.Substring(8, 6) + ",0x" + s.Substring(5, 2) + ",0x" + s.Substring(0, 4) + "}";
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:pskey_bdaddr", s1);
                }
                else
                {
                    // For the other databases the same text becomes bytes least significant first,
                    // 0002-5b-00ff01 giving [01 ff 00 5b 02 00].
                    string s2 = "[" + s.Substring(12, 2) + " " + s.Substring(10, 2) + " " + s.Substring(8, 2) + " " + s.Substring(5, 2) + " " + s.Substring(2, 2) + " " + s.Substring(0, 2) + "]";
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:BD_ADDRESS", s2);
                }
            }
            if (flag == TE_OK)
            {
                // The capacitance box text is sent unchanged; ButtonRdALL shows this item
                // converted from hex to decimal.
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalLoadCapacitance", textBoxXtalCap.Text);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalLoadCapacitance", textBoxXtalCap.Text);
            }
            if (flag == TE_OK)
            {
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalFreqTrim", textBoxXtalTrim.Text);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalFreqTrim", textBoxXtalTrim.Text);
            }
            if (flag == TE_OK)
            {
                // Commits the cached items to the device; in this branch only the commit result
                // decides between write_ok and write_ng.
                flag = TestEngineAPI.TestEngine.teConfigCacheWrite(Handle, strnull, unused);
                if (flag == TE_OK)
                {
                    textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ok;
                    progressBar1.Value = 100;
                }
                else
                {
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                }
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }
        /// <summary>
        /// Same open, init, cache-read, write-item and commit chain as ButtonWRAll_Click, limited
        /// to the device name.
        /// </summary>
        private void ButtonWRName_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_btname_ing;
            Delay(10);
            int flag;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);
            }
            if (flag == TE_OK)
            {
                string s = textBoxName.Text;
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:pskey_device_name", "\"" + s + "\"");
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "app5:DeviceName", "\"" + s + "\"");
            }
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheWrite(Handle, strnull, unused);
                if (flag == TE_OK)
                {
                    textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_btname_ok;
                    progressBar1.Value = 100;
                }
                else
                {
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                }
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Writes the address through the same chain and, only after the commit succeeds, advances
        /// the box by one, so repeated presses and auto-burn give consecutive addresses.
        /// </summary>
        private void ButtonWRAdd_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_bdaddr_ing;
            Delay(10);
            int flag;
            uint a;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);
            // Captured before any write so the increment below works from the exact value that was
            // sent.
            string s = textBoxAddress.Text;
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);
            }
            if (flag == TE_OK)
            {
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                {
                    string s1 = "{0x" + s.Substring(8, 6) + ",0x" + s.Substring(5, 2) + ",0x" + s.Substring(0, 4) + "}";
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:pskey_bdaddr", s1);
                }
                else
                {
                    string s2 = "[" + s.Substring(12, 2) + " " + s.Substring(10, 2) + " " + s.Substring(8, 2) + " " + s.Substring(5, 2) + " " + s.Substring(2, 2) + " " + s.Substring(0, 2) + "]";
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "bt2:BD_ADDRESS", s2);
                }
                if (flag == TE_OK)
                {
                    flag = TestEngineAPI.TestEngine.teConfigCacheWrite(Handle, strnull, unused);
                    if (flag == TE_OK)
                    {
                        textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                        textBoxmain.Text = GlobalData.GlobalLanguage.xml_bdaddr_ok;
                        // Characters 8 to 13 are parsed as hex and raised by one unless already
                        // 0xFFFFFF, which stays unchanged: 0002-5b-00ff01 becomes 0002-5b-00ff02,
                        // and x6 keeps six lowercase digits.
                        a = System.Convert.ToUInt32(s.Substring(8, 6), 16);
                        if (a < 16777215u) a = a + 1;
                        textBoxAddress.Text = s.Substring(0, 8) + a.ToString("x6");
                        progressBar1.Value = 100;
                    }
                    else
                    {
                        textBoxmain.BackColor = System.Drawing.Color.Salmon;
                        textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                    }
                }
                else
                {
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                }
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Writes only the load capacitance through the same chain, passing the box text as typed.
        /// </summary>
        private void ButtonWRCap_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_loadcap_ing;
            Delay(10);
            int flag;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);
            }
            if (flag == TE_OK)
            {
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalLoadCapacitance", textBoxXtalCap.Text);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalLoadCapacitance", textBoxXtalCap.Text);
            }
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheWrite(Handle, strnull, unused);
                if (flag == TE_OK)
                {
                    textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_loadcap_ok;
                    progressBar1.Value = 100;
                }
                else
                {
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                }
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Writes only the crystal trim through the same chain, passing the box text as typed.
        /// </summary>
        private void ButtonWRTrim_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_xtaltrim_ing;
            Delay(10);
            int flag;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teConfigCacheInit(Handle, CFG_DB_PARAM);
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheRead(Handle, strnull, unused);
            }
            if (flag == TE_OK)
            {
                if (CFG_DB_PARAM == CFG_DB_PARAM_512x || CFG_DB_PARAM == CFG_DB_PARAM_512x_v21)
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalFreqTrim", textBoxXtalTrim.Text);
                else
                    flag = TestEngineAPI.TestEngine.teConfigCacheWriteItem(Handle, "curator3:XtalFreqTrim", textBoxXtalTrim.Text);
            }
            if (flag == TE_OK)
            {
                flag = TestEngineAPI.TestEngine.teConfigCacheWrite(Handle, strnull, unused);
                if (flag == TE_OK)
                {
                    textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_xtaltrim_ok;
                    progressBar1.Value = 100;
                }
                else
                {
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
                }
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_write_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Opens the engine only to call teChipReset and closes it again; unlike the other engine
        /// handlers it does not use CFG_DB_PARAM.
        /// </summary>
        private void ButtonReset_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
            textBoxmain.Text = GlobalData.GlobalLanguage.xml_resetting;
            Delay(10);
            int flag;
            int type = 0;
            string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
            if (comboBox_Port.Text.IndexOf("TRB") > 0) { type = 128; }
            if (comboBox_Port.Text.IndexOf("DBG") > 0)
            {
                type = 256;
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Handle = TestEngineAPI.TestEngine.openTestEngine(type, s_port, unused, 1000, 1000);
            flag = TestEngineAPI.TestEngine.teChipReset(Handle, unused);
            if (flag == TE_OK)
            {
                textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_reset_ok;
                progressBar1.Value = 100;
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_reset_ng;
            }
            TestEngineAPI.TestEngine.closeTestEngine(Handle);
        }

        /// <summary>
        /// Flashes the chosen .xuv file: open the flash interface, load the file, set the flash
        /// type and SPI select, spawn programming, poll progress, then check the last error. b_test
        /// carries a failure forward so later steps are skipped, and the final branch replaces the
        /// step's message with burn_ng.
        /// </summary>
        private void ButtonBurn_Click(object sender, EventArgs e)
        {
            if (!isburn)
            {
                isburn = true;
                {
                    progressBar1.Value = 0;
                    textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_burning;
                    Delay(10);
                    int a, flag;
                    string s_port = Regex.Replace(comboBox_Port.Text, "[^0-9]+", "");
                    // int.Parse needs at least one digit in the port text.
                    a = int.Parse(s_port);
                    int trb = comboBox_Port.Text.IndexOf("TRB");
                    int dbg = comboBox_Port.Text.IndexOf("DBG");
                    // TestFlash receives 3 when TRB is present, 4 for DBG and -1 when neither
                    // appears; TRB is tested first and, here, a match at position 0 also counts.
                    int type = -1;
                    if (trb >= 0) { type = 3; }
                    else if (dbg >= 0)
                    {
                        type = 4;
                        for (uint i = 0; i < 5; i++)
                        {
                            Thread.Sleep(1000);
                            if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                        }
                    }
                    flag = TestFlashAPI.TestFlash.flOpen(a, 16, 0, type);//16:FL_INTERFACE_FUNCTIONALITY 你选的接口功能，这里暂时选用指令方式
                    if (flag != TFL_OK)
                    {
                        textBoxmain.BackColor = System.Drawing.Color.Salmon;
                        textBoxmain.Text = GlobalData.GlobalLanguage.xml_connect_ng;
                    }
                    else
                    {
                        bool b_test = true;
                        // The path from ButtonOpen_Click is passed exactly as shown in
                        // textBoxSelFW.
                        flag = TestFlashAPI.TestFlash.flReadProgramFiles(textBoxSelFW.Text);
                        if (flag != TFL_OK)
                        {
                            textBoxmain.BackColor = System.Drawing.Color.Salmon;
                            textBoxmain.Text = GlobalData.GlobalLanguage.xml_load_fw;
                            b_test = false;
                        }
                        if (b_test)
                        {
                            flag = TestFlashAPI.TestFlash.flSetFlashType(2);//QSPI_NOR
                            if (flag != TFL_OK)
                            {
                                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                                textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_flash_ng;
                                b_test = false;
                            }
                        }
                        // Both branches pass the same arguments; only the call differs with the
                        // version number derived at connect time.
                        if (bluesuite_ver_num < 16)
                        {
                            if (b_test)
                            {
                                flag = TestFlashAPI.TestFlash.flSetSubsysBank(4, 0);//配置Flash的SPI总线。4-SPI, 0-Flash chip select pin 0
                                if (flag != TFL_OK)
                                {
                                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_flash_ng;
                                    b_test = false;
                                }
                            }
                        }
                        else
                        {
                            if (b_test)
                            {
                                flag = TestFlashAPI.TestFlash.flSetSubsysChipSel(4, 0);//配置Flash的SPI总线。4-SPI, 0-Flash chip select pin 0
                                if (flag != TFL_OK)
                                {
                                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_flash_ng;
                                    b_test = false;
                                }
                            }
                        }
                        if (b_test)
                        {
                            flag = TestFlashAPI.TestFlash.flProgramSpawn();//开始烧录
                            if (flag != TFL_OK)
                            {
                                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                                textBoxmain.Text = GlobalData.GlobalLanguage.xml_read_flash_ng;
                                b_test = false;
                            }
                        }
                        if (b_test)
                        {
                            // Polls once per second through Delay, updating the bar and keeping
                            // the window responsive, until progress reaches 100; the outcome then
                            // comes from flGetLastError rather than from the spawn result.
                            int progress = TestFlashAPI.TestFlash.flGetProgress();
                            while(progress<100)
                            {
                                progressBar1.Value = progress;
                                Delay(1000);
                                progress = TestFlashAPI.TestFlash.flGetProgress();
                            }
                            int flag1 = TestFlashAPI.TestFlash.flGetLastError();
                            if (flag1 != TFL_OK)
                            {
                                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                                textBoxmain.Text = GlobalData.GlobalLanguage.xml_burn_ng;
                                b_test = false;
                            }
                        }
                        if (b_test)
                        {
                            textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                            textBoxmain.Text = GlobalData.GlobalLanguage.xml_burn_ok;
                            progressBar1.Value = 100;
                        }
                        else
                        {
                            textBoxmain.BackColor = System.Drawing.Color.Salmon;
                            textBoxmain.Text = GlobalData.GlobalLanguage.xml_burn_ng;
                        }
                        // Called only when flOpen succeeded; the open-failure branch above reports
                        // connect_ng without closing.
                        TestFlashAPI.TestFlash.flClose();
                    }
                }
                // Cleared after all paths of the inner block so the next click can burn again.
                isburn = false;
            }
        }

        /// <summary>
        /// Collects port data on the UI thread, waits for a DBG device to answer identifychip (up
        /// to five seconds, blocking the window), then starts the erase on a new thread so the
        /// window stays responsive while nvscmd runs.
        /// </summary>
        private void ButtonErase_Click(object sender, EventArgs e)
        {
            Burn burn;
            burn = default(Burn);
            burn.trb = comboBox_Port.Text.IndexOf("TRB");
            burn.dbg = comboBox_Port.Text.IndexOf("DBG");
            burn.portstr = comboBox_Port.Text;

            if (burn.dbg >= 0)
            {
                for (uint i = 0; i < 5; i++)
                {
                    Thread.Sleep(1000);
                    if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                }
            }
            Thread thread1 = new Thread(EraseThreadMethod);
            thread1.Start(burn);
        }
        /// <summary>
        /// Runs on the worker thread, so every UI change goes through Invoke; the iserase flag
        /// drops a second erase started while one is still running.
        /// </summary>
        public void EraseThreadMethod(object obj)
        {
            if (!iserase)
            {
                iserase = true;
                Burn burn = (Burn)obj;
                progressBar1.Invoke(new MethodInvoker(() =>
                {
                    // Marquee style shows activity without a percentage, since the erase output is
                    // only read after the process ends.
                    progressBar1.Style = ProgressBarStyle.Marquee;
                    progressBar1.Value = 0;
                }));
                Delay(1);
                textBoxmain.Invoke(new MethodInvoker(() =>
                {
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_erasing;
                    textBoxmain.BackColor = System.Drawing.Color.LightSkyBlue;
                }));
                Process exep = new Process();
                exep.StartInfo.FileName = "nvscmd.exe";
                // DBG takes priority over TRB; when neither marker is present Arguments stays
                // empty and the result depends only on whether the output contains Success.
                if (burn.dbg >= 0)
                {
                    string port = " -usbdbg " + Regex.Replace(burn.portstr, "[^0-9]+", "");
                    exep.StartInfo.Arguments = port + " erase  -deviceid 4 0 -nvstype sqif";
                }
                else
                {
                    if (burn.trb >= 0)
                    {
                        string port = " -trb " + Regex.Replace(burn.portstr, "[^0-9]+", "");
                        exep.StartInfo.Arguments = port + " erase  -deviceid 4 0 -nvstype sqif";
                    }
                }
                exep.StartInfo.UseShellExecute = false;
                exep.StartInfo.RedirectStandardInput = true;
                exep.StartInfo.RedirectStandardOutput = true;
                exep.StartInfo.CreateNoWindow = true;
                exep.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                exep.Start();
                // All output is read before WaitForExit below, so the child cannot stall on a full
                // redirected output buffer while this thread waits for it.
                string strProc = exep.StandardOutput.ReadToEnd();
                // Only the capitalised form counts here, while chip_check_bool accepts both
                // Success and success.
                int istring1 = strProc.IndexOf("Success");
                if (istring1 >= 0)
                {
                    textBoxmain.Invoke(new MethodInvoker(() =>
                    {
                        textBoxmain.Text = GlobalData.GlobalLanguage.xml_erase_ok;
                        textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                    }));
                    progressBar1.Invoke(new MethodInvoker(() =>
                    {
                        progressBar1.Style = ProgressBarStyle.Blocks;
                        progressBar1.Value = 100;
                    }));
                }
                else
                {
                    textBoxmain.Invoke(new MethodInvoker(() =>
                    {
                        textBoxmain.Text = GlobalData.GlobalLanguage.xml_erase_ng;
                        textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    }));
                    progressBar1.Invoke(new MethodInvoker(() =>
                    {
                        progressBar1.Style = ProgressBarStyle.Blocks;
                        // On failure the bar returns to Blocks style at zero, so the marquee never
                        // keeps running after the process ends.
                        progressBar1.Value = 0;
                    }));
                }
                exep.WaitForExit();
                exep.Close(); //关闭Process对象
                iserase = false;
            }
        }

        /// <summary>
        /// Burns, then on success writes the next address through ButtonWRAdd_Click, which also
        /// increments the address box. Success is detected by finding burn_ok in textBoxmain, so it
        /// depends on ButtonBurn_Click leaving that message.
        /// </summary>
        private void ButtonAutoBurn_Click(object sender, EventArgs e)
        {
            if (!isburn_add)
            {
                isburn_add = true;
                // Runs synchronously; when a burn is already running, its isburn guard makes this
                // call return at once and the check below sees whatever text is shown.
                ButtonBurn_Click(null, null);
                int istring = textBoxmain.Text.IndexOf(GlobalData.GlobalLanguage.xml_burn_ok);
                int dbg = comboBox_Port.Text.IndexOf("DBG");
                if (istring >= 0)
                {
                    if (dbg >= 0)
                    {
                        // Waits before writing the address: DBG devices are polled with
                        // identifychip up to five times, other ports wait one second with messages
                        // pumped.
                        for (uint i = 0; i < 5; i++)
                        {
                            Thread.Sleep(1000);
                            if (chip_check_bool(" -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""))) { break; }
                        }
                    }
                    else Delay(1000);
                    //write address
                    ButtonWRAdd_Click(null, null);
                }
                else
                {
                    // Any result other than burn_ok is reported with the address-failure message,
                    // replacing the burn message.
                    textBoxmain.BackColor = System.Drawing.Color.Salmon;
                    textBoxmain.Text = GlobalData.GlobalLanguage.xml_bdaddr_ng;
                }
                isburn_add = false;
            }

        }

        /// <summary>
        /// Busy-waits while pumping the message queue, so the window repaints and still handles
        /// clicks during device calls; that pumping is why the isburn flags are needed, and it
        /// keeps one CPU core busy for the whole wait.
        /// </summary>
        public static void Delay(int milliSecond)
        {
            //不能用线程的sleep
            int start = Environment.TickCount;
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Creates QCC_Tool.xml in the working directory with a CISDO root holding a default name,
        /// address 0002-5b-00ff01, load capacitance 16 and trim 0; an existing file is never
        /// overwritten.
        /// </summary>
        void newxml()
        {
            string path = "QCC_Tool.xml";
            if (!File.Exists(path))
            {
                XElement Root = new XElement("CISDO");

                Root.SetElementValue("name", "galsadex");
                Root.SetElementValue("address", "0002-5b-00ff01");
                Root.SetElementValue("xtalcap", "16");
                Root.SetElementValue("xtaltrim", "0");
                Root.Save(path);
            }
        }
        /// <summary>
        /// Copies each known child of the root into its box; unknown elements are ignored and
        /// missing ones leave their box unchanged, while a missing or unparsable file throws to the
        /// caller.
        /// </summary>
        void readxml()
        {
            XDocument Doc = XDocument.Load("QCC_Tool.xml");
            XElement Root = Doc.Root;
            IEnumerable<XElement> Rows = Root.Elements();
            foreach (var e in Rows)
            {
                if (e.Name == "name") { this.textBoxName.Text = e.Value; }
                if (e.Name == "address") { this.textBoxAddress.Text = e.Value; }
                if (e.Name == "xtalcap") { this.textBoxXtalCap.Text = e.Value; }
                if (e.Name == "xtaltrim") { this.textBoxXtalTrim.Text = e.Value; }
            }
        }
        /// <summary>
        /// Updates only child elements that already exist under CISDO, so a value whose element is
        /// missing is not saved; the file must already exist for Load to succeed.
        /// </summary>
        void writexml()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("QCC_Tool.xml");
            XmlNode parent = doc.SelectSingleNode("CISDO");
            XmlNodeList subnodes = parent.ChildNodes;
            foreach (XmlNode xn in subnodes)
            {
                XmlElement xe = (XmlElement)xn;
                if (xe.Name == "name") { xe.InnerText = this.textBoxName.Text; }
                if (xe.Name == "address") { xe.InnerText = this.textBoxAddress.Text; }
                if (xe.Name == "xtalcap") { xe.InnerText = this.textBoxXtalCap.Text; }
                if (xe.Name == "xtaltrim") { xe.InnerText = this.textBoxXtalTrim.Text; }
            }
            doc.Save("QCC_Tool.xml");
        }

        /// <summary>
        /// Lists debug ports, selects the first one, identifies its chip and picks the config
        /// database, then derives bluesuite_ver_num; button_on_off finally sets the device buttons
        /// from the port text.
        /// </summary>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            // 256 is the capacity of the three builders; numDevices is then overwritten through
            // the out parameter.
            ushort numDevices = 256;
            StringBuilder portNames = new StringBuilder(numDevices);
            StringBuilder ueNames = new StringBuilder(numDevices);
            StringBuilder bluesuite_ver = new StringBuilder(numDevices);
            string a1 = null;
            ushort availableNumDevices = 0;
            TestEngineAPI.TestEngine.teGetVersion(bluesuite_ver);
            int flag = TestEngineAPI.TestEngine.teGetAvailableDebugPorts(out numDevices, portNames, ueNames, out availableNumDevices);
            Delay(1);
            comboBox_Port.Items.Clear();
            textBox_chip.Clear();
            textBoxmain.Clear();
            Delay(1);
            if (availableNumDevices > 0)
            {
                // The engine returns a comma-separated list; choosing another entry later does not
                // rerun chip detection or selet_sdb_version.
                string[] portstrNames = portNames.ToString().Split(',');
                comboBox_Port.Items.AddRange(portstrNames);
                comboBox_Port.Text = portstrNames[0];
                string aa = null;
                // aa stays null when neither marker follows the first character, and nvscmd then
                // receives only identifychip.
                if (comboBox_Port.Text.IndexOf("TRB") > 0) { aa = " -trb " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""); }
                if (comboBox_Port.Text.IndexOf("DBG") > 0) { aa = " -usbdbg " + Regex.Replace(comboBox_Port.Text, "[^0-9]+", ""); }
                // chip_check returns null when identification fails, leaving the box empty and
                // CFG_DB_PARAM null after selet_sdb_version.
                textBox_chip.Text = chip_check(aa);
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_port_ok;
                textBoxmain.BackColor = System.Drawing.Color.LimeGreen;
                selet_sdb_version();
            }
            else
            {
                textBoxmain.BackColor = System.Drawing.Color.Salmon;
                textBoxmain.Text = GlobalData.GlobalLanguage.xml_port_ng;
            }
            a1 = bluesuite_ver.ToString();
            // Adds the single digit at index 2 to the two digits at indexes 4 and 5 as numbers;
            // this runs even when no device was found, and a version string shorter than six
            // characters makes Substring throw.
            bluesuite_ver_num = (ushort)(System.Convert.ToUInt16(a1.Substring(2, 1)) + System.Convert.ToUInt16(a1.Substring(4, 2)));
            button_on_off();
        }
        /// <summary>
        /// Shows the registration dialog modally, owned by this form, reusing the instance created
        /// with the form.
        /// </summary>
        private void button_reg_Click(object sender, EventArgs e)
        {
            f2.Owner = this;
            f2.ShowDialog();
        }
        /// <summary>
        /// Saves the fields again after closing; FormClosing has already saved them once.
        /// </summary>
        private void Form_Main_Closed(object sender, EventArgs e)
        {
            writexml();
        }
        /// <summary>
        /// Saves the fields before asking, so they are written even if the user cancels. Yes
        /// disposes and exits the process with code 0, the catch falls back to Dispose and Close
        /// without Exit, and No sets e.Cancel to keep the window.
        /// </summary>
        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            writexml();
            DialogResult result = MessageBox.Show(GlobalData.GlobalLanguage.xml_close_main, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                try
                {
                    Dispose();
                    this.Close();
                    System.Environment.Exit(0);
                }
                catch
                {
                    Dispose();
                    this.Close();
                }
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Parses nvscmd identifychip output. The chip name is the text after "Name:" (skipping the
        /// label and one separator), up to one character before "Success" or "success". Returns
        /// null when neither "Success" nor "success" appears.
        /// </summary>
        private string chip_check(string chip_port)
        {
            string chip_name = null;
            Process exep = new Process();
            exep.StartInfo.FileName = "nvscmd.exe";
            exep.StartInfo.Arguments = chip_port + " identifychip";
            exep.StartInfo.UseShellExecute = false;
            exep.StartInfo.RedirectStandardInput = true;
            exep.StartInfo.RedirectStandardOutput = true;
            exep.StartInfo.CreateNoWindow = true;
            exep.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            exep.Start();
            string strProc = exep.StandardOutput.ReadToEnd();
            int istring1 = strProc.IndexOf("Success");
            int istring0 = strProc.IndexOf("success");
            int istring2 = strProc.IndexOf("Name:");
            // The capitalised position is used when present, otherwise the lowercase one; with
            // Name: at 10 and Success at 30, the substring starts at 16 and takes 13 characters.
            int istring3 = istring1 >= 0 ? istring1 : istring0;
            if (istring1 >= 0 || istring0 >= 0)
            {
                chip_name = strProc.Substring(istring2 + 6, istring3 - istring2 - 7);
            }
            exep.WaitForExit();
            exep.Close(); //关闭Process对象
            return chip_name;
        }
        /// <summary>
        /// Runs identifychip and reports only whether the output contains Success or success; used
        /// to poll DBG devices before every operation.
        /// </summary>
        private bool chip_check_bool(string chip_port)
        {
            Process exep = new Process();
            exep.StartInfo.FileName = "nvscmd.exe";
            exep.StartInfo.Arguments = chip_port + " identifychip";
            exep.StartInfo.UseShellExecute = false;
            exep.StartInfo.RedirectStandardInput = true;
            exep.StartInfo.RedirectStandardOutput = true;
            exep.StartInfo.CreateNoWindow = true;
            exep.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            exep.Start();
            string strProc = exep.StandardOutput.ReadToEnd();
            int istring1 = strProc.IndexOf("Success");
            int istring0 = strProc.IndexOf("success");
            exep.WaitForExit();
            exep.Close(); //关闭Process对象
            if (istring1 >= 0 || istring0 >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Resets CFG_DB_PARAM, then tests substrings of the chip name in independent ifs, so a
        /// name matching several groups ends with the last matching one and a name matching none
        /// leaves null; e.g. a name matching only the second group gets CFG_DB_PARAM_512x_v21.
        /// </summary>
        private void selet_sdb_version()
        {
            this.CFG_DB_PARAM = null;
            if (textBox_chip.Text.IndexOf("QCC302") >= 0 || textBox_chip.Text.IndexOf("QCC303") >= 0
                || textBox_chip.Text.IndexOf("QCC5120") >= 0 || textBox_chip.Text.IndexOf("QCC5121") >= 0 || textBox_chip.Text.IndexOf("QCC5124") >= 0
                || textBox_chip.Text.IndexOf("QCC5125") >= 0)
                this.CFG_DB_PARAM = CFG_DB_PARAM_512x;
            if (textBox_chip.Text.IndexOf("QCC5126") >= 0 || textBox_chip.Text.IndexOf("QCC5127") >= 0)
                this.CFG_DB_PARAM = CFG_DB_PARAM_512x_v21;
            if (textBox_chip.Text.IndexOf("QCC304") >= 0 || textBox_chip.Text.IndexOf("QCC514") >= 0)
                this.CFG_DB_PARAM = CFG_DB_PARAM_514x;
            if (textBox_chip.Text.IndexOf("QCC305") >= 0 || textBox_chip.Text.IndexOf("QCC515") >= 0)
                this.CFG_DB_PARAM = CFG_DB_PARAM_515x;
            if (textBox_chip.Text.IndexOf("QCC307") >= 0 || textBox_chip.Text.IndexOf("QCC517") >= 0)
                this.CFG_DB_PARAM = CFG_DB_PARAM_517x;
        }

        /// <summary>
        /// The message is chosen by the help button's exact caption; any other caption shows
        /// nothing.
        /// </summary>
        private void button_help_Click(object sender, EventArgs e)
        {
            if (this.button_help.Text == "Help") MessageBox.Show(GlobalData.GlobalLanguage.xml_help_info1 + "\r\n" + GlobalData.GlobalLanguage.xml_help_info2 + "\r\n" + "\r\n" + "For more information: http://www.bt-tools.example", "Help");
            if (this.button_help.Text == "帮助") MessageBox.Show(GlobalData.GlobalLanguage.xml_help_info1 + "\r\n" + GlobalData.GlobalLanguage.xml_help_info2 + "\r\n" + "\r\n" + "获取更多信息: http://www.bt-tools.example", "帮助");
        }

        /// <summary>
        /// Stores the other language in the Language app setting, but saves it only when the user
        /// answers Yes, which also restarts the tool.
        /// </summary>
        private void button_en_Click(object sender, EventArgs e)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
            DialogResult result;
            if (this.button_en.Text == "English")
            {
                config.AppSettings.Settings["Language"].Value = "qcc_tool_en";
                result = MessageBox.Show("Please reopen the tool", "Info", MessageBoxButtons.YesNo);
            }
            else
            {
                config.AppSettings.Settings["Language"].Value = "qcc_tool_cn";
                result = MessageBox.Show("请重新打开工具", "信息", MessageBoxButtons.YesNo);
            }
            if (result == DialogResult.Yes)
            {
                config.Save(); //切记保存关闭配置文件
                //确定重启
                //执行路径获取，程序重启
                System.Diagnostics.Process.Start(Application.ExecutablePath);
                // Kill ends this process at once, so FormClosing does not run: no writexml and no
                // close prompt.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
