namespace OV.WinForms;

/// <summary>
/// A combo box whose drop-down lists the most recently used entries, most recent first.
/// </summary>
public class MRUComboBox : ComboBox
{
    private List<string>? saveableList;
    private bool pushing;

    /// <summary>
    /// The list behind the drop-down, most recent first, as it is saved in the settings.
    /// Setting it fills the drop-down and shows its first entry.
    /// </summary>
    public List<string>? SaveableList
    {
        get
        {
            return this.saveableList;
        }
        set
        {
            this.saveableList = value;
            this.Items.Clear();
            if (value != null)
            {
                this.Items.AddRange(value.ToArray());
                this.Text = value.FirstOrDefault() ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// Moves the current text, when not empty, to the top of the list and of the drop-down,
    /// without a duplicate. The text stays as it is and no TextChanged is raised.
    /// </summary>
    public void PushToMRUList()
    {
        string text = this.Text;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        this.pushing = true;
        try
        {
            this.saveableList?.Remove(text);
            this.saveableList?.Insert(0, text);
            this.Items.Remove(text);
            this.Items.Insert(0, text);
            this.Text = text;
        }
        finally
        {
            this.pushing = false;
        }
    }

    /// <summary>
    /// Raises TextChanged, except while the list is being pushed.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
        if (!this.pushing)
        {
            base.OnTextChanged(e);
        }
    }
}
