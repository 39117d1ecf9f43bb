namespace OV.WinForms;

/// <summary>
/// Restores the saved placement of a form when it loads, and saves it when the form closes.
/// </summary>
public class FormPlacementSaver
{
    private readonly Form form;
    private readonly FormPlacementData? data;
    private readonly bool locationOnly;

    /// <summary>
    /// Connects a form to its placement data.
    /// </summary>
    /// <param name="form">The form to place</param>
    /// <param name="data">The placement, filled when the form closes</param>
    /// <param name="locationOnly">Whether only the location is restored, not the size</param>
    public FormPlacementSaver(Form form, FormPlacementData? data, bool locationOnly)
    {
        this.form = form;
        this.data = data;
        this.locationOnly = locationOnly;

        form.Load += this.Form_Load;
        form.FormClosed += this.Form_FormClosed;
    }

    private void Form_Load(object sender, EventArgs e)
    {
        if (this.data == null || !this.data.Saved)
        {
            return;
        }

        this.form.StartPosition = FormStartPosition.Manual;
        this.form.Location = new Point(this.data.Left, this.data.Top);
        if (!this.locationOnly)
        {
            this.form.Size = new Size(this.data.Width, this.data.Height);
        }
    }

    private void Form_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (this.data == null)
        {
            return;
        }

        Rectangle bounds = this.form.WindowState == FormWindowState.Normal ? this.form.Bounds : this.form.RestoreBounds;
        this.data.Left = bounds.Left;
        this.data.Top = bounds.Top;
        this.data.Width = bounds.Width;
        this.data.Height = bounds.Height;
        this.data.Saved = true;
    }
}
