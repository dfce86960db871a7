using System;
using System.Windows.Forms;

namespace LongGame
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form1 form = new Form1();
            // Under Mono the maximize asked for in Form1 comes only after Load, which sizes the
            // game from ClientSize, so the form gets the screen's working area before it starts.
            form.Bounds = Screen.PrimaryScreen.WorkingArea;
            Application.Run(form);
        }
    }
}
