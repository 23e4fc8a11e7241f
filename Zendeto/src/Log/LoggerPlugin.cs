/*
 * Receiver that Logger calls once per plugin for each flushed entry.
 */
using System;

namespace Zendeto.Log
{
    public interface LoggerPlugin
    {
        void Log(Logger.Type type, string message);
    }
}
