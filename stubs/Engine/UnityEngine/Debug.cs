// Stand-in for UnityEngine's Debug: log lines go to standard output, one per call; errors and warnings are prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (gate) { Console.Out.WriteLine(prefix + text); Console.Out.Flush(); }
        }

        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        // One line on standard output, the stack trace on standard error.
        public static void LogException(Exception exception) { LogException(exception, null); }

        // where: the message or coroutine that threw, e.g. "LoginSceneController.Start".
        internal static void LogException(Exception exception, string where)
        {
            string what = exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message;
            Write("Error: ", where != null ? what + " (in " + where + ")" : what);
            if (exception != null) lock (gate) { Console.Error.WriteLine(exception); Console.Error.Flush(); }
        }
    }
}
