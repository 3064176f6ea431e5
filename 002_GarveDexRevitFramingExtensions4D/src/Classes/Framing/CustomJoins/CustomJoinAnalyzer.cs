using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Lays out the beams of a custom connection: each item's beams side by side, each as wide as its item says,
    /// the whole row centred on the connection's point, all of the connection's type (its override type).
    /// </summary>
    public class CustomJoinAnalyzer
    {
        private readonly CustomConnectionBase _connection;
        private readonly double _layerWidth;
        private readonly Document _doc;

        /// <param name="layerWidth">The width of the framed layer: the beams' depth across it.</param>
        /// <param name="frame">The frame, host and segment that the connection joins; the plain layout reads none of them.</param>
        public CustomJoinAnalyzer(CustomConnectionBase connection, double layerWidth, Document doc, DataClasses.TotalFrame frame,
            Framing.FramingServices.FramingHost frameHost, DataClasses.Profile.ProfileSegment segment)
        {
            _connection = connection;
            _layerWidth = layerWidth;
            _doc = doc;
        }

        /// <summary>
        /// The items of a connection at <paramref name="pivotPoint"/>, laid along <paramref name="leftToRight"/>
        /// turned by <paramref name="angle"/> about <paramref name="normal"/>.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeT(XYZ pivotPoint, XYZ leftToRight, XYZ normal, XYZ externalNormal, double angle)
        {
            var direction = angle == 0 ? leftToRight : Transform.CreateRotation(normal, angle).OfVector(leftToRight);
            var symbol = string.IsNullOrEmpty(_connection?.OverrideTypeUID) ? null : _doc.GetElement(_connection.OverrideTypeUID) as FamilySymbol;
            var widths = (_connection?.Definition?.Items ?? new List<CustomJoinItem>())
                .Where(x => x.JoinItemDefinition != null)
                .SelectMany(x => Enumerable.Repeat(x.JoinItemDefinition.Width, x.JoinItemDefinition.Count)).ToList();
            var at = -widths.Sum() / 2;
            var items = new List<CustomJoinItemAnalyzed>();
            foreach (var width in widths)
            {
                items.Add(new CustomJoinItemAnalyzed
                {
                    Symbol = new CustomJoinItemSymbol(symbol, width),
                    TranslationFromZeroXAxis = pivotPoint + direction.Multiply(at + width / 2)
                });
                at += width;
            }
            return items;
        }
    }
}
