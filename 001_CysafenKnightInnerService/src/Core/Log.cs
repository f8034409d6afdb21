/*
 * Configures log4net once, from the application config, in the static constructor before the first
 * logger is handed out. It then returns a logger per type.
 */
using System;
using log4net;

namespace Cysafen.Knight.Core
{
    public static class Log
    {
        static Log()
        {
            log4net.Config.XmlConfigurator.Configure();
        }

        public static ILog GetInstance(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
