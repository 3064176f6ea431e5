using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>Gives a frame its rows of noggings (managers) as its framing settings configure them.</summary>
    public static class NoggingsManagerUtils
    {
        /// <summary>
        /// Each nogging row that <paramref name="defaultFrameInfo"/> configures (long, vertical, cut opening and free
        /// vertical noggings) gets a manager on the frame with the row's settings where the frame has none for it; with
        /// <paramref name="applyDefaults"/> the rows the frame has take the configured settings too.
        /// </summary>
        public static void InitAllNoggingsManagers(FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultFrameInfo, Document doc, bool applyDefaults)
        {
            Init(frame.NoggingManagers ??= new NoggingManagers(), defaultFrameInfo.NoggingsConfiguration, applyDefaults);
            Init(frame.VerticalNoggingManagers ??= new NoggingManagers(), defaultFrameInfo.VerticalNoggingsConfiguration, applyDefaults);
            Init(frame.CutOpeningNoggingManagers ??= new NoggingManagers(), defaultFrameInfo.CutOpeningsConfiguration, applyDefaults);
            var free = frame.VerticalFreeNoggingManager ??= new NoggingsManager();
            var freeRow = defaultFrameInfo.VerticalFreeNoggingsConfiguration?.Noggings?.Count > 0 ? defaultFrameInfo.VerticalFreeNoggingsConfiguration.Noggings[0] : null;
            if (freeRow != null && (applyDefaults || free.Settings?.Settings == null))
                free.Settings = new NoggingSettings { Settings = freeRow };
        }

        private static void Init(NoggingManagers managers, NoggingsConfiguration configuration, bool applyDefaults)
        {
            managers.Managers ??= new List<NoggingsManager>();
            var rows = configuration?.Noggings ?? new List<NoggingInfo>();
            for (var i = 0; i < rows.Count; i++)
            {
                if (i >= managers.Managers.Count)
                    managers.Managers.Add(new NoggingsManager { Settings = new NoggingSettings { Settings = rows[i] } });
                else if (applyDefaults)
                    managers.Managers[i].Settings = new NoggingSettings { Settings = rows[i] };
            }
        }
    }
}
