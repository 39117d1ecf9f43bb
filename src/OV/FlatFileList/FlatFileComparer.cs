namespace OV.FlatFileList;

/// <summary>
/// The orders a <see cref="FlatFileComparer"/> can sort in
/// </summary>
public enum FlatFileSortMode
{
    /// <summary>
    /// By the file's name, then by its relative path
    /// </summary>
    FileName
}

/// <summary>
/// Compares <see cref="FlatFile"/> entries for sorting.
/// </summary>
public class FlatFileComparer : IComparer<FlatFile>
{
    private readonly FlatFileSortMode mode;
    private readonly bool descending;
    private readonly StringComparison comparison;

    /// <summary>
    /// Creates a comparer.
    /// </summary>
    /// <param name="mode">The order to sort in</param>
    /// <param name="descending">Whether the order is reversed</param>
    /// <param name="caseSensitive">Whether names differing only in case are different</param>
    public FlatFileComparer(FlatFileSortMode mode, bool descending, bool caseSensitive)
    {
        this.mode = mode;
        this.descending = descending;
        this.comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
    }

    /// <summary>
    /// Compares two files in the comparer's order.
    /// </summary>
    /// <param name="x">The first file</param>
    /// <param name="y">The second file</param>
    /// <returns>Below 0 when x comes first, 0 when equal, above 0 when y comes first</returns>
    public int Compare(FlatFile x, FlatFile y)
    {
        int result = 0;
        switch (this.mode)
        {
            case FlatFileSortMode.FileName:
                result = string.Compare(Path.GetFileName(x.GetRelativePath()), Path.GetFileName(y.GetRelativePath()), this.comparison);
                if (result == 0)
                {
                    result = string.Compare(x.GetRelativePath(), y.GetRelativePath(), this.comparison);
                }
                break;
        }

        return this.descending ? -result : result;
    }
}
