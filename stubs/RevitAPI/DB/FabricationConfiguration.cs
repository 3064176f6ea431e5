// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    /// <summary>The fabrication services loaded in a document. Stand-in: the host gives the services (Services).</summary>
    public partial class FabricationConfiguration
    {
        private static readonly ConditionalWeakTable<Document, FabricationConfiguration> Configurations =
            new ConditionalWeakTable<Document, FabricationConfiguration>();

        public static FabricationConfiguration GetFabricationConfiguration(Document doc) =>
            doc == null ? null : Configurations.GetValue(doc, _ => new FabricationConfiguration());

        /// <summary>Stand-in: the services the host loads.</summary>
        public List<FabricationService> Services { get; } = new List<FabricationService>();

        public IList<FabricationService> GetAllLoadedServices() => Services;
    }

    /// <summary>A fabrication service: its buttons, on one palette in the stand-in (Buttons).</summary>
    public partial class FabricationService
    {
        /// <summary>Stand-in: the buttons the host gives the service.</summary>
        public List<FabricationServiceButton> Buttons { get; } = new List<FabricationServiceButton>();

        public int PaletteCount => 1;

        public int GetButtonCount(int palette) => palette == 0 ? Buttons.Count : 0;

        public FabricationServiceButton GetButton(int palette, int index) => Buttons[index];
    }

    public partial class FabricationServiceButton
    {
        public bool IsAHanger { get; set; }
    }
}
