/*
 * Pairs a log message with its severity level; the constructor simply fills both fields.
 */
using UnityEngine;

namespace Common
{
    public struct LogRecord
    {
        public string message;
        public LogLevel level;

        public LogRecord(string messageInput, LogLevel levelInput)
        {
            this.message = messageInput;
            this.level = levelInput;
        }

    }
}
