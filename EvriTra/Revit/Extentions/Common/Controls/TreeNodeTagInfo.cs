/*
 * Holds the values attached to a tree node: a category id, a type id, an optional family id and a
 * preview bitmap, each readable and replaceable through a property.
 */
using System.Drawing;
using Autodesk.Revit.DB;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// TreeNode.Tag instance with Category,Type and Preview Image
    /// </summary>
    public class TreeNodeTagInfo
    {
        private ElementId _categoryId;
        private Bitmap _previewImage;
        private ElementId _typeId;
        /// <summary>
        /// Stays null when the three-argument constructor is used, since only the four-argument one
        /// assigns it.
        /// </summary>
        private ElementId _familyId;

        /// <summary>
        /// Flag to show, that there is no preview image
        /// </summary>
        public bool NoImage { get; set; }

        public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _previewImage = image;
        }
        
        /// <summary>
        /// The family id comes second, before the type id, so the argument order differs from the
        /// shorter constructor.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _familyId = famId;
            _previewImage = image;
        }

        public ElementId TypeId {
            get { return _typeId; }
            set { _typeId = value; }
        }

        public ElementId FamilyId {
            get { return _familyId; }
            set { _familyId = value; }
        }

        /// <summary>
        /// Setting this does not change NoImage; the flag and the bitmap are kept separately.
        /// </summary>
        public Bitmap PreviewImage {
            get { return _previewImage; }
            set { _previewImage = value; }
        }

        public ElementId CategoryId {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
    }
}
