using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OVRandomFile.Tests;

/// <summary>
/// Builds the real MainForm as Program.Main does, with the settings in a folder of the test's own.
/// </summary>
internal static class App
{
    /// <summary>
    /// The folder that stands for the local application data folder
    /// </summary>
    public static readonly string DataHome = NewFolder();

    /// <summary>
    /// Runs when the test assembly loads, before Program is first touched, so that its settings
    /// are read from here.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
        typeof(Program).GetProperty(nameof(Program.RM))!.SetValue(null, new ResourceManager("OVRandomFile.Properties.Resources", typeof(Program).Assembly));
    }

    /// <summary>
    /// Creates the main form and shows it.
    /// </summary>
    public static MainForm Open()
    {
        var form = new MainForm();
        form.Show();
        return form;
    }

    /// <summary>
    /// Creates the main form, shows it, and picks a random file of the folder as a user would.
    /// </summary>
    public static MainForm OpenAndPick(string folder, string extensions = "")
    {
        MainForm form = Open();
        form.Get<ComboBox>("pathCombo").Text = folder;
        form.Get<ComboBox>("extensionsCombo").Text = extensions;
        form.Get<Button>("randomButton").PerformClick();
        return form;
    }

    /// <summary>
    /// Types a command template and leaves the box, as a user would.
    /// </summary>
    public static void TypeCommand(this Form form, string template)
    {
        form.Get<ComboBox>("commandCombo").Focus();
        form.Get<ComboBox>("commandCombo").Text = template;
        form.Get<ComboBox>("pathCombo").Focus();
    }

    /// <summary>
    /// Waits up to ten seconds for a file that a started program writes.
    /// </summary>
    /// <returns>The text of the file</returns>
    public static string WaitForFile(string path)
    {
        for (int i = 0; i < 100 && !File.Exists(path); i++)
        {
            Thread.Sleep(100);
        }
        Thread.Sleep(100);
        return File.ReadAllText(path);
    }

    /// <summary>
    /// Writes an executable shell script.
    /// </summary>
    public static string NewScript(string path, string body)
    {
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        return path;
    }

    /// <summary>
    /// Finds a control of the form by its name.
    /// </summary>
    public static T Get<T>(this Form form, string name) where T : Control
    {
        return (T)form.Controls[name];
    }

    /// <summary>
    /// Creates a new empty folder, with the given files in it.
    /// </summary>
    public static string NewFolder(params string[] files)
    {
        string folder = Path.Combine(Path.GetTempPath(), "OVRandomFile.Tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        foreach (string file in files)
        {
            string path = Path.Combine(folder, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, file);
        }
        return folder;
    }

    /// <summary>
    /// Runs an action that shows a modal window, and closes that window from a timer, after the
    /// handler had its turn with it.
    /// </summary>
    /// <returns>The caption of the modal window and the text of a message box, or null when no
    /// modal window was shown</returns>
    public static (string Caption, string? Message)? CloseModal(Action action, Action<Form>? handle = null)
    {
        (string, string?)? shown = null;
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            Form? modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (modal != null)
            {
                timer.Stop();
                // Mono's message box keeps its text in this field.
                shown = (modal.Text, modal.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(modal) as string);
                handle?.Invoke(modal);
                modal.Close();
            }
        };
        timer.Start();
        action();
        return shown;
    }
}
