using OV.JsonSettings;
using System.Resources;
using System.Reflection;
using OVRandomFile.Properties;

namespace OVRandomFile;

static class Program
{
    [STAThread]
    static void Main()
    {
        // initialize resource manager
        RM = new ResourceManager("OVRandomFile.Properties.Resources", Assembly.GetExecutingAssembly());

        ApplicationConfiguration.Initialize();
        // RM is assigned above before MainForm's constructor calls FormatResource.
        Application.Run(new MainForm());
    }

    /// <summary>
    /// Get the <see cref="ResourceManager"/> for the application
    /// </summary>
    public static ResourceManager RM { get; private set; } = null!;

    /// <summary>
    /// Retrieves a string resources value
    /// </summary>
    /// <param name="resourceId">The resource identifier</param>
    /// <returns>The resource value</returns>
    public static string GetResourceString(string resourceId)
    {
        // The ! only silences the compiler; an unknown id still returns null.
        return RM.GetString(resourceId)!;
    }

    /// <summary>
    /// Format a resource string with placeholders with a parameters array
    /// </summary>
    /// <param name="resourceId">The resource identifier</param>
    /// <param name="data">Format data with place holders</param>
    /// <returns>The formatted resource string</returns>
    public static string FormatResource(string resourceId, params object[] data)
    {
        // With an unknown id the format string is null, and string.Format then throws
        // ArgumentNullException.
        return string.Format(RM.GetString(resourceId)!, data);
    }

    /// <summary>
    /// The settings containter of the application
    /// </summary>
    public static Settings Settings { get; } = LocalJsonSettingsStorage<Settings>.User.Data;

}
