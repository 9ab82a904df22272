using System;
using System.IO;
using Autodesk.Revit.DB;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.ElementUtils
{
    /// <summary>
    /// A shared-parameter file of the add-in's own (created when missing) and the definitions
    /// written into it.
    /// </summary>
    public static class SharedParameters
    {
        /// <summary>
        /// The definition to be written: name, type of data, description and group.
        /// </summary>
        public class Definition
        {
            public Definition(string name, ForgeTypeId type, string description, ForgeTypeId group)
            {
                Name = name;
                Type = type;
                Description = description;
                Group = group;
            }

            public string Name { get; set; }
            public ForgeTypeId Type { get; set; }
            public string Description { get; set; }
            public ForgeTypeId Group { get; set; }
            public bool Visible { get; set; }
            public Guid guid { get; set; } = Guid.Empty;
        }

        /// <summary>
        /// The path of the shared-parameter file (a bare name in the application data folder); when create is set and the file is missing (or
        /// overwrite is set) an empty one is written there.
        /// </summary>
        public static string AccessOrCreateSharedParametersFile(string filePath, bool create, bool overwrite, bool readOnly)
        {
            // A bare file name is kept in the application data folder.
            if (!Path.IsPathRooted(filePath))
            {
                filePath = ApplicationData.GetFilePath(filePath);
            }
            if (create && (overwrite || !File.Exists(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                File.WriteAllLines(filePath, new[] { "*GROUP\tID\tNAME", "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP" });
            }
            if (readOnly && File.Exists(filePath))
            {
                File.SetAttributes(filePath, File.GetAttributes(filePath) | FileAttributes.ReadOnly);
            }
            return filePath;
        }

        /// <summary>
        /// Writes the definition into the group of the name (created when missing); the definition
        /// of the same name already there is returned as is.
        /// </summary>
        public static Autodesk.Revit.DB.Definition CreateDefinitionInInformationFile(DefinitionFile definitionFile, string groupName, Definition definition)
        {
            DefinitionGroup group = definitionFile.Groups.get_Item(groupName) ?? definitionFile.Groups.Create(groupName);
            Autodesk.Revit.DB.Definition existing = group.Definitions.get_Item(definition.Name);
            if (existing != null)
            {
                return existing;
            }
            ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(definition.Name, definition.Type)
            {
                Visible = definition.Visible,
                GUID = definition.guid,
                Description = definition.Description ?? string.Empty
            };
            return group.Definitions.Create(options);
        }
    }
}
