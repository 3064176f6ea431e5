/*
 * Posts batches of Ga4Event objects to the GA4 Measurement Protocol collect endpoint, one JSON
 * body per call, with the measurement id and API secret in the query string. Application and
 * platform fields come from each event. The client id and a region, read once from the current
 * region settings, are added to every event. Request errors are swallowed, so a failed send is
 * silent and is not retried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    class Ga4EventsSender : IEventsSender
    {
        public Ga4EventsSender(string measurementId, string apiSecret, string clientId)
        {
            this.measurementId = measurementId;
            this.apiSecret = apiSecret;
            this.clientId = clientId;
            region = System.Globalization.RegionInfo.CurrentRegion.ThreeLetterISORegionName;
            _client = new HttpClient { BaseAddress = BaseAddress };
        }

        /// <summary>
        /// Rebuilt on every read, so changing DebugMode moves later requests to the /debug path;
        /// Send posts to this absolute URI rather than the client's base address.
        /// </summary>
        Uri BaseAddress
        {
            get
            {
                return new Uri($"https://www.google-analytics.com{debug}/mp/collect?api_secret={apiSecret}&measurement_id={measurementId}");
            }
        }

        public bool DebugMode { get; set; }

        string debug
        {
            get
            {
                return DebugMode ? "/debug" : "";
            }
        }

        /// <summary>
        /// The body is serialized before the first await, so a caller that clears its list right
        /// after calling Send, as Ga4EventsLogger.Send does, still sends the whole batch. Null or
        /// empty input sends nothing.
        /// </summary>
        public async Task Send(IEnumerable<Ga4Event> ga4Events)
        {
            if (ga4Events == null)
                return;

            if (!ga4Events.Any())
                return;

            var request = new HttpRequestMessage();
            request.RequestUri = BaseAddress;
            request.Method = HttpMethod.Post;
            request.Content = new StringContent(Serialize(ga4Events), Encoding.UTF8, "application/json");
            try
            {
                (await _client.SendAsync(request)).Dispose();
            }
            catch
            {

            }
            finally
            {
                request.Dispose();
            }
        }

        /// <summary>
        /// Builds the JSON by hand. Name and additional_info are escaped and quoted by
        /// JsonConvert.ToString; the other strings are placed between quotes as they are. One event
        /// gives
        /// {"client_id":"c","events":[{"name":"Save","params":{...,"status":0,"value":1,"region":"..."}}]}.
        /// </summary>
        string Serialize(IEnumerable<Ga4Event> ga4Events)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append($"{{");
            stringBuilder.Append($"\"client_id\":\"{clientId}\",");
            stringBuilder.Append($"\"events\":[");
            foreach (var e in ga4Events)
            {
                stringBuilder.Append($"{{");
                stringBuilder.Append($"\"name\":{JsonConvert.ToString(e.Name)},");
                stringBuilder.Append($"\"params\":{{");
                stringBuilder.Append($"\"app_name\":\"{e.ApplicationName}\",");
                stringBuilder.Append($"\"app_version\":\"{e.ApplicationVersion}\",");
                stringBuilder.Append($"\"platform_name\":\"{e.PlatformName}\",");
                stringBuilder.Append($"\"platform_version\":\"{e.PlatformVersion}\",");
                stringBuilder.Append($"\"additional_info\":{JsonConvert.ToString(e.AdditionalInfo)},");
                stringBuilder.Append($"\"status\":{e.Status},");
                stringBuilder.Append($"\"value\":{e.Value},");
                stringBuilder.Append($"\"region\":\"{region}\"");
                stringBuilder.Append($"}}");
                stringBuilder.Append($"}},");
            }
            // Drops the comma after the last event; Send never calls this with an empty sequence,
            // so there is always one to drop.
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
            stringBuilder.Append($"]");
            stringBuilder.Append($"}}");
            return stringBuilder.ToString();
        }

        readonly HttpClient _client;
        readonly string apiSecret;
        readonly string clientId;
        readonly string measurementId;
        readonly string region;
    }
}
