using GarveDex.Utilities.Extensions;


namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// Holds a rebar element as either a Rebar or a RebarInSystem. The element constructor sets at
    /// most one of R and RIS, and leaves both null for any other element type.
    /// </summary>
    public class RebarElement
    {
        /// <summary>
        /// Initializes an instance of the <see cref="RebarElement"/> class.
        /// </summary>
        public RebarElement() { }
        /// <summary>
        /// Initializes an instance of the <see cref="RebarElement"/> class.
        /// </summary>
        /// <param name="rebar">The Rebar Element of the RebarInfo.</param>
        /// <param name="view">The 3DView in with the RebarInfo in examined.</param>
        public RebarElement(Autodesk.Revit.DB.Element rebar, Autodesk.Revit.DB.View3D view)
        {
            // The 'as' casts leave a property null instead of throwing when the element is of the
            // other kind.
            R = rebar as Autodesk.Revit.DB.Structure.Rebar;
            RIS = rebar as Autodesk.Revit.DB.Structure.RebarInSystem;

            V = view;
        }
        /// <summary>
        /// An instance of the <see cref="Rebar"/> class. Needed if the element in parameter is a rebar.
        /// </summary>
        public Autodesk.Revit.DB.Structure.Rebar R { get; set; }
        /// <summary>
        /// An instance of the <see cref="RebarInSystem"/> class. Needed if the element in parameter is a rebar in system.
        /// </summary>
        public Autodesk.Revit.DB.Structure.RebarInSystem RIS { get; set; }
        /// <summary>
        /// An instance of the <see cref="Element"/> class. Represents the rebar or rebar-in-system stored in this instance of the <see cref="RebarElement"/> class.
        /// </summary>
        public Autodesk.Revit.DB.Element RebarOrRebarInSystem { get; set; }
        /// <summary>
        /// An instance of the <see cref="View"/> class, in which this rebar geometry is inspected.
        /// </summary>
        public Autodesk.Revit.DB.View V;

        /// <summary>
        /// An instance of the <see cref="RebarContainerItem"/> class, represents a set of rebar of similar type and count. 
        /// You can access set of info about rebar through this property.
        /// </summary>
        public Autodesk.Revit.DB.Structure.RebarContainerItem RbContainerItem { get; set; }

        /// <summary>
        /// An instance of the <see cref="RebarContainer"/> class.
        /// </summary>
        public Autodesk.Revit.DB.Structure.RebarContainer RbContainer { get; set; }
        /// <summary>
        /// Changes the view representation status of the rebar. Solid or as macki lines. 
        /// </summary>
        /// <param name="view3d">The View3D instance in which you need to change the representation.</param>
        public void SetSolidInView(Autodesk.Revit.DB.View3D view3d)
        {
            // This overload always asks for the solid representation.
            SetSolidInView(view3d, true);
        }
        /// <summary>
        /// Changes the view representation status of the rebar. Solid or as macki lines.
        /// </summary>
        /// <param name="view3d">The View3D instance in which you need to change the representation.</param>
        /// <param name="isSolid">If this value is <see langword="true"/> the representation will be a solid line. Otherwise it will be macki.</param>
        public void SetSolidInView(Autodesk.Revit.DB.View3D view3d, bool isSolid)
        {
            R?.SetSolidInView(view3d, isSolid);
            RIS?.SetSolidInView(view3d, isSolid);
        }
        /// <summary>
        /// Determines if the representation of the Rebar is solid in the 3DView
        /// </summary>
        /// <param name="view3d"></param>
        /// <returns><see langword="true"/> if the representation of the rebar is solid, otherwise <see langword="false"/>.</returns>
        public bool IsSolidInView(Autodesk.Revit.DB.View3D view3d)
        {
            return R?.IsSolidInView(view3d) ?? RIS?.IsSolidInView(view3d) ?? false;
        }
        /// <summary>
        /// Creates a new instance of the <see cref="RebarElement"/> class.
        /// </summary>
        /// <param name="element"> The rebar instance <see cref="Rebar"/> or rebar-in-system instance< see cref="RebarInSystem"/> of the element.</param>
        /// <returns></returns>
        public static RebarElement Create(Autodesk.Revit.DB.Element element)
        {
            // Returns null for every element that is neither a Rebar nor a RebarInSystem. The
            // returned instance has V set to null and RebarOrRebarInSystem left unset, so callers
            // that need the view must assign it themselves.
            if (element is Autodesk.Revit.DB.Structure.Rebar || element is Autodesk.Revit.DB.Structure.RebarInSystem)
            {
                var rInfo = new RebarElement(element, null);

                if (rInfo.R != null || rInfo.RIS != null)
                    return rInfo;
            }

            return null;
        }
    }
}
