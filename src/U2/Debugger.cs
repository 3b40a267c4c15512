/*
 * Static logging helpers: console output gated by IsLog, colored messages, lines appended to a
 * persistent log file, and a crash hook. Once registered, the hook writes the text and stack of
 * the first few exceptions Unity reports into per-version dump files. Nothing is logged until
 * IsLog is set true, and the hook stays active until UnregisterLogCallback is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace U2
{
	class Debugger
	{
		private const string RED = "#FF0000";
		/// <summary>
		/// Counts the exceptions seen by _HandleLog across the whole run and is never reset.
		/// </summary>
		static int _nDumpCount = 0;

		static string DebugFile = Path.Combine(Application.persistentDataPath, "game2.log");

        /// <summary>
        /// Defaults to false, so every Log method and LogToFile stay silent until a caller enables
        /// it. The exception hook ignores this flag.
        /// </summary>
        public static bool IsLog { get; set; }
        public static bool IsShowGUI { get; set; }

        private static Application.LogCallback pc;
        private static Application.LogCallback pd;

        public static void LogColor(string color, object message)
        {
            if (IsLog)
            {
                // The message is passed as a format argument, so any braces in it are printed as
                // they are. The color tags are Unity rich text.
                UnityEngine.Debug.Log(string.Format("<color={0}>{1}</color>", color, message));
            }
        }

        public static void LogError(object message)
        {
            LogColor(RED, message);
        }

        public static void LogFormatColor(string color, string format, params object[] args)
        {
            if (IsLog)
            {
                UnityEngine.Debug.LogFormat(string.Format("<color={0}>{1}</color>", color, format), args);
            }
        }

        public static void LogFormat(string format, params object[] args)
        {
            if (IsLog)
            {
                UnityEngine.Debug.LogFormat(format, args);
            }
        }

        public static void Log(object message)
        {
            if (IsLog)
            {
                UnityEngine.Debug.Log(message);
            }
        }

        internal static void LogFormat(string v1, object message, int v2)
        {
        }

        public static void Assert(bool condition, string text = "")
		{
        }

        /// <summary>
        /// Each call adds another subscription, so registering twice handles every exception twice.
        /// Pair each call with UnregisterLogCallback.
        /// </summary>
        public static void RegisterLogCallback()
        {
            Application.logMessageReceived += _HandleLog;
        }

        public static void UnregisterLogCallback()
        {
            Application.logMessageReceived -= _HandleLog;
        }

        public static void LogToFile(string tag, string msg)
        {
            if (!IsLog) return;

            // The time is the local clock converted to UTC. The file is opened and closed on every
            // call, and text is appended when the file already exists.
            string tempmsg = string.Format("Time : {0} tag:{1}   msg:{2}  ", DateTime.Now.ToUniversalTime().ToString(), tag, msg);

            FileInfo file = new FileInfo(DebugFile);
            StreamWriter writer;
            if (file.Exists)
            {
                writer = file.AppendText();
            }
            else
            {
                writer = file.CreateText();
            }
            writer.WriteLine(tempmsg);
            writer.Close();
            writer.Dispose();
        }
        
        /// <summary>
        /// A null argument gets a fresh dictionary. Dictionary.Add throws if the caller's
        /// dictionary already holds a StackInfo key.
        /// </summary>
        public static void ReportException(string EventMsg, Dictionary<string, object> customAttributes = null)
        {
            if (customAttributes == null)
            {
                customAttributes = new Dictionary<string, object>();
            }

            customAttributes.Add("StackInfo", GetStackInfo());
        }

        private static string GetStackInfo()
        {
            StringBuilder info = new StringBuilder();
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();

            System.Diagnostics.StackFrame[] frames = stackTrace.GetFrames();

            // Only the innermost four frames are kept, with frame 0 being GetStackInfo itself, and
            // the entries are joined with no separator.
            int logCount = frames.Length;

            if (logCount > 4)
            {
                logCount = 4;
            }

            for (int i = 0; i < logCount; i++)
            {
                System.Reflection.MethodBase method = frames[i].GetMethod();
                info = info.Append(string.Format("[CALL STACK][{0}]: {1}.{2}", i, method.DeclaringType.FullName, method.Name));
            }
            return info.ToString();
        }

        static void _HandleLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(condition);
                builder.Append("\nStackTrace : \n");
                builder.Append(stackTrace);

                // The post-increment lets counts 0, 1 and 2 through, so at most three dumps are
                // written per run. Later exceptions still raise the counter.
                if (_nDumpCount++ < 3)
                {
                    // File names come from the millisecond timestamp. A second exception in the
                    // same millisecond finds the file already there and is not written.
                    string fileName = TimeUtils.GetTimestamp() + ".dmp";
                    // Dumps are grouped per app version under csharpcrash, with the platform's
                    // path separator.
                    string path = Path.Combine(Application.persistentDataPath, "csharpcrash", Application.version, fileName);

                    // CreateDirectory makes every missing folder on the path and does nothing when
                    // the folder exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));

                    FileInfo file = new FileInfo(path);
                    if (!file.Exists)
                    {
                        StreamWriter writer = file.CreateText();
                        writer.WriteLine(builder.ToString());

                        writer.Close();
                        writer.Dispose();
                    }
                    else
                    {
                        Assert(false, string.Empty);
                    }
                }
            }
        }
    }
}
