// Stand-in for Telerik UI for WinForms (Telerik.WinControls): its message box, shown as a modal Windows Forms message box.
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum RadMessageIcon
    {
        Error = MessageBoxIcon.Error
    }

    public static class RadMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon) =>
            MessageBox.Show(text, caption, buttons, (MessageBoxIcon)icon);
    }
}
