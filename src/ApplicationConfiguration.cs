namespace OVRandomFile;

internal static class ApplicationConfiguration
{
    /// <summary>
    /// Main calls this before the first form is created.
    /// </summary>
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
#if NET
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
    }    
}
