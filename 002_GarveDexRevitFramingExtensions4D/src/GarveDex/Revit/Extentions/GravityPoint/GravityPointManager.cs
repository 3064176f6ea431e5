using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Mass and gravity point of assemblies, and the report of the members whose mass could not be found.
    /// </summary>
    public static class GravityPointManager
    {
        /// <summary>
        /// What a member lacks for its mass to be found.
        /// </summary>
        public enum GravityPointMissinCommponent
        {
            Mass
        }

        /// <summary>
        /// The text that reports a member whose mass could not be found.
        /// </summary>
        public class GravityPointErroLogItemTextData
        {
            public string Text { get; set; }
        }

        /// <summary>
        /// A table of the members whose mass could not be found, a row each: the assembly's name, the member's id
        /// and name, and the text under the caption given.
        /// </summary>
        public static DataTable CreateDataTableAssmblies(List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>>> missingComponents, string messageCaption)
        {
            var table = new DataTable();
            table.Columns.Add("Assembly");
            table.Columns.Add("Id");
            table.Columns.Add("Element");
            table.Columns.Add(messageCaption);
            foreach (var assembly in missingComponents)
            {
                foreach (var member in assembly.Item2)
                {
                    table.Rows.Add(assembly.Item1?.Name, member.Item1?.Value.ToString(), member.Item2?.Name, member.Item4?.Text);
                }
            }
            return table;
        }

        /// <summary>
        /// What the families of gravity points are named by (their library folder is "Optional-Gravity Center").
        /// </summary>
        private const string GravityPointFamilyName = "Gravity Center";

        /// <summary>
        /// The assembly's mass: the sum of the masses (the member mass parameter) of its members that may be
        /// counted, written to the assembly's mass parameter; a member without a mass is reported as missing. Where
        /// asked, a gravity point (an instance of a gravity point family loaded in the project) is placed at the
        /// members' centre of mass and made a member of the assembly.
        /// </summary>
        public static double CalculateAssemblyMass(AssemblyInstance assembly, Element gravityPoint, ref List<Element> gravityPointRelatedAssemblyElements, UIApplication uiApp,
            ref Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>> missingComponents, List<View> assemblyViews,
            bool insertGravityPoint, string gravityPointLibraryLocation, string memberMassParameterName, string assemblyMassParameterName,
            bool writeAssemblyMass, bool reportMissing, bool includeSubComponents, List<Element> excludedElements, Func<Element, bool> isElementMassCalculationAllowed)
        {
            var doc = assembly.Document;
            var members = assembly.GetMemberIds().Select(doc.GetElement)
                .Where(e => e != null && !IsGravityPoint(e) && isElementMassCalculationAllowed(e))
                .Where(e => includeSubComponents || (e as FamilyInstance)?.SuperComponent == null)
                .Where(e => excludedElements == null || excludedElements.All(x => x.Id != e.Id)).ToList();
            var missing = new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            double mass = 0;
            var moment = XYZ.Zero;
            foreach (var member in members)
            {
                var memberMass = member.LookupParameter(memberMassParameterName)?.AsDouble() ?? 0;
                var box = member.get_BoundingBox(null);
                if (memberMass <= 0 || box == null)
                {
                    missing.Add(Tuple.Create(member.Id, member, GravityPointMissinCommponent.Mass, new GravityPointErroLogItemTextData { Text = memberMassParameterName }));
                    continue;
                }

                mass += memberMass;
                moment += (box.Min + box.Max) / 2 * memberMass;
            }

            if (reportMissing)
            {
                missingComponents = Tuple.Create(assembly, missing);
            }

            if (writeAssemblyMass)
            {
                assembly.LookupParameter(assemblyMassParameterName)?.Set(mass);
            }

            gravityPointRelatedAssemblyElements = members;
            if (insertGravityPoint && mass > 0)
            {
                var symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(x => x.Family?.Name?.Contains(GravityPointFamilyName) == true);
                if (symbol != null)
                {
                    gravityPoint = doc.Create.NewFamilyInstance(moment / mass, symbol, (Level)null, StructuralType.NonStructural);
                    assembly.AddMemberIds(new List<ElementId> { gravityPoint.Id });
                }
            }

            return mass;
        }

        /// <summary>
        /// The gravity points among the elements.
        /// </summary>
        public static List<Element> FindGravityPoints(this List<Element> elements)
        {
            return elements.Where(IsGravityPoint).ToList();
        }

        private static bool IsGravityPoint(Element element)
        {
            return (element as FamilyInstance)?.Symbol?.Family?.Name?.Contains(GravityPointFamilyName) == true;
        }
    }
}
