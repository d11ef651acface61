using Soomla.Traceback.Macros;
using Soomla.Traceback.Singletons;
using System.Collections.Generic;
using UnityEngine;


namespace Soomla.Traceback
{
    /// <summary>
    /// Each static call forwards to the Java Traceback classes through JNI. The instance itself
    /// persists across scenes.
    /// </summary>
    public class SoomlaTraceback : CodeGeneratedSingleton
    {

        private const string TAG = "SOOMLA Traceback";                                 //!< used for log messages

        /// <summary>
        /// Pushed to the Java LogUtils.logDebug field on initialise, so Java-side debug logging
        /// follows this value.
        /// </summary>
        private const bool DEBUG = false;

        protected override bool DontDestroySingleton
        {
            get
            {
                return true;
            }
        }

        protected override void InitAfterRegisteringAsSingleInstance()
        {
            base.InitAfterRegisteringAsSingleInstance();
        }

        /**
         * Initializes the Traceback module.
         * @param appKey The publisher key
         * @param userId The user id of the player
         */
        public static void Initialize(string appKey, string userId)
        {
            Initialize(appKey, userId, false);
        }

        /**
         * Initializes the Traceback module.
         * @param appKey The publisher key
         * @param userId The user id of the player
         * @param testMode The app is in test mode
         */
        public static void Initialize(string appKey, string userId, bool testMode)
        {
            // The singleton instance is created before any native call.
            UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

            // The local frame holds up to 100 JNI local references. PopLocalFrame releases every
            // reference made inside the frame, including objects not disposed there. Passing
            // IntPtr.Zero keeps no result.
            AndroidJNI.PushLocalFrame(100);
            using (var jniLogUtils = new AndroidJavaClass("com.soomla.traceback.LogUtils"))
            {
                // The log flag is set in its own frame before initialisation, so native init
                // logging already follows it.
                jniLogUtils.SetStatic<bool>("logDebug", DEBUG);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);

            TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback");

            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                var jniUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jniActivity = jniUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // Passes the current Unity activity to the Java side, together with the key, user
                // id and test mode.
                jniSoomlaTraceback.CallStatic("initialize", jniActivity, appKey, userId, testMode);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /**
         * Initializes the Traceback module with auto generated user id.
         * @param appKey The publisher key
         */
        public static void InitializeWithAutoUserId(string appKey)
        {
            InitializeWithAutoUserId(appKey, false);
        }

        /**
         * Initializes the Traceback module with auto generated user id.
         * @param appKey The publisher key
         * @param testMode The app is in test mode
         */
        public static void InitializeWithAutoUserId(string appKey, bool testMode)
        {
            // Same sequence as Initialize, except that the Java side generates the user id.
            UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

            AndroidJNI.PushLocalFrame(100);
            using (var jniLogUtils = new AndroidJavaClass("com.soomla.traceback.LogUtils"))
            {
                jniLogUtils.SetStatic<bool>("logDebug", DEBUG);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);

            TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback with auto uid");

            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                var jniUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jniActivity = jniUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                jniSoomlaTraceback.CallStatic("initializeWithAutoUserId", jniActivity, appKey, testMode);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /**
        * Sets whether the user consents to the collection of events and logs.
        * @param userConsent The user consent regarding data collection
        */
        public static void SetUserConsent(bool userConsent)
        {
            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                jniSoomlaTraceback.CallStatic("setUserConsent", userConsent);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /**
         * Adds the list of tags to the existing tags.
         * @param tags list of tags
         */
        public static void AddTags(List<string> tags)
        {
            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                jniSoomlaTraceback.CallStatic("addTags", jsonStringFromList(tags));
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /**
         * Removes the list of tags from the existing tags.
         * @param tags list of tags
         */
        public static void RemoveTags(List<string> tags)
        {
            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                jniSoomlaTraceback.CallStatic("removeTags", jsonStringFromList(tags));
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /**
         * Reports a completed In-App Purchase.
         * @param itemId Product ID of the in-App item
         * @param amount in app item price
         * @param currency in-app item currency
         */
        public static void OnInAppPurchaseCompleted(string itemId, double amount, string currency)
        {
            AndroidJNI.PushLocalFrame(100);
            using (var jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                jniSoomlaTraceback.CallStatic("onInAppPurchaseCompleted", itemId, amount, currency);
            }
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        /// <summary>
        /// A null or empty list becomes an empty string rather than an empty JSON array. Otherwise
        /// each tag becomes one element of the array.
        /// </summary>
        private static string jsonStringFromList(List<string> list)
        {
            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }

            JSONObject jsonTags = new JSONObject();

            foreach (var tag in list)
            {
                jsonTags.Add(tag);
            }

            return jsonTags.ToString();
        }
    }
}
