/*
 * Entry point that runs frmConfig as the main form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Hasar2G
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmConfig());
        }
    }
}
