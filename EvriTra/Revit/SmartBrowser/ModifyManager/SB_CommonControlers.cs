/*
 * Builds the column filter for the family browser: a Common group of fixed fields and a Selected
 * Parameters group whose fields come from an XML file in application data, then loads or creates
 * the saved choice of checked fields and groups. GetFilter drives everything: when the XML list is
 * missing or unreadable it falls back to SetDefaultSelectedParameters, and when no selection was
 * saved it uses SetDefaultFilterSelected. Each fallback hands off to DefaultConfiguration when one
 * is set. The two file names are static, so every instance reads and writes the files named by the
 * most recent constructor call.
 */
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;
using EvriTra.Revit.Extentions.Common.Controls.Modify2.Controllers;
using EvriTra.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class SB_CommonControlers : ElementInfoControler
    {
        #region Fields
        /// <summary>
        /// Static and shared by all instances; the parameterized constructor replaces it, and both
        /// GetFilter and DefaultColumnsInitialization use it as the selected-parameter file name.
        /// </summary>
        public static string selectedParametersFileName = "P_Families.xml";
        public static string groupingFileName = "G_Families.xml";
        #endregion Fields

        #region Constructors
        public SB_CommonControlers()
        {
        }

        /// <summary>
        /// Overwrites both static file names and appends ".xml" when it is missing, so "G_Doors"
        /// becomes "G_Doors.xml" and "G_Doors.xml" stays as it is. EndsWith is case-sensitive here,
        /// so "G_Doors.XML" becomes "G_Doors.XML.xml", and a null name throws at EndsWith.
        /// </summary>
        public SB_CommonControlers(string groupingFileName,
                                   string selectedParametersFileName,
                                   List<ParameterInfo> defaultParameters = null)
        {
            SB_CommonControlers.groupingFileName = groupingFileName;

            if (!SB_CommonControlers.groupingFileName.EndsWith(".xml"))
            {
                SB_CommonControlers.groupingFileName += ".xml";
            }

            SB_CommonControlers.selectedParametersFileName = selectedParametersFileName;

            if (!SB_CommonControlers.selectedParametersFileName.EndsWith(".xml"))
            {
                SB_CommonControlers.selectedParametersFileName += ".xml";
            }

            // Kept for DefaultColumnsInitialization, which turns these entries into Selected
            // Parameters fields when no saved list exists.
            FormDefaultParameters = defaultParameters;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// When set, it replaces both built-in defaults: the default selected parameters and the
        /// default initial selection.
        /// </summary>
        public DefaultConfigurationControler DefaultConfiguration;

        //Used to pass the set of default parameters as data. 
        public List<ParameterInfo> FormDefaultParameters;
        #endregion Properties


        #region Methods
        /// <summary>
        /// Both outputs start as null and the whole body sits in a catch-all. An error before the
        /// filter is assigned gives the caller two nulls, and an error after that can leave filter
        /// set while filterSelected is still null.
        /// </summary>
        public override void GetFilter(out ElementFilter filter,
                                       out ElementFilterSelected filterSelected)
        {
            filter = null;
            filterSelected = null;

            try
            {
                // Create a filter object for the grouping, and add to it.
                //
                ElementFilter elementFilter = new ElementFilter();
                elementFilter.Fields = new List<Field>();
                elementFilter.Groups = new List<Group>();
                elementFilter.SerializationName = groupingFileName;

                // Primary Group
                //
                Group GroupCommon = new Group();
                // Group names are the strings that fields list in GroupCollection and that the
                // selection and the filter control compare against, so "Common" and "Selected
                // Parameters" must match exactly wherever they are used.
                GroupCommon.Name = "Common";
                GroupCommon.mlCode = "globalCaptionCommon";

                elementFilter.Groups.Add(GroupCommon);

                Group groupingSelectedParameters = new Group();
                groupingSelectedParameters.Name = "Selected Parameters";
                groupingSelectedParameters.mlCode = "globalCaptionSelectedParemeters";

                elementFilter.Groups.Add(groupingSelectedParameters);

                // Add the algorithmic or primary fields: ("Path", "Catefory", "Family", "Type", "InsertType", "UnitSystem")
                Field fieldPath = new Field();
                fieldPath.Name = "Path";
                fieldPath.mlCode = "globalCaptionPath";
                fieldPath.GroupCollection = new List<string>();
                fieldPath.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldPath);

                Field fieldCategory = new Field();
                fieldCategory.Name = "Category";
                fieldCategory.mlCode = "globalCaptionCategory";
                fieldCategory.GroupCollection = new List<string>();
                fieldCategory.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldCategory);

                Field fieldFamily = new Field();
                fieldFamily.Name = "Family";
                fieldFamily.mlCode = "globalCaptionfieldFamily";
                fieldFamily.GroupCollection = new List<string>();
                fieldFamily.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldFamily);

                Field fieldType = new Field();
                fieldType.Name = "Type";
                fieldType.mlCode = "globalCaptionType";
                fieldType.GroupCollection = new List<string>();
                fieldType.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldType);

                Field fieldInsertType = new Field();
                fieldInsertType.Name = "InsertType";
                fieldInsertType.mlCode = "globalCaptionInsertType";
                fieldInsertType.GroupCollection = new List<string>();
                fieldInsertType.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldInsertType);

                Field fieldUnitSystem = new Field();
                fieldUnitSystem.Name = "UnitSystem";
                fieldUnitSystem.mlCode = "globalCaptionUnitSystem";
                fieldUnitSystem.GroupCollection = new List<string>();
                fieldUnitSystem.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldUnitSystem);

                Field fieldOmniClassTitle = new Field
                {
                    Name = SBGlobalConstants.ColumnName_OmniClassTitle,
                    mlCode = "globalCaptionOmniClassTitle",
                    GroupCollection = new List<string>()
                };
                fieldOmniClassTitle.GroupCollection.Add(GroupCommon.Name);

                elementFilter.Fields.Add(fieldOmniClassTitle);

                // Selected fields: Deserialize the defult serialization Xml.
                List<ParameterInfo> defaultSelectedListOfParameters = null;
                // A failed read is swallowed and handled like a missing file, which sends the code
                // to the default branch below.
                try
                {
                    defaultSelectedListOfParameters = AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>),
                                                                                      selectedParametersFileName) as List<ParameterInfo>;
                }
                catch { }

                // Each saved ParameterInfo becomes one field in the Selected Parameters group and
                // keeps its name and caption code.
                if (defaultSelectedListOfParameters != null)
                {
                    foreach (ParameterInfo pi in defaultSelectedListOfParameters)
                    {
                        Field field = new Field();
                        field.Name = pi.Name;
                        field.mlCode = pi.mlCode;
                        field.GroupCollection = new List<string>();
                        field.GroupCollection.Add(groupingSelectedParameters.Name);

                        elementFilter.Fields.Add(field);
                    }
                }
                else
                {
                    // No saved list exists, so the defaults come from DefaultConfiguration or from
                    // FormDefaultParameters through DefaultColumnsInitialization.
                    SetDefaultSelectedParameters(groupingSelectedParameters, ref elementFilter);

                    if (FormDefaultParameters != null)
                    {
                        defaultSelectedListOfParameters = FormDefaultParameters;
                    }
                }

                filter = elementFilter;

                //Deserialize Selected
                filterSelected = filter.DeserializeSelected();

                // Initialize the filter selected object
                if (filterSelected == null)
                {
                    // No selection has been saved yet, so the default choice is built and saved.
                    SetDefaultFilterSelected(filter, ref filterSelected);
                }
                else if (filterSelected.Fields.Count == 0)
                {
                    // A saved choice with no fields is replaced by Category, Family and Type under
                    // Common and written back, so the field list does not open with nothing
                    // checked.
                    filterSelected = new ElementFilterSelected();
                    filterSelected.Fields = new List<string>();
                    filterSelected.Groups = new List<string>();

                    filterSelected.Fields.Add("Category");
                    filterSelected.Fields.Add("Family");
                    filterSelected.Fields.Add("Type");

                    if (!filterSelected.Groups.Any(x => x == "Common"))
                    {
                        filterSelected.Groups.Add("Common");
                    }

                    filter.SerializeSelected(filterSelected);
                }
            }
            catch { }
        }

        /// <summary>
        /// Hook for subclasses. By default it defers to DefaultConfiguration when that is set and
        /// to DefaultColumnsInitialization otherwise.
        /// </summary>
        public virtual void SetDefaultSelectedParameters(Group groupingSelectedParameters,
                                                         ref ElementFilter elementFilter)
        {
            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultSelectedParameters(groupingSelectedParameters, ref elementFilter);
            }
            else
            {
                DefaultColumnsInitialization(groupingSelectedParameters, ref elementFilter);
            }
        }

        /// <summary>
        /// Adds one Selected Parameters field for each entry of FormDefaultParameters, if there are
        /// any. It then saves that list to the selected-parameter file, the same file GetFilter
        /// reads first, and saves an empty list when there are no form defaults.
        /// </summary>
        public virtual void DefaultColumnsInitialization(Group groupingSelectedParameters,
                                                         ref ElementFilter elementFilter)
        {
            List<ParameterInfo> parameterInfosDefault = new List<ParameterInfo>();
            if (FormDefaultParameters != null)
            {
                if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
                {
                    parameterInfosDefault = FormDefaultParameters;

                    foreach (ParameterInfo pi in parameterInfosDefault)
                    {
                        Field field = new Field();
                        field.Name = pi.Name;
                        field.mlCode = pi.mlCode;
                        field.GroupCollection = new List<string>();
                        field.GroupCollection.Add(groupingSelectedParameters.Name);

                        elementFilter.Fields.Add(field);
                    }
                }
            }

            AppDomainUtils.ApplicationData.SerializeXml(parameterInfosDefault, selectedParametersFileName);
        }

        /// <summary>
        /// The default initial selection checks Category, Family and Type with the Common group on
        /// and saves it through the filter; DefaultConfiguration replaces this when it is set.
        /// </summary>
        public virtual void SetDefaultFilterSelected(ElementFilter filter,
                                                     ref ElementFilterSelected filterSelected)
        {
            if (DefaultConfiguration != null)
            {
                DefaultConfiguration.SetDefaultFilterSelected(filter, ref filterSelected);
            }
            else
            {
                filterSelected = new ElementFilterSelected();
                filterSelected.Fields = new List<string>();
                filterSelected.Groups = new List<string>();

                filterSelected.Fields.Add("Category");
                filterSelected.Fields.Add("Family");
                filterSelected.Fields.Add("Type");

                filterSelected.Groups.Add("Common");

                filter.SerializeSelected(filterSelected);
            }
        }

        #endregion Methods
    }
}
