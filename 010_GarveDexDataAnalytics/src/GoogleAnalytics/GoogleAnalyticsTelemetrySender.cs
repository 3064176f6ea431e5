/*
 * Sends TelemetryEvent objects to the GA4 Measurement Protocol collect endpoint, one JSON POST per
 * batch. Application name, application and platform versions, region and a fixed platform name are
 * set once per sender and stamped onto every event. Each event supplies only its name, additional
 * info, status and value. Instances come from Create, which passes everything to the private
 * constructor, and DebugMode can then switch the target URI. Request failures are swallowed, so
 * sending never throws to the caller.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public class GoogleAnalyticsTelemetrySender : ITelemetrySender
    {
        readonly HttpClient _client;
        Uri _baseAddress;

        string _apiSecret;
        string _clientId;
        string _measurementId;
        string _applicationName;
        string _applicationVersion;
        string _platformVersion;
        string _region;
        /// <summary>
        /// Fixed platform_name value written into every event.
        /// </summary>
        string _platformName = "RVT";

        GoogleAnalyticsTelemetrySender() { }

        GoogleAnalyticsTelemetrySender(string clientId,
                                string measurementId,
                                string apiSecret,
                                string platformVersion,
                                string applicationName,
                                string applicationVersion,
                                string region = "")
        {
            _clientId = clientId;
            _measurementId = measurementId;
            _apiSecret = apiSecret;
            // The text values are formatted once here and reused for every serialized event.
            _platformVersion = TelemetryTextValueFormatter.First100(platformVersion);
            _applicationName = TelemetryTextValueFormatter.First100(applicationName);
            _applicationVersion = TelemetryTextValueFormatter.First100(applicationVersion);
            // An empty or whitespace region falls back to the current region's three-letter ISO
            // code, so Create with region "" reports the machine's region.
            _region = string.IsNullOrWhiteSpace(region) ? RegionInfo.CurrentRegion.ThreeLetterISORegionName : region;
            // _debugMode is still false at this point, so the initial address never contains
            // /debug.
            _baseAddress = new Uri($"https://www.google-analytics.com{DebugString()}/mp/collect?api_secret={_apiSecret}&measurement_id={_measurementId}");
            // The client's base address stays as built here; Send posts to the absolute
            // _baseAddress, so later DebugMode changes still take effect.
            _client = new HttpClient { BaseAddress = _baseAddress };
        }

        public static GoogleAnalyticsTelemetrySender Create(string clientId,
                              string measurementId,
                              string apiSecret,
                              string platformVersion,
                              string applicationName,
                              string applicationVersion,
                              string region = "")
        {
            return new GoogleAnalyticsTelemetrySender(clientId, measurementId, apiSecret, platformVersion, applicationName, applicationVersion, region);
        }

        /// <summary>
        /// Wraps the single event in a one-element list and sends it through the batch overload.
        /// </summary>
        public async Task Send(TelemetryEvent e)
        {
            await Send(new System.Collections.Generic.List<TelemetryEvent> { e });
        }

        /// <summary>
        /// Null or empty input returns without a request; the response is disposed unread, so the
        /// HTTP status is never checked.
        /// </summary>
        public async Task Send(System.Collections.Generic.IEnumerable<TelemetryEvent> events)
        {
            if (events == null) return;
            if (!events.Any()) return;

            var request = new HttpRequestMessage();
            request.Method = HttpMethod.Post;
            request.RequestUri = _baseAddress;
            request.Content = new StringContent(Serialize(events), Encoding.UTF8, "application/json");
            try
            {
                (await _client.SendAsync(request)).Dispose();
            }
            catch { }
            finally { request.Dispose(); }
        }

        /// <summary>
        /// Same hand-built layout as Ga4EventsSender.Serialize. Only the event name and additional
        /// info go through JsonConvert.ToString escaping; the stored sender values are quoted as
        /// they are.
        /// </summary>
        string Serialize(System.Collections.Generic.IEnumerable<TelemetryEvent> events)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append($"{{");
            stringBuilder.Append($"\"client_id\":\"{_clientId}\",");
            stringBuilder.Append($"\"events\":[");

            foreach (var e in events)
            {
                stringBuilder.Append($"{{");
                stringBuilder.Append($"\"name\":{JsonConvert.ToString(e.Name)},");
                stringBuilder.Append($"\"params\":{{");
                stringBuilder.Append($"\"app_name\":\"{_applicationName}\",");
                stringBuilder.Append($"\"app_version\":\"{_applicationVersion}\",");
                stringBuilder.Append($"\"platform_name\":\"{_platformName}\",");
                stringBuilder.Append($"\"platform_version\":\"{_platformVersion}\",");
                stringBuilder.Append($"\"additional_info\":{JsonConvert.ToString(e.AdditionalInfo)},");
                stringBuilder.Append($"\"status\":{e.Status},");
                stringBuilder.Append($"\"value\":{e.Value},");
                stringBuilder.Append($"\"region\":\"{_region}\"");
                stringBuilder.Append($"}}");
                stringBuilder.Append($"}},");
            }

            // Removes the comma after the final event; Send has already returned on empty input,
            // so a comma is always there.
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
            stringBuilder.Append($"]");
            stringBuilder.Append($"}}");
            return stringBuilder.ToString();
        }

        public bool DebugMode
        {
            get { return _debugMode; }
            // Setting the flag rebuilds the collect URI; true inserts /debug before /mp/collect
            // and false removes it.
            set { _debugMode = value; _baseAddress = new Uri($"https://www.google-analytics.com{DebugString()}/mp/collect?api_secret={_apiSecret}&measurement_id={_measurementId}"); }
        }

        string DebugString()
        {
            if (!_debugMode)
                return "";

            return "/debug";
        }

        bool _debugMode;
    }
}
