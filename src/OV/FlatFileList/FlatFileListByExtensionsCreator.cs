namespace OV.FlatFileList;

/// <summary>
/// Fills a list with the files of a folder whose extension is one of <see cref="Extensions"/>.
/// </summary>
public class FlatFileListByExtensionsCreator
{
    /// <summary>
    /// The extensions to look for, written with or without a leading "." or "*.";
    /// none means every file
    /// </summary>
    public string[] Extensions { get; set; } = [];

    /// <summary>
    /// Clears the list, then adds the matching files of a folder. A missing or unreadable folder throws.
    /// </summary>
    /// <param name="path">The folder to scan</param>
    /// <param name="includeSubfolders">Whether the folders below it are scanned too</param>
    /// <param name="list">The list to fill</param>
    public void CreateList(string path, bool includeSubfolders, List<FlatFile> list)
    {
        list.Clear();

        var extensions = new HashSet<string>(this.Extensions.Select(e => e.TrimStart('*').TrimStart('.')), StringComparer.OrdinalIgnoreCase);
        var option = includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        foreach (string file in Directory.GetFiles(path, "*", option))
        {
            if (extensions.Count == 0 || extensions.Contains(Path.GetExtension(file).TrimStart('.')))
            {
                list.Add(new FlatFile(path, new FileInfo(file)));
            }
        }
    }
}
