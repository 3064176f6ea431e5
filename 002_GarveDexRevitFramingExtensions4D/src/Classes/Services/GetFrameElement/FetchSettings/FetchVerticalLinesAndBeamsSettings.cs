using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>Which vertical elements of a frame a search fetches (to add and align elements with).</summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool FrameEnds { get; set; }
        public bool Studs { get; set; }
        public bool TopRidges { get; set; }
        public bool BottomRidges { get; set; }
        public bool Tjoin { get; set; }
        public bool AdditionalStuds { get; set; }
        public bool SupportStuds { get; set; }
        public bool AdditionalSupportStuds { get; set; }

        public FetchOpeningVerticalLinesAndBeamsSettings OpeningSettings { get; set; } = new FetchOpeningVerticalLinesAndBeamsSettings();

        /// <summary>The frame ends, the studs and the T-join studs.</summary>
        public static FetchVerticalLinesAndBeamsSettings GetDefaultSettings()
            => new FetchVerticalLinesAndBeamsSettings { FrameEnds = true, Studs = true, Tjoin = true };

        /// <summary>Every vertical element that is no opening element; the additional and support studs when asked.</summary>
        public static FetchVerticalLinesAndBeamsSettings GetAllVerticalSettings(bool includeAdditionalStuds)
            => new FetchVerticalLinesAndBeamsSettings
            {
                FrameEnds = true, Studs = true, TopRidges = true, BottomRidges = true, Tjoin = true,
                AdditionalStuds = includeAdditionalStuds, SupportStuds = includeAdditionalStuds, AdditionalSupportStuds = includeAdditionalStuds
            };
    }

    /// <summary>Which elements of the openings a search fetches, from which side of them.</summary>
    public class FetchOpeningVerticalLinesAndBeamsSettings
    {
        public bool King { get; set; }
        public bool Trimmer { get; set; }
        public bool TopTrimmer { get; set; }
        public bool BottomTrimmer { get; set; }
        public bool TopCripple { get; set; }
        public bool BottomCripple { get; set; }
        public FrameSide Side { get; set; }

        public static FetchOpeningVerticalLinesAndBeamsSettings GetAllSettings()
            => new FetchOpeningVerticalLinesAndBeamsSettings { King = true, Trimmer = true, TopTrimmer = true, BottomTrimmer = true, TopCripple = true, BottomCripple = true };
    }
}
