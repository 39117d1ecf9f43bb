using System.Diagnostics;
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

        string version = FileVersionInfo.GetVersionInfo(typeof(Program).Assembly.Location).FileVersion;
        Assert.Equal("Version " + version.Substring(0, 10), form.Get<Label>("versionLabel").Text);
        Assert.Equal("Not scanned", form.Get<Label>("statusLabel").Text);
        Assert.Equal("Include subfolders", form.Get<CheckBox>("subDirsCheck").Text);
        Assert.True(form.Get<Control>("commandCombo").Top > form.Get<Control>("nextButton").Bottom);
        foreach (string name in new[] { "rescanButton", "randomButton", "prevButton", "nextButton", "runButton" })
        {
            Assert.False(form.Get<Button>(name).Enabled, name);
        }
    }
}
