using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Forms
{
    /// <summary>
    /// This class gets properties of selected elements.
    /// </summary>
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        private double _rotation;

        /// <summary>
        /// This property returns element hand orientation.
        /// </summary>
        public XYZ HandOrientation
        {
            get { return _handOrientation; }
            set { _handOrientation = value; }
        }

        /// <summary>
        /// This property returns element facing orientation.
        /// </summary>
        public XYZ FacingOrientation
        {
            get { return _facingOrientation; }
            set { _facingOrientation = value; }
        }

        /// <summary>
        /// This property returns element rotation.
        /// </summary>
        public double Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        /// <summary>
        /// This property returns host element.
        /// </summary>
        public Element Host
        {
            get { return _host; }
            set { _host = value; }
        }

        /// <summary>
        /// This method initializes all properties of <see cref="SelectedElementsInfo"/> class except
        /// <see cref="FacingOrientation"/>, <see cref="Rotation"/> and <see cref="HandOrientation"/>.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            this._id = id;
            this._insertionPoint = insertionPoint;
            this._host = host;
        }

        /// <summary>
        /// This method initializes all properties of <see cref="SelectedElementsInfo"/> class with all 
        /// parameters.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            this._id = id;
            this._insertionPoint = insertionPoint;
            this._host = host;
            this._facingOrientation = facing;
            this._rotation = rotation;
            this._handOrientation = handOrientation;
        }

        /// <summary>
        /// This property returns insertion point.
        /// </summary>
        public XYZ InsertionPoint
        {
            get { return _insertionPoint; }
            set { _insertionPoint = value; }
        }
        /// <summary>
        /// This property returns element ID.
        /// </summary>
        public ElementId Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
