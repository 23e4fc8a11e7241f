/*
 * A single shared instance queues log entries, forwards them to every registered plugin, and keeps
 * forwarded entries until they are collected. Log appends an entry and flushes at once. While no
 * plugin is registered, entries stay queued, and they reach plugins only on the first Log call
 * after AddPlugin. getLogToSend then drains what the plugins have received.
 */
using System.Collections.Generic;

namespace Zendeto.Log
{
    public class Logger
    {
        public enum Type { SYSTEM, WARNING, ERROR, DEBUG, INFO, RELEASE }

        private static volatile Logger instance;

        private List<Log> logs;

        private List<Log> logsToSend;

        private List<LoggerPlugin> loggerPlugins;

        private static object syncRoot = new object();

        private Logger()
        {
            loggerPlugins = new List<LoggerPlugin>();
            logs = new List<Log>();
            logsToSend = new List<Log>();
        }

        public static Logger Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads from both constructing it, while volatile
                // makes the published instance visible.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new Logger();
                    }
                }

                return instance;
            }
        }

        public void Log(Type type, string message)
        {
            Log log = new Log(type,message);
            logs.Add(log);
            flushLogs();
        }

        private void flushLogs()
        {
            if (loggerPlugins.Count > 0)
            {
               foreach (Log log in logs)
               {
                   foreach (LoggerPlugin plugin in loggerPlugins)
                   {
                       plugin.Log(log.Type,log.Message);  
                   }

                    logsToSend.Add(log);
                }

                logs.Clear();
            }
        }

        public void AddPlugin(LoggerPlugin plugin)
        {
            loggerPlugins.Add(plugin);
        }

        public List<Log> getLogToSend()
        {
            List<Log> logs = new List<Log>();
            logs.AddRange(logsToSend);
            // The caller gets a copy and the store is emptied, so each forwarded entry is returned
            // once.
            this.logsToSend.Clear();
            return logs;
        }
    }
}
