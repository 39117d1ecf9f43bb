/*
 * These tests exercise the OV library classes directly, without the main form: the extension scan,
 * the name comparer, the MRU combo box and the placement saver.
 */
using OV.FlatFileList;
using OV.WinForms;
using Xunit;

namespace OVRandomFile.Tests;

public class LibraryTests
{
    [Fact]
    public void CreatorMatchesExtensionsIgnoringCaseAndDotsAndScansSubfoldersOnlyWhenAsked()
    {
        // "d" has no extension, so it matches only when no extensions are given.
        string folder = App.NewFolder("a.TXT", "b.md", "c.log", "d", "sub/e.txt");
        var creator = new FlatFileListByExtensionsCreator { Extensions = ["txt", "*.MD"] };
        // The list starts with one entry to show that CreateList clears it first.
        var list = new List<FlatFile> { new FlatFile(folder, new FileInfo(Path.Combine(folder, "d"))) };

        creator.CreateList(folder, false, list);
        // "txt" matches a.TXT and "*.MD" matches b.md, while sub/e.txt stays out because
        // subfolders are off.
        Assert.Equal(new[] { "a.TXT", "b.md" }, list.Select(f => f.GetRelativePath()).OrderBy(p => p));

        creator.Extensions = [".txt"];
        creator.CreateList(folder, true, list);
        Assert.Equal(new[] { "a.TXT", Path.Combine("sub", "e.txt") }, list.Select(f => f.GetRelativePath()).OrderBy(p => p));

        creator.Extensions = [];
        creator.CreateList(folder, false, list);
        // With no extensions, all four top-level files match.
        Assert.Equal(4, list.Count);
    }

    [Fact]
    public void ComparerOrdersByNameIgnoringCaseThenByRelativePath()
    {
        string folder = App.NewFolder("b.txt", "sub/A.txt", "a.txt", "C.txt");
        var list = new List<FlatFile>();
        new FlatFileListByExtensionsCreator().CreateList(folder, true, list);

        var comparer = new FlatFileComparer(FlatFileSortMode.FileName, false, false);
        list.Sort(comparer);

        // a.txt and sub/A.txt tie on their names when case is ignored, so the relative path
        // decides, and "a" sorts before "s".
        Assert.Equal(new[] { "a.txt", Path.Combine("sub", "A.txt"), "b.txt", "C.txt" }, list.Select(f => f.GetRelativePath()));
        Assert.True(comparer.Compare(list[1], list[0]) > 0);
    }

    [Fact]
    public void PushMovesTheTextToTheTopWithoutDuplicateOrTextChanged()
    {
        var combo = new MRUComboBox { SaveableList = ["one", "two", "three"] };
        int changes = 0;
        combo.TextChanged += (sender, e) => changes++;
        combo.Text = "two";
        // The counter is reset so that only changes made by the push are counted.
        changes = 0;

        combo.PushToMRUList();

        Assert.Equal(new[] { "two", "one", "three" }, combo.SaveableList);
        Assert.Equal(new object[] { "two", "one", "three" }, combo.Items.Cast<object>());
        Assert.Equal("two", combo.Text);
        Assert.Equal(0, changes);
    }

    [Fact]
    public void PlacementIsNotRestoredWhenNothingWasSaved()
    {
        using var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(123, 45) };
        // New placement data has Saved false, so the load handler must leave the form where it is.
        _ = new FormPlacementSaver(form, new FormPlacementData(), true);

        form.Show();

        Assert.Equal(new Point(123, 45), form.Location);
    }
}
