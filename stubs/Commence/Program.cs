// Stand-in for the Commence program that Preloader starts: a window titled Commence that stays until it is closed.
using System.Windows.Forms;

static class Program
{
    static void Main()
    {
        Application.Run(new Form { Text = "Commence" });
    }
}
