/*
 * Holds the profile naming choices for a CNC export and turns them into the profile name for each
 * member and into a header preview. Three independent flags choose a standard, size-based or
 * custom name. Setting one flag does not clear the others, so the first matching flag checked in
 * each method wins. Every stored setter also raises a change for Preview, so bound previews
 * refresh.
 */
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using System.Xml.Serialization;
using System;
using GarveDex.ElementUtils;
using System.Globalization;
using GarveDex.Revit.UnitUtilities;

namespace GarveDex.CncUtils.ExportDestination.Model
{
    public class ProfileNameSettings : BindableBase
    {
        /// <summary>
        /// These names are used for Howick and HowickV2 respectively when the standard profile flag
        /// is set.
        /// </summary>
        public const string HowickDefaultProfileName = "DEFAULT_PROFILE";
        public const string HowickV2DefaultProfileName = "STANDARD PROFILE";

        /// <summary>
        /// Standard is on by default, so a new instance yields the machine's default profile name.
        /// </summary>
        bool _isStandardProfile = true;
        bool _isProfileSize;
        bool _isCustom;

        string _customProfileName;
        string _profileSizeSuffix;

        public bool IsStandardProfile
        {
            get => _isStandardProfile;
            set
            {
                SetProperty(ref _isStandardProfile, value);
                OnPropertyChanged(nameof(Preview));
            }
        }

        public bool IsProfileSize
        {
            get => _isProfileSize;
            set
            {
                SetProperty(ref _isProfileSize, value);
                OnPropertyChanged(nameof(Preview));
            }
        }

        public bool IsCustom
        {
            get => _isCustom;
            set
            {
                SetProperty(ref _isCustom, value);
                OnPropertyChanged(nameof(Preview));

            }
        }

        public string CustomProfileName
        {
            get => _customProfileName;
            set
            {
                SetProperty(ref _customProfileName, value);
                OnPropertyChanged(nameof(Preview));
            }
        }
        public string ProfileSizeSuffix
        {
            get => _profileSizeSuffix;
            set
            {
                SetProperty(ref _profileSizeSuffix, value);
                OnPropertyChanged(nameof(Preview));
            }
        }

        [XmlIgnore]
        public string Preview {
            // Builds a sample header: a unit line, a version line for HowickV2 only, then a
            // profile line. For example, metric HowickV2 with the standard flag gives "UNIT,
            // MILLIMETRE\nVERSION, 2.0\nPROFILE, STANDARD PROFILE".
            get {
                var result = "";
                if (IsMetric)
                {
                    result += "UNIT, MILLIMETRE\n";
                }
                else
                {
                    result += "UNIT, INCH\n";
                }
                if (CncType == CncType.HowickV2)
                {
                    result += "VERSION, 2.0\n";
                }


                if (IsStandardProfile)
                {
                    if (CncType == CncType.HowickV2)
                    {
                        result += "PROFILE, " + HowickV2DefaultProfileName;
                    }
                    else
                    {
                        result += "PROFILE, " + HowickDefaultProfileName;
                    }
                }
                else if(IsCustom)
                {
                    result += "PROFILE, " + CustomProfileName;
                } 
                else if (IsProfileSize)
                {
                    // The sizes are fixed samples; only the suffix comes from the settings.
                    if (IsMetric)
                    {
                        result += "PROFILE, " + $"41.30X63.50{ProfileSizeSuffix}";
                    }
                    else {
                        result += "PROFILE, " + $"350S200-54{ProfileSizeSuffix}";
                    }
                }
                return result;
            }
        }

        [XmlIgnore]
        public bool IsMetric { get; set; }
        [XmlIgnore]
        public CncType CncType { get; set; }

        /// <summary>
        /// Uses the cncType and isMetric arguments, not the CncType and IsMetric properties.
        /// Returns an empty string when no flag is set, when the standard flag meets a CNC type
        /// other than Howick or HowickV2, or when size naming has no family type.
        /// </summary>
        public string GetProfileName(CncType cncType, FamilySymbol familyType, bool isMetric)
        {
            string result = "";
            if (IsStandardProfile)
            {
                switch (cncType)
                {
                    case CncType.Howick:
                        result = HowickDefaultProfileName;
                        break;
                    case CncType.HowickV2:
                        result = HowickV2DefaultProfileName;
                        break;
                }
            }
            else if (IsProfileSize)
            {
                if (familyType != null)
                {
                    if (isMetric)
                    {
                        // Missing parameters are read as 0, giving "0.00X0.00" followed by the
                        // suffix.
                        var height = ParameterUtilsAc.GetParameterValueAsDouble(familyType, "FM bf", 0);
                        var width = ParameterUtilsAc.GetParameterValueAsDouble(familyType, "FM d", 0);
                        var heightCheck = Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(height), 2);
                        var widthCheck = Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(width), 2);
                        // Values are converted from internal units to millimetres and rounded to
                        // two places. Invariant N2 uses a dot and thousands commas, so 41.3 and
                        // 63.5 with suffix "-A" give "41.30X63.50-A", and 1234.5 would print as
                        // "1,234.50".
                        result = String.Format(CultureInfo.InvariantCulture, "{0:N2}X{1:N2}{2}", heightCheck, widthCheck, ProfileSizeSuffix);
                    }
                    else
                    {
                        // Imperial names are the family type name followed by the suffix.
                        result = familyType.Name + ProfileSizeSuffix;
                    }
                }
            }
            else if (IsCustom) {
                // The result stays null if CustomProfileName was never set.
                result = CustomProfileName;
            }
            return result;
        }
    }
}
