using Xunit;

namespace OVRandomFile.Tests;

public class StartTests
{
    [Fact]
    public void OpensWithTheLaidOutControlsAndTheVersion()
    {
        // As on a first run: nothing remembered yet.
        Program.Settings.Pathes!.Clear();
        Program.Settings.Extensions!.Clear();
        Program.Settings.Commands!.Clear();
        using MainForm form = App.Open();

        // The tests build the program with the file version 1.0.0.0, shorter than ten characters.
        Assert.Equal("Version 1.0.0.0", form.Get<Label>("versionLabel").Text);
        Assert.Equal("Not scanned", form.Get<Label>("statusLabel").Text);
        Assert.Equal("Include subfolders", form.Get<CheckBox>("subDirsCheck").Text);
        Assert.True(form.Get<Control>("commandCombo").Top > form.Get<Control>("nextButton").Bottom);
        foreach (string name in new[] { "rescanButton", "randomButton", "prevButton", "nextButton", "runButton" })
        {
            Assert.False(form.Get<Button>(name).Enabled, name);
        }
    }
}
