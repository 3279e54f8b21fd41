using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QCC_TOOL.Tests
{
    /// <summary>
    /// The program, started once per test process by the first test class that is created through its own Main on a UI thread of its own
    /// (the named mutex allows one Form_Main per process), in a work folder whose simulated board
    /// starts with no port. Tests act on it the way a user does: through its buttons, answering its
    /// message boxes.
    /// </summary>
    public static class App
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Work = Path.Combine(Path.GetTempPath(), "qcc_tool_tests_" + Guid.NewGuid().ToString("N"));
        public static readonly string BoardFile = Path.Combine(Work, "board.txt");
        public static Form_Main Form;
        public static bool XmlExistedAtStart;
        /// <summary>What each control showed when the window had opened, before any test acted.</summary>
        public static ILookup<string, Tuple<string, bool, bool>> AtStart;

        /// <summary>
        /// Not a static constructor: the UI thread reads these fields while the start waits for it.
        /// </summary>
        public static void Start()
        {
            if (Form != null) return;
            Directory.CreateDirectory(Work);
            Directory.SetCurrentDirectory(Work);
            Environment.SetEnvironmentVariable("QCC_BOARD", BoardFile);
            Environment.SetEnvironmentVariable("PATH", Bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Board("version 3.3.12.4");
            XmlExistedAtStart = File.Exists("QCC_Tool.xml");
            // The program's own domain names its folder with the closing separator that Language.XmlLoad
            // relies on; the test runner's domain leaves it off.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = Bin.TrimEnd('/') + "/";
            Thread ui = new Thread(() => typeof(Form_Main).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Form = Until(() => Application.OpenForms.OfType<Form_Main>().FirstOrDefault(f => f.IsHandleCreated));
            // Mono maps the window, pumping messages, before Form_Main_Load runs: wait for Shown.
            FieldInfo shown = typeof(Form).GetField("shown_raised", BindingFlags.Instance | BindingFlags.NonPublic);
            Until(() => (bool)shown.GetValue(Form) ? Form : null);
            AtStart = Ui(() => Form.Controls.Cast<Control>().ToLookup(c => c.Name, c => Tuple.Create(c.Text, c.Enabled, c.Visible)));
        }

        public static T Until<T>(Func<T> probe, int seconds = 30) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            for (T found = probe(); ; found = probe())
            {
                if (found != null) return found;
                if (DateTime.Now > end) throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        public static T Ui<T>(Func<T> action) { return (T)Form.Invoke(action); }

        public static void Board(params string[] lines) { File.WriteAllLines(BoardFile, lines); }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static Control Control(string name) { return Field<Control>(Form, name); }

        public static string Text(string name) { return Ui(() => Control(name).Text); }

        public static void SetText(string name, string text) { Ui(() => Control(name).Text = text); }

        public static bool Enabled(string name) { return Ui(() => Control(name).Enabled); }

        /// <summary>A click, as the user makes it: a disabled button does nothing.</summary>
        public static string Click(string button)
        {
            Ui(() => { ((Button)Control(button)).PerformClick(); return 0; });
            return Text("textBoxmain");
        }

        /// <summary>
        /// Starts the action on the UI thread, waits for the modal form it opens and hands it to
        /// answer, which runs on the UI thread inside the modal loop; then waits for the action.
        /// </summary>
        public static T Modal<T>(Action action, Func<Form, bool> isModal, Func<Form, T> answer)
        {
            IAsyncResult running = Form.BeginInvoke(action);
            Form modal = Until(() => Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isModal(f))));
            T result = Ui(() => answer(modal));
            Form.EndInvoke(running);
            return result;
        }

        /// <summary>Clicks the button, answers the message box it shows, returns caption and text.</summary>
        public static string Answer(string button, DialogResult reply)
        {
            return Answer(() => ((Button)Control(button)).PerformClick(), reply);
        }

        public static string Answer(Action action, DialogResult reply)
        {
            return Modal(action, f => f.GetType().Name == "MessageBoxForm", box =>
            {
                string shown = box.Text + "|" + Field<string>(box, "msgbox_text");
                box.DialogResult = reply;
                return shown;
            });
        }
    }
}
