// Stand-in for Telerik UI for WinForms (Telerik.WinControls.Themes): the theme component that the designer creates.
using System.ComponentModel;

namespace Telerik.WinControls.Themes
{
    public class Windows8Theme : Component
    {
    }
}
