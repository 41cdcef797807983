// Stand-in for Telerik UI for WinForms (Telerik.WinControls.UI): the form and controls that Preloader uses.
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        /// <summary>
        /// Only stored here and never used to draw; in Telerik it names the theme applied to the
        /// form.
        /// </summary>
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RootRadElement
    {
        public bool ApplyShapeToControl { get; set; }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel() { AutoSize = true; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadProgressBar : ProgressBar, ISupportInitialize
    {
        public int Value1 { get => Value; set => Value = value; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
