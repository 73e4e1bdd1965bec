/*
 * Keeps each log message in memory for the process lifetime and rewrites the whole list to log.txt
 * after every addition. Each message is prefixed with the total game time from Global, or "NULL"
 * when that is unset; the error and information helpers append " in " plus a source before passing
 * on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO;

namespace RolePlaying
{
    public static class Logger
    {
        /// <summary>
        /// Never cleared, so every write rewrites all earlier entries and the cost per message
        /// grows with the count.
        /// </summary>
        private static List<String> Log_Messages = new List<String>();

        private static void WriteLogFile()
        {
            File.WriteAllLines("log.txt", Log_Messages);
        }
        

        /// <summary>
        /// Empty body, so calling it has no effect.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
        }
        

        public static void WriteError(Exception ex, KindOfItem type)
        {
            WriteLog(ex.Message + " in " + type);
        }

        public static void WriteError(Exception ex, String src)
        {
            WriteLog(ex.Message + " in " + src);
        }

        public static void WriteInformation(String msg)
        {
            WriteLog(msg);
        }

        public static void WriteInformation(String msg, KindOfItem type)
        {
            WriteLog(msg + " in " + type);
        }


        public static void WriteLog(String msg)
        {
            String newmsg;
            if (RolePlaying.Global.globalGameTime != null)
                newmsg = RolePlaying.Global.globalGameTime.TotalGameTime.ToString() + " - " + msg;
            else
                newmsg = "NULL - " + msg;

            Log_Messages.Add(newmsg);
            // Overwrites log.txt with every stored line, so after each call the file matches the
            // list.
            WriteLogFile();
        }
    }
}
