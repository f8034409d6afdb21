using System;

namespace Cysafen.Knight.Core
{
    public class GlobalEvent
    {
        public static void SetMsg(string msg)
        {
            throw new NotImplementedException("Resource center: downloads, software packages and their install");
        }

        public static string GetMsg(string thName)
        {
            throw new NotImplementedException("Resource center: downloads, software packages and their install");
        }

        public static void ClearMsg(string thName)
        {
            throw new NotImplementedException("Resource center: downloads, software packages and their install");
        }
    }
}
