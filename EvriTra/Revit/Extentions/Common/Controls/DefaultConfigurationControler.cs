/*
 * Supplies a browser's fallback setup. The default fields are added to an ElementFilter under one
 * group, and the default grouping fields and checked groups become a new ElementFilterSelected
 * that is saved at once to the filter's grouping file.
 */
using System.Collections.Generic;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Default columns and grouping of a browser when the user has saved none.
    /// </summary>
    public class DefaultConfigurationControler
    {
        public List<Field> DefaultSelectedParameters = new List<Field>();

        public List<string> DefaultGroupingFields = new List<string>();

        public List<string> DefaultGroups = new List<string>();

        public virtual void SetDefaultSelectedParameters(Group groupingSelectedParameters, ref ElementFilter elementFilter)
        {
            foreach (Field field in DefaultSelectedParameters)
            {
                // Each default field's group list is replaced, so the field belongs only to the
                // given group, and those same Field objects go into the filter.
                field.GroupCollection = new List<string> { groupingSelectedParameters.Name };
                elementFilter.Fields.Add(field);
            }
        }

        public virtual void SetDefaultFilterSelected(ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            // The defaults are copied, so later edits of this choice leave them unchanged, and the
            // caller's variable is replaced through ref.
            filterSelected = new ElementFilterSelected
            {
                Fields = new List<string>(DefaultGroupingFields),
                Groups = new List<string>(DefaultGroups)
            };
            filter.SerializeSelected(filterSelected);
        }
    }
}
