/*
 * Starts the application by running Form1 as the main form on an MTA-marked entry point.
 */
using System;
using System.Windows.Forms;

namespace NorroLin
{
    static class Program
    {
        [MTAThread]
        private static void Main() 
        {
            Form form;
            // Rethrowing here sends UI-thread exceptions out of Application.Run to the catches
            // below, so argument and disposed-object errors end the program quietly.
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { throw e.Exception; };
            try
            {
                form = new Form1();                
                Application.Run(form);
            }
            catch (ArgumentException ex1)
            {                
                return;
            }
            catch (ObjectDisposedException ex2)
            {
                return;
            }
        }
    }
}
