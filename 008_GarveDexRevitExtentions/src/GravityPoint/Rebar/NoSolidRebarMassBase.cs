/*
 * Temporarily switches non-solid rebar in an assembly to solid display in a 3D view so their
 * solids can be read for mass calculation, then reverts that change. Callers run
 * PreGravityMassCalculation first, which gets the view from the overridable GetView, and
 * subclasses record it as the calculation view. They then read solids through that view with the
 * delegate from GetRebarSolidFunc. Last, PostGravityMassCalculation restores the detail level,
 * deletes any temporary view and turns solid display back off. When constructed with
 * allowCalculation false, all three steps do nothing.
 */
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.GlobalConstants;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Runtime.ExceptionServices;

namespace GarveDex.Revit.Extentions.GravityPoint.Rebar;

public class NoSolidRebarMassBase
{
    protected readonly Document _doc;
    protected View3D? _viewForCalculation;
    protected View3D? _tempCreatedView;
    protected ViewDetailLevel _existingViewDetailLevel;
    protected readonly bool _allowCalculation;
    /// <summary>
    /// Holds only the rebars this class switched to solid, so cleanup leaves rebars that were
    /// already solid untouched.
    /// </summary>
    private readonly List<RebarElement> _rebarsTemporarySetAsSolid = new List<RebarElement>();

    public NoSolidRebarMassBase(Document doc, bool allowCalculation)
    {
        _doc = doc;
        _allowCalculation = allowCalculation;
    }


    public void PreGravityMassCalculation(List<Element> assemblyMembers)
    {
        if (_allowCalculation)
        {
            var rebars = GetRebars(assemblyMembers);
            var fabrics = GetFabricSheets(assemblyMembers);
            // Fabric sheets only decide whether a view is fetched; only rebar elements get their
            // display changed.
            if (rebars.Any() || fabrics.Any())
            {
                var view =  GetView();
                foreach (var rebar in rebars)
                {
                    if (rebar.IsSolidInView(view) == false)
                    {
                        rebar.SetSolidInView(view);
                        // Stores the view on the rebar so cleanup can switch it back in the same
                        // view.
                        rebar.V = view;
                        _rebarsTemporarySetAsSolid.Add(rebar);
                    }
                }
                
            }
        }
    }

    public void PostGravityMassCalculation()
    {
        // Cleanup keeps going after an error so each step is tried; the first exception is kept
        // and rethrown at the end with its original stack trace.
        Exception? failure = null;
        try
        {
            if (_allowCalculation)
            {
                // A temporary view is deleted below, so the detail level is only restored for an
                // existing view.
                if (_tempCreatedView == null)
                {
                    if (_viewForCalculation?.DetailLevel != _existingViewDetailLevel)
                    {
                        try
                        {
                            if (_viewForCalculation != null)
                            {
                                _viewForCalculation.DetailLevel = _existingViewDetailLevel;
                            }
                        }
                        catch
                        {
                            //For some cases we can not set view detail level
                            //as the new one will have othe spec cases and it will not match with the current
                        }
                    }
                }

                try
                {
                    DocumentUtils.DeleteElement(_tempCreatedView);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                
                //Do not allow not solid rebar to 
                //stay in solid 3d view
                foreach (var rebar in _rebarsTemporarySetAsSolid)
                {
                    try
                    {
                        rebar.SetSolidInView(rebar.V as View3D, false);
                    }
                    catch (Exception ex)
                    {
                        // ??= keeps the earliest failure, e.g. a failed view deletion wins over a
                        // later rebar error.
                        failure ??= ex;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            failure ??= ex;
        }

        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
        
    }

    protected virtual View3D? GetView()
    {
        return null;
    }

    protected virtual View3D? CreateTemporaryView()
    {
        return null;
    }

    /// <summary>
    /// Returns null when calculation is disabled, otherwise the solid reader bound to this
    /// instance's calculation view.
    /// </summary>
    public Func<Element, List<Solid>>? GetRebarSolidFunc()
    {
        if (_allowCalculation)
        {
            return GetRebarSolids;
        }

        return null;
    }

    private List<Solid> GetRebarSolids(Element element)
    {
        List<Solid> solids = new();
        // With no view recorded before this call, the result is an empty list rather than
        // view-independent geometry.
        if (_viewForCalculation != null)
        {
            try
            {
                Options options = new()
                {
                    ComputeReferences = true, View = _viewForCalculation
                };

                // Setting Options.View returns the geometry as shown in that view, which reflects
                // the solid display set earlier.
                solids = SolidUtilities.GetSolids(GeometryObjectUtils.GetGeometryElement(element, options, true, false, ViewDetailLevel.Fine, null));
            }
            catch
            {
                //If by some reason we can not access view set as the view of the element points use default
                solids = SolidUtilities.GetSolids(element, false);
            }
        }

        return solids;
    }

    private static List<RebarElement> GetRebars(IEnumerable<Element> assemblyMembers)
    {
        List<RebarElement> rebars = new();
        foreach (var element in assemblyMembers)
        {
            var rebar = RebarElement.Create(element);
            if (rebar != null)
            {
                rebars.Add(rebar);
            }
        }

        return rebars;
    }
    public static List<FabricSheet> GetFabricSheets(IEnumerable<Element> assemblyMembers)
    {
        List<FabricSheet> sheets= new();
        foreach (var element in assemblyMembers)
        {
            if (element is FabricSheet fabricSheet)
            {
                sheets.Add(fabricSheet);
            }
        }
        return sheets;
    }

    /// <summary>
    /// True for elements in the rebar or fabric reinforcement category.
    /// </summary>
    public bool IsSpecialElement(Element el)
    {
        return CategoryUtils.IsElementOfCategory(el, new BuiltInCategory[]
        {
            BuiltInCategory.OST_Rebar,
            BuiltInCategory.OST_FabricReinforcement,
        });
    }

    
}
