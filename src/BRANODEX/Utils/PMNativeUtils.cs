/*
 * Answers device and app queries for the game, such as identifiers, device type, storage path,
 * clipboard, memory figures and values read from a plist, all through static methods. Most public
 * methods first check Application.isEditor and then return a fixed value. Several identifiers are
 * computed on first call and kept in static fields shared by every caller. GetValtaroId builds its
 * result from the bundle identifier and GetAdvertisingId through PMIOSApplicationInfo.CreateMD5.
 * GetPlistDict parses a delimited string into a dictionary and, as a side effect, stores the app
 * id in the public appId field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValvitixExtension;

namespace BRANODEX.Utils {

    public class PMNativeUtils
    {

        static PMNativeUtils instance;
        static GameObject go;
        /// <summary>
        /// Lazy caches for the getters below: null means not yet computed, and once set a value is
        /// reused for the rest of the process.
        /// </summary>
        static string idForVendor;
		static string valtaroId;
        static string advertisingId;
        static string deviceType;
        static string deviceTypeString;

		/// <summary>
		/// Filled only by GetPlistDict when the parsed data has an "appId" key; it stays null until
		/// that happens.
		/// </summary>
		public static string appId;

        public PMNativeUtils()
        {
        }

        private static string _GetMCC() { return string.Empty; }

        private static void _PMClearNotifications() { }

        private static string _GetAppVersion()  { return "-1"; }

        private static string _GetBuildVersion()  { return "-1"; }

		private static string _GetBundleIdentifier() { return string.Empty; }

		private static string _GetPlist(string filename) { return string.Empty; }

        private static bool _CanShowAppstoreInWindow() { return false; }

        private static float _GetOSVersion() { return 1.0f; }

        private static string _GetOSVersionString() { return "1"; }

        private static string _GetAppstoreLang() { return "US"; }

        private static string _GetDeviceLang() { return "en"; }

		private static bool _HasApp(string productName) { return false; }

		private static bool _HasAppByScheme(string schemeName) { return false; }

		private static bool _HasAppById(string appId) { return false; }

        private static string _GetDeviceType() { return string.Empty; }
        private static string _GetDeviceTypeString() { return string.Empty; }

        private static int _GetFPS() { return -1; }

        private static string _GetAdvertisingId()  { return string.Empty; }

        private static string _GetIdForVendor()  { return string.Empty; }

        private static bool _IsLimitedAdTracking() { return false; }

        private static string _GetDocumentsPath() { return string.Empty; }

        private static void _CopyToClipboard(string clipboard) { }

        private static string _PasteFromClipboard() { return string.Empty; }

        private static void _FunWithViews() { }

        private static bool _IsWhatsAppAvailable() { return false; }

        private static void _SendWhatsAppMessage(string message) { }

        private static bool _PMIsTablet() { return true; }

		private static string _GetReceiptPath() { return string.Empty; }
        private static string _GetReceipt() { return string.Empty; }

		public static string GetReceipt()
		{
			return string.Empty;
		}

        public static string GetReceiptPath()
    	{
    		return string.Empty;
    	}

		public static string GetMCC() {

			if( Application.isEditor )
				return string.Empty;

            return string.Empty;
        }

		public static bool IsTablet()
        {
			if (Application.isEditor) return true;
			return true;
		}

        public static void PMClearLocalNotifications() {
        }

        public static bool IsWhatsAppAvailable()
        {
            if (Application.isEditor)
                return false;

			return false;
        }

        public static void SendWhatsAppMessage(string message)
        {
            if (Application.isEditor) 
                return;
        }

        public static void FunWithViews()
    	{
    		if( Application.isEditor )
    			return;

    	}

        public static void CopyToClipboard(string clipboard)
        {
            if (Application.isEditor) return;


        }

        /// <summary>
        /// Returns an empty string on every path; outside the editor it also logs that pasting is
        /// not supported.
        /// </summary>
        public static string PasteFromClipboard()
        {
            if (Application.isEditor)
				return string.Empty;
            else {
                Debug.Log("PasteFromClipboard NOT SUPPORTED ON THAT PLATFORM");
            }

            return string.Empty;
        }

        public static string GetDocumentsPath()
        {
            // In the editor the project's data path is returned; elsewhere the persistent data
            // path from PMUtils.
            if (Application.isEditor) return Application.dataPath;

            return PMUtils.PersistentDataPath;
        }

        public static int GetFPS()
        {
            // Both paths return 0; only the non-editor path logs a warning.
            if (Application.isEditor) return 0;

            Debug.LogWarning("GetFPS not available on android device");
            
            return 0; 
        }

        public static string GetIdForVendor()
        {
            // In the editor the method returns before the cache is written, so every editor call
            // passes through here again; outside the editor the value is stored once and reused.
            if (idForVendor == null) {
                if (Application.isEditor) return "ABBA";

                idForVendor = "ABBA";
            }

            // Logging happens only on the non-editor path, because the editor branch has already
            // returned.
            if( PMLogger.DEBUG ) PMLogger.Log("ID FOR VENDOR=" + idForVendor, PMLogLevel.LOW );

            return idForVendor;
        }

        public static string GetValtaroId()
        {
			// Computed once, then reused, so later changes to the advertising id do not alter the
			// returned value.
			if (valtaroId == null) {
				string bundleID = UnityEngine.Application.identifier;
                // One specific bundle identifier reuses the vendor id; every other bundle gets the
                // two-step hash below.
                if (bundleID == "com.valtarogames.DancingBall")
                {
                    valtaroId = GetIdForVendor();
                }
                else {
                    // Example: for bundle "a.b.c" and advertising id X, the first hash is
                    // MD5("a.b.c"+X). The bundle is then cut to "a.b", and the result is
                    // MD5("a.b"+firstHash). If the split gives fewer than two parts, the full
                    // identifier goes into the second hash.
                    string GbId = PMIOSApplicationInfo.CreateMD5(bundleID + GetAdvertisingId());
                    string[] splittedIds = bundleID.SplitWithoutEmpty('.');
                    if (splittedIds.Length >= 2)
                    {
                        bundleID = splittedIds[0] + "." + splittedIds[1];
                    }
                    valtaroId = PMIOSApplicationInfo.CreateMD5(bundleID + GbId);
                }
            }

            if (PMLogger.DEBUG) PMLogger.Log("PMNativeUtils :: GetValtaroId :: " + valtaroId);

            return valtaroId;
        }

        public static bool IsLimitedAdTracking() {
            return false;
        }

        public static string GetAdvertisingId(){
            if (advertisingId == null){
                if (Application.isEditor) return "ABBA";
                advertisingId = "ABBA";
            }
            // A failure while logging is caught and reported with a fixed message, and the cached
            // id is still returned.
            try {
                if( PMLogger.DEBUG ) PMLogger.Log("ADVERTISING_ID="+advertisingId, PMLogLevel.LOW );
            }
            catch( System.Exception )
            {
                Debug.Log("GetAdvertisingId ERROR!");
            }

            return advertisingId;
        }

        public static string GetDeviceTypeString()
        {
            if (deviceTypeString == null)
            {
                if (Application.isEditor) return "Unknown";
                deviceTypeString = "Unknown";
            }
            return deviceTypeString;
        }

        public static PMDeviceType GetDeviceType()
		{
			// The string cache is filled outside the editor, but both paths return
			// PMDeviceType.Unknown.
			if( deviceType == null )
			{
				if( Application.isEditor ) return PMDeviceType.Unknown;

				deviceType = "Unknown";
			}
			return PMDeviceType.Unknown;
		}

        public static bool IsOpenGL2Enabled()
        {
            if( Application.isEditor )
                return true;

            return true;
        }

        public static bool CanShowAppstoreInWindow()
        {
            if( Application.isEditor )
                return false;

            Debug.Log("PMNativeUtils CanShowAppstoreInWindow");
            return false;
        }

		public static Dictionary< string, string > GetPlistDict( string filename ) {

			Dictionary< string, string > items = new Dictionary< string, string >();

			// Here _GetPlist yields an empty string; splitting that gives a single empty entry, so
			// the loop never runs and an empty dictionary is returned.
			string plist = _GetPlist(filename);

			// StringSplitOptions.None keeps empty entries, so positions stay paired: even indexes
			// are keys and odd indexes are values. For "k<;;;>v<;;;>k2" there are three parts, the
			// loop runs only for i=0, and the trailing key without a value is dropped.
			string[] keyValues = plist.Split( new string[]{"<;;;>"}, StringSplitOptions.None );

			for(int i = 0; i + 1 < keyValues.Length; i+= 2)
			{
				Debug.Log(keyValues[i] + " === " + keyValues[i + 1]);
				// Keys and values are trimmed before storing; Dictionary.Add throws on a duplicate
				// trimmed key, which ends the parse with an exception.
				items.Add(keyValues[i].Trim(), keyValues[i + 1].Trim());

				// The static appId is overwritten on each call whose data holds this key.
				if(keyValues[i].Trim() == "appId")
				{
					PMNativeUtils.appId = keyValues[i + 1].Trim();
				}
			}

			return items;
        }
		
		public static float GetFreeVirtualMemory()
		{
			return 0;
		}

        public static float GetTotalUsedMemory()
        {
            return 0;
        }

        public static float GetAppUsedMemory()
        {
            return 0;
        }
    }
}
