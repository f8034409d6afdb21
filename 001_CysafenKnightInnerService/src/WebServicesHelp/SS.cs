using System;

namespace Cysafen.Knight.WebServicesHelp
{
    public class SS
    {
        public void AppendLog(string log)
        {
            throw new NotImplementedException("IP security policy and the desktop console");
        }
    }
}
