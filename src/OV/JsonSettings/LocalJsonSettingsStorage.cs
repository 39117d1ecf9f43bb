using Newtonsoft.Json;

namespace OV.JsonSettings;

/// <summary>
/// Settings kept as a JSON file in the local application data folder, read when first used
/// and written back when the process exits.
/// </summary>
/// <typeparam name="T">The settings class</typeparam>
public class LocalJsonSettingsStorage<T> where T : new()
{
    private readonly string fileName;

    /// <summary>
    /// The storage of the current user: settings.json in a folder named after the program,
    /// in the local application data folder
    /// </summary>
    public static LocalJsonSettingsStorage<T> User { get; } = new LocalJsonSettingsStorage<T>(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), typeof(T).Assembly.GetName().Name, "settings.json"));

    /// <summary>
    /// Reads the settings of a file, or starts new ones when there is no file.
    /// </summary>
    /// <param name="fileName">The JSON file</param>
    public LocalJsonSettingsStorage(string fileName)
    {
        this.fileName = fileName;
        this.Data = (File.Exists(fileName) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName)) : default) ?? new T();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => this.Save();
    }

    /// <summary>
    /// The settings
    /// </summary>
    public T Data { get; }

    /// <summary>
    /// Writes the settings to the file; called when the process exits.
    /// </summary>
    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(this.fileName));
        File.WriteAllText(this.fileName, JsonConvert.SerializeObject(this.Data, Formatting.Indented));
    }
}
