/*
 * Merges two railway-layout .dev text files into a third through a three-step Windows Forms flow:
 * pick file 1, pick file 2, then merge. BtnMerge_Click opens both readers, asks for an output
 * path, and calls SUB_ParseFile once per input. The parser reads the line-based format into flat
 * string arrays, element counts and horizontal extents held in this form's fields. The merge then
 * writes one combined file: file 1's header, both element lists with file 2's elements renumbered
 * after file 1's and shifted to the right of file 1's rightmost position, and both text lists. All
 * file access goes through the FUN_/SUB_ helpers, which log failures to an append-mode log and
 * return default values instead of throwing.
 */
namespace MergeDEVFiles
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;

    public partial class FrmMain
    {
        /// <summary>
        /// Container the designer's Dispose override disposes when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Readers for the two inputs, opened by FUN_OpenFile with 1 or 2 and closed by
        /// SUB_ParseFile once that file has been read through its text section.
        /// </summary>
        public System.IO.StreamReader InFile1;
        public System.IO.StreamReader InFile2;
        /// <summary>
        /// Writer for the merged output; created by FUN_OpenFile(3), which empties any existing
        /// file of that name, and closed at the end of BtnMerge_Click or by ResetForm(true).
        /// </summary>
        public System.IO.StreamWriter OutFile;
        /// <summary>
        /// Append-mode log in the application folder, opened in FrmMain_Load and closed only from
        /// the Exit menu; if opening fails it stays null and every LogEntry call then falls into
        /// its message-box branch.
        /// </summary>
        public System.IO.StreamWriter LogFile;
        /// <summary>
        /// Full paths chosen in the dialogs; DEVFile1Name and DEVFile2Name keep their last value
        /// even when a later cancelled dialog resets the matching text box to its placeholder.
        /// </summary>
        public string DEVFile1Name;
        public string DEVFile2Name;
        public string DEVOutputFileName;
        /// <summary>
        /// Folder part of file 1's path including its trailing backslash, used as the starting
        /// folder for the file 2 dialog and the save dialog.
        /// </summary>
        public string SaveFilespec;
        /// <summary>
        /// Header lines kept as raw text; only file 1's version and home position are written to
        /// the output, while file 2's version is used just for the mismatch question.
        /// </summary>
        public string File1Version;
        public string File2Version;
        public string File1HomeHoriz;
        public string File1HomeVert;
        public string File2HomeHoriz;
        public string File2HomeVert;
        /// <summary>
        /// Answer to the version-mismatch question; No aborts the merge and empties the output
        /// file.
        /// </summary>
        public MsgBoxResult OpAnswer;
        /// <summary>
        /// Per-file element counts, section tag lines and flat arrays. Each array holds one string
        /// per input line of its section, with records laid end to end, so a record can only be
        /// found by walking from index 0 using the same per-record line counts the parser used.
        /// </summary>
        public int File1ActiveElementCount;
        public string File1ActiveElementTag;
        public string[] File1Actives;
        public int File2ActiveElementCount;
        public string File2ActiveElementTag;
        public string[] File2Actives;
        public int File1InactiveElementCount;
        public string File1InactiveElementTag;
        public string[] File1Inactives;
        public int File2InactiveElementCount;
        public string File2InactiveElementTag;
        public string[] File2Inactives;
        /// <summary>
        /// Text item counts and their flat arrays; every text item occupies exactly eight
        /// consecutive entries.
        /// </summary>
        public int File1TextItemCount;
        public string[] File1Texts;
        public int File2TextItemCount;
        public string[] File2Texts;
        /// <summary>
        /// Set when the active-section tag line contains the marker s**1; the graphic arrays beside
        /// these flags are only sized by the parser, never filled.
        /// </summary>
        public bool File1GraphicsFollow;
        public string[] File1Graphics;
        public bool File2GraphicsFollow;
        public int File2GraphicsCount;
        public string[] File2Graphics;
        /// <summary>
        /// Rightmost horizontal over all of file 1's active and inactive elements, and leftmost
        /// over file 2's; BtnMerge_Click combines them into File2Shift.
        /// </summary>
        public int File1MAXHorizPosit;
        public int File2MINHorizPosit;
        /// <summary>
        /// Counters; F1Tcount and F2Tcount count down the text items in the parse loops, while
        /// F2Acount, F1Icount and F2Icount are decremented once per record read.
        /// </summary>
        public int F1Acount;
        public int F2Acount;
        public int F1Icount;
        public int F2Icount;
        public int F1Tcount;
        public int F2Tcount;
        /// <summary>
        /// Scratch values shared between SUB_ParseFile and BtnMerge_Click; iSpeedTagNr holds the
        /// current active record's speed tag, which decides how many optional lines follow it in
        /// both reading and writing.
        /// </summary>
        public int iTempElementNr;
        public string sWork;
        public int iSpeedTagNr;

        /// <summary>
        /// Hooks Load before InitializeComponent builds the controls; the Click handlers are
        /// attached by the control properties' setters as InitializeComponent assigns each control,
        /// so no explicit event wiring is needed here.
        /// </summary>
        public FrmMain()
        {
            this.Load += this.FrmMain_Load;
            this.F1Acount = 0;
            this.F2Acount = 0;
            this.F1Icount = 0;
            this.F2Icount = 0;
            this.F1Tcount = 0;
            this.F2Tcount = 0;
            this.InitializeComponent();
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the common file dialogs; Run blocks
        /// until the form closes or EndApp ends the process.
        /// </summary>
        [System.STAThread]
        public static void Main()
        {
            System.Windows.Forms.Application.Run(new MergeDEVFiles.FrmMain());
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void ExitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.CloseFile(1);
            this.CloseFile(2);
            this.CloseFile(3);
            this.CloseLog();
            // EndApp ends the whole process at once rather than returning to the message loop.
            ProjectData.EndApp();
        }

        /// <summary>
        /// First step of the flow: a chosen file stores the path, disables this button and enables
        /// BtnFile2. Cancel only resets the text box, leaving DEVFile1Name and every button state
        /// as they were.
        /// </summary>
        private void BtnFile1_Click(object sender, System.EventArgs e)
        {
            // The dialog is reset to the drive root, a blank name and the .dev filter each time,
            // because BtnFile2_Click retitles and reuses the same dialog object.
            this.OpenFileDialog1.InitialDirectory = "C:\\";
            this.OpenFileDialog1.FileName = "";
            this.OpenFileDialog1.Title = "Select File 1";
            this.OpenFileDialog1.FileName = "";
            this.OpenFileDialog1.Filter = "ROS Development Files | *.dev";
            if (this.OpenFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this.DEVFile1Name = this.OpenFileDialog1.FileName;
                this.DEVName1.Text = this.DEVFile1Name;
                this.SaveFilespec = this.DEVName1.Text;
                // InStrRev returns the 1-based position of the last backslash and Mid keeps
                // everything up to and including it. Example: D:\Maps\x.dev gives 8 and the folder
                // D:\Maps\ with its trailing backslash.
                int BackslashPosition = Strings.InStrRev(this.SaveFilespec, @"\", -1, CompareMethod.Binary);
                this.SaveFilespec = Strings.Mid(this.SaveFilespec, 1, BackslashPosition);
                // Later dialogs, the file 2 picker and the save dialog in BtnMerge_Click, open in
                // file 1's folder from here on.
                this.OpenFileDialog1.InitialDirectory = this.SaveFilespec;
                this.BtnFile1.Enabled = false;
                this.BtnFile2.Enabled = true;
                this.BtnFile1.Focus();
            }
            else
            {
                this.DEVName1.Text = "<no selection>";
                return;
            }
        }

        /// <summary>
        /// Second step: the shared dialog keeps the InitialDirectory set after file 1, so it opens
        /// in file 1's folder. A chosen file disables this button and enables btnMerge; Cancel only
        /// resets the text box.
        /// </summary>
        private void BtnFile2_Click(object sender, System.EventArgs e)
        {
            this.OpenFileDialog1.FileName = "";
            this.OpenFileDialog1.Title = "Select File 2";
            this.OpenFileDialog1.FileName = "";
            this.OpenFileDialog1.Filter = "ROS Development Files | *.dev";
            if (this.OpenFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this.DEVFile2Name = this.OpenFileDialog1.FileName;
                this.DEVName2.Text = this.DEVFile2Name;
                this.BtnFile2.Enabled = false;
                this.btnMerge.Enabled = true;
                this.btnMerge.Focus();
            }
            else
            {
                this.DEVName2.Text = "<no selection>";
                return;
            }
        }

        /// <summary>
        /// Returns the form to the start of the button chain after an aborted merge. Both readers
        /// are closed whether or not they were opened, with failures only logged by CloseFile; the
        /// writer is closed only when pWriteFlag is true, which the caller passes only after
        /// FUN_OpenFile(3) has succeeded.
        /// </summary>
        private void ResetForm(bool pWriteFlag)
        {
            this.DEVName1.Text = "<no selection>";
            this.DEVName2.Text = "<no selection>";
            this.DEVOutputName.Text = "<no selection>";
            this.CloseFile(1);
            this.CloseFile(2);
            if (pWriteFlag)
            {
                this.CloseFile(3);
            }

            this.btnMerge.Enabled = false;
            this.BtnFile2.Enabled = false;
            this.BtnFile1.Enabled = true;
        }

        /// <summary>
        /// Starts the chain with only BtnFile1 usable, and opens the log before the first LogEntry,
        /// which writes to LogFile.
        /// </summary>
        private void FrmMain_Load(object sender, System.EventArgs e)
        {
            this.BtnFile2.Enabled = false;
            this.btnMerge.Enabled = false;
            this.OpenLogFile();
            this.LogEntry("Application Initialized.");
        }

        /// <summary>
        /// Opens the stream chosen by FileNumber: 1 and 2 are readers, 3 is the writer. Any
        /// exception is logged and turns into a false result; file 3 also shows the error text. Any
        /// other number opens nothing and still returns true.
        /// </summary>
        public bool FUN_OpenFile(int FileNumber, string pFileToOpen)
        {
            if (FileNumber == 1)
            {
                try
                {
                    this.InFile1 = new System.IO.StreamReader(pFileToOpen);
                }
                catch (Exception ex)
                {
                    // SetProjectError makes Err() describe this exception so its Description can
                    // go into the log; Clear and ClearProjectError reset that state again. Every
                    // helper below repeats this pattern.
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 1 on Open.");
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                    return false;
                }
            }
            else if (FileNumber == 2)
            {
                try
                {
                    this.InFile2 = new System.IO.StreamReader(pFileToOpen);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 2 on Open.");
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                    return false;
                }
            }
            else if (FileNumber == 3)
            {
                try
                {
                    // StreamWriter with only a path creates the file or truncates an existing one,
                    // so the chosen output is already empty once this line succeeds.
                    this.OutFile = new System.IO.StreamWriter(pFileToOpen);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for Output file on Create.");
                    Interaction.MsgBox("Unexpected error: " + ex.Message);
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Closes and disposes the chosen stream, logging rather than propagating errors. A stream
        /// that was never assigned is null, so the call throws inside the try and only a log line
        /// results; closing a stream that is already closed is accepted by the library without
        /// error.
        /// </summary>
        public void CloseFile(int FileNumber)
        {
            if (FileNumber == 1)
            {
                try
                {
                    this.InFile1.Close();
                    this.InFile1.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 1 on Close.");
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                }
            }
            else if (FileNumber == 2)
            {
                try
                {
                    this.InFile2.Close();
                    this.InFile2.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 2 on Close.");
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                }
            }
            else if (FileNumber == 3)
            {
                try
                {
                    this.OutFile.Close();
                    this.OutFile.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for Output file on Close.");
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Opens MergeLog.log for appending in the application's base folder; a failure is shown
        /// once and the application keeps running with LogFile null.
        /// </summary>
        public void OpenLogFile()
        {
            try
            {
                this.LogFile = new System.IO.StreamWriter(System.AppDomain.CurrentDomain.BaseDirectory + @"\MergeLog.log", true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Interaction.MsgBox("Log File cannot be created. Continuing...");
                Information.Err().Clear();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Prefixes each entry with the current date and time as text in the local format.
        /// StreamWriter buffers these lines, so they reach the file when CloseLog runs; with
        /// LogFile null each call shows its error box instead.
        /// </summary>
        public void LogEntry(string TextEntry)
        {
            try
            {
                this.LogFile.WriteLine(Conversions.ToString(DateAndTime.Now) + " : " + TextEntry);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Interaction.MsgBox("Error writing to log file. Continuing...");
                Information.Err().Clear();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Called only from the Exit menu; errors here are cleared without a message or log line,
        /// since the log itself is the failing stream.
        /// </summary>
        public void CloseLog()
        {
            try
            {
                this.LogFile.Close();
                this.LogFile.Dispose();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Information.Err().Clear();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Returns the next line of input 1 or 2. On a read exception it logs, shows a message and
        /// returns LineText's initial value; at the end of a stream StreamReader.ReadLine returns
        /// null, which is passed straight through. Any other file number returns the initial value
        /// without reading.
        /// </summary>
        public string FUN_ReadLine(int FileNumber)
        {
            string LineText = "";
            if (FileNumber == 1)
            {
                try
                {
                    LineText = this.InFile1.ReadLine();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 1 on Read.");
                    Interaction.MsgBox("READ error, File 1: \r\n" + Information.Err().Description);
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                }
            }
            else if (FileNumber == 2)
            {
                try
                {
                    LineText = this.InFile2.ReadLine();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    this.LogEntry("Error: " + Information.Err().Description + " for file 2 on Read.");
                    Interaction.MsgBox("READ error, File 2: \r\n" + Information.Err().Description);
                    Information.Err().Clear();
                    ProjectData.ClearProjectError();
                }
            }

            return LineText;
        }

        /// <summary>
        /// Writes one line to the output, logging and showing any exception instead of throwing, so
        /// a failed write does not stop the merge loops that call it repeatedly.
        /// </summary>
        public void SUB_WriteLine(string pTextToWrite)
        {
            try
            {
                this.OutFile.WriteLine(pTextToWrite);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                this.LogEntry("Error: " + Information.Err().Description + " for Output file  on Write.");
                Interaction.MsgBox("Write error, Output file: " + "\r\n" + Information.Err().Description);
                Information.Err().Clear();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Runs the whole merge: open both inputs, choose and create the output, parse both inputs,
        /// check versions, then write header, active elements, inactive elements, texts and two
        /// closing lines in that order. Every early exit goes through ResetForm so the buttons
        /// return to the start of the chain.
        /// </summary>
        private void BtnMerge_Click(object sender, System.EventArgs e)
        {
            // Disabled first so it cannot be clicked again while this handler's dialogs and
            // message boxes are showing.
            this.btnMerge.Enabled = false;
            if (!this.FUN_OpenFile(1, this.DEVFile1Name))
            {
                this.LogEntry("Unable to load: " + this.DEVFile1Name);
                Interaction.MsgBox("Unable to load: " + this.DEVFile1Name);
                this.ResetForm(false);
                return;
            }

            this.LogEntry("File 1 Opened.");
            if (!this.FUN_OpenFile(2, this.DEVFile2Name))
            {
                this.LogEntry("Unable to load: " + this.DEVFile2Name);
                Interaction.MsgBox("Unable to load: " + this.DEVFile2Name);
                this.ResetForm(false);
                return;
            }

            this.LogEntry("File 2 Opened.");
            // The save dialog starts in file 1's folder, which BtnFile1_Click stored in the open
            // dialog.
            this.SaveFileDialog1.InitialDirectory = this.OpenFileDialog1.InitialDirectory;
            if (this.SaveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                this.DEVOutputFileName = this.SaveFileDialog1.FileName;
                // CompareString with false compares binary, so the last four characters are
                // upper-cased first. Example: out gets .dev appended, while OUT.DEV or out.Dev are
                // kept unchanged.
                if (Operators.CompareString(Strings.UCase(Strings.Right(this.DEVOutputFileName, 4)), ".DEV", false) != 0)
                {
                    this.DEVOutputFileName += ".dev";
                }

                this.DEVOutputName.Text = this.DEVOutputFileName;
                if (!this.FUN_OpenFile(3, this.DEVOutputFileName))
                {
                    this.LogEntry("Unable to create: " + this.DEVOutputFileName);
                    Interaction.MsgBox("Unable to create: " + this.DEVOutputFileName);
                    this.ResetForm(false);
                    return;
                }

                this.LogEntry("Output File Opened.");
            }
            else
            {
                this.ResetForm(false);
                return;
            }

            // Both parses must run before any output is written: each reads its stream to the end
            // of the text section and closes it, and the writing below needs both files' counts,
            // arrays and horizontal extents.
            this.SUB_ParseFile(1);
            this.SUB_ParseFile(2);
            // Binary, case-sensitive comparison of the two raw version lines; if the user
            // continues, only file 1's version goes into the output.
            if (Operators.CompareString(this.File1Version, this.File2Version, false) != 0)
            {
                this.OpAnswer = Interaction.MsgBox("File 1 and file 2 have different Version numbers. Continue?", MsgBoxStyle.YesNo | MsgBoxStyle.Question);
                if (this.OpAnswer == MsgBoxResult.No)
                {
                    this.LogEntry("Op Cancels on Different Versions of Input files.");
                    // true closes the writer as well, leaving the output as an empty file because
                    // creating it truncated it and nothing has been written yet.
                    this.ResetForm(true);
                    return;
                }
            }

            this.LogEntry("Beginning file merge.");
            int HorizontalGap = 20;
            // Offset added to every file 2 horizontal so its leftmost element lands HorizontalGap
            // units right of file 1's rightmost. Example: file 1 max 50 and file 2 min -10 give 50
            // + 20 - (-10) = 80, moving -10 to 70. A file with no elements leaves its sentinel,
            // -999999999 or 999999999, in this sum.
            int File2Shift = unchecked(this.File1MAXHorizPosit + HorizontalGap - this.File2MINHorizPosit);
            // write file header
            this.SUB_WriteLine(this.File1Version);
            this.SUB_WriteLine(this.File1HomeHoriz);
            this.SUB_WriteLine(this.File1HomeVert);
            // Combined active count, for example 12 + 9 = 21; Str puts a leading space before
            // non-negative numbers.
            this.SUB_WriteLine(Conversion.Str(unchecked(this.File1ActiveElementCount + this.File2ActiveElementCount)));
            // A new section tag followed by a NUL character is written; the tag lines read from
            // the inputs are not copied.
            this.SUB_WriteLine("**Active elements**" + (char)0);
            // ReadSubscript walks the flat array in exactly the order SUB_ParseFile filled it.
            // Every branch below must consume the same number of entries the parser stored for
            // that speed tag, or all later records are read from the wrong offsets.
            int ReadSubscript = 0;
            int ElementNumber;
            for (ElementNumber = 0; ElementNumber < this.File1ActiveElementCount; ElementNumber++)
            {
                // The number was stored through Str with a leading space, which Val skips; a
                // mismatch with the loop counter only shows a warning.
                int TempElementNr = (int)Math.Round(Conversion.Val(this.File1Actives[ReadSubscript]));
                if (ElementNumber != TempElementNr)
                {
                    Interaction.MsgBox("DEBUG: Expected F1 Active Element nr: " + Conversion.Str(ElementNumber) + " but received: " + Conversion.Str(TempElementNr));
                }

                // Trim removes the leading space Str adds to non-negative numbers, so element
                // numbers go out as plain digits.
                this.SUB_WriteLine(Strings.Trim(Conversion.Str(TempElementNr)));
                ReadSubscript = unchecked(ReadSubscript + 1);
                // The speed tag is read before it is copied, because it selects which optional
                // lines follow in this record.
                this.iSpeedTagNr = (int)Math.Round(Conversion.Val(this.File1Actives[ReadSubscript]));
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // For speed tags 88 to 95 the two stored optional lines are stepped over and a
                // literal -1 is written in place of each.
                if (this.iSpeedTagNr > 87 & this.iSpeedTagNr < 96)
                {
                    this.SUB_WriteLine("-1");
                    ReadSubscript = unchecked(ReadSubscript + 1);
                    this.SUB_WriteLine("-1");
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                // Other Speedtags that have more than 1 variable:
                if (this.iSpeedTagNr >= 7 & this.iSpeedTagNr <= 14 ||    // Valid TC Approach A2 - H2   (ALso: Invalid Ap Lock-In tracks A1 to H2)
                   this.iSpeedTagNr >= 28 & this.iSpeedTagNr <= 43 ||    // Valid TC Approach A4 - H8
                   this.iSpeedTagNr >= 132 & this.iSpeedTagNr <= 139 ||  // Valid Approach Lock-in A1 - H2
                   this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)      // Invalid Approach Lock-in A4 - H8
                {
                    // This optional line goes straight to OutFile rather than through
                    // SUB_WriteLine, so an exception from this write is not caught by
                    // SUB_WriteLine's handler.
                    this.OutFile.WriteLine(this.File1Actives[ReadSubscript]);
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                // Tags 68 to 75 also matched the previous test, so these records copy two optional
                // lines in total, as the parser stored.
                if (this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                {
                    this.OutFile.WriteLine(this.File1Actives[ReadSubscript]);
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                // Seven fixed trailing lines close every active record and are copied unchanged.
                // Record lengths are therefore 11 lines base, 12 for tags 7-14, 28-43 and 132-139,
                // and 13 for tags 68-75 and 88-95.
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
            }

            // Restarts at index 0 because file 2's records live in their own array.
            ReadSubscript = 0;
            for (ElementNumber = 0; ElementNumber < this.File2ActiveElementCount; ElementNumber++)
            {
                // Same order check as for file 1, using the shared iTempElementNr field as
                // scratch.
                this.iTempElementNr = (int)Math.Round(Conversion.Val(this.File2Actives[ReadSubscript]));
                if (ElementNumber != this.iTempElementNr)
                {
                    Interaction.MsgBox("DEBUG: Expected F2 Active Element nr: " + Conversion.Str(ElementNumber) + " but received: " + Conversion.Str(this.iTempElementNr));
                }

                // File 2 numbers continue after file 1's: with 12 file 1 actives, file 2 element 0
                // becomes 12 and element 3 becomes 15.
                this.sWork = Strings.Trim(Conversion.Str(unchecked(this.iTempElementNr + this.File1ActiveElementCount)));
                this.SUB_WriteLine(this.sWork);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.iSpeedTagNr = (int)Math.Round(Conversion.Val(this.File2Actives[ReadSubscript]));
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // Only the horizontal position moves: Val of the stored text plus File2Shift, for
                // example -10 + 80 = 70, written trimmed.
                this.sWork = Strings.Trim(Conversion.Str(File2Shift + Conversion.Val(this.File2Actives[ReadSubscript])));
                this.SUB_WriteLine(this.sWork);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // The line after the horizontal is copied as is and keeps file 2's value; it is
                // written straight to OutFile, bypassing SUB_WriteLine's handler.
                this.OutFile.WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // Same 88-95 handling as for file 1: two stored lines skipped, two -1 lines
                // written.
                if (this.iSpeedTagNr > 87 & this.iSpeedTagNr < 96) // Speedtag 88 - 95
                {
                    this.SUB_WriteLine("-1");
                    ReadSubscript = unchecked(ReadSubscript + 1);
                    this.SUB_WriteLine("-1");
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                if (this.iSpeedTagNr >= 7 & this.iSpeedTagNr <= 14 ||    // Valid TC Approach A2 - H2 / Invalid TC Approach A1 - H2
                   this.iSpeedTagNr >= 28 & this.iSpeedTagNr <= 43 ||    // Valid TC Approach A4 - H8
                   this.iSpeedTagNr >= 132 & this.iSpeedTagNr <= 139 ||  // Valid Approach Lock-in A1 - H2
                   this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)      // Invalid Approach Lock-in A4 - H8
                {
                    this.OutFile.WriteLine(this.File2Actives[ReadSubscript]);
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                if (this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                {
                    this.OutFile.WriteLine(this.File2Actives[ReadSubscript]);
                    ReadSubscript = unchecked(ReadSubscript + 1);
                }

                // The seven trailing lines of each file 2 active record are copied unchanged,
                // matching the parser's fixed tail.
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Actives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
            }

            // Combined inactive count written trimmed, for example 4 + 3 = 7, followed by a fresh
            // section tag with a NUL character.
            this.SUB_WriteLine(Strings.Trim(Conversion.Str(unchecked(this.File1InactiveElementCount + this.File2InactiveElementCount))));
            this.SUB_WriteLine("**Inactive elements**" + (char)0);
            ReadSubscript = 0;
            // Inactive records are always six lines, so no speed-tag branching is needed; file 1's
            // are copied unchanged apart from trimming the number.
            for (ElementNumber = 0; ElementNumber < this.File1InactiveElementCount; ElementNumber++)
            {
                int TempElementNr = (int)Math.Round(Conversion.Val(this.File1Inactives[ReadSubscript]));
                if (ElementNumber != TempElementNr)
                {
                    Interaction.MsgBox("DEBUG: Expected F1 Inactive Element nr: " + Conversion.Str(ElementNumber) + " but received: " + Conversion.Str(TempElementNr));
                }

                this.SUB_WriteLine(Strings.Trim(Conversion.Str(TempElementNr)));
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);   // dummy X
                this.SUB_WriteLine(this.File1Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);   // dummy Y
            }

            ReadSubscript = 0;
            for (ElementNumber = 0; ElementNumber < this.File2InactiveElementCount; ElementNumber++)
            {
                // File 2 inactive numbers are checked against the loop counter the same way, with
                // a warning only.
                this.iTempElementNr = (int)Math.Round(Conversion.Val(this.File2Inactives[ReadSubscript]));
                if (ElementNumber != this.iTempElementNr)
                {
                    Interaction.MsgBox("DEBUG: Expected F2 Inactive Element nr: " + Conversion.Str(ElementNumber) + " but received: " + Conversion.Str(this.iTempElementNr));
                }

                // Renumbered after file 1's inactives: with 4 of those, file 2 inactive 0 becomes
                // 4 and 2 becomes 6.
                this.sWork = Strings.Trim(Conversion.Str(unchecked(this.iTempElementNr + this.File1InactiveElementCount)));
                this.SUB_WriteLine(this.sWork);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // The third line of the record, the horizontal, is shifted by File2Shift exactly
                // as for active records; the other lines are copied.
                this.sWork = Strings.Trim(Conversion.Str(File2Shift + Conversion.Val(this.File2Inactives[ReadSubscript])));
                this.SUB_WriteLine(this.sWork);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Inactives[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
            }

            // Combined text count written trimmed; text items have no element number, so nothing
            // is renumbered.
            this.SUB_WriteLine(Strings.Trim(Conversion.Str(unchecked(this.File1TextItemCount + this.File2TextItemCount))));
            ReadSubscript = 0;
            // File 1's text items are copied verbatim, eight lines each, with no position change.
            for (ElementNumber = 0; ElementNumber < this.File1TextItemCount; ElementNumber++)
            {
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File1Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
            }

            ReadSubscript = 0;
            for (ElementNumber = 0; ElementNumber < this.File2TextItemCount; ElementNumber++)
            {
                // For each file 2 text item the first line is divided by 16 and rounded,
                // File2Shift is added, and the result is multiplied by 16. Example: 325 with shift
                // 80 gives 20.3125, rounded 20, plus 80 is 100, times 16 is 1600, so the remainder
                // 5 is lost. Math.Round rounds halves to even: 24 gives 1.5, rounded 2.
                int TempElementX = (int)Math.Round(Conversion.Val(this.File2Texts[ReadSubscript]));
                TempElementX = (int)Math.Round(TempElementX / 16.0);
                TempElementX = unchecked(TempElementX + File2Shift);
                TempElementX = unchecked(TempElementX * 16);
                this.sWork = Strings.Trim(Conversion.Str(TempElementX));
                this.SUB_WriteLine(this.sWork);
                ReadSubscript = unchecked(ReadSubscript + 1);
                // The remaining seven lines of each text item are copied unchanged.
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
                this.SUB_WriteLine(this.File2Texts[ReadSubscript]);
                ReadSubscript = unchecked(ReadSubscript + 1);
            }

            // Two lines holding 0 follow the texts and end the output.
            this.SUB_WriteLine("0");
            this.SUB_WriteLine("0");
            // Closing flushes the buffered output to disk; on success the writer is closed here
            // directly and ResetForm is not called.
            this.OutFile.Close();
            this.OutFile.Dispose();
            this.LogEntry("File Merge Completed.");
            Interaction.MsgBox("Done!");
            // Only BtnFile1 is re-enabled; btnMerge stays disabled, and BtnFile2 becomes usable
            // again only after a new file 1 is chosen.
            this.BtnFile1.Enabled = true;
        }

        /// <summary>
        /// Dumps every entry of both files' parsed arrays, one numbered line each, to two fixed
        /// text files so the flat layout can be compared with the inputs. SUB_ParseFile must have
        /// run for both files first: before that the arrays are null and UBound throws.
        /// </summary>
        public void DebugWriteArrays()
        {
            var TestFile = new System.IO.StreamWriter(@"H:\Railway Ops Simulator\Release v2.6.0\Railway\Railways\Working\DFile1.txt");
            TestFile.WriteLine("File 1 highest Horizontal value = " + Conversion.Str(this.File1MAXHorizPosit) + "\r\n\r\n");
            TestFile.WriteLine("File 1 Active Elements: " + Conversion.Str(this.File1ActiveElementCount) + "\r\n\r\n");
            // After parsing each array has at least two slots, so UBound is at least 1 and the
            // numbered listing runs; it includes the spare slot beyond the last entry that the
            // parser's resizing leaves, shown with no text.
            if (Information.UBound(this.File1Actives, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File1Actives, 1); ElementNo++)
                    TestFile.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File1Actives[ElementNo]);
            }
            else
            {
                TestFile.WriteLine("No Active Elements.");
            }

            TestFile.WriteLine("\r\nFile 1 Inactive Elements: " + Conversion.Str(this.File1InactiveElementCount) + "\r\n\r\n");
            if (Information.UBound(this.File1Inactives, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File1Inactives, 1); ElementNo++)
                    TestFile.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File1Inactives[ElementNo]);
            }
            else
            {
                TestFile.WriteLine("No Inactive Elements.");
            }

            TestFile.WriteLine("\r\nFile 1 Text Elements: " + Conversion.Str(this.File1TextItemCount) + "\r\n\r\n");
            if (Information.UBound(this.File1Texts, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File1Texts, 1); ElementNo++)
                    TestFile.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File1Texts[ElementNo]);
            }

            TestFile.WriteLine("\r\nFile 1 Graphic Elements: " + Conversion.Str(this.File2GraphicsCount) + "\r\n\r\n");
            if (Information.UBound(this.File1Graphics, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File1Graphics, 1); ElementNo++)
                    TestFile.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File1Graphics[ElementNo]);
            }
            else
            {
                TestFile.WriteLine("No Graphic Elements.");
            }

            // The first dump is closed, and so flushed, before the second file is started.
            TestFile.Close();
            TestFile.Dispose();
            // Same dump for file 2, headed by its leftmost horizontal instead of a rightmost one.
            var F2D_Test = new System.IO.StreamWriter(@"H:\Railway Ops Simulator\Release v2.6.0\Railway\Railways\Working\DFile2.txt");
            F2D_Test.WriteLine("File 2 lowest Horizontal value = " + Conversion.Str(this.File2MINHorizPosit) + "\r\n\r\n");
            F2D_Test.WriteLine("\r\nFile 2 Active Elements: " + Conversion.Str(this.File2ActiveElementCount) + "\r\n\r\n");
            if (Information.UBound(this.File2Actives, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File2Actives, 1); ElementNo++)
                    F2D_Test.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File2Actives[ElementNo]);
            }
            else
            {
                F2D_Test.WriteLine("No Active Elements.");
            }

            F2D_Test.WriteLine("\r\nFile 2 Inactive Elements: " + Conversion.Str(this.File2InactiveElementCount) + "\r\n\r\n");
            if (Information.UBound(this.File2Inactives, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File2Inactives, 1); ElementNo++)
                    F2D_Test.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File2Inactives[ElementNo]);
            }
            else
            {
                F2D_Test.WriteLine("No Inactive Elements.");
            }

            F2D_Test.WriteLine("\r\nFile 2 Text Elements: " + Conversion.Str(this.File2TextItemCount) + "\r\n\r\n");
            if (Information.UBound(this.File2Texts, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File2Texts, 1); ElementNo++)
                    F2D_Test.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File2Texts[ElementNo]);
            }

            F2D_Test.WriteLine("");
            F2D_Test.WriteLine("File 2 Graphic Elements: " + Conversion.Str(this.File2GraphicsCount) + "\r\n\r\n");
            if (Information.UBound(this.File2Graphics, 1) > 0)
            {
                for (int ElementNo = 0; ElementNo <= Information.UBound(this.File2Graphics, 1); ElementNo++)
                    F2D_Test.WriteLine(Strings.Trim(Conversion.Str(ElementNo)) + ": " + this.File2Graphics[ElementNo]);
            }
            else
            {
                F2D_Test.WriteLine("No Graphic Elements.");
            }

            F2D_Test.Close();
            F2D_Test.Dispose();
        }

        /// <summary>
        /// Reads one input completely in file order: three header lines, active count and tag,
        /// active records, inactive count and tag, inactive records, text count and text items,
        /// then closes the reader. It fills that file's fields and flat arrays and records the
        /// horizontal extent used for File2Shift. Each value is taken from the next line, so a
        /// record of unexpected length shifts everything after it.
        /// </summary>
        public void SUB_ParseFile(int iFileNr)
        {
            int ElementCount;
            int ReadSubscript;
            int TempElementNr;
            switch (iFileNr)
            {
                case 1:
                    {
                        // File  1
                        this.File1Version = this.FUN_ReadLine(1);
                        this.File1HomeHoriz = this.FUN_ReadLine(1);
                        this.File1HomeVert = this.FUN_ReadLine(1);
                        // Val reads the leading number of the line and ignores any trailing text;
                        // Math.Round turns the double into an int, rounding halves to even.
                        this.File1ActiveElementCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(1)));
                        this.File1ActiveElementTag = this.FUN_ReadLine(1);
                        this.File1GraphicsFollow = false;
                        // InStr returns a 1-based position, or 0 when the marker is absent.
                        if (Strings.InStr(this.File1ActiveElementTag, "s**1", CompareMethod.Binary) != 0)
                        {
                            this.File1GraphicsFollow = true;
                        }

                        // Array.Resize keeps the first two entries when shrinking, so arrays left
                        // from a previous merge are cut back to two slots and then overwritten as
                        // lines are read.
                        Array.Resize(ref this.File1Actives, 1 + 1);
                        Array.Resize(ref this.File1Inactives, 1 + 1);
                        Array.Resize(ref this.File1Texts, 1 + 1);
                        Array.Resize(ref this.File1Graphics, 1 + 1);
                        // A sentinel far below any real position, so the first horizontal read
                        // replaces it.
                        this.File1MAXHorizPosit = -999999999;
                        ReadSubscript = 0;

                        // READ IN ACTIVE ELEMENTS
                        for (ElementCount = 0; ElementCount < this.File1ActiveElementCount; ElementCount++)
                        {
                            // Before each store the array is grown to ReadSubscript + 2 slots; the
                            // finished array has one more slot than lines read.
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            TempElementNr = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(1)));
                            // Element numbers are expected to run 0, 1, 2 and so on in file order;
                            // a mismatch only shows a warning and reading continues with the
                            // number as read.
                            if (TempElementNr != ElementCount)
                            {
                                Interaction.MsgBox("DEBUG: Expected F1 Active Element number: " + Conversion.Str(ElementCount) + " but got: " + Conversion.Str(TempElementNr));
                            }

                            // Stored as Str text, which has a leading space for non-negative
                            // numbers; BtnMerge_Click trims it on output.
                            this.File1Actives[ReadSubscript] = Conversion.Str(TempElementNr);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);  // Speedtag
                            // This tag decides how many optional lines the record has; the tests
                            // below must match the ones in BtnMerge_Click entry for entry.
                            this.iSpeedTagNr = (int)Math.Round(Conversion.Val(this.File1Actives[ReadSubscript]));
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);  // Horizontal
                            // Compared numerically through Val; a line with no leading number
                            // counts as 0 and can still become the maximum.
                            if (Conversion.Val(this.File1Actives[ReadSubscript]) > this.File1MAXHorizPosit)
                            {
                                this.File1MAXHorizPosit = (int)Math.Round(Conversion.Val(this.File1Actives[ReadSubscript]));
                            }

                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);  // Dummy X the support for Dummy X and Y was added in v2.6.0
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            // Two extra lines are stored for these tags, which BtnMerge_Click
                            // later replaces with -1 lines.
                            if (this.iSpeedTagNr > 87 & this.iSpeedTagNr < 96)                     // speed tags 88 to 95
                            {
                                Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            // Other Speedtags that have more than 1 variable:
                            if (this.iSpeedTagNr >= 7 & this.iSpeedTagNr <= 14 ||  // Valid TC Approach A2 - H2  / Invalid TC Approach A1 - H2
                               this.iSpeedTagNr >= 28 & this.iSpeedTagNr <= 43 ||  // Valid TC Approach A4 - H8
                               this.iSpeedTagNr >= 132 & this.iSpeedTagNr <= 139 ||  // Valid Approach Lock-in A1 - H2
                               this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                            {
                                Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            // Tags 68 to 75 also matched the previous test, so these records carry
                            // two extra lines in total; a tag-70 record is 4 + 2 + 7 = 13 lines.
                            if (this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                            {
                                Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            // Seven lines close every active record regardless of speed tag.
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File1Actives[ReadSubscript] = this.FUN_ReadLine(1);   // Dummy Y
                            ReadSubscript = unchecked(ReadSubscript + 1);
                        }

                        // The inactive count is read right after the last active record; a count
                        // of 0, or a line Val reads as 0, skips the loop and its resizing
                        // entirely.
                        this.File1InactiveElementCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(1)));
                        this.File1InactiveElementTag = this.FUN_ReadLine(1);
                        if (this.File1InactiveElementCount > 0)
                        {
                            ReadSubscript = 0;

                            // READ IN INACTIVE ELEMENTS
                            for (ElementCount = 0; ElementCount < this.File1InactiveElementCount; ElementCount++)
                            {
                                // Each inactive record is six lines, so 3 inactives fill 18
                                // entries.
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                TempElementNr = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(1)));
                                if (TempElementNr != ElementCount)
                                {
                                    Interaction.MsgBox("DEBUG: Expected F1 Inactive Element number: " + Conversion.Str(ElementCount) + " but got: " + Conversion.Str(TempElementNr));
                                }

                                this.File1Inactives[ReadSubscript] = Conversion.Str(TempElementNr);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Inactives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                // Inactive horizontals also count toward file 1's rightmost
                                // position.
                                this.File1Inactives[ReadSubscript] = this.FUN_ReadLine(1);   // Horizontal
                                if (Conversion.Val(this.File1Inactives[ReadSubscript]) > this.File1MAXHorizPosit)
                                {
                                    this.File1MAXHorizPosit = (int)Math.Round(Conversion.Val(this.File1Inactives[ReadSubscript]));
                                }

                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Inactives[ReadSubscript] = this.FUN_ReadLine(1);  // Dummy X the support for Dummy X and Y was added in v2.6.0
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Inactives[ReadSubscript] = this.FUN_ReadLine(1);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File1Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File1Inactives[ReadSubscript] = this.FUN_ReadLine(1);  // Dummy Y the support for Dummy X and Y was added in v2.6.0
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                // F1Icount goes down by one per record; the loop is bounded by
                                // ElementCount, not by this counter.
                                this.F1Icount = unchecked(this.F1Icount - 1);
                            }
                        }

                        // Text items are a fixed eight lines; F1Tcount counts down from the item
                        // count, so 2 items read 16 lines and 0 items read none.
                        this.File1TextItemCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(1)));
                        this.F1Tcount = this.File1TextItemCount;
                        ReadSubscript = 0;
                        while (this.F1Tcount > 0)    // While loop to read File 1 in text items
                        {
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File1Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File1Texts[ReadSubscript] = this.FUN_ReadLine(1);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            this.F1Tcount = unchecked(this.F1Tcount - 1);
                        }

                        // The reader is closed here, so later CloseFile(1) calls from ResetForm or
                        // Exit act on an already-closed stream.
                        this.CloseFile(1);
                        // ' We no longer need file 1. 
                        // ' At the moment we ignore the optional graphic blocks
                        break;
                    }

                // Same layout as file 1, but tracking the leftmost horizontal instead of the
                // rightmost.
                case 2:
                    {
                        // File 2
                        this.File2Version = this.FUN_ReadLine(2);
                        this.File2HomeHoriz = this.FUN_ReadLine(2);
                        this.File2HomeVert = this.FUN_ReadLine(2);
                        this.File2ActiveElementCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(2)));
                        this.File2ActiveElementTag = this.FUN_ReadLine(2);
                        this.File2GraphicsFollow = false;
                        if (Strings.InStr(this.File2ActiveElementTag, "s**1", CompareMethod.Binary) != 0)
                        {
                            this.File2GraphicsFollow = true;
                        }

                        Array.Resize(ref this.File2Actives, 1 + 1);
                        Array.Resize(ref this.File2Inactives, 1 + 1);
                        Array.Resize(ref this.File2Texts, 1 + 1);
                        Array.Resize(ref this.File2Graphics, 1 + 1);
                        // A sentinel far above any real position, so the first horizontal read
                        // replaces it.
                        this.File2MINHorizPosit = 999999999;
                        ReadSubscript = 0;

                        // READ IN ACTIVE ELEMENTS
                        for (ElementCount = 0; ElementCount < this.File2ActiveElementCount; ElementCount++)
                        {
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            // File 2 element numbers are checked against the loop counter with a
                            // warning only, as for file 1.
                            TempElementNr = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(2)));
                            if (TempElementNr != ElementCount)
                            {
                                Interaction.MsgBox("DEBUG: Expected F2 Active Element number: " + Conversion.Str(ElementCount) + " but got: " + Conversion.Str(TempElementNr));
                            }

                            this.File2Actives[ReadSubscript] = Conversion.Str(TempElementNr);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            // Unlike file 1's Val, Conversions.ToInteger throws
                            // InvalidCastException when the line is not a number, and neither this
                            // method nor BtnMerge_Click catches it.
                            this.iSpeedTagNr = Conversions.ToInteger(this.File2Actives[ReadSubscript]);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);   // Horizontal
                            // Leftmost position over all file 2 actives; inactives below continue
                            // the same minimum.
                            if (Conversion.Val(this.File2Actives[ReadSubscript]) < this.File2MINHorizPosit)
                            {
                                this.File2MINHorizPosit = (int)Math.Round(Conversion.Val(this.File2Actives[ReadSubscript]));
                            }

                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            // Same optional-line rules as file 1; the record layout must stay
                            // identical for BtnMerge_Click to walk the array.
                            if (this.iSpeedTagNr > 87 & this.iSpeedTagNr < 96)       // speed tags 88 to 95
                            {
                                Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            // Other Speedtags that have more than 1 variable:
                            if (this.iSpeedTagNr >= 7 & this.iSpeedTagNr <= 14 ||   // Valid TC Approach A2 - H2  / Invalid TC Approach A1 - H2
                               this.iSpeedTagNr >= 28 & this.iSpeedTagNr <= 43 ||  // Valid TC Approach A4 - H8
                               this.iSpeedTagNr >= 132 & this.iSpeedTagNr <= 139 ||  // Valid Approach Lock-in A1 - H2
                               this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                            {
                                Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            if (this.iSpeedTagNr >= 68 & this.iSpeedTagNr <= 75)  // Invalid Approach Lock-in A4 - H8
                            {
                                Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                            }

                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Actives, unchecked(ReadSubscript + 1 + 1));
                            this.File2Actives[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            // F2Acount goes down by one per record; the loop is bounded by
                            // ElementCount.
                            this.F2Acount = unchecked(this.F2Acount - 1);
                        }

                        // Inactive count and tag follow the last active record directly.
                        this.File2InactiveElementCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(2)));
                        this.File2InactiveElementTag = this.FUN_ReadLine(2);
                        if (this.File2InactiveElementCount > 0)
                        {
                            ReadSubscript = 0;

                            // READ IN INACTIVE ELEMENTS
                            for (ElementCount = 0; ElementCount < this.File2InactiveElementCount; ElementCount++)
                            {
                                // Six lines per inactive record, the third being the horizontal.
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                TempElementNr = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(2)));
                                if (TempElementNr != ElementCount)
                                {
                                    Interaction.MsgBox("DEBUG: Expected F2 Inactive Element number: " + Conversion.Str(ElementCount) + " but got: " + Conversion.Str(TempElementNr));
                                }

                                this.File2Inactives[ReadSubscript] = Conversion.Str(TempElementNr);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Inactives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Inactives[ReadSubscript] = this.FUN_ReadLine(2);  // Horizontal
                                // Inactive horizontals also count toward file 2's leftmost
                                // position.
                                if (Conversion.Val(this.File2Inactives[ReadSubscript]) < this.File2MINHorizPosit)
                                {
                                    this.File2MINHorizPosit = (int)Math.Round(Conversion.Val(this.File2Inactives[ReadSubscript]));
                                }

                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Inactives[ReadSubscript] = this.FUN_ReadLine(2); // Dummy X the support for Dummy X and Y was added in v2.6.0
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Inactives[ReadSubscript] = this.FUN_ReadLine(2);
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                Array.Resize(ref this.File2Inactives, unchecked(ReadSubscript + 1 + 1));
                                this.File2Inactives[ReadSubscript] = this.FUN_ReadLine(2);  // Dummy Y the support for Dummy X and Y was added in v2.6.0
                                ReadSubscript = unchecked(ReadSubscript + 1);
                                this.F2Icount = unchecked(this.F2Icount - 1);
                            }
                        }

                        // Eight lines per text item, counted down with F2Tcount.
                        this.File2TextItemCount = (int)Math.Round(Conversion.Val(this.FUN_ReadLine(2)));
                        this.F2Tcount = this.File2TextItemCount;
                        ReadSubscript = 0;
                        while (this.F2Tcount > 0)    // While loop to read File 2 in text items
                        {
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            Array.Resize(ref this.File2Texts, unchecked(ReadSubscript + 1 + 1));
                            this.File2Texts[ReadSubscript] = this.FUN_ReadLine(2);
                            ReadSubscript = unchecked(ReadSubscript + 1);
                            this.F2Tcount = unchecked(this.F2Tcount - 1);
                        }

                        // Reader closed here once the text section has been read.
                        this.CloseFile(2);

                        // ' We no longer need file 2. 
                        // ' At the moment we ignore the optional graphic blocks
                        break;
                    }

                // Any file number other than 1 or 2 reads nothing, logs and warns, leaving every
                // field unchanged.
                default:
                    {
                        this.LogEntry("Illegal File number to parse routine.");
                        Interaction.MsgBox("DEBUG: Illegal File Number given.");
                        break;
                    }
            }
        }
    }
}
