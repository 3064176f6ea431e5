/*
 * Keeps one process-wide analytics instance and forwards named events, each with a 1 or 0 status,
 * to a Ga4EventsLogger. The instance is created once and is enabled only when a host-set AppDomain
 * flag allows metrics and an email read from a client XML file passes a check.
 * InitializeGA4Tracking must run first; until then every static send method does nothing because
 * _instance is null. Events are added under _ga4EventsLock, and SendEvents flushes them on a
 * thread-pool task that takes the same lock, so adding and flushing never overlap. An event whose
 * name repeats the previous one is dropped until ClearCurrentEventName resets the remembered name.
 */
using GarveDex.DataAnalytics.GoogleAnalytics;
using System;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using Button = System.Windows.Forms.Button;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public class Ga4Helper
    {
        /// <summary>
        /// Null until InitializeGA4Tracking runs; the static send methods test it with ?. and skip
        /// silently.
        /// </summary>
        private static Ga4Helper _instance = null;

        /// <summary>
        /// Name of the AppDomain data slot read by AreMetricsAllowed; the host must store a boxed
        /// bool under it for metrics to be allowed.
        /// </summary>
        public  static   string SmartDockAllowMetricsDomainKey = "SmartDockAllowMetricsDomainValue";

        /// <summary>
        /// Platform label passed with every event.
        /// </summary>
        private readonly string _platformName = "RVT";
        private string _platformVersion;
        private  string _ga4MeasurementId = string.Empty;
        private  string _ga4ApiSecret     = string.Empty;

        private string _applicationName;
        private string _applicationVersion;

        private Ga4Config _ga4Config;
        private Ga4EventsLogger _ga4EventsLogger;

        /// <summary>
        /// Gates the command, form-button and flush methods. The success and failure senders do not
        /// test it, but when it is false no logger is created, so AddEvent is skipped through ?. .
        /// </summary>
        private bool _isGA4Enabled;

        /// <summary>
        /// Shared by SendEventToGa and SendEvents so adding and sending events never run at the
        /// same time.
        /// </summary>
        private readonly object _ga4EventsLock = new object();

        /// <summary>
        /// Name of the last event accepted. For example, two "SaveBtn" events in a row queue only
        /// one, unless ClearCurrentEventName runs between them.
        /// </summary>
        private string _currentEventName = string.Empty;

        public Ga4Helper()
        {
           
        }

        /// <summary>
        /// Returns null before initialization; Ga4TrackerHelper relies on this to skip attaching
        /// tracking.
        /// </summary>
        public static Ga4Helper GetGa()
        {
            return _instance;
        }

        public static void InitializeGA4Tracking(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret, string platformVersion, 
                                                 string applicationName, string applicationVersion)
        {
            // Only the first call has any effect; later calls return at once even if the first one
            // left tracking disabled.
            if (_instance != null) return;

            _instance                = new Ga4Helper();
            // The instance exists even when disabled, so later calls find it and then skip work
            // through _isGA4Enabled.
            _instance._isGA4Enabled  = false;

            if (CanEnableGA())
            {
                _instance._isGA4Enabled  =  true;
                _instance.InitializeUsageAnalytic(ga4UserId, ga4MeasurementId, ga4ApiSecret, platformVersion, applicationName, applicationVersion);
            }
        }

        /// <summary>
        /// The logger is created only when the new config reports Ga4Enabled; otherwise
        /// _ga4EventsLogger stays null. When the given user id is empty, a new GUID becomes the id
        /// and is saved, so the same id can be reused later.
        /// </summary>
        private void InitializeUsageAnalytic(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret, 
                                             string platformVersion, string applicationName, string applicationVersion)
        {
            SetupGa4(platformVersion, applicationName, applicationVersion, ga4MeasurementId, ga4ApiSecret);

            _ga4Config = new Ga4Config
            {
                Ga4UserId = ga4UserId
            };

            if (_ga4Config.Ga4Enabled)
            {
                var userId = _ga4Config.Ga4UserId;

                if (string.IsNullOrEmpty(userId))
                {
                    userId                   = Guid.NewGuid().ToString();
                    _ga4Config.Ga4UserId     = userId;
                    _ga4Config.Save();
                }

                _ga4EventsLogger = new Ga4EventsLogger(_ga4MeasurementId, _ga4ApiSecret, _ga4Config.Ga4UserId);
            }
        }

        private void SetupGa4(string platformVersion, string applicationName, string applicationVersion, string ga4_measurementId, string ga4_apiSecret)
        {
            _platformVersion    = platformVersion;
            _applicationName    = applicationName;
            _applicationVersion = applicationVersion;
            _ga4MeasurementId   = ga4_measurementId;
            _ga4ApiSecret       = ga4_apiSecret;
        }

        /// <summary>
        /// Status is 1 for success and 0 for failure. Any exception is swallowed, so a failing
        /// logger never reaches the UI code that raised the event.
        /// </summary>
        private void SendEventToGa(string eventName, int status, string additionalInfo = "None")
        {
            try
            {
                if (_currentEventName != eventName)
                {
                    // A null or whitespace info string becomes "None", matching the default
                    // parameter value.
                    additionalInfo = string.IsNullOrWhiteSpace(additionalInfo) ? "None" : additionalInfo;
                    lock (_ga4EventsLock)
                    {
                        _ga4EventsLogger?.AddEvent(eventName, _platformName, _platformVersion, _applicationName, _applicationVersion, status, additionalInfo);
                    }
                    // The name is remembered even when the logger is null, so the duplicate check
                    // runs whether or not anything was queued.
                    _instance._currentEventName = eventName;
                }
            }
            catch 
            {
                return;
            }
        }

        public static void SendSuccessEventToGa(string eventName, string additionalInfo = "None")
        {
            _instance?.SendEventToGa(eventName, 1, additionalInfo);
        }

        public static void SendFailedEventToGa(string eventName, string additionalInfo = "None")
        {
            _instance?.SendEventToGa(eventName, 0, additionalInfo);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Succeeded" counts as success; any other result,
        /// including null, sends a failure. The name is normalized first, so "commandExport" is
        /// sent as "ExportCmd".
        /// </summary>
        public static void SendCommandEventToGa(string eventName, string result, string additionalInfo = "None")
        {
            if(_instance?._isGA4Enabled ?? false)
            {
                eventName = Ga4TrackerHelper.FormatCommandName(eventName);
                if (result != "Succeeded")
                {
                    SendFailedEventToGa(eventName, additionalInfo);
                    return;
                }
                SendSuccessEventToGa(eventName, additionalInfo);
            }
        }

        /// <summary>
        /// For a WinForms button, the event name comes from the button's text or name, and the
        /// extra info is the parent form's title.
        /// </summary>
        public static void SendFormButtonEventToGa(Button button)
        {
            if(_instance?._isGA4Enabled ?? false)
            {
                string buttonName = Ga4TrackerHelper.GetFormButtonName(button);          
                string parentName = Ga4TrackerHelper.GetButtonParentFormName(button);
                SendSuccessEventToGa(buttonName, parentName);
            }
        }

        /// <summary>
        /// Returns at once without waiting for the flush. Exceptions thrown by Send on the
        /// background task are not seen by the caller.
        /// </summary>
        public static void SendEvents()
        {
            if (_instance?._isGA4Enabled ?? false)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    lock (_instance._ga4EventsLock)
                    {
                        _instance._ga4EventsLogger.Send();
                    }
                });
            }
        }

        /// <summary>
        /// Returns false whenever metrics are not allowed. Otherwise it reads the Email of the last
        /// ClientInfo node in an XML file under roaming application data. Two exact addresses
        /// enable tracking, addresses containing any of three listed domains disable it, and every
        /// other address enables it. If the file is missing or cannot be parsed, the catch keeps
        /// enable true.
        /// </summary>
        public static bool CanEnableGA()
        {
            bool enable = AreMetricsAllowed();
            if (!enable) return false;
            
            try
            {
                string clientXML = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"/TOOlS 4 BIM/Dock/ClientInfo2019.xml";
                XmlDocument doc = new XmlDocument();
                // Setting the resolver to null stops the loader from fetching external DTDs or
                // entities.
                doc.XmlResolver = null;
                doc.Load(clientXML);
                string email = "";
                // Each pass overwrites email, so only the last ClientInfo node decides. A node
                // without an Email child throws, and the catch then leaves tracking enabled.
                foreach (XmlNode node in doc.SelectNodes("//ClientInfo"))
                {
                    email = node.SelectSingleNode("Email").InnerText;
                }
                // The exact-address check comes first, so an allowed address is accepted even if
                // its domain would otherwise match the blocked substrings.
                enable = email.Equals("accounts@vendor.example") || email.Equals("accounts@studio.example") ? true : (email.Contains("@vendor.example") || email.Contains("@reseller.example") || email.Contains("@reseller-global.example")) ? false : true;
            }
            catch { }
            return enable;
        }

        /// <summary>
        /// Returns false when the slot is empty or holds a value that is not a bool; the failed
        /// cast is caught.
        /// </summary>
        public static bool AreMetricsAllowed()
        {
            try
            {
                object allowMetricsValue = AppDomain.CurrentDomain.GetData(SmartDockAllowMetricsDomainKey);
               
                if (allowMetricsValue == null) return false;
                               
                return (bool)allowMetricsValue;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Called after each UI event so that clicking the same control again is reported rather
        /// than dropped as a duplicate.
        /// </summary>
        public static void ClearCurrentEventName()
        {
            if (_instance == null) return;
            _instance._currentEventName = string.Empty;
        }
    }
}
