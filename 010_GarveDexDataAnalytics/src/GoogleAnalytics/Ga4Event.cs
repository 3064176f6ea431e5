/*
 * Describes one GA4 event. Its name, platform, application, status and extra info are fixed at
 * construction, while Value is a count that can change. Equality and hashing use every field
 * except Value, so two events that differ only in count count as the same event and can be merged.
 */
namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public class Ga4Event
    {
        
        /// <summary>
        /// Count sent as the GA4 value parameter; Ga4EventsLogger.AddEvent adds an incoming
        /// duplicate's Value to the stored event instead of keeping both.
        /// </summary>
        public int Value { get; set; } = 1;
        public Ga4Event(string name,
            string platformName,
            string platformVersion,
            string applicationName,
            string applicationVersion,
            int status,
            string additionalInfo)
        {
            Name = name;
            PlatformName = platformName;
            PlatformVersion = platformVersion;
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            Status = status;
            AdditionalInfo = additionalInfo;
        }

        public string ApplicationName { get;  }
        public string ApplicationVersion { get;  }
        public string Name { get;  }
        public string PlatformName { get;  }
        public string PlatformVersion { get;  }
        public string AdditionalInfo { get; }
        public int Status { get; }

        /// <summary>
        /// Requires the exact same runtime type; Value is left out, so equal events may carry
        /// different counts.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (Ga4Event)obj;

            // Compare all relevant properties for equality
            return Name == other.Name &&
                   PlatformName == other.PlatformName &&
                   PlatformVersion == other.PlatformVersion &&
                   ApplicationName == other.ApplicationName &&
                   ApplicationVersion == other.ApplicationVersion &&
                   AdditionalInfo == other.AdditionalInfo &&
                   Status == other.Status;
        }

        /// <summary>
        /// Hashes the same fields Equals compares, joined into one string, so equal events always
        /// get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return $"{Name}{PlatformName}{PlatformVersion}{ApplicationName}{ApplicationVersion}{AdditionalInfo}{Status}".GetHashCode();
        }
    }
}
