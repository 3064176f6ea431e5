using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Connection;

namespace GarveDex.Revit.InsertExtensions.Insertion;

/// <summary>
/// A detail of a rule: where it is to go, and once placed, the instance, its host and the face it stands on.
/// </summary>
public abstract class DetailInsertion
{
    public Element Detail { get; protected set; }

    public ElementHost Host { get; protected set; }

    public SDRule Rule { get; protected set; }

    public Face Face { get; protected set; }

    public Line FaceSearchingLine { get; protected set; }

    public ConnectionToElement ConnectToElement { get; set; }

    public double Rotation { get; set; }

    public XYZ Translation { get; set; }

    public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

    public DetailInsertion GetCopy()
    {
        return (DetailInsertion)MemberwiseClone();
    }

    protected void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, Face face, Line faceSearchingLine)
    {
        Detail = detail;
        Host = host;
        Rule = rule;
        Face = face;
        FaceSearchingLine = faceSearchingLine;
    }
}
