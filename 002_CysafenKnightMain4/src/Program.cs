/*
 * Starts the desktop app with visual styles on and the IPPolicy window as its main form, passing
 * that window an empty callback.
 */
using System;
using System.Windows.Forms;
using Cysafen.Knight.Main4.KnightUserControls.SecurityStrategy;

namespace Cysafen.Knight.Main4
{
    /// <summary>
    /// 刷新日志视图的回调
    /// </summary>
    public delegate void GetLogsHandler();

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new IPPolicy(delegate { }));
        }
    }
}
