using System;
using BRANODEX.Utils;

namespace BRANODEX
{
    using UnityEngine;

    public class CloudSave
    {
        /// <summary>
        /// Returns true if cloud save is available (NSUbiquitousKeyValueStore must be available. It's not available if iCloud is disabled)
        /// </summary>
        public static bool isAvailable { get { return _cachedIsAvailable; } }
        /// <summary>
        /// Never assigned in this class, so isAvailable always reports false and the static
        /// constructor logs "NOT available."
        /// </summary>
        private static bool _cachedIsAvailable;

        /// <summary>
        /// Performs synchronization with cloud
        /// </summary>
        public static void Synchronize()
        {
            _Synchronize();
        }

        /// <summary>
        /// Clears all values from cloud store
        /// </summary>
        public static void ResetValues()
        {
            _ResetAllValues();
        }

        /// <summary>
        /// Sets the int.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            _SetIntNative(key, value);
        }

        /// <summary>
        /// Sets the string.
        /// </summary>
        public static void SetString(string key, string value)
        {
            _SetStringNative(key, value);
        }

        /// <summary>
        /// Sets the float.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            _SetFloatNative(key, value);
        }

        /// <summary>
        /// Removes the key.
        /// </summary>
        public static void RemoveKey(string key)
        {
            _RemoveKey(key);
        }

        public static Action LoadCompleteHandler;
        public static Action<string> StoreChangedEvent;

        /// <summary>
        /// Runs once, before the first access to any static member of CloudSave.
        /// </summary>
        static CloudSave()
        {
            if (PMLogger.DEBUG)
                PMLogger.Log("iCloud is " + (_cachedIsAvailable ? "available." : "NOT available."));
        }

        /// <summary>
        /// These native hooks have empty bodies, so every set, sync, reset and remove call on this
        /// build has no effect and stores nothing.
        /// </summary>
        private static void _SetIntNative(string key, int value)
        {
        }

        private static void _SetStringNative(string key, string value)
        {
        }

        private static void _SetFloatNative(string key, float value)
        {
        }

        private static void _Synchronize()
        {
        }

        private static void _ResetAllValues()
        {
        }

        private static void _RemoveKey(string key)
        {
        }

        private void StoreChanged(string reason)
        {
            if (PMLogger.DEBUG)
                PMLogger.Log("CloudSave:: StoreChanged :: " + reason);
        }
    }
}
