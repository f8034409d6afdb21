using System;
using System.Windows.Forms;

namespace Cysafen.Knight.Main4.KnightUserControls.SecurityStrategyUI
{
    public class addIPsPolicy : Form
    {
        public addIPsPolicy(string caption)
        {
            throw new NotImplementedException("IP security policy and the desktop console");
        }
    }
}
