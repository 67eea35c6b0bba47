/*
 * Drives the merge form through its real Windows Forms dialogs. Each test writes two small DEV
 * files into its own temp folder and picks them with the form's buttons, while a timer answers
 * each modal dialog. It then compares the trimmed merged output with an expected line list and
 * reads the log lines added since the test began. Tests run one at a time because they share the
 * log file and the process's open forms. The second class starts the program as a separate mono
 * process and ends it with key presses sent by xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MergeDEVFiles.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh folder and form. Field
    /// initializers run in declaration order, so logStart is read before the form is created and
    /// anything the form logs falls after it.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// The form's log, read back by NewLog and appended to across tests, sits beside the test
        /// assembly.
        /// </summary>
        private static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MergeLog.log");
        /// <summary>
        /// A unique name per instance keeps one test's input and output files from being seen by
        /// another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "mergedev-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The log's size before this test; with no log yet it is 0, so NewLog returns the whole
        /// file.
        /// </summary>
        private readonly long logStart = File.Exists(LogPath) ? new FileInfo(LogPath).Length : 0;
        private readonly FrmMain form = new FrmMain();

        public FrmMainTests()
        {
            Directory.CreateDirectory(this.dir);
            // Showing the form makes its controls visible, which Button.PerformClick requires; on
            // a hidden form the clicks would do nothing.
            this.form.Show();
        }

        // The temp folder stays: Mono's file dialog starts in the last folder it saw and hangs on Open when that is gone.
        public void Dispose()
        {
            // The log is closed before the form is disposed, so the file is not held open into the
            // next test.
            this.form.CloseLog();
            this.form.Dispose();
            Application.DoEvents(); // lets the disposed window really go, before another test looks for windows
        }

        /// <summary>
        /// Makes seven filler lines, e.g. "a" gives a1 to a7, which the merge must copy through
        /// unchanged after each item's fixed fields.
        /// </summary>
        private static string[] Rest(string p) => Enumerable.Range(1, 7).Select(i => p + i).ToArray();

        /// <summary>
        /// Flattens single strings and string arrays into one list of lines; an argument of any
        /// other type throws InvalidCastException.
        /// </summary>
        private static string[] Lines(params object[] parts) =>
            parts.SelectMany(x => x as string[] ?? new[] { (string)x }).ToArray();

        // Active elements: plain speed tag, 88-95 (two extra lines), then inactive and text items.
        private static readonly string[] File1 = Lines(
            "v2.6.0", "100", "200", "2", "**Active elements**",
            "0", "1", "5", "3", Rest("a"),
            "1", "90", "7", "3", "x", "y", Rest("b"),
            "1", "**Inactive elements**",
            "0", "2", "30", "3", "i1", "i2",
            "1", "160", Rest("t"));

        // Active elements: 7-14 (one extra line), 68-75 (two extra lines), 88-95.
        private static readonly string[] File2 = Lines(
            "v2.6.0", "9", "9", "3", "**Active elements**",
            "0", "10", "-40", "1", "e1", Rest("c"),
            "1", "70", "3", "1", "e2", "e3", Rest("d"),
            "2", "90", "4", "1", "p", "q", Rest("g"),
            "1", "**Inactive elements**",
            "0", "5", "4", "2", "j1", "j2",
            "1", "48", Rest("u"));

        // File 1's largest horizontal is 30 and file 2's smallest -40, so file 2 moves right by 90 (1440 pixels for texts).
        private static readonly string[] Merged = Lines(
            "v2.6.0", "100", "200", "5", "**Active elements**\0",
            "0", "1", "5", "3", Rest("a"),
            "1", "90", "7", "3", "-1", "-1", Rest("b"),
            "2", "10", "50", "1", "e1", Rest("c"),
            "3", "70", "93", "1", "e2", "e3", Rest("d"),
            "4", "90", "94", "1", "-1", "-1", Rest("g"),
            "2", "**Inactive elements**\0",
            "0", "2", "30", "3", "i1", "i2",
            "1", "5", "94", "2", "j1", "j2",
            "2", "160", Rest("t"), "1488", Rest("u"),
            "0", "0");

        private string Write(string name, string[] lines)
        {
            string path = Path.Combine(this.dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Searches all nested controls; a missing name throws IndexOutOfRangeException rather than
        /// returning null.
        /// </summary>
        private Button Btn(string name) => (Button)this.form.Controls.Find(name, true)[0];

        private string Box(string name) => this.form.Controls.Find(name, true)[0].Text;

        private string NewLog()
        {
            // Closing the form's log first makes sure everything it logged is in the file before
            // it is read.
            this.form.CloseLog();
            using (var s = new FileStream(LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Starts at the size recorded at construction, so if the log held 500 bytes then,
                // only what this test added from byte 500 on is returned.
                s.Seek(this.logStart, SeekOrigin.Begin);
                return new StreamReader(s).ReadToEnd();
            }
        }

        // The active count is written with a leading space (VB's Str); lines are compared trimmed.
        private static string[] Output(string path) => File.ReadAllLines(path).Select(l => l.Trim()).ToArray();

        // Clicks the button while a timer answers each dialog that opens, in order: a file dialog gets
        // a path typed in (or "Cancel"), a message box the button named. Returns what each dialog showed.
        private List<string> Click(string button, params string[] answers)
        {
            var seen = new List<string>();
            Form waiting = null;
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // message loop that PerformClick enters when a dialog opens.
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // A dialog is answered on the second tick that finds it, once it has settled;
                // one more than expected is closed, so that the count below fails instead of hanging.
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                // The first tick that sees a dialog only records it; a different dialog, or none,
                // starts the wait over.
                if (d != waiting || d == null)
                {
                    waiting = d;
                    return;
                }

                // Clearing this makes the next dialog also wait two ticks after this one closes.
                waiting = null;
                // Message boxes keep their message in this private field; file dialogs have no
                // such field, so their title is recorded instead.
                var text = d.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                seen.Add(text != null ? (string)text.GetValue(d) : d.Text);
                if (seen.Count > answers.Length)
                {
                    d.Close();
                    return;
                }

                string answer = answers[seen.Count - 1];
                // Only a combo box of exactly that type with the DropDown style counts as the file
                // name box; message boxes have none, so they fall through to a button click.
                var name = d.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name != null && answer != "Cancel")
                {
                    name.Text = answer;
                    // After a path is typed in, the answer becomes the dialog's Open or Save
                    // button, so the path is accepted.
                    answer = d.Controls.OfType<Button>().Single(b => b.Text == "Open" || b.Text == "Save").Text;
                }

                // Single throws if no button has the answer's text, which ends the click with an
                // exception instead of leaving the dialog waiting.
                d.Controls.OfType<Button>().Single(b => b.Text == answer).PerformClick();
            };
            timer.Start();
            try
            {
                this.Btn(button).PerformClick();
            }
            finally
            {
                // Stopping in finally keeps a failed click from leaving the timer alive to answer
                // dialogs in later steps.
                timer.Stop();
            }

            // A missing answer or an extra dialog shows up here as a count mismatch.
            Assert.Equal(answers.Length, seen.Count);
            return seen;
        }

        private void Choose(string file1, string file2)
        {
            // Each file dialog gets a path, so both buttons end with a file selected.
            this.Click("BtnFile1", file1);
            this.Click("BtnFile2", file2);
        }

        [Fact]
        public void ChoosingFilesShowsThemAndEnablesTheNextButton()
        {
            // Only the first file button starts out enabled.
            Assert.False(this.Btn("BtnFile2").Enabled);
            Assert.False(this.Btn("btnMerge").Enabled);
            Assert.Equal(new[] { "Select File 1" }, this.Click("BtnFile1", "Cancel"));
            Assert.Equal("<no selection>", this.Box("DEVName1"));
            Assert.False(this.Btn("BtnFile2").Enabled);

            string file1 = this.Write("one.dev", File1), file2 = this.Write("two.dev", File2);
            this.Click("BtnFile1", file1);
            Assert.Equal(file1, this.Box("DEVName1"));
            // Choosing file 1 locks its button and unlocks the one for file 2.
            Assert.False(this.Btn("BtnFile1").Enabled);
            Assert.True(this.Btn("BtnFile2").Enabled);

            Assert.Equal(new[] { "Select File 2" }, this.Click("BtnFile2", "Cancel"));
            Assert.Equal("<no selection>", this.Box("DEVName2"));
            Assert.False(this.Btn("btnMerge").Enabled);
            this.Click("BtnFile2", file2);
            Assert.Equal(file2, this.Box("DEVName2"));
            Assert.True(this.Btn("btnMerge").Enabled);
        }

        [Fact]
        public void MergeRenumbersAndMovesFile2AfterFile1()
        {
            this.Choose(this.Write("one.dev", File1), this.Write("two.dev", File2));
            string output = Path.Combine(this.dir, "merged");

            // Three dialogs open in turn: the save dialog, given the path, then the result box,
            // answered OK; seen[1] is the result box's text.
            List<string> seen = this.Click("btnMerge", output, "OK");

            Assert.Equal("Done!", seen[1]);
            // A name typed without an extension gets ".dev" added.
            Assert.Equal(output + ".dev", this.Box("DEVOutputName"));
            Assert.Equal(Merged, Output(output + ".dev"));
            Assert.Contains("File Merge Completed.", this.NewLog());
        }

        [Fact]
        public void DifferentVersionsAskFirst()
        {
            // File 2 with only its version line changed, to v2.5.0.
            string file1 = this.Write("one.dev", File1), file2 = this.Write("two.dev", Lines("v2.5.0", File2.Skip(1).ToArray()));
            this.Choose(file1, file2);
            string refused = Path.Combine(this.dir, "refused.dev");

            List<string> seen = this.Click("btnMerge", refused, "No");

            Assert.Equal("File 1 and file 2 have different Version numbers. Continue?", seen[1]);
            // Answering No leaves the chosen output file in place but empty; FileInfo.Length would
            // throw if no file existed.
            Assert.Equal(0, new FileInfo(refused).Length);

            this.Choose(file1, file2);
            // With an upper-case ".DEV" extension, the output is read at exactly this path, so no
            // second extension is added.
            string accepted = Path.Combine(this.dir, "accepted.DEV");
            this.Click("btnMerge", accepted, "Yes", "OK");
            Assert.Equal(Merged, Output(accepted));
            // The log entry comes from the first, refused attempt.
            Assert.Contains("Op Cancels on Different Versions of Input files.", this.NewLog());
        }

        [Fact]
        public void InputGoneAtMergeTimeIsReported()
        {
            string file1 = this.Write("one.dev", File1);
            this.Choose(file1, this.Write("two.dev", File2));
            // Deleting file 1 after it was chosen makes loading fail at merge time; only the error
            // box appears, with no save dialog before it.
            File.Delete(file1);

            Assert.Equal(new[] { "Unable to load: " + file1 }, this.Click("btnMerge", "OK"));
            Assert.Contains("Unable to load: " + file1, this.NewLog());
        }

        [Fact]
        public void CancelledSaveLeavesTheFormReadyForANewMerge()
        {
            string file1 = this.Write("one.dev", File1), file2 = this.Write("two.dev", File2);
            this.Choose(file1, file2);
            this.Click("btnMerge", "Cancel");
            // Cancelling the save clears the selections, so both files must be chosen again.
            Assert.Equal("<no selection>", this.Box("DEVName1"));

            this.Choose(file1, file2);
            string output = Path.Combine(this.dir, "again.dev");
            this.Click("btnMerge", output, "OK");
            Assert.Equal(Merged, Output(output));
        }

        [Fact]
        public void DebugWriteArraysDumpsBothParsedFiles()
        {
            // The dump goes to this drive-style path, which on this platform resolves below the
            // current directory, so the tree is built inside the temp folder and the current
            // directory is pointed there.
            string working = Path.Combine(this.dir, "H:", "Railway Ops Simulator", "Release v2.6.0", "Railway", "Railways", "Working");
            Directory.CreateDirectory(working);
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = this.dir;
            try
            {
                // The open and parse steps are called directly, in the order the merge uses them,
                // without going through dialogs.
                Assert.True(this.form.FUN_OpenFile(1, this.Write("one.dev", File1)));
                this.form.SUB_ParseFile(1);
                Assert.True(this.form.FUN_OpenFile(2, this.Write("two.dev", File2)));
                this.form.SUB_ParseFile(2);
                this.form.DebugWriteArrays();
            }
            finally
            {
                // Restoring the current directory keeps later tests from resolving relative paths
                // inside this test's folder.
                Environment.CurrentDirectory = previous;
            }

            string[] dump1 = File.ReadAllLines(Path.Combine(working, "DFile1.txt"));
            // A positive number is written with a leading space (VB's Str), which gives the double
            // space here and none before "-40".
            Assert.Contains("File 1 highest Horizontal value =  30", dump1);
            Assert.Contains("2: 5", dump1);
            Assert.Contains("0: 160", dump1);
            string[] dump2 = File.ReadAllLines(Path.Combine(working, "DFile2.txt"));
            Assert.Contains("File 2 lowest Horizontal value = -40", dump2);
            Assert.Contains("4: e1", dump2);
            Assert.Contains("0: 48", dump2);
        }
    }

    public class ProgramTests
    {
        [Fact]
        public void StartAndExitEndTheProcessAndLog()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mergedev-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Running a copy from a fresh folder means its log is written there, not to the shared
            // log the form tests use.
            File.Copy(typeof(FrmMain).Assembly.Location, Path.Combine(dir, "MergeDEVFiles.exe"));
            var start = new ProcessStartInfo("mono", "MergeDEVFiles.exe") { WorkingDirectory = dir, UseShellExecute = false };
            // Asks Mono to map Windows-style paths, such as backslashes and differing case, onto
            // the file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var program = Process.Start(start))
            {
                // File > Exit by its keys, tried again until the window has settled enough to take them.
                bool ended = false;
                // Up to 20 tries, each waiting at most 1.5 seconds for the process to end after
                // the keys are sent.
                for (int i = 0; i < 20 && !ended; i++)
                {
                    // Takes the first window id the search prints; it is empty while no window has
                    // appeared yet.
                    string window = Xdotool("search --name \"Merge two Development Files\"").Split('\n')[0];
                    if (window != "")
                    {
                        Xdotool("key --window " + window + " alt+f");
                        // The pause gives the File menu time to open before "x" picks Exit.
                        System.Threading.Thread.Sleep(500);
                        Xdotool("key --window " + window + " x");
                    }

                    ended = program.WaitForExit(1500);
                }

                if (!ended)
                {
                    // A process that never ended is killed, so it does not outlive the test; the
                    // assertion then fails with the window ids and pids found.
                    program.Kill();
                }

                Assert.True(ended, Xdotool("search --name \"Merge two Development Files\"") + " pid=" + program.Id + " / " + Xdotool("search --name \"Merge two Development Files\" getwindowpid %@"));
            }

            Assert.Contains("Application Initialized.", File.ReadAllText(Path.Combine(dir, "MergeLog.log")));
            // The folder is removed only when every check above has passed.
            Directory.Delete(dir, true);
        }

        private static string Xdotool(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Reading all output before WaitForExit keeps a full output pipe from blocking
                // xdotool and hanging the wait.
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }
    }
}
