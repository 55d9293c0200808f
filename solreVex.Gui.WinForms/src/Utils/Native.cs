/*
 * Opens Windows printer dialogs through rundll32 and printui.dll's PrintUIEntry: /p for a
 * printer's properties, /o for its queue.
 */
using System.Diagnostics;

namespace solreVex.Gui.WinForms.Utils;

static class Native
{
    public static void OpenPrinterPreferences(string printerName)
    {
        // Open the printer settings property window
        string safeName = printerName?.Replace("\"", string.Empty);
        // Quotes are removed so the name stays within the one quoted /n argument.
        Process.Start("rundll32.exe", $"printui.dll,PrintUIEntry /p /n \"{safeName}\"");
    }

    public static void OpenPrinterQueue(string printerName)
    {
        // Open the printer queue window
        string safeName = printerName?.Replace("\"", string.Empty);
        Process.Start("rundll32.exe", $"printui.dll,PrintUIEntry /o /n \"{safeName}\"");
    }
}
