/*
 * Routes gameplay milestones to analytics. Each public Track method raises its counter where it
 * has one, selects one type of tracker event from the settings loaded in Init, and passes the
 * selection to TrackEvents, which sends only the events whose IsReady passes. TrackEvent then
 * sends each event to Adjust, the game server and Facebook. Events marked shouldBeSaved are
 * recorded in the cached user progress so they fire only once. Payment results arrive through
 * ResultTransaction, and the login callback sets IsNewUser and firstEntryTime.
 */
using System.Collections.Generic;
using Business;
using Facebook.Unity;
using IAP;
using com.adjust.sdk;
using UnityEngine;
using Assets.Scripts.Core;
using Match3Engine.Core.EventSystem;
using System;

namespace CyleTra
{
    public class CyleTraController : MonoSingleton<CyleTraController>, IPaymentHandler, IEventHandler
    {
        private CyleTraSettings settings;

        /// <summary>
        /// Running totals, each raised by its Track method before the matching events are checked;
        /// days is recomputed from timestamps rather than counted.
        /// </summary>
        public int sessions;
        public int ads;
        public int days;
        public int firstEntryTime;
        public int purchases;
        public int logins;

        /// <summary>
        /// Set only for the span of TrackUseBusiness and null at all other times.
        /// </summary>
        public BusinessItem lastBusinessItem;

        public bool IsNewUser;

        public CyleTraController() { }

        protected override void Init()
        {
            base.Init();

            settings = ResourceManager.GetAnalyticsSettings().cyleTraSettings;
            EventManager.AddHandler(this);

            // Runs on every login reply that carries data, so firstEntryTime is reset to the
            // current time at each such login.
            GameServer.Instance.OnLogin += response =>
            {
                if (response.data != null)
                {
                    IsNewUser = response.data.isNewUser;
                    firstEntryTime = DateTimeUtils.GetCurrentTime();
                }
            };
        }

        public void TrackRegistrate()
        {
            // Registration events fire only for a user the server flagged as new.
            if (!IsNewUser) return;

            var events = settings.events.FindAll(x => x is TrackerRegistrationEvent);
            TrackEvents(events);
        }

        public void TrackUseBusiness(BusinessItem businessItem)
        {
            lastBusinessItem = businessItem;
            var events = settings.events.FindAll(x => x is TrackerUseBusinessEvent);
            TrackEvents(events);
            lastBusinessItem = null;
        }

        public void TrackLevelCompleteEvents()
        {
            var events = settings.events.FindAll(x => x is TrackerLevelEvent);
            TrackEvents(events);
        }

        public void TrackSessionEvents()
        {
            sessions++;
            var events = settings.events.FindAll(x => x is TrackerSessionEvent);
            TrackEvents(events);
        }

        public void TrackPurchaseCompletedEvents()
        {
            purchases++;
            var events = settings.events.FindAll(x => x is TrackerPurchaseEvent);
            TrackEvents(events);
        }

        public void TrackAdsWatchedEvents()
        {
            ads++;
            var events = settings.events.FindAll(x => x is TrackerAdsEvent);
            TrackEvents(events);
        }

        public void TrackTutorialCompletedEvents()
        {
            var events = settings.events.FindAll(x => x is TrackerTutorialCompletedEvent);
            TrackEvents(events);
        }

        public void TrackFacebookLoginEvents()
        {
            logins++;
            var events = settings.events.FindAll(x => x is TrackerFacebookLoginEvent);
            TrackEvents(events);
        }

        public void TrackDayEvents(int currentTime)
        {
            // Whole days since firstEntryTime, with both timestamps read as seconds: 200000
            // seconds elapsed gives 200000 / 86400 = 2 by integer division.
            days = (DateTimeUtils.GetCurrentTime() - firstEntryTime) / 86400;

            var events = settings.events.FindAll(x => x is TrackerDayEvent);
            TrackEvents(events);
        }

        public void TrackBankPopupEvents()
        {
            var events = settings.events.FindAll(x => x is TrackerBankPopupEvent);
            TrackEvents(events);
        }

        void TrackEvents<T>(List<T> events) where T : TrackerEvent
        {
            for (var i = 0; i < events.Count; ++i)
            {
                var trackEvent = events[i];
                if (!trackEvent.IsReady()) continue;

                TrackEvent(trackEvent);
            }
        }

        /// <summary>
        /// Events without shouldBeSaved are first removed from the stored set, so they pass the
        /// already-tracked check and fire on every call. Saved events are recorded after sending
        /// and skipped on every later call: a saved event fires once, and after that IsEventTracked
        /// blocks it.
        /// </summary>
        public void TrackEvent(TrackerEvent trackEvent)
        {
            var adjustData = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.adjustData;

			if (!trackEvent.shouldBeSaved && adjustData.IsEventTracked(trackEvent.eventName)) {
				adjustData.RemoveEvent(trackEvent.eventName);
            }

			var isAlreadyTracked = adjustData.IsEventTracked(trackEvent.eventName);

			if (!isAlreadyTracked)
			{
				// Either platform token is enough to send the event to Adjust.
				if (!string.IsNullOrEmpty(trackEvent.iosToken) || !string.IsNullOrEmpty(trackEvent.androidToken))
				{
					TrackAdjustEvent(trackEvent.androidToken, trackEvent.iosToken);
				}

				// A reason of -1 means the event has no server-side tracker entry.
				if (trackEvent.reason != -1)
				{
					TrackTrackerEvent(trackEvent.reason);
				}

				if (trackEvent.shouldBeSaved)
				{
					adjustData.AddEvent(trackEvent.eventName);
                }

                // Sent after saving, and only for events that were not already tracked.
                if (!string.IsNullOrEmpty(trackEvent.fbToken))
                {
                    TrackFBEvent(trackEvent.fbToken);
                }
			}
        }

        /// <summary>
        /// Attaches the current match-3 level as the fb_level parameter.
        /// </summary>
        void TrackFBEvent(string fbToken)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("fb_level", GameController.Instance.GetMatch3Level());

            FB.LogAppEvent(fbToken, parameters: parameters);

            if (settings.logEnabled)
            {
                UnityEngine.Debug.Log("TRACK FB event: " + fbToken);
            }
        }

        void TrackAdjustEvent(string androidToken = "", string iosToken = "")
        {
            var token = string.Empty;

            token = androidToken;

            AdjustEvent adjustEvent = new AdjustEvent(token);
            // Adds the id from GameServer.GetActualId as session partner parameter id before the
            // event is sent.
            Adjust.addSessionPartnerParameter("id", GameServer.Instance.GetActualId);
            Adjust.trackEvent(adjustEvent);

            if (settings.logEnabled)
            {
                UnityEngine.Debug.Log("TRACK ADJUST event: " + token);
            }
        }

        void TrackTrackerEvent(int reason)
        {
            // Posts a JSON object with the reason and the current match-3 level to the game
            // server.
            var jsonRoot = new JSONObject(JSONObject.Type.OBJECT);
            jsonRoot.AddField("reason", reason);
            jsonRoot.AddField("level", GameController.Instance.GetMatch3Level());

            GameServer.Instance.TrackEvent(jsonRoot);

            if (settings.logEnabled)
            {
                UnityEngine.Debug.Log("TRACK TRACKER event: " + reason);
            }
        }

        public void SendTransaction(IAPProduct iapProduct)
        {
        }

        public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
        {
            // Only authorized transactions count as completed purchases.
            if (result == TXN_RESULT.Authorized)
            {
                TrackPurchaseCompletedEvents();
            }
        }

        public void ResultTransactionProductMovements(IAPProduct iapProduct, RewardsList rewards, int movementSourceTypeId, string movementSourceId)
        {
        }
    }
}
