/*
 * Builds colored, optionally bold rich-text headers for Unity console log messages.
 */
using UnityEngine;

namespace Game
{
    public class DebugColorizer
    {
        public const string SYSTEM_COLOR  = "#2980b9";
        public const string ERROR_COLOR   = "#C0392B";
        public const string SUCCESS_COLOR = "#27AE60";
        public const string COMMAND_COLOR = "#ff9900";
        public const string INFO_COLOR    = "#16a085";

        /// <summary>
        /// Wraps the text in a color tag, adds the ► marker, and adds a bold tag when isBold is
        /// set, for example "&lt;color=#2980b9&gt;&lt;b&gt;SYSTEM ►&lt;/b&gt;&lt;/color&gt;".
        /// </summary>
        public static string LogHeader(string s, bool isBold = false, string colorCode = COMMAND_COLOR)
        {
            return !isBold ? $"<color={colorCode}>{s} ►</color>" : $"<color={colorCode}><b>{s} ►</b></color>";
        }
    }
}
