using System;
using System.Windows.Forms;

namespace QuestEditor
{
    /// <summary>
    /// The start: opens the main window on the quest folder given on the command line, if any.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                Application.Run(new Form1(args[0]));
            }
            else
            {
                Application.Run(new Form1());
            }
        }
    }
}
