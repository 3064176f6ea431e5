using Autodesk.Revit.DB;
using GarveDex.Common;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.UI;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    ///     A split wrapper for T join gaps.
    /// <para>Date: 16/11/2015</para>
    /// </summary>
    public class TJoinGapSplitInfo : StudsSplitsPlateInfo
    {
        #region Properties
        #endregion

        #region Constructor
        /// <summary>
        ///     Constructor
        /// <para>Date: 16/11/2015</para>
        /// </summary>
        public TJoinGapSplitInfo() : base() { }
        #endregion
    }

    /// <summary>
    ///     Wrapper for top and bottom plate splits made by the a studs.
    /// <para>Date: 16/11/2015</para>
    /// </summary>
    public class StudsSplitsPlateInfo
    {
        #region Properties
        public SplitReasons SplitReason { get; set; }

        /// <summary>
        ///     Is the split occured at the start of the stud?
        /// <para>Date: 16/11/2015</para>
        /// </summary>
        public bool SplitsAtStart { get; set; }

        /// <summary>
        ///     If the plate splits are made by the plate splitter, contains its data.
        /// <para>Date: 16/11/2015</para>
        /// </summary>
        public FrameJoinSplitData FrameEndSplitData { get; set; }

        /// <summary>
        ///     Data on the length of stud tail split beam
        /// <para>Date: 01/08/2017</para>
        /// </summary>
        public AutoSplitPlateData AutoPlateSplitData { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        ///     Constructor
        /// <para>Date: 16/11/2015</para>
        /// </summary>
        public StudsSplitsPlateInfo() { }
        #endregion
    }
    public class AutoSplitPlateData {

        public double LengthenStart { get; set; }
        public double LengthenEnd { get; set; }
        public LengthenEndType LengthenEnds { get; set; }


        public AutoSplitPlateData()
        {

        }

        public void SetToElement (Element beam)
        {
            try
            {
                switch (LengthenEnds)
                {
                    case LengthenEndType.Start:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        break;
                    case LengthenEndType.End:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    case LengthenEndType.Both:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        internal AutoSplitPlateData GetReversed()
        {
            var output = new AutoSplitPlateData();

            output.LengthenStart = -this.LengthenEnd;
            output.LengthenEnd = -this.LengthenStart;

            if (this.LengthenEnds == LengthenEndType.Start)
                output.LengthenEnds = LengthenEndType.End;
            else if (this.LengthenEnds == LengthenEndType.End)
                output.LengthenEnds = LengthenEndType.Start;
            else
                output.LengthenEnds = this.LengthenEnds;

            return output;

        }

    }
}
