/*
 * Checks the main form's start state, the help box, language-file loading, the language switch,
 * the single-instance warning and saving on close. Most tests work on the shared form that
 * App.Start provides. Two tests need a process of their own. Apart copies the program into a work
 * subfolder and hides the shared window meanwhile. Window polls the X window tree with xwininfo,
 * and Click presses a found window with xdotool; the compiler, xwininfo and xdotool are all run
 * through X.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace QCC_TOOL.Tests
{
    public class StartTests
    {
        public StartTests() { App.Start(); }

        /// <summary>
        /// Every one of these is expected to be disabled at start, since no port has been found.
        /// </summary>
        static readonly string[] ChipButtons = { "buttonRdALL", "buttonWRAll", "buttonWRName", "buttonWRAdd", "buttonWRCap",
            "buttonWRTrim", "buttonReset", "buttonOpen", "buttonBurn", "buttonAutoBurn", "buttonErase" };

        static string Setting()
        {
            // Reads the Language key from the appSettings of the running executable's
            // configuration file.
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["Language"].Value;
        }

        [Fact]
        public void Start_opens_in_the_set_language_with_the_defaults_and_no_port()
        {
            // No settings XML existed before start, yet one exists afterwards, holding the four
            // default field values checked below.
            Assert.False(App.XmlExistedAtStart);
            Language cn = GlobalData.GlobalLanguage;
            Assert.Equal("qcc_tool_cn", GlobalData.SystemLanguage);
            Assert.Equal("未找到端口", cn.xml_port_ng);
            Assert.Equal(cn.xml_port_ng, App.AtStart["textBoxmain"].Single().Item1);
            Assert.Equal(cn.xml_buttonConnect, App.AtStart["buttonConnect"].Single().Item1);
            Assert.Equal("English", App.AtStart["button_en"].Single().Item1);

            Assert.True(File.Exists(Path.Combine(App.Work, "QCC_Tool.xml")));
            Assert.Equal(new[] { "galsadex", "0002-5b-00ff01", "16", "0" },
                new[] { "textBoxName", "textBoxAddress", "textBoxXtalCap", "textBoxXtalTrim" }.Select(n => App.AtStart[n].Single().Item1));

            // Passing b as the message names the button that failed.
            Assert.All(ChipButtons, b => Assert.False(App.AtStart[b].Single().Item2, b));
            Assert.True(App.AtStart["buttonConnect"].Single().Item2);
            Assert.True(App.AtStart["button_reg"].Single().Item3);
        }

        [Fact]
        public void Help_shows_both_help_texts_and_the_link_in_the_current_language()
        {
            string box = App.Answer("button_help", DialogResult.OK);
            Language cn = GlobalData.GlobalLanguage;
            // Box texts come back as title, a bar, then the text: here the help title, both help
            // lines joined by CRLF, a blank line and the link line.
            Assert.Equal("帮助|" + cn.xml_help_info1 + "\r\n" + cn.xml_help_info2 + "\r\n\r\n获取更多信息: http://www.bt-tools.example", box);
        }

        [Fact]
        public void A_language_file_with_comments_and_text_between_its_elements_loads()
        {
            // Builds a variant of the English file with two comments first, and text, an extra
            // element and more text after the first element, saved under a new name.
            XDocument doc = XDocument.Load(Path.Combine(App.Bin, "qcc_tool_en.xml"));
            doc.Root.AddFirst(new XComment("translator"), new XComment("reviewer"));
            doc.Root.Elements().First().AddAfterSelf(new XText("note"), new XElement("spare"), new XText("more"));
            doc.Save(Path.Combine(App.Bin, "qcc_tool_notes.xml"));
            string set = GlobalData.SystemLanguage;
            GlobalData.SystemLanguage = "qcc_tool_notes";
            // The finally restores the language setting so the other tests still see the Chinese
            // texts.
            try { Assert.Equal("Port:", new Language().xml_labelport); }
            finally { GlobalData.SystemLanguage = set; }
        }

        [Fact]
        public void Language_switch_answered_No_leaves_the_setting()
        {
            // Answering No must leave the stored setting at the Chinese file.
            string box = App.Answer("button_en", DialogResult.No);
            Assert.Equal("Info|Please reopen the tool", box);
            Assert.Equal("qcc_tool_cn", Setting());
        }

        /// <summary>
        /// Yes restarts the program, which ends the process that asked: so the program runs in a
        /// process of its own here.
        /// </summary>
        [Fact]
        public void Language_switch_answered_Yes_saves_English_and_restarts_in_English()
        {
            Apart("switch", dir =>
            {
                // The copy runs under mono in its own directory, whose settings file the last
                // assertion reads.
                Process first = Process.Start(new ProcessStartInfo("mono", "QCC_Tool.exe") { WorkingDirectory = dir, UseShellExecute = false });
                Click(Window("QCC_Tool v2.0 - by galsadex", "English"));
                Click(Window("Info", "Yes"));
                Assert.True(first.WaitForExit(30000));
                // After the restart, the window with the same title shows the button reading 中文
                // and the English Connect text, so the new process loaded the English file.
                Assert.NotNull(Window("QCC_Tool v2.0 - by galsadex", "中文"));
                Assert.NotNull(Window("QCC_Tool v2.0 - by galsadex", "Connect"));
                Assert.Contains("value=\"qcc_tool_en\"", File.ReadAllText(Path.Combine(dir, "QCC_Tool.settings.config")));
            });
        }

        /// <summary>
        /// Mono keeps a named mutex inside one process, so the second copy is a second Form_Main
        /// in a process of its own, made here from the program's classes as Program.Main makes one.
        /// </summary>
        [Fact]
        public void A_second_instance_warns_in_the_current_language_and_exits_with_code_1()
        {
            Apart("second", dir =>
            {
                // Sets the language as startup does, then builds two main forms in one process;
                // the second is expected to show the warning and end with exit code 1.
                File.WriteAllText(Path.Combine(dir, "Second.cs"), "using QCC_TOOL; class Second { static void Main() {"
                    + " GlobalData.SystemLanguage = \"qcc_tool_cn\"; GlobalData.GlobalLanguage = new Language();"
                    + " new Form_Main(); new Form_Main(); } }");
                // Compiles the small program with mcs against the copied QCC_Tool.exe and
                // WinForms.
                X("mcs", "-out:" + dir + "/Second.exe -r:" + dir + "/QCC_Tool.exe -r:System.Windows.Forms " + dir + "/Second.cs");
                Process second = Process.Start(new ProcessStartInfo("mono", "Second.exe") { WorkingDirectory = dir, UseShellExecute = false });
                Click(Window("警告", "OK"));
                Assert.True(second.WaitForExit(30000));
                Assert.Equal(1, second.ExitCode);
            });
        }

        /// <summary>
        /// Runs a copy of the program apart from the tests' own, and works its windows as X shows
        /// them (Mono names each control's window by its text). The tests' own window, which opens
        /// at the same place, is hidden meanwhile.
        /// </summary>
        static void Apart(string name, Action<string> run)
        {
            string dir = Path.Combine(App.Work, name);
            Directory.CreateDirectory(dir);
            // Copies the program, its language files and System assemblies; File.Copy without
            // overwrite throws if the file already exists, so each name may be used once per work
            // directory.
            foreach (string file in Directory.GetFiles(App.Bin).Where(f => Regex.IsMatch(Path.GetFileName(f), @"^(QCC_Tool\.|qcc_tool_|System\.)")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            App.Ui(() => { App.Form.Hide(); return 0; });
            try
            {
                run(dir);
            }
            finally
            {
                // Ends processes whose command line contains the copy's directory, then shows the
                // tests' window again, even when run throws.
                Process.Start("pkill", "-f " + dir).WaitForExit();
                App.Ui(() => { App.Form.Show(); return 0; });
            }
        }

        static string X(string command, string arguments)
        {
            // Runs the command without a shell and reads all of its output before waiting, so a
            // full pipe cannot block the child.
            Process x = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = x.StandardOutput.ReadToEnd();
            x.WaitForExit();
            return output;
        }

        /// <summary>
        /// Waits for a shown top-level window of that title with a control of that text, and
        /// returns the control's window.
        /// </summary>
        static string Window(string title, string control)
        {
            return App.Until(() =>
            {
                string[] tree = X("xwininfo", "-root -tree").Split('\n');
                for (int top = 0; top < tree.Length; top++)
                {
                    // In the tree output, top-level windows are the lines indented by exactly five
                    // spaces, for example a line of five spaces, then 0x1a00003 "Info": and so on.
                    Match t = Regex.Match(tree[top], "^ {5}(0x[0-9a-f]+) \"(.*)\":");
                    // A second xwininfo call on the id reports the map state, so only windows that
                    // are shown are searched.
                    if (!t.Success || t.Groups[2].Value != title || !X("xwininfo", "-id " + t.Groups[1].Value).Contains("IsViewable")) continue;
                    // The scan stops at the next line with at most five spaces before an id,
                    // meaning a sibling or a shallower window; deeper lines belong to this window.
                    for (int i = top + 1; i < tree.Length && !Regex.IsMatch(tree[i], "^ {0,5}0x"); i++)
                    {
                        Match c = Regex.Match(tree[i], "(0x[0-9a-f]+) \"(.*)\":");
                        if (c.Success && c.Groups[2].Value == control) return c.Groups[1].Value;
                    }
                }
                // Null means nothing matched on this pass.
                return null;
            });
        }

        static void Click(string window)
        {
            // Moves the pointer to 5,5 inside the window and presses button 1 there.
            X("xdotool", "mousemove --window " + window + " 5 5 click 1");
        }

        [Fact]
        public void Close_saves_the_fields_and_No_keeps_the_window()
        {
            App.SetText("textBoxName", "line-7");
            // An empty title precedes the bar in the box text.
            string box = App.Answer(() => App.Form.Close(), DialogResult.No);
            Assert.Equal("|" + GlobalData.GlobalLanguage.xml_close_main, box);
            Assert.True(App.Ui(() => App.Form.Visible));
            // The name is found in the saved XML even though No keeps the form open.
            Assert.Equal("line-7", (string)XElement.Load(Path.Combine(App.Work, "QCC_Tool.xml")).Element("name"));
        }
    }
}
