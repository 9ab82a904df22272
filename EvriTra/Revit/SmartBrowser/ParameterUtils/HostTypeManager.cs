/*
 * Maps a family's Revit hosting behavior to the local HostType enumeration.
 */
#region Namespaces
using EvriTra.ElementUtils;
using Autodesk.Revit.DB;
using System;
#endregion

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public class HostTypeManager
    {
        /// <summary>
        /// The numbers are explicit, so the enum values remain stable integers; Point is -1 and the
        /// others run from 1 to 7.
        /// </summary>
        public enum HostType
        {
            Point = -1,
            Ceiling = 1,
            Floor = 2,
            Roof = 3,
            Wall = 4,
            Line = 5,
            Face = 6,
            AreaPlan = 7,
        }

        /// <summary>
        /// Reads the hosting behavior of the document's owner family and maps it through the
        /// overload below; only the document argument is used.
        /// </summary>
        public static HostType GetFamilyHostType(Document oFamilyDocument, FamilyManager oFamilyManager, Boolean close = true)
        {
            return GetFamilyHostType(HostUtils.GetFamilyHostingBehavior(oFamilyDocument.OwnerFamily));
        }

        public static HostType GetFamilyHostType(FamilyHostingBehavior fbh)
        {
            // None and any hosting behavior not listed here fall back to HostType.Point.
            switch (fbh)
            {
                case FamilyHostingBehavior.None:
                    return HostType.Point;
                case FamilyHostingBehavior.Ceiling:
                    return HostType.Ceiling;
                case FamilyHostingBehavior.Face:
                    return HostType.Face;
                case FamilyHostingBehavior.Floor:
                    return HostType.Floor;
                case FamilyHostingBehavior.Roof:
                    return HostType.Roof;
                case FamilyHostingBehavior.Wall:
                    return HostType.Wall;
            }
            return HostType.Point;
        }
    }
}
