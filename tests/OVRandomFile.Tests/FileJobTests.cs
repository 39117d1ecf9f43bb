/*
 * These tests cover the folder side of the main form: choosing a folder, scanning it by extension,
 * picking a random file, stepping through files in name order, and the settings that carry paths,
 * extensions, subfolder choice and placement into the next start. Program.Settings is shared by
 * every test, and App turns off parallel runs, so tests compare counts before and after instead of
 * assuming the lists are empty.
 */
using OV.JsonSettings;
using Xunit;

namespace OVRandomFile.Tests;

public class FileJobTests
{
    [Fact]
    public void PathButtonPutsTheChosenFolderIntoThePathBox()
    {
        // The file creates the "sub" folder that the dialog has to find.
        string folder = App.NewFolder("sub/a.txt");
        using MainForm form = App.Open();
        form.Get<ComboBox>("pathCombo").Text = folder;

        var shown = App.CloseModal(form.Get<Button>("pathButton").PerformClick, dialog =>
        {
            TreeView tree = dialog.Controls.OfType<TreeView>().Single();
            tree.SelectedNode = FindFolderNode(tree.Nodes, Path.Combine(folder, "sub"));
            ((Button)dialog.AcceptButton).PerformClick();
        });

        // The caption belongs to the folder dialog that the path button opened.
        Assert.Equal("Browse For Folder", shown?.Caption);
        Assert.Equal(Path.Combine(folder, "sub"), form.Get<ComboBox>("pathCombo").Text);
    }

    [Fact]
    public void ScanFindsTheListedExtensionsAndRemembersPathAndExtensions()
    {
        // With "*.txt; .md" and subfolders, a.txt, B.TXT, c.md and sub/e.txt match, while d.log
        // does not; that makes 4, and B.TXT shows that case is ignored.
        string folder = App.NewFolder("a.txt", "B.TXT", "c.md", "d.log", "sub/e.txt");
        using MainForm form = App.Open();
        form.Get<ComboBox>("pathCombo").Text = folder;
        form.Get<ComboBox>("extensionsCombo").Text = "*.txt; .md";
        form.Get<CheckBox>("subDirsCheck").Checked = true;

        form.Get<Button>("rescanButton").PerformClick();

        Assert.Equal("4 files found", form.Get<Label>("statusLabel").Text);
        // The scanned path and the extensions text, exactly as typed, go to the top of their
        // lists.
        Assert.Equal(folder, Program.Settings.Pathes![0]);
        Assert.Equal("*.txt; .md", Program.Settings.Extensions![0]);
    }

    [Fact]
    public void ScanOfAMissingFolderShowsTheErrorAndRemembersNothing()
    {
        using MainForm form = App.Open();
        // The "missing" folder is never created inside the fresh folder.
        string missing = Path.Combine(App.NewFolder(), "missing");
        form.Get<ComboBox>("pathCombo").Text = missing;
        // The count is taken first because other tests may already have added paths.
        int remembered = Program.Settings.Pathes!.Count;

        var shown = App.CloseModal(form.Get<Button>("rescanButton").PerformClick);

        Assert.Equal(("Error", $"The folder \"{missing}\" was not found."), shown);
        Assert.Equal("Not scanned", form.Get<Label>("statusLabel").Text);
        Assert.Equal(remembered, Program.Settings.Pathes.Count);
    }

    [Fact]
    public void RandomScansAfterAPathChangeAndShowsTheFile()
    {
        string folder = App.NewFolder("sub/only.txt");
        var info = new FileInfo(Path.Combine(folder, "sub", "only.txt"));
        using MainForm form = App.Open();
        form.Get<CheckBox>("subDirsCheck").Checked = true;
        // The template is typed before the path so that the random pick formats it at once.
        form.TypeCommand("echo {2}");
        form.Get<ComboBox>("pathCombo").Text = folder;

        // No rescan is clicked, and the status shows that Random scanned by itself after the path
        // changed.
        form.Get<Button>("randomButton").PerformClick();

        Assert.Equal("1 files found", form.Get<Label>("statusLabel").Text);
        Assert.Equal(Path.Combine("sub", "only.txt"), form.Get<Label>("fileNameLabel").Text);
        // "g" is the short date and time pattern, and "n0" is the byte count with group separators
        // and no decimals.
        Assert.Equal(info.LastWriteTime.ToString("g"), form.Get<Label>("fileTimeLabel").Text);
        Assert.Equal(info.Length.ToString("n0"), form.Get<Label>("fileSizeLabel").Text);
        // {2} gives only the file's name, "only.txt", while the name label shows the path below
        // the folder.
        Assert.Equal("echo only.txt", form.Get<Label>("commandLabel").Text);
        Assert.True(form.Get<Button>("runButton").Enabled);

        // An empty folder leaves everything empty.
        form.Get<ComboBox>("pathCombo").Text = App.NewFolder();
        form.Get<Button>("randomButton").PerformClick();

        // Both labels are joined so that one comparison checks that both are empty.
        Assert.Equal(string.Empty, form.Get<Label>("fileNameLabel").Text + form.Get<Label>("commandLabel").Text);
        Assert.False(form.Get<Button>("runButton").Enabled);
    }

    [Fact]
    public void PrevAndNextStepThroughTheFilesInNameOrder()
    {
        using MainForm form = App.Open();
        // The files are created out of order so that the order shown must come from sorting.
        form.Get<ComboBox>("pathCombo").Text = App.NewFolder("b.txt", "C.txt", "a.txt");
        form.Get<Button>("rescanButton").PerformClick();
        // A rescan alone leaves no current file, so there is nothing to step from.
        Assert.False(form.Get<Button>("prevButton").Enabled || form.Get<Button>("nextButton").Enabled);

        form.Get<Button>("randomButton").PerformClick();
        // Stepping back until Prev turns off reaches the first file whatever the random pick was.
        while (form.Get<Button>("prevButton").Enabled)
        {
            form.Get<Button>("prevButton").PerformClick();
        }
        var names = new List<string> { form.Get<Label>("fileNameLabel").Text };
        while (form.Get<Button>("nextButton").Enabled)
        {
            form.Get<Button>("nextButton").PerformClick();
            names.Add(form.Get<Label>("fileNameLabel").Text);
        }

        // The order ignores case: an ordinal order would put "C.txt" before "a.txt".
        Assert.Equal(new[] { "a.txt", "b.txt", "C.txt" }, names);
        // On the last file, Prev stays on.
        Assert.True(form.Get<Button>("prevButton").Enabled);
    }

    [Fact]
    public void RescanThatFindsFewerFilesLeavesNoCurrentPosition()
    {
        using MainForm form = App.OpenAndPick(App.NewFolder("a.txt", "b.txt", "c.md"), "txt, md");
        // This moves to the last of the three files, at index 2.
        while (form.Get<Button>("nextButton").Enabled)
        {
            form.Get<Button>("nextButton").PerformClick();
        }

        form.Get<ComboBox>("extensionsCombo").Text = "md";
        form.Get<Button>("rescanButton").PerformClick();

        // Only c.md is left, so the old position 2 would be past the end.
        Assert.Equal("1 files found", form.Get<Label>("statusLabel").Text);
        Assert.False(form.Get<Button>("prevButton").Enabled || form.Get<Button>("nextButton").Enabled);
    }

    [Fact]
    public void SettingsAreWrittenAtExitAndComeBackAtTheNextStart()
    {
        string folder = App.NewFolder("a.txt");
        using (MainForm form = App.Open())
        {
            form.Get<ComboBox>("pathCombo").Text = folder;
            form.Get<ComboBox>("extensionsCombo").Text = "txt";
            form.Get<CheckBox>("subDirsCheck").Checked = true;
            form.Get<Button>("rescanButton").PerformClick();
            // The placement saver records the bounds when the form closes.
            form.Location = new Point(40, 50);
            form.Close();
        }

        // What the storage does when the process exits, then what the next start reads.
        LocalJsonSettingsStorage<Settings>.User.Save();
        // A new storage reads the file under App.DataHome, as the next start would.
        Settings saved = new LocalJsonSettingsStorage<Settings>(Path.Combine(App.DataHome, "OVRandomFile", "settings.json")).Data;
        Assert.Equal(folder, saved.Pathes![0]);
        // The folder must appear once, with no duplicate entry.
        Assert.Equal(1, saved.Pathes.Count(p => p == folder));
        Assert.Equal("txt", saved.Extensions![0]);
        Assert.True(saved.ScanSubfolders);
        Assert.Equal(new Point(40, 50), new Point(saved.PlacementData!.Left, saved.PlacementData.Top));

        using MainForm next = App.Open();
        Assert.Equal(folder, next.Get<ComboBox>("pathCombo").Text);
        Assert.True(next.Get<CheckBox>("subDirsCheck").Checked);
        Assert.Equal(new Point(40, 50), next.Location);
    }

    /// <summary>
    /// Searches the folder dialog's tree for the node of a path, expanding only the nodes that can
    /// lead to it, and returns null when no node matches.
    /// </summary>
    private static TreeNode? FindFolderNode(TreeNodeCollection nodes, string path)
    {
        // Mono's folder dialog tags a folder's node with its path, and fills a node when it is expanded.
        foreach (TreeNode node in nodes)
        {
            // A node without a string tag gets an empty tag, which matches nothing below.
            string tag = node.Tag as string ?? string.Empty;
            if (tag == path)
            {
                return node;
            }
            // Appending "/" after trimming keeps "/tmp/a" from counting as a parent of "/tmp/ab"
            // and turns the root "/" into the prefix "/".
            if (tag == "Desktop://" || tag == "MyComputer://" || (tag.StartsWith("/") && path.StartsWith(tag.TrimEnd('/') + "/")))
            {
                // Expanding fills the node's children before the search goes into them.
                node.Expand();
                TreeNode? found = FindFolderNode(node.Nodes, path);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }
}
