using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    //VB 应用程序框架的启动：视觉样式、兼容文本呈现关闭、运行 Form1。
    internal static class Program
    {
        [STAThread]
        internal static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
