using System;

namespace Zendeto.Log
{
    public class Log
    {
        private Logger.Type type;
        private String message;
        private DateTime timestamp;

        public Log(Logger.Type type, String message)
        {
            this.type = type;
            this.message = message;
            // global:: is needed because inside Zendeto a bare System names the Zendeto.System
            // namespace. The time is local and is set once, at construction.
            this.timestamp = global::System.DateTime.Now;
        }

        public Logger.Type Type
        {
            get { return type; }
        }

        public String Message
        {
            get { return message; }
        }
    }
}
