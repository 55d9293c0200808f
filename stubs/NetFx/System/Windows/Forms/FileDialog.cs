// Stand-in: FileDialog.AddToRecent (WinForms 7) for net48 — there is no recent-files list to add to here.
namespace System.Windows.Forms;

public static class FileDialogExtensions
{
    extension(FileDialog dialog)
    {
        public bool AddToRecent
        {
            get => false;
            set { }
        }
    }
}
