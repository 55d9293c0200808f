// Stand-in for the report engine (FastReport): its preview and designer windows, bare: a window that
// shows the page images (the prepared pages in the preview, the layout's pages in the designer).
using System.Windows.Forms;

namespace FastReport;

public partial class Report
{
    /// <summary>Shows the pages of the last Prepare in a preview window (modal).</summary>
    public void ShowPrepared()
    {
        if (PreparedPages.Count == 0) throw new InvalidOperationException("The report is not prepared.");
        using var window = PageWindow("Vorschau - " + ReportInfo.Name, PreparedPages);
        window.ShowDialog();
    }

    /// <summary>Opens the designer on this report; the stand-in's designer only shows the pages as laid out.</summary>
    public bool Design(bool modal)
    {
        var window = PageWindow("Designer - " + ReportInfo.Name, Pages);
        if (!modal)
        {
            window.FormClosed += (_, _) => window.Dispose();
            window.Show();
            return true;
        }

        using (window) window.ShowDialog();
        return true;
    }

    private static Form PageWindow(string title, IEnumerable<ReportPage> pages)
    {
        var window = new Form { Text = title, Width = 760, Height = 560, StartPosition = FormStartPosition.CenterScreen };
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = System.Drawing.Color.DarkGray };
        foreach (var page in pages)
        {
            var image = PageRenderer.Draw(page, 192);
            panel.Controls.Add(new PictureBox { Image = image, Size = image.Size, Margin = new Padding(12) });
        }

        window.Controls.Add(panel);
        window.Disposed += (_, _) =>
        {
            foreach (PictureBox box in panel.Controls) box.Image.Dispose();
        };
        return window;
    }
}
