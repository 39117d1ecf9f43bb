/*
 * These tests drive the real main form through the App helpers: they pick a file, put a command
 * template into commandCombo, and then check the formatted commandLabel, the state of runButton,
 * or what a started program did. Placeholder {0} becomes the picked file's full path, {1} its
 * folder and {2} its name. The started programs are shell scripts from App.NewScript that leave
 * files behind, and App.WaitForFile polls for them. App.CloseModal returns null when no error box
 * came up.
 */
using System.Reflection;
using Xunit;

namespace OVRandomFile.Tests;

public class CommandJobTests
{
    [Fact]
    public void TemplateIsFormattedForTheCurrentFileAndCtrlKeysInsertPlaceholders()
    {
        string folder = App.NewFolder("a.txt");
        using MainForm form = App.OpenAndPick(folder);
        ComboBox combo = form.Get<ComboBox>("commandCombo");
        combo.Focus();
        combo.Text = "X Y Z";
        // The steps run from the right end to the left so that each earlier start index still
        // points at its letter after a later one is replaced by a longer placeholder. "X Y Z"
        // becomes "X Y \"{2}\"", then "X \"{1}\" \"{2}\"", then the expected text.
        foreach (var (start, key) in new[] { (4, Keys.D2), (2, Keys.D1), (0, Keys.D0) })
        {
            combo.SelectionStart = start;
            combo.SelectionLength = 1;
            // OnKeyUp is protected, so the key release is raised through reflection.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(combo, [new KeyEventArgs(Keys.Control | key)]);
        }
        Assert.Equal("\"{0}\" \"{1}\" \"{2}\"", combo.Text);

        // Leaving the box formats the template, so the label is read only after the focus has
        // moved.
        form.Get<ComboBox>("pathCombo").Focus();

        Assert.Equal($"\"{Path.Combine(folder, "a.txt")}\" \"{folder}\" \"a.txt\"", form.Get<Label>("commandLabel").Text);
        Assert.True(form.Get<Button>("runButton").Enabled);

        // A remembered template is formatted at once when it is picked.
        ((OV.WinForms.MRUComboBox)combo).PushToMRUList();
        // The text is changed so that selecting index 0 has to bring back the pushed template, and
        // the label is formatted again without any change of focus.
        combo.Text = "other {2}";
        combo.SelectedIndex = 0;
        Assert.Equal($"\"{Path.Combine(folder, "a.txt")}\" \"{folder}\" \"a.txt\"", form.Get<Label>("commandLabel").Text);
    }

    [Fact]
    public void BadTemplateShowsTheFormatErrorAndTurnsRunOff()
    {
        using MainForm form = App.OpenAndPick(App.NewFolder("a.txt"));
        // A valid template comes first, so the label and runButton have values that the bad
        // template must clear.
        form.TypeCommand("echo {0}");

        // With only three values to format, {3} makes formatting fail, and the error box's caption
        // is returned.
        Assert.Equal("Error formatting the command", App.CloseModal(() => form.TypeCommand("echo {3}"))?.Caption);
        Assert.Equal(string.Empty, form.Get<Label>("commandLabel").Text);
        Assert.False(form.Get<Button>("runButton").Enabled);
    }

    [Fact]
    public void PickedProgramWithASpaceInItsPathRuns()
    {
        // The file "my tools/x" makes NewFolder create the spaced subfolder that will hold the
        // script.
        string folder = App.NewFolder("a.txt", "my tools/x");
        string program = App.NewScript(Path.Combine(folder, "my tools", "copy it"), "cp \"$1\" \"$2\"");
        string target = Path.Combine(folder, "copy.txt");
        using MainForm form = App.OpenAndPick(folder, "txt");
        // In the interpolated string, {{0}} is the literal placeholder {0}.
        form.TypeCommand($"\"{{0}}\" \"{target}\"");

        App.CloseModal(form.Get<Button>("cmdSelectFileButton").PerformClick, dialog =>
        {
            // Only controls whose exact type is ComboBox are kept, so derived combo boxes are
            // excluded, and the topmost of them takes the program path before the dialog is
            // accepted.
            dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = program;
            ((Button)dialog.AcceptButton).PerformClick();
        });
        // The picked program goes to the front of the template, quoted because its path has
        // spaces.
        Assert.StartsWith($"\"{program}\" ", form.Get<ComboBox>("commandCombo").Text);
        // The command is formatted after an edit of the box.
        form.TypeCommand(form.Get<ComboBox>("commandCombo").Text + " ");

        Assert.Null(App.CloseModal(form.Get<Button>("runButton").PerformClick));
        // NewFolder writes each file's name as its content, so the copy holds "a.txt".
        Assert.Equal("a.txt", App.WaitForFile(target));
    }

    [Fact]
    public void RunStartsTheProgramAndRemembersTheTemplate()
    {
        string folder = App.NewFolder("a.txt");
        string target = App.NewFolder();
        using MainForm form = App.OpenAndPick(folder);
        string template = $"cp \"{{0}}\" {target}";
        form.TypeCommand(template);

        Assert.Null(App.CloseModal(form.Get<Button>("runButton").PerformClick));

        Assert.Equal("a.txt", App.WaitForFile(Path.Combine(target, "a.txt")));
        // The template that ran is now first in the remembered commands.
        Assert.Equal(template, Program.Settings.Commands![0]);
    }

    [Fact]
    public void RunSplitsProgramAndArgumentsOrShowsWhyItCannot()
    {
        string folder = App.NewFolder();
        // The script writes each argument in brackets to "<script path>.out"; with no arguments,
        // printf still prints "[]" once.
        string script = App.NewScript(Path.Combine(folder, "args"), "printf '[%s]' \"$@\" > \"$0.out\"");
        using MainForm form = App.OpenAndPick(folder);
        // Each case checks that runs of spaces split arguments, that a quoted program can stand
        // alone, and that an unquoted program path also works.
        foreach (var (template, arguments) in new[] { ($"\"{script}\" one  two", "[one][two]"), ($"\"{script}\"", "[]"), ($"{script}   one two", "[one][two]") })
        {
            // The old output is deleted so that WaitForFile waits for this run's file.
            File.Delete(script + ".out");
            form.TypeCommand(template);
            Assert.Null(App.CloseModal(form.Get<Button>("runButton").PerformClick));
            Assert.Equal(arguments, App.WaitForFile(script + ".out"));
        }

        int remembered = Program.Settings.Commands!.Count;
        string parsing = "The command line could not be parsed: a quote is not closed or is empty.";
        // A null message means that only the caption is checked, since the text for a missing
        // program is compared with itself.
        foreach (var (template, message) in new[] { ("\"{0}", parsing), ("\"\" {0}", parsing), ("no-such-program {0}", null) })
        {
            form.TypeCommand(template);
            var shown = App.CloseModal(form.Get<Button>("runButton").PerformClick);
            Assert.Equal("Error starting the application", shown?.Caption);
            Assert.Equal(message ?? shown?.Message, shown?.Message);
        }
        // Failed runs add nothing to the remembered commands.
        Assert.Equal(remembered, Program.Settings.Commands.Count);
    }

    [Fact]
    public void UnquotedCommandWithoutASpaceRunsAsAProgramWithoutArguments()
    {
        string folder = App.NewFolder();
        App.NewScript(Path.Combine(folder, "run.sh"), "touch \"$0.ran\"");
        using MainForm form = App.OpenAndPick(folder, "sh");
        // "{0}" formats to the script's path with no space and no quotes, so the whole line is the
        // program.
        form.TypeCommand("{0}");

        Assert.Null(App.CloseModal(form.Get<Button>("runButton").PerformClick));

        // If the marker never appears, ReadAllText in WaitForFile throws after about ten seconds
        // and fails the test.
        App.WaitForFile(Path.Combine(folder, "run.sh.ran"));
    }
}
