namespace OV.WinForms;

/// <summary>
/// The saved placement of a form, as plain properties that can be written to settings.
/// </summary>
public class FormPlacementData
{
    /// <summary>
    /// Whether a placement was saved; until then the form keeps its start position
    /// </summary>
    public bool Saved { get; set; }

    /// <summary>
    /// The left edge of the form
    /// </summary>
    public int Left { get; set; }

    /// <summary>
    /// The top edge of the form
    /// </summary>
    public int Top { get; set; }

    /// <summary>
    /// The width of the form
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// The height of the form
    /// </summary>
    public int Height { get; set; }
}
