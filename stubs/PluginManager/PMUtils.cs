// Stand-ins for the plug-in manager's utility layer: its logger, its data folder, an MD5 helper and
// a string split.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace BRANODEX.Utils
{
    public enum PMLogLevel
    {
        LOW
    }

    public static class PMLogger
    {
        public static bool DEBUG = false;

        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void Log(string message, PMLogLevel level)
        {
            Debug.Log(message);
        }
    }

    public static class PMUtils
    {
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
        }
    }

    public static class PMIOSApplicationInfo
    {
        /// <summary>The lowercase hex MD5 of the UTF-8 text.</summary>
        public static string CreateMD5(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}

namespace ValvitixExtension
{
    public static class StringExtensions
    {
        public static string[] SplitWithoutEmpty(this string text, char separator)
        {
            return text.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
