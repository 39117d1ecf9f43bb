/*
 * Picks a random file from a folder, filtered by extensions, and runs a user-defined command on
 * it. Rescan fills fileList through the creator and sorts it by file name; Random picks an index,
 * and Prev and Next step through the sorted list from there. Setting CurrentFile updates the
 * labels and the three path fields, then FormatCommand fills the command template into
 * commandLabel. Run splits that label text into program and arguments and starts it through the
 * shell. Editing the path empties the list and marks it for a rescan on the next Random click.
 */
using OV.FlatFileList;
using OV.WinForms;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace OVRandomFile;

public class MainForm : Form
{
    /// <summary>
    /// Kept in a field so the saver stays alive for the form's lifetime; it is built from the
    /// placement data in Program.Settings.
    /// </summary>
    private readonly FormPlacementSaver placementSaver;

    private readonly FlatFileListByExtensionsCreator creator = new FlatFileListByExtensionsCreator();
    /// <summary>
    /// Orders fileList by file name after each scan, so Prev and Next walk the files in name order.
    /// </summary>
    private readonly FlatFileComparer comparer = new FlatFileComparer(FlatFileSortMode.FileName, false, false);
    private readonly List<FlatFile> fileList = [];
    private readonly Random random = new Random();

    /// <summary>
    /// Position of CurrentFile in fileList, or -1 when no file of the current list is picked;
    /// EnableNavButtons reads it.
    /// </summary>
    private int currentFileIndex = -1;
    private FlatFile? currentFile;
    /// <summary>
    /// The three values handed to the command template as {0}, {1} and {2}; all are empty when
    /// there is no current file.
    /// </summary>
    private string fullPath = string.Empty, pathOnly = string.Empty, fileNameOnly = string.Empty;

    /// <summary>
    /// needRescan starts true, so the first Random click scans. commandTextChanged records whether
    /// the command text was edited while the combo had focus.
    /// </summary>
    private bool needRescan = true, commandTextChanged;

    public MainForm()
    {
        InitializeComponent();

        placementSaver = new FormPlacementSaver(this, Program.Settings.PlacementData, true);

        // icon & version
        string? path = Assembly.GetExecutingAssembly().Location;
        this.Icon = Icon.ExtractAssociatedIcon(path);
        string? version = FileVersionInfo.GetVersionInfo(path).FileVersion;
        // At most the first 10 characters of the file version; a shorter one is shown whole.
        versionLabel.Text = version != null ? Program.FormatResource("Version", version.Substring(0, Math.Min(10, version.Length))) : string.Empty;

        // MRU lists
        this.pathCombo.SaveableList = Program.Settings.Pathes;
        // Each combo is bound to a settings list, so its entries come from and go back to
        // Program.Settings.
        this.extensionsCombo.SaveableList = Program.Settings.Extensions;
        this.commandCombo.SaveableList = Program.Settings.Commands;

        // load options
        subDirsCheck.Checked = Program.Settings.ScanSubfolders;
    }

    private void PathButton_Click(object sender, EventArgs e)
    {
        using (var dialog = new FolderBrowserDialog())
        {
            dialog.SelectedPath = pathCombo.Text;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                pathCombo.Text = dialog.SelectedPath;
            }
        }
    }

    /// <summary>
    /// Splits the extension text on commas and semicolons, drops empty pieces and trims each one;
    /// for example "*.jpg;;*.png, *.gif" gives "*.jpg", "*.png" and "*.gif".
    /// </summary>
    private string[] GetExtensions()
    {
        var separators = new char[] { ',', ';' };
        string[] extensions = extensionsCombo.Text.Split(separators, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < extensions.Length; i++)
        {
            extensions[i] = extensions[i].Trim();
        }

        return extensions;
    }

    private void RescanButton_Click(object sender, EventArgs e)
    {
        Rescan();
    }

    private void Rescan()
    {
        try
        {
            this.Cursor = Cursors.WaitCursor;
            statusLabel.Text = Program.GetResourceString("Scanning");

            creator.Extensions = GetExtensions();
            string path = pathCombo.Text.Trim();
            // The trimmed path is written back, so the combo and its MRU entry hold the same text
            // that was scanned.
            pathCombo.Text = path;
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(Program.FormatResource("direcoryNotFound", path));
            }
            creator.CreateList(pathCombo.Text, subDirsCheck.Checked, fileList);
            fileList.Sort(comparer);
            statusLabel.Text = Program.FormatResource("FilesFound", fileList.Count);
            // Path and extensions reach their MRU lists only after a scan succeeds.
            pathCombo.PushToMRUList();
            extensionsCombo.PushToMRUList();
            // No file of the new list is current yet, so both nav buttons stay off until a file is
            // picked.
            currentFileIndex = -1;
            EnableNavButtons();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Program.GetResourceString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Any failure, a missing folder included, leaves an empty list, the "not scanned"
            // status and no current file.
            InvalidateFileList();
        }
        finally
        {
            this.Cursor = Cursors.Default;
        }
    }

    private void InvalidateFileList()
    {
        fileList.Clear();
        statusLabel.Text = Program.GetResourceString("NotScanned");
        CurrentFile = null;
    }

    private FlatFile? CurrentFile
    {
        get
        {
            return currentFile;
        }
        // Work runs only when the value differs; null clears the labels and the path fields, which
        // then makes FormatCommand produce an empty command and so disables Run.
        set
        {
            if (currentFile != value)
            {
                currentFile = value;

                string? fileName, fileTime, fileSize;

                if (currentFile == null)
                {
                    fileName = fileTime = fileSize = string.Empty;
                    fullPath = pathOnly = fileNameOnly = string.Empty;
                }
                else
                {
                    fileName = currentFile.GetRelativePath();
                    // "g" is the short date and time pattern, and "n0" shows the size with group
                    // separators and no decimals, e.g. 1234567 as "1,234,567" in an English
                    // culture.
                    fileTime = currentFile.ModificationTime.ToString("g");
                    fileSize = currentFile.Size.ToString("n0");

                    fullPath = currentFile.GetFullPath();
                    pathOnly = Path.GetDirectoryName(fullPath);
                    fileNameOnly = Path.GetFileName(fullPath);
                }

                this.fileNameLabel.Text = fileName;
                this.fileTimeLabel.Text = fileTime;
                this.fileSizeLabel.Text = fileSize;

                FormatCommand();
                EnableNavButtons();
            }
        }
    }

    private void RandomButton_Click(object sender, EventArgs e)
    {
        // Only path edits set needRescan, and only this handler clears it; a Rescan button click
        // leaves it as it is.
        if (needRescan)
        {
            Rescan();
            needRescan = false;
        }

        int count = fileList.Count;
        if (count > 0)
        {
            // Next(count) gives a value from 0 to count - 1, so the index is always within the
            // list.
            currentFileIndex = random.Next(count);
            CurrentFile = fileList[currentFileIndex];
        }
        else
        {
            InvalidateFileList();
        }
    }

    private void PrevButton_Click(object sender, EventArgs e)
    {
        // No bounds check here: EnableNavButtons turns this button off at index 0 and below.
        currentFileIndex--;
        CurrentFile = fileList[currentFileIndex];
    }

    private void NextButton_Click(object sender, EventArgs e)
    {
        // EnableNavButtons turns this button off at the last index, so the increment stays in
        // range.
        currentFileIndex++;
        CurrentFile = fileList[currentFileIndex];
    }

    private void PathCombo_TextChanged(object sender, EventArgs e)
    {
        needRescan = true;
        // The list is emptied at once, so Prev and Next cannot step through files of the previous
        // folder.
        fileList.Clear();
        currentFileIndex = -1;
        EnableRandomRescanButtons();
        EnableNavButtons();
    }

    private void EnableRandomRescanButtons()
    {
        bool enable = !string.IsNullOrEmpty(pathCombo.Text);
        rescanButton.Enabled = enable;
        randomButton.Enabled = enable;
    }

    /// <summary>
    /// With three files: index 0 enables only Next, index 2 only Prev, index 1 both, and -1 or an
    /// empty list neither.
    /// </summary>
    private void EnableNavButtons()
    {
        bool empty = fileList.Count == 0;
        prevButton.Enabled = !empty && currentFileIndex > 0;
        nextButton.Enabled = !empty && currentFileIndex >= 0 && currentFileIndex < fileList.Count - 1;
    }

    private void EnableRunButton()
    {
        runButton.Enabled = !string.IsNullOrEmpty(commandLabel.Text);
    }

    /// <summary>
    /// The command combo text is a format template: for "C:\a\b.txt", {0} is the full path, {1} is
    /// "C:\a" and {2} is "b.txt". A bad template, such as one with {3}, shows an error and leaves
    /// the command empty.
    /// </summary>
    private void FormatCommand()
    {
        string command = string.Empty;

        if (!string.IsNullOrEmpty(fullPath))
        {
            try
            {
                command = string.Format(commandCombo.Text, fullPath, pathOnly, fileNameOnly);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Program.GetResourceString("ErrorFormattingCommandString"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        commandLabel.Text = command;
        EnableRunButton();
    }

    /// <summary>
    /// Replaces the current selection, or inserts at the caret; with "app x" and "x" selected at
    /// index 4, the result is "app " followed by s.
    /// </summary>
    private void InsertInCommandCombo(string s)
    {
        string text = commandCombo.Text;
        var sb = new StringBuilder(text.Substring(0, commandCombo.SelectionStart));
        sb.Append(s);
        sb.Append(text.Substring(commandCombo.SelectionStart + commandCombo.SelectionLength));

        commandCombo.Text = sb.ToString();
    }

    /// <summary>
    /// Ctrl+0, Ctrl+1 and Ctrl+2 insert the matching placeholder, wrapped in quotes so paths with
    /// spaces stay one argument.
    /// </summary>
    private void CommandCombo_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            switch (e.KeyCode)
            {
                case Keys.D0:
                    InsertInCommandCombo("\"{0}\"");
                    break;
                case Keys.D1:
                    InsertInCommandCombo("\"{1}\"");
                    break;
                case Keys.D2:
                    InsertInCommandCombo("\"{2}\"");
                    break;
            }
        }
    }

    private void CmdSelectFileButton_Click(object sender, EventArgs e)
    {
        using (var dialog = new OpenFileDialog())
        {
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The program path is added in quotes, so RunButton_Click keeps a path with spaces
                // whole.
                commandCombo.Text = "\"" + dialog.FileName + "\" " + commandCombo.Text;
            }
        }
    }

    private void RunButton_Click(object sender, EventArgs e)
    {
        try
        {
            // The formatted label text is parsed, not the template in the combo.
            string text = commandLabel.Text.Trim();

            if (!string.IsNullOrEmpty(text))
            {
                string filename = text;
                string arguments = string.Empty;
                int i;

                // Parse
                if (text[0] == '"')
                {
                    // For "\"C:\My App\a.exe\" x.txt" the closing quote is at index 16, so the
                    // program is the 15 characters between the quotes. A closing quote at index 1
                    // (empty name) or none at all (-1) is an error.
                    i = text.IndexOf('"', 1);
                    if (i <= 1)
                    {
                        ThrowCommandParsingError();
                    }

                    filename = text.Substring(1, i - 1);
                    // Moves past the closing quote; the loop below then skips spaces before the
                    // arguments.
                    i++;
                }
                else
                {
                    // An unquoted program ends at the first space; with no space the whole text is
                    // the program and there are no arguments. Index 0 cannot be a space because
                    // the text was trimmed.
                    i = text.IndexOf(' ', 1);
                    if (i < 1)
                    {
                        i = text.Length;
                    }

                    filename = text.Substring(0, i);
                }

                // Everything after the first non-space character, inner spaces and quotes
                // included, is passed on unchanged as the argument string.
                while (i < text.Length)
                {
                    if (text[i] != ' ')
                    {
                        arguments = text.Substring(i);
                        break;
                    }
                    else
                    {
                        i++;
                    }
                }

                // execute
                Process.Start(new ProcessStartInfo
                {
                    FileName = filename,
                    Arguments = arguments,
                    UseShellExecute = true
                });
                // The command template joins its MRU list only after the process has started.
                commandCombo.PushToMRUList();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Program.GetResourceString("ErrorStartingApplication"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private static void ThrowCommandParsingError()
    {
        throw new Exception(Program.GetResourceString("ErrorParsingCommandLine"));
    }

    private void CommandCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        FormatCommand();
    }

    /// <summary>
    /// Enter, TextChanged and Leave together reformat on leaving only when the text was edited. A
    /// pick from the drop-down is handled right away by SelectedIndexChanged.
    /// </summary>
    private void CommandCombo_Enter(object sender, EventArgs e)
    {
        commandTextChanged = false;
    }

    private void CommandCombo_TextChanged(object sender, EventArgs e)
    {
        commandTextChanged = true;
    }

    private void CommandCombo_Leave(object sender, EventArgs e)
    {
        if (commandTextChanged)
        {
            FormatCommand();
        }
    }

    /// <summary>
    /// Writes the options back to the settings when the form closes.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // save options
        Program.Settings.ScanSubfolders = subDirsCheck.Checked;
        base.OnFormClosed(e);
    }

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion

    #region Code generated by WinForms designer

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        label1 = new Label();
        pathCombo = new MRUComboBox();
        pathButton = new Button();
        subDirsCheck = new CheckBox();
        label2 = new Label();
        extensionsCombo = new MRUComboBox();
        statusLabel = new Label();
        rescanButton = new Button();
        randomButton = new Button();
        prevButton = new Button();
        nextButton = new Button();
        fileNameLabel = new Label();
        fileTimeLabel = new Label();
        fileSizeLabel = new Label();
        label4 = new Label();
        commandCombo = new MRUComboBox();
        cmdSelectFileButton = new Button();
        label5 = new Label();
        label6 = new Label();
        label7 = new Label();
        runButton = new Button();
        commandLabel = new Label();
        linkLabel1 = new LinkLabel();
        label3 = new Label();
        versionLabel = new Label();
        SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // pathCombo
        // 
        resources.ApplyResources(pathCombo, "pathCombo");
        pathCombo.FormattingEnabled = true;
        pathCombo.Name = "pathCombo";
        pathCombo.TextChanged += PathCombo_TextChanged;
        // 
        // pathButton
        // 
        resources.ApplyResources(pathButton, "pathButton");
        pathButton.Name = "pathButton";
        pathButton.UseVisualStyleBackColor = true;
        pathButton.Click += PathButton_Click;
        // 
        // subDirsCheck
        // 
        resources.ApplyResources(subDirsCheck, "subDirsCheck");
        subDirsCheck.Name = "subDirsCheck";
        subDirsCheck.UseVisualStyleBackColor = true;
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // extensionsCombo
        // 
        resources.ApplyResources(extensionsCombo, "extensionsCombo");
        extensionsCombo.FormattingEnabled = true;
        extensionsCombo.Name = "extensionsCombo";
        // 
        // statusLabel
        // 
        resources.ApplyResources(statusLabel, "statusLabel");
        statusLabel.Name = "statusLabel";
        // 
        // rescanButton
        // 
        resources.ApplyResources(rescanButton, "rescanButton");
        rescanButton.Name = "rescanButton";
        rescanButton.UseVisualStyleBackColor = true;
        rescanButton.Click += RescanButton_Click;
        // 
        // randomButton
        // 
        resources.ApplyResources(randomButton, "randomButton");
        randomButton.Name = "randomButton";
        randomButton.UseVisualStyleBackColor = true;
        randomButton.Click += RandomButton_Click;
        // 
        // prevButton
        // 
        resources.ApplyResources(prevButton, "prevButton");
        prevButton.Name = "prevButton";
        prevButton.UseVisualStyleBackColor = true;
        prevButton.Click += PrevButton_Click;
        // 
        // nextButton
        // 
        resources.ApplyResources(nextButton, "nextButton");
        nextButton.Name = "nextButton";
        nextButton.UseVisualStyleBackColor = true;
        nextButton.Click += NextButton_Click;
        // 
        // fileNameLabel
        // 
        resources.ApplyResources(fileNameLabel, "fileNameLabel");
        fileNameLabel.Name = "fileNameLabel";
        // 
        // fileTimeLabel
        // 
        resources.ApplyResources(fileTimeLabel, "fileTimeLabel");
        fileTimeLabel.Name = "fileTimeLabel";
        // 
        // fileSizeLabel
        // 
        resources.ApplyResources(fileSizeLabel, "fileSizeLabel");
        fileSizeLabel.Name = "fileSizeLabel";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // commandCombo
        // 
        resources.ApplyResources(commandCombo, "commandCombo");
        commandCombo.FormattingEnabled = true;
        commandCombo.Name = "commandCombo";
        commandCombo.SelectedIndexChanged += CommandCombo_SelectedIndexChanged;
        commandCombo.TextChanged += CommandCombo_TextChanged;
        commandCombo.Enter += CommandCombo_Enter;
        commandCombo.KeyUp += CommandCombo_KeyUp;
        commandCombo.Leave += CommandCombo_Leave;
        // 
        // cmdSelectFileButton
        // 
        resources.ApplyResources(cmdSelectFileButton, "cmdSelectFileButton");
        cmdSelectFileButton.Name = "cmdSelectFileButton";
        cmdSelectFileButton.UseVisualStyleBackColor = true;
        cmdSelectFileButton.Click += CmdSelectFileButton_Click;
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // label6
        // 
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // runButton
        // 
        resources.ApplyResources(runButton, "runButton");
        runButton.Name = "runButton";
        runButton.UseVisualStyleBackColor = true;
        runButton.Click += RunButton_Click;
        // 
        // commandLabel
        // 
        resources.ApplyResources(commandLabel, "commandLabel");
        commandLabel.Name = "commandLabel";
        // 
        // linkLabel1
        // 
        resources.ApplyResources(linkLabel1, "linkLabel1");
        linkLabel1.Name = "linkLabel1";
        linkLabel1.TabStop = true;
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // versionLabel
        // 
        resources.ApplyResources(versionLabel, "versionLabel");
        versionLabel.Name = "versionLabel";
        // 
        // MainForm
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(versionLabel);
        Controls.Add(linkLabel1);
        Controls.Add(label3);
        Controls.Add(commandLabel);
        Controls.Add(runButton);
        Controls.Add(label7);
        Controls.Add(label6);
        Controls.Add(label5);
        Controls.Add(cmdSelectFileButton);
        Controls.Add(commandCombo);
        Controls.Add(label4);
        Controls.Add(fileSizeLabel);
        Controls.Add(fileTimeLabel);
        Controls.Add(fileNameLabel);
        Controls.Add(nextButton);
        Controls.Add(prevButton);
        Controls.Add(randomButton);
        Controls.Add(rescanButton);
        Controls.Add(statusLabel);
        Controls.Add(extensionsCombo);
        Controls.Add(label2);
        Controls.Add(subDirsCheck);
        Controls.Add(pathButton);
        Controls.Add(pathCombo);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        Name = "MainForm";
        ResumeLayout(false);
        PerformLayout();
    }

    private System.ComponentModel.IContainer? components;
    private Label label1;
    private MRUComboBox pathCombo;
    private Button pathButton;
    private CheckBox subDirsCheck;
    private Label label2;
    private MRUComboBox extensionsCombo;
    private Label statusLabel;
    private Button rescanButton;
    private Button randomButton;
    private Button prevButton;
    private Button nextButton;
    private Label fileNameLabel;
    private Label fileTimeLabel;
    private Label fileSizeLabel;
    private Label label4;
    /// <summary>
    /// Holds the template; commandLabel below holds the formatted text that Run parses.
    /// </summary>
    private MRUComboBox commandCombo;
    private Button cmdSelectFileButton;
    private Label label5;
    private Label label6;
    private Label label7;
    private Button runButton;
    private Label commandLabel;
    private LinkLabel linkLabel1;
    private Label label3;
    private Label versionLabel;

    #endregion
}
