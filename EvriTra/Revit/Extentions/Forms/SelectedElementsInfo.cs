/*
 * Carries data about one selected Revit element: its id, insertion point and host, plus optional
 * facing and hand orientation vectors and a rotation, with no logic beyond storing and returning
 * what callers set.
 */
using Autodesk.Revit.DB;

namespace EvriTra.Revit.Extentions.Forms {
    public class SelectedElementsInfo {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        /// <summary>
        /// Kept exactly as passed in or set, with no unit conversion or normalisation.
        /// </summary>
        private double _rotation;
        public XYZ HandOrientation {
            get { return _handOrientation; }
            set { _handOrientation = value; }
        }
        public XYZ FacingOrientation {
            get { return _facingOrientation; }
            set { _facingOrientation = value; }
        }
        public double Rotation {
            get { return _rotation; }
            set { _rotation = value; }
        }
        public Element Host {
            get { return _host; }
            set { _host = value; }
        }
       

        /// <summary>
        /// Leaves FacingOrientation and HandOrientation null and Rotation at 0, so a rotation of 0
        /// can't be told apart from one that was never given.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint,Element host) {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }
        /// <summary>
        /// Argument order differs from field order: rotation comes before handOrientation, so
        /// swapping these two calls would not compile-fail only if types matched.
        /// </summary>
        public SelectedElementsInfo(ElementId id,XYZ insertionPoint,Element host,XYZ facing,double rotation,XYZ handOrientation) {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ InsertionPoint {
            get { return _insertionPoint; } 
            set { _insertionPoint = value; } 
        }

        public ElementId Id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
