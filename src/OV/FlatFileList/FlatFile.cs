namespace OV.FlatFileList;

/// <summary>
/// A file found by a scan, with its path below the scanned folder.
/// </summary>
public class FlatFile
{
    private readonly string fullPath;
    private readonly string relativePath;

    /// <summary>
    /// Creates the entry of a file found below a scanned folder.
    /// </summary>
    /// <param name="rootPath">The scanned folder</param>
    /// <param name="file">The file found in it or below it</param>
    public FlatFile(string rootPath, FileInfo file)
    {
        this.fullPath = file.FullName;
        string root = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        this.relativePath = this.fullPath.Substring(root.Length + 1);
        this.ModificationTime = file.LastWriteTime;
        this.Size = file.Length;
    }

    /// <summary>
    /// The last time the file was written, in local time
    /// </summary>
    public DateTime ModificationTime { get; }

    /// <summary>
    /// The size of the file in bytes
    /// </summary>
    public long Size { get; }

    /// <summary>
    /// Gets the path of the file below the scanned folder, e.g. sub/a.txt
    /// </summary>
    /// <returns>The relative path</returns>
    public string GetRelativePath()
    {
        return this.relativePath;
    }

    /// <summary>
    /// Gets the full path of the file
    /// </summary>
    /// <returns>The full path</returns>
    public string GetFullPath()
    {
        return this.fullPath;
    }
}
