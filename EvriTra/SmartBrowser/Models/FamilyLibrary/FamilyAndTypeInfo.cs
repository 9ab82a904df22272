/*
 * Carries an ActionStatus, earlier family and type names, and a category-change flag for one
 * family or type.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    public class FamilyAndTypeInfo
    {
        public ActionStatus action;
        public bool ChangeCategory { get; set; } = false;
        public List<string> OldFamilyName = new List<string>();
        public List<string> OldTypeName = new List<string>();
    }
}
