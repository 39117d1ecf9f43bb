/*
 * Holds the user settings read through Program.Settings: MRU lists for folders, extensions and
 * commands, the subfolder option and window placement.
 */
using OV.WinForms;

namespace OVRandomFile;

class Settings
{
    public static int Version { get => 1; set { } }

    public List<string>? Pathes { get; set; } = [];

    public bool ScanSubfolders { get; set; }

    public List<string>? Extensions { get; set; } = [];

    public List<string>? Commands { get; set; } = [];

    public FormPlacementData? PlacementData { get; set; } = new FormPlacementData();
}
