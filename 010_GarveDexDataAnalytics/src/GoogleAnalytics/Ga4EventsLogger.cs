using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Objekat koji služi da se šalje Google Analytics događaj.
    /// </summary>
    public class Ga4EventsLogger
    {
        /// <summary>
        /// Coonstructor.
        /// </summary>
        /// <param name="eventsSender"> Main Analytics Event Sender.</param>
        Ga4EventsLogger(IEventsSender eventsSender)
        {
            this._eventsSender = eventsSender;

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="measurementId"></param>
        /// <param name="apiSecret"></param>
        /// <param name="clientId"></param>
        public Ga4EventsLogger(string measurementId, string apiSecret, string clientId)
        {
            _eventsSender = new Ga4EventsSender(measurementId, apiSecret, clientId);
        }

        /// <summary>
        /// Add new <see cref="Ga4Event"/>
        /// </summary>
        /// <param name="name">Name: Max 40 characters.</param>
        /// <param name="platformName">PlatformName: Max 100 characters.</param>
        /// <param name="platformVersion">PlatformVersion: Max 100 characters.</param>
        /// <param name="applicationName">ApplicationName: Max 100 characters.</param>
        /// <param name="applicationVersion">ApplicationVersion: Max 100 characters.</param>
        /// <param name="status">See <see cref="Ga4EventStatus"/> for list of default values.</param>
        /// <param name="additionalInfo">AdditionalInfo: Max 100 characters.</param>
        public void AddEvent(string name,
             string platformName,
             string platformVersion,
             string applicationName,
             string applicationVersion,
             int status,
             string additionalInfo)
        {
            if (string.IsNullOrWhiteSpace(name)
                || string.IsNullOrWhiteSpace(platformName)
                || string.IsNullOrWhiteSpace(platformVersion)
                || string.IsNullOrWhiteSpace(applicationName)
                || string.IsNullOrWhiteSpace(applicationVersion)
                || string.IsNullOrWhiteSpace(additionalInfo))
            {
                throw new ArgumentNullException("All string arguments must be non-null, non-empty and non-white-space strings");
            }

            string eventName;
            if (Regex.IsMatch(name, "^[a-zA-Z]\\w{0,39}$"))// max 40 chars
            {
                eventName = name;
            }
            else
            {
                eventName = Regex.Replace(name.Length <= 40 ? name : name.Substring(0, 40), "[\\W]", "_");
            }

            var platformNmae = First100(platformName);
            var platformVer = First100(platformVersion);
            var appName = First100(applicationName);
            var appVer = First100(applicationVersion);
            var addInfo = First100(additionalInfo);

            var ga4Event = new Ga4Event(eventName, platformNmae, platformVer, appName,appVer, status, addInfo);
            AddEvent(ga4Event);
        }

        internal static string First100(string value)
        {
            if (value.Length > 100)
                return value.Substring(0, 100);

            return value;
        }

        /// <summary>
        /// Add new <see cref="Ga4Event"/>
        /// </summary>
        /// <param name="ga4Event"></param>
        public void AddEvent(Ga4Event ga4Event)
        {
            var existing = _ga4Events.FirstOrDefault(e => e.Equals(ga4Event));
            if(existing != null)
            {
                existing.Value += ga4Event.Value;
            }
            else
            {
                _ga4Events.Add(ga4Event);
            }

            _hitCounter++;

            if (_hitCounter >= _maxHitCounter || _ga4Events.Count >= 20)
            {
                Send();
            }
        }

        /// <summary>
        /// Send all events.
        /// </summary>
        public void Send()
        {
            _eventsSender.Send(_ga4Events);
            Clear();
        }

        void Clear()
        {
            _ga4Events.Clear();
            _hitCounter = 0;
        }

        IEventsSender _eventsSender;
        int _hitCounter;
        int _maxHitCounter = 100;

        List<Ga4Event> _ga4Events = new List<Ga4Event>();
    }
}
