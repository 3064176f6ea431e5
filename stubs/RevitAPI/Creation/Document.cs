// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    /// <summary>Creates elements in its model document (DB.Document.Create): dimensions, detail curves, reference planes, family instances.</summary>
    public class Document : ItemFactoryBase
    {
        /// <summary>A dimension of the document's first linear dimension type.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            NewDimension(view, line, references, Model.Elements.OfType<DimensionType>().FirstOrDefault(t => t.StyleType == DimensionStyleType.Linear));

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            var dimension = new Dimension(view, line, references) { Category = Model.Settings.Categories[BuiltInCategory.OST_Dimensions] };
            dimension.SetTypeId(dimensionType?.Id);
            return Model.New(dimension);
        }

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve) =>
            Model.New(new DetailCurve { OwnerViewId = view.Id, Location = new LocationCurve(geometryCurve) });

        /// <summary>A reference plane through the line from bubbleEnd to freeEnd, spanned by it and cutVec.</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) =>
            Model.New(new ReferencePlane
            {
                Plane = Plane.CreateByNormalAndOrigin(freeEnd.Subtract(bubbleEnd).CrossProduct(cutVec), bubbleEnd),
                OwnerViewId = pView?.Id ?? ElementId.InvalidElementId
            });

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), level, level, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, level, structuralType);

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationCurve(curve), level, level, structuralType);

        /// <summary>An instance on the referenced face (or plane), its hand along referenceDirection.</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            var normal = reference.GeometryObject is Face face ? Normal(face, location) : (reference.GeometryObject as Plane)?.Normal;
            return OnFace(Place(symbol, new LocationPoint(location), Model.GetElement(reference), null, StructuralType.NonStructural), reference, normal, referenceDirection);
        }

        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol) =>
            OnFace(Place(symbol, new LocationPoint(location), Model.GetElement(face.Reference), null, StructuralType.NonStructural),
                face.Reference, Normal(face, location), referenceDirection);

        public FamilyInstance NewFamilyInstance(Face face, Line position, FamilySymbol symbol) =>
            OnFace(Place(symbol, new LocationCurve(position), Model.GetElement(face.Reference), null, StructuralType.NonStructural),
                face.Reference, Normal(face, position.GetEndPoint(0)), position.Direction);

        private FamilyInstance Place(FamilySymbol symbol, Location location, Element host, Level level, StructuralType structuralType)
        {
            var instance = new FamilyInstance
            {
                Category = symbol.Category,
                Location = location,
                Host = host,
                LevelId = level?.Id ?? ElementId.InvalidElementId,
                StructuralType = structuralType
            };
            instance.SetTypeId(symbol.Id);
            return Model.New(instance);
        }

        /// <summary>Orients an instance on a face: hand along the direction given, facing so that hand x facing is the face normal.</summary>
        private static FamilyInstance OnFace(FamilyInstance instance, Reference face, XYZ normal, XYZ handDirection)
        {
            instance.HostFace = face;
            if (normal == null) return instance;
            instance.HandOrientation = handDirection.Normalize();
            instance.FacingOrientation = normal.CrossProduct(instance.HandOrientation).Normalize();
            return instance;
        }

        private static XYZ Normal(Face face, XYZ point)
        {
            var projection = (face ?? throw new ArgumentNullException(nameof(face))).Project(point);
            return projection == null ? null : face.ComputeNormal(projection.UVPoint);
        }

        /// <summary>A model curve drawn on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane) =>
            Model.New(new ModelCurve { Location = new LocationCurve(curve) });

        internal Document(Autodesk.Revit.DB.Document document) { Model = document; }

        /// <summary>The document whose Create this is; new elements go there.</summary>
        internal Autodesk.Revit.DB.Document Model { get; }
    }
}
