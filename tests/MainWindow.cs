using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ProteinPhosphoList.UI;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// The program's main window on a thread of its own, driven as a user drives it: the test
    /// types into the boxes and clicks, and every message box or other dialog that comes up is
    /// read and answered. At the end the window closes and the settings are read again from disk,
    /// as after a restart.
    /// </summary>
    class MainWindow
    {
        public static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(MainWindow).Assembly.Location), "data");

        public Program Form { get; private set; }
        public readonly string Output = Temp.Folder();
        /// <summary>The texts of the message boxes shown so far, in order.</summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>The button a message box is answered with; null takes "No", else "OK".</summary>
        public Func<string, string> Answer = message => null;
        /// <summary>Called on its own thread for any other window that opens.</summary>
        public Action<Form> OnDialog = form => form.Close();

        private readonly HashSet<Form> handled = new HashSet<Form>();

        /// <summary>
        /// All windows live on one thread that stays for the whole test run, since Mono's
        /// Windows Forms hands the BackgroundWorker's completion to the first window thread.
        /// </summary>
        private static readonly BlockingCollection<Action> windowWork = new BlockingCollection<Action>();
        private static readonly Thread windowThread = StartWindowThread();

        private static Thread StartWindowThread()
        {
            var thread = new Thread(() =>
            {
                foreach (Action work in windowWork.GetConsumingEnumerable())
                    work();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        public static void Run(Action<MainWindow> steps)
        {
            var window = new MainWindow();
            Exception failure = null;
            var finished = new ManualResetEventSlim();
            windowWork.Add(() =>
            {
                using (new System.Threading.Timer(window.AnswerDialogs, null, 100, 100))
                {
                    try
                    {
                        window.Form = (Program)Activator.CreateInstance(typeof(Program), true);
                        window.Form.Show();
                        steps(window);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    finally
                    {
                        window.Form.Dispose();
                        Properties.Settings.Default.Reload();
                        finished.Set();
                    }
                }
            });
            if (!finished.Wait(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("The main window did not finish.");
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure is TargetInvocationException ? failure.InnerException : failure).Throw();
        }

        /// <summary>
        /// A window that another modal one has disabled is answered once it is enabled again.
        /// </summary>
        private void AnswerDialogs(object state)
        {
            lock (handled)
            {
                List<Form> forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().ToList();
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                foreach (Form form in forms.Where(f => f != Form && f.IsHandleCreated && f.Visible && f.Enabled && handled.Add(f)))
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null)
                    {
                        form.BeginInvoke((Action)(() => OnDialog(form)));
                        continue;
                    }
                    string message = (string)text.GetValue(form);
                    Messages.Add(message);
                    List<Button> buttons = form.Controls.OfType<Button>().ToList();
                    string answer = Answer(message) ?? (buttons.Any(b => b.Text == "No") ? "No" : "OK");
                    Button button = buttons.First(b => b.Text == answer);
                    form.BeginInvoke((Action)(() => button.PerformClick()));
                }
            }
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Program).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Type(string textBox, string text)
        {
            Get<TextBox>(textBox).Text = text;
        }

        public void Click(string handler, EventArgs e = null)
        {
            typeof(Program).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Invoke(Form, new object[] { Form, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Fills database, input file and output folder, as the Browse buttons would.
        /// </summary>
        public void Choose(string database, string input)
        {
            Type("tboxDatabase", database);
            Type("tboxInputfile", input);
            Type("tboxOutput", Output);
        }

        /// <summary>
        /// Clicks Run and keeps the window going until the run has finished and its message was
        /// answered; returns the result list path the output name gives.
        /// </summary>
        public string Run()
        {
            Click("btnRun_Click");
            Pump(() => !Get<BackgroundWorker>("backgroundWorker").IsBusy);
            return Path.Combine(Output, Path.GetFileNameWithoutExtension(Get<TextBox>("tboxInputfile").Text) + "_ResultList.xlsx");
        }

        public void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("The window did not get there in time.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
        }
    }

    static class Temp
    {
        public static string Folder()
        {
            string path = Path.Combine(Path.GetTempPath(), "ppl-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string File(string name, string content)
        {
            string path = Path.Combine(Folder(), name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }
    }
}
