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
            try
            {
                form = new Form1();                
                Application.Run((Form)form);
            }
            catch (ArgumentException ex1)
            {                
                return;
            }
        }
    }
}
