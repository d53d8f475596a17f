/*
 * Tests the main window apart from the content of its runs: its start, where results are written,
 * the result list buttons, Motif-X submission, the Options, Help and About dialogs, drag and drop,
 * and the menu items. Private handlers are called by name through window.Click. Dialogs and
 * message boxes are met with OnDialog and Answer. Two helpers support them. Options reaches the
 * Options dialog's private fields and handlers by reflection and resets user settings. Opener puts
 * a logging xdg-open first on the PATH, so what the window hands to the system can be read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ProteinPhosphoList.Properties;
using ProteinPhosphoList.UI;
using Xunit;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// The main window's other jobs: its start, the result lists, Motif-X, the dialogs and the
    /// small menu items.
    /// </summary>
    public class WindowTests
    {
        private static readonly string Fasta = Path.Combine(MainWindow.Data, "sample.fasta");
        private static readonly string Csv = Path.Combine(MainWindow.Data, "sample.csv");

        [Fact]
        public void StartShowsTheTabsAndMakesTheFoldersBesideTheExe()
        {
            // The folders are removed first, so their presence afterwards shows the start made
            // them.
            foreach (string folder in new[] { "PositionAccessionMaps", "Temp" })
                if (Directory.Exists(Path.Combine(Application.StartupPath, folder)))
                    Directory.Delete(Path.Combine(Application.StartupPath, folder), true);
            MainWindow.Run(window =>
            {
                Assert.Equal("Protein Modification Toolkit", window.Form.Text);
                Assert.Equal(new[] { "Run Settings", "Filters", "Result Lists", "Motives" },
                    window.Get<TabControl>("tabPanel").TabPages.Cast<TabPage>().Select(page => page.Text));
                Assert.Equal("Please choose the database.", window.Get<TextBox>("tboxDatabase").Text);
                Assert.True(Directory.Exists(Path.Combine(Application.StartupPath, "PositionAccessionMaps")));
                Assert.True(Directory.Exists(Path.Combine(Application.StartupPath, "Temp")));
            });
        }

        [Fact]
        public void WithoutAFolderTheListGoesBesideTheInput()
        {
            string input = Path.Combine(Temp.Folder(), "pep.txt");
            File.Copy(Csv, input);
            MainWindow.Run(window =>
            {
                window.Type("tboxDatabase", Fasta);
                window.Type("tboxInputfile", input);
                window.Run();
                // With no output folder, the list goes beside the input and takes its base name:
                // pep.txt gives pep_ResultList.xlsx.
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(input), "pep_ResultList.xlsx")));

                window.Type("tboxOutputName", "out");
                window.Run();
                // An output name replaces that base name and gets only .xlsx appended.
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(input), "out.xlsx")));
            });
        }

        [Fact]
        public void ResultListsAreOpenedAndDeleted()
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Csv);
                string result = window.Run();
                var files = window.Get<ListBox>("lboxFiles");
                // Selecting the first and only result enables the Open and Delete buttons.
                files.SelectedIndex = 0;
                window.Click("lboxFiles_Click");

                // Install must come before the click so the window starts the logging opener.
                Opener.Install();
                window.Click("btnOpen_Click");
                Assert.Equal(result, Opener.Opened(window));

                // Only the delete confirmation is answered Yes.
                window.Answer = message => message == "Are you sure you want to delete the selected file?" ? "Yes" : null;
                window.Click("btnDelete_Click");
                Assert.False(File.Exists(result));
                Assert.Empty(files.Items);
                // With the list empty, both buttons are disabled again.
                Assert.False(window.Get<Button>("btnOpen").Enabled || window.Get<Button>("btnDelete").Enabled);
            });
        }

        [Fact]
        public void SubmitUploadsTheMotivesPerCentralResidueAndOpensTheResult()
        {
            var listener = new HttpListener();
            // Next(2000) returns 0 to 1999, so the port lies between 18000 and 19999. This lowers
            // the chance of clashing with another listener.
            int port = 18000 + new Random().Next(2000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string request = null;
            // The server handles one request. GetContext blocks until the window posts, and the
            // path and body are recorded. The reply carries a relative results link.
            Task server = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                    request = context.Request.Url.AbsolutePath + "\n" + reader.ReadToEnd();
                byte[] page = Encoding.ASCII.GetBytes("<HTML>\n<A HREF=\"/results/7.html\" TARGET=_blank>results</A>\n</HTML>\n");
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            });
            try
            {
                MainWindow.Run(window =>
                {
                    // The Motif-X address is pointed at the local listener before the run.
                    Settings.Default["MotifXUrl"] = "http://127.0.0.1:" + port;
                    window.Choose(Fasta, Csv);
                    window.Get<CheckBox>("cboxMotives").Checked = true;
                    window.Run();

                    Opener.Install();
                    window.Click("btnSubmit_Click");
                    // The wait is bounded at 10 seconds so a missing request fails the test
                    // instead of hanging.
                    Assert.True(server.Wait(10000));
                    Assert.StartsWith("/cgi-bin/multimotif-x.pl\n", request);
                    // Multipart fields: each field name's closing quote is followed by a blank
                    // line and the value. The fgfile part holds the grid's windows as text/plain,
                    // one per line.
                    foreach (string field in new[] { "fgtype\"\r\n\r\nprealigned", "fgcentralres\"\r\n\r\nS", "occurrences\"\r\n\r\n20",
                        "significance\"\r\n\r\n0.000001", "bgdb\"\r\n\r\nipi.HUMAN.fasta", "width\"\r\n\r\n15",
                        "name=\"fgfile\"; filename=\"", "Content-Type: text/plain\r\n\r\nSRLLLRQSVTNKEEF\n" })
                        Assert.Contains(field, request);
                    // The relative HREF is resolved against the listener's base address before it
                    // is opened.
                    Assert.Equal("http://127.0.0.1:" + port + "/results/7.html", Opener.Opened(window));
                });
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void OptionsAreKeptForTheSessionOrSaved()
        {
            string folder = Temp.Folder();
            MainWindow.Run(window =>
            {
                window.OnDialog = form =>
                {
                    var options = (OptionsDialog)form;
                    Options.Click(options, "btnChange_Click");
                    Options.Box(options, "tboxAccessions").Text = "Accession";
                    // "90" is typed as a percentage and is expected to be stored as 0.9.
                    Options.Box(options, "tboxUpperBound").Text = "90";
                    Options.Box(options, "tboxLowerBound").Text = "0.4";
                    Options.Box(options, "tboxDataPath").Text = folder;
                    Options.Field<RadioButton>(options, "radioDefaultFolder").Checked = true;
                    Options.Field<NumericUpDown>(options, "numericMotiveLength").Value = 5;
                    Options.Field<CheckBox>(options, "chbOnlyFirstAcc").Checked = true;
                    Options.Click(options, "btnSave_Click");
                    form.Close();
                };
                window.Click("optionsToolStripMenuItem_Click");
                // The window's own accession header changes right away, before any reload.
                Assert.Equal("Accession", window.Get<string>("headerAcc"));
            });
            try
            {
                // Reload reads the saved file, as a restart does.
                Settings.Default.Reload();
                Assert.Equal("Accession", Settings.Default.HeaderAcc);
                // The sequence header was not edited and keeps its value.
                Assert.Equal("Sequence", Settings.Default.HeaderSeq);
                Assert.Equal(0.9f, Settings.Default.UpperAmbiguity);
                Assert.Equal(0.4f, Settings.Default.LowerAmbiguity);
                Assert.Equal(folder, Settings.Default.BrowseFolder);
                Assert.True(Settings.Default.UseDefaultBrowseFolder);
                Assert.Equal(5, Settings.Default.MotiveLength);
                Assert.True(Settings.Default.OnlyFirstAcc);
            }
            finally
            {
                // Defaults are put back and saved in finally, so the saved options don't reach
                // later tests.
                Options.RestoreDefaults();
            }
        }

        [Fact]
        public void SessionHeadersReachTheRunButAreNotSaved()
        {
            MainWindow.Run(window =>
            {
                window.OnDialog = form =>
                {
                    var options = (OptionsDialog)form;
                    Options.Click(options, "btnChange_Click");
                    Options.Box(options, "tboxAccessions").Text = "Accession";
                    Options.Click(options, "btnSessionSave_Click");
                    form.Close();
                };
                window.Click("optionsToolStripMenuItem_Click");
                window.Choose(Fasta, Csv);
                window.Run();

                // sample.csv has no column named Accession, so the run stops with this message.
                Assert.Equal("Unknown Format Exception:\nCouldn't find the accession column", window.Messages.Last());
            });
            // Reload reads the saved file, which still holds the original header because a session
            // save only changes the running window.
            Settings.Default.Reload();
            Assert.Equal("Protein Group Accessions", Settings.Default.HeaderAcc);
        }

        /// <summary>
        /// Values above 1 are read as percentages: 85 → 0.85 and 12.5 → 0.125. A comma counts as a
        /// decimal point: 5,5 → 5.5 → 0.055. Text leaves 0.95 and shows a message.
        /// </summary>
        [Theory]
        [InlineData("0.85", 0.85f)]
        [InlineData("85", 0.85f)]
        [InlineData("5", 0.05f)]
        [InlineData("12.5", 0.125f)]
        [InlineData("10.5", 0.105f)]
        [InlineData("5,5", 0.055f)]
        [InlineData("abc", 0.95f)]
        public void AmbiguityBoundIsReadAsAFraction(string typed, float stored)
        {
            MainWindow.Run(window =>
            {
                // The dialog is built but never shown. The private parser is called directly with
                // the box as its argument.
                var options = new OptionsDialog(window.Form);
                Options.Box(options, "tboxUpperBound").Text = typed;
                typeof(OptionsDialog).GetMethod("parseCutoffInput", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(options, new object[] { Options.Box(options, "tboxUpperBound") });

                Assert.Equal(stored, Settings.Default.UpperAmbiguity);
                // A number is accepted silently. Only text gets the format message.
                Assert.Equal(typed == "abc" ? new[] { "Please enter a number with the format 0.**" } : new string[0], window.Messages);
            });
        }

        [Fact]
        public void HelpAndAboutOpen()
        {
            MainWindow.Run(window =>
            {
                Form shown = null;
                string text = null;
                // The handler joins the text of the dialog's top-level controls, keeps the form
                // and closes it so the click returns.
                window.OnDialog = form =>
                {
                    text = string.Join("\n", form.Controls.Cast<Control>().Select(control => control.Text));
                    shown = form;
                    form.Close();
                };
                window.Click("viewHelpToolStripMenuItem_Click");
                // Help is waited for by pumping until the handler has seen a form.
                window.Pump(() => shown != null);
                Assert.IsType<HelpDialog>(shown);
                foreach (string part in new[] { "Run Settings", "Filters", "Result Lists", "Motives", "Options" })
                    Assert.Contains(part, text);

                window.Click("aboutToolStripMenuItem_Click");
                Assert.IsType<AboutBox>(shown);
                Assert.Contains("Protein Modification Toolkit", text);
                // The About text carries the assembly's version.
                Assert.Contains("Version " + typeof(Program).Assembly.GetName().Version, text);
            });
        }

        [Fact]
        public void MenuItemsAndDroppedFilesDoTheirPart()
        {
            // A copy of sleep named excel is made executable and left running for 60 seconds. The
            // troubleshoot item is expected to end it.
            string excel = Path.Combine(Temp.Folder(), "excel");
            File.Copy("/bin/sleep", excel);
            Process.Start(new ProcessStartInfo("chmod", "+x " + excel) { UseShellExecute = false }).WaitForExit();
            Process running = Process.Start(new ProcessStartInfo(excel, "60") { UseShellExecute = false });
            MainWindow.Run(window =>
            {
                var drop = new DataObject(DataFormats.FileDrop, new[] { Fasta, Csv, "notes.doc" });
                var dropped = new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                // A drop holding a fasta and a csv is accepted even with another file among them.
                window.Click("tboxDatabase_DragEnter", dropped);
                Assert.Equal(DragDropEffects.All, dropped.Effect);
                // The drop fills both boxes, the fasta into the database box and the csv into the
                // input box, though it landed on the input box.
                window.Click("tboxInputfile_DragDrop", dropped);
                Assert.Equal(Fasta, window.Get<TextBox>("tboxDatabase").Text);
                Assert.Equal(Csv, window.Get<TextBox>("tboxInputfile").Text);
                var other = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "notes.doc" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                window.Click("groupBoxInput_DragEnter", other);
                // A drop holding only the .doc is refused.
                Assert.Equal(DragDropEffects.None, other.Effect);
                window.Click("tabMotives_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "background.txt" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None));
                Assert.Equal("background.txt", window.Get<TextBox>("tboxBackground").Text);

                window.Click("resetInputToolStripMenuItem_Click");
                // Resetting the input brings back the prompt text.
                Assert.Equal("Please choose the input file.", window.Get<TextBox>("tboxInputfile").Text);

                window.Answer = message => message.StartsWith("Attention: Please save and close all open Excel applications") ? "Yes" : null;
                window.Click("troubleshootToolStripMenuItem_Click");
                // The troubleshoot warning is answered Yes, and the excel process must end within
                // 5 seconds.
                Assert.True(running.WaitForExit(5000));

                window.Click("exitToolStripMenuItem_Click");
                // Exit closes and disposes the window.
                Assert.True(window.Form.IsDisposed);
            });
        }
    }

    /// <summary>
    /// Reaches the Options dialog's controls and handlers as its buttons would.
    /// </summary>
    static class Options
    {
        /// <summary>
        /// Reads a private instance field by its exact name. A wrong name makes GetField return
        /// null and fails here.
        /// </summary>
        public static T Field<T>(OptionsDialog options, string name)
        {
            return (T)typeof(OptionsDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(options);
        }

        public static TextBox Box(OptionsDialog options, string name)
        {
            return Field<TextBox>(options, name);
        }

        /// <summary>
        /// Calls a private handler the way a button would, with the dialog as sender and
        /// EventArgs.Empty.
        /// </summary>
        public static void Click(OptionsDialog options, string handler)
        {
            typeof(OptionsDialog).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(options, new object[] { options, EventArgs.Empty });
        }

        /// <summary>
        /// Only user-scoped settings are reset. Each is converted from its default string with the
        /// invariant culture. Save writes them so that a later Reload sees the defaults.
        /// </summary>
        public static void RestoreDefaults()
        {
            foreach (System.Configuration.SettingsProperty property in Settings.Default.Properties)
                if (property.Attributes[typeof(System.Configuration.UserScopedSettingAttribute)] != null)
                    Settings.Default[property.Name] = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType)
                        .ConvertFromInvariantString((string)property.DefaultValue);
            Settings.Default.Save();
        }
    }

    /// <summary>
    /// An xdg-open of the tests' own, first on the PATH, that writes down what it was handed.
    /// </summary>
    static class Opener
    {
        /// <summary>
        /// One folder per test process holds both the script and its log.
        /// </summary>
        private static readonly string folder = Temp.Folder();
        private static readonly string log = Path.Combine(folder, "opened.txt");

        /// <summary>Call before the click that opens something.</summary>
        public static void Install()
        {
            string script = Path.Combine(folder, "xdg-open");
            // The script appends its first argument to the log, one line per call.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> \"" + log + "\"\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + script + "\"") { UseShellExecute = false }).WaitForExit();
            // The folder is prepended so this script is found before the system's. Each Install
            // prepends it again.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Waits for the opener to be started and returns what it was handed.</summary>
        public static string Opened(MainWindow window)
        {
            // The log appears on the opener's first write. The short sleep lets the script finish
            // before it is read.
            window.Pump(() => File.Exists(log));
            Thread.Sleep(200);
            string opened = File.ReadAllText(log).Trim();
            // Deleting the log makes the next Opened wait for a fresh call.
            File.Delete(log);
            return opened;
        }
    }
}
