/*
 * Helpers for a family library held as a Families object whose Family list holds oFamily entries.
 * The library is loaded from a local XML file or a URL, chosen by the user or given as a path; a
 * failed load gives null. GetRootFoldersAndCheckForSynchronization first collects the library's
 * root folders, then uses them to scan disk for unlisted .rfa files, then compares each listed
 * file's last write day with its stored date. Those checks only ever set the caller's flags to
 * true and never reset them. Other helpers derive folder lists, per-type parameter maps and
 * matching entries from a reloaded library.
 */
using EvriTra.ElementUtils;
using EvriTra.ProgressBar;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.Repositiries;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.Extensions;
using EvriTra.Utilities.WebUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;


namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
	public static class FamiliesUtils
	{
		/// <summary>
		/// OrderBy is stable, so families with the same ParentFolderName keep their earlier
		/// relative order; the list is replaced by a new sorted list, not sorted in place.
		/// </summary>
		public static void OrderFamiliesByFolderParentName(Families families)
		{
			if (families != null && families.Family != null && families.Family.Count > 0)
			{
				families.Family = families.Family.OrderBy(kv => kv.ParentFolderName).ToList();
			}
		}

		/// <summary>
		/// Returns the first family whose name equals text exactly and whose PNGPath occurs inside
		/// path, or null when none matches; an exception such as a null FamilyName ends the search
		/// and yields null.
		/// </summary>
		public static oFamily GetSelectedFamily(this string text, string path, List<oFamily> families)
		{
			oFamily result = null;
			if (families != null && families.Count > 0)
			{
				try
				{
					for (int i = 0; i < families.Count; i++)
					{
						if (families[i].FamilyName.Equals(text) && path.Contains(families[i].PNGPath))
						{
							result = families[i];
							break;
						}
					}
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Asks for a library file and opens it; null when the user cancels or the file cannot be read.
		/// </summary>
		public static Families OpenFamiliesLibraryChosenByUser(string title, out string path)
		{
			// Set before the dialog opens, so a cancel leaves the caller with a null path as well
			// as a null result.
			path = null;
			using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog { Filter = "XML (*.xml)|*.xml", Title = title })
			{
				if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return null;
				}
				path = openFileDialog.FileName;
			}
			return OpenFamiliesLibraryFromPath(path, true);
		}

		/// <summary>
		/// Accepts either an existing file or a valid URL; anything else, including an exception
		/// from those checks, returns null without a message.
		/// </summary>
		public static Families OpenFamiliesLibraryFromPath(string path, bool showMessage = true)
		{
			Families result = null;
			try
			{
				if (InputOutputUtilities.FileExists(path) || URLUtils.IsValidURL(path))
				{
					try
					{
						result = FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque(path);
					}
					catch(Exception ex)
					{
						if (showMessage)
						{
							// The progress window is hidden before the message box is shown.
							if (Progress.IsShown)
							{
								Progress.Hide();
							}
							string componentDisplayName = ConfigAppDomain.GetComponentDisplayName();
							System.Windows.Forms.MessageBox.Show(
								string.Format(Ac.Mui.Localization.GetString("messageCouldNotDeserializeXMLFile"), 
								componentDisplayName, path, ex.Message),
								componentDisplayName,
								System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Hand);
						}
						result = null;
					}
				}
			}
			catch
			{
			}
			return result;
		}

		public static XmlInformation GetXMLInformationFromXMLByLinque(string path)
		{
			XmlInformation xmlInformation = null;
			try
			{

				// The query below is deferred, so a missing child element throws from .Value
				// during Count() or First(), inside this try, and the method returns null. Only
				// the first XmlInformation element is used; First() re-runs the query for each
				// property.
				XDocument xDocument = XDocument.Load(path);

				if (xDocument != null)
				{
					var families = 
						from x in xDocument.Descendants("XmlInformation") 
						select new
						{
							version = x.Element("Version").Value,
							companyName = x.Element("CompanyName").Value,
							personCreated = x.Element("PersonCreated").Value,
							personModified = x.Element("PersonModified").Value,
							dateCreated = x.Element("DateCreated").Value,
							dateModified = x.Element("DateModified").Value,
							modificationDescription = x.Element("ModificationDescription").Value,
							shortDescription = x.Element("ShortDescription").Value
						};

					if (families != null && families.Count() > 0)
					{
						xmlInformation = new XmlInformation
						{
							Version = families.First().version,
							CompanyName = families.First().companyName,
							PersonCreated = families.First().personCreated,
							PersonModified = families.First().personModified,
							DateCreated = families.First().dateCreated,
							DateModified = families.First().dateModified,
							ModificationDescription = families.First().modificationDescription,
							ShortDescription = families.First().shortDescription
						};
					}
				}
			}
			catch
			{
			}
			return xmlInformation;
		}

		/// <summary>
		/// Order matters: the root folders extracted first feed the disk scan for new files. The
		/// three flags are only raised, so their incoming values survive when nothing is found;
		/// setting families to null affects only this local copy.
		/// </summary>
		public static List<string> GetRootFoldersAndCheckForSynchronization(Families families, ref string lastRootFolderEntry, ref bool updateLibrary, ref bool addNewFiles, ref bool notFoundFiles)
		{
			List<string> result = new List<string>();
			lastRootFolderEntry = string.Empty;
			if (families != null && families.Family != null && families.Family.Count > 0)
			{
				ExtractRootFoldersAndLastRootFolderFromFamilies(ref lastRootFolderEntry, ref result, families);
				CheckRootFoldersAndFamiliesForSynchronization(result, families, ref addNewFiles);
				CheckFamiliesForSynchronization(families, ref updateLibrary, ref notFoundFiles);
				families = null;
			}
			return result;
		}

		/// <summary>
		/// Stops at the first existing file that needs updating, so missing files later in the list
		/// are not reported. A family counts as updated when its file's last write day differs from
		/// its parsable DateModified day, or the days match but FamilyParameters is null. An
		/// unparsable date skips the family.
		/// </summary>
		public static void CheckFamiliesForSynchronization(Families families, ref bool updatedFamilies, ref bool notExistingFiles)
		{
			try
			{
				if (families != null && families.Family != null)
				{
					foreach (oFamily item in families.Family)
					{
						if (InputOutputUtilities.FileExists(item.Path))
						{
							DateTime lastWriteTime = InputOutputUtilities.GetLastWriteTime(item.Path);
							DateTime result = DateTime.MinValue;
							if (!DateTime.TryParse(item.DateModified, out result))
							{
								continue;
							}
							if (lastWriteTime.Date.Equals(result.Date) && item.FamilyParameters != null)
							{
								continue;
							}
							updatedFamilies = true;
							break;
						}
						// Reached only when the file does not exist.
						notExistingFiles = true;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public static void CheckRootFoldersAndFamiliesForSynchronization(List<string> rootFolders, Families families, ref bool synchronize)
		{
			if (families != null && families.Family != null)
			{
				foreach (string rootFolder in rootFolders)
				{
					if (!string.IsNullOrWhiteSpace(rootFolder) && Directory.Exists(rootFolder))
					{
						// Directory.GetFiles is not wrapped in a try here, so an error while
						// listing a folder reaches the caller.
						string[] files = Directory.GetFiles(rootFolder, "*.rfa", SearchOption.AllDirectories);
						if (files.Count() > 0)
						{
							string[] array = files;
							foreach (string item in array)
							{
								// The root is removed before the "archive" test, so only
								// subfolders below the root count. For root C:\Lib and
								// C:\Lib\Archive\Old\x.rfa, "\archive\old" contains "archive" and
								// the file is skipped. Backup files are skipped too.
								if (InputOutputUtilities.FileExists(item) && !Path.GetDirectoryName(item).Replace(rootFolder, "").ToLower().Contains("archive") && !CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile(item))
								{
									// Matching is by exact, case-sensitive path string; an empty
									// library never triggers synchronization.
									if (!CollectionUtils.IsNullOrEmptyIList(families?.Family) && !families.Family.Any(f => f.Path == item))
									{
										synchronize = true;
										return;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds each distinct, sorted, non-empty root folder to rootFolders, keeping entries
		/// already there. lastRootFolderEntry becomes the root of the last family in list order,
		/// not in sorted order.
		/// </summary>
		public static void ExtractRootFoldersAndLastRootFolderFromFamilies(ref string lastRootFolderEntry, ref List<string> rootFolders, Families families)
		{
			try
			{
				var source = from k in (from family in families.Family
										where !string.IsNullOrEmpty(family.RootFolder)
										select family.RootFolder).Distinct()
							 orderby k
							 select k;
				try
				{
					var value = (from family in families.Family
								 where !string.IsNullOrEmpty(family.RootFolder)
								 select family.RootFolder).Last();
					if (value != null && value.Count() > 0)
					{
						lastRootFolderEntry = value.ToString();
					}
				}
				catch
				{
				}
				if (source != null)
				{
					foreach (var item in source)
					{
						if (!rootFolders.Contains(item))
						{
							rootFolders.Add(item);
						}
					}
				}
			}
			catch
			{
				// Any other failure, such as a null families argument, hands back a new empty list
				// through the ref parameter.
				rootFolders = new List<string>();
			}
		}

		/// <summary>
		/// Collects the distinct parent directories of all PNG and DWFX paths in first-seen order;
		/// returns null when there are no families.
		/// </summary>
		public static List<string> GetPngDwfPaths(Families OFamily)
		{
			List<string> list = null;
			if (OFamily != null && OFamily.Family != null && OFamily.Family.Count > 0)
			{
				var enumerable = from fam in OFamily.Family
								 select new
								 {
									 png = fam.PNGPath,
									 dwf = fam.DWFXPath
								 };
				if (enumerable != null && enumerable.Count() > 0)
				{
					list = new List<string>();
					{
						foreach (var item in enumerable)
						{
							if (item != null)
							{
								if (!string.IsNullOrWhiteSpace(item.png) && !list.Contains(Path.GetDirectoryName(item.png)))
								{
									list.Add(Path.GetDirectoryName(item.png));
								}
								if (!string.IsNullOrWhiteSpace(item.dwf) && !list.Contains(Path.GetDirectoryName(item.dwf)))
								{
									list.Add(Path.GetDirectoryName(item.dwf));
								}
							}
						}
						return list;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the entries from the library at originalFilePath whose Path matches a
		/// non-Missing family in families, in the order of families. If the original fails to load,
		/// each lookup throws inside the inner try and the list stays empty.
		/// </summary>
		public static List<oFamily> ExtractedUpdatedFamiliesFromOriginalLibrary(string originalFilePath, Families families)
		{
			List<oFamily> list = new List<oFamily>();
			try
			{
				Families families2 = OpenFamiliesLibraryFromPath(originalFilePath);
				foreach (oFamily family in families.Family)
				{
					if (family != null)
					{
						oFamily oFamily = null;
						try
						{
							if (family.FamilyStatus == null || (family.FamilyStatus != null && family.FamilyStatus.action != ActionStatus.Missing))
							{
								oFamily = families2.Family.Where(f => f.Path == family.Path).FirstOrDefault();
							}
						}
						catch
						{
						}
						if (oFamily != null)
						{
							list.Add(oFamily);
						}
					}
				}
			}
			catch
			{
			}
			return list;
		}

		/// <summary>
		/// Maps family Path, then type name, to that type's parameters followed by the family's
		/// FamilyParameters. Duplicate paths and type names keep their first occurrence, and
		/// families without types get no entry. A null Path or any other outer failure makes the
		/// whole result null.
		/// </summary>
		public static Dictionary<string, Dictionary<string, List<ParameterData>>> GetFamilyTypesParameterInfoForModify(Families families)
		{
			Dictionary<string, Dictionary<string, List<ParameterData>>> result = null;
			try
			{
				if (families != null && families.Family != null && families.Family.Count > 0)
				{
					result = new Dictionary<string, Dictionary<string, List<ParameterData>>>();
					foreach (oFamily item in families.Family)
					{
						if (item.Types != null && item.Types.Count > 0 && !result.ContainsKey(item.Path))
						{
							result.Add(item.Path, new Dictionary<string, List<ParameterData>>());
							foreach (oType type in item.Types)
							{
								if (type != null && !result[item.Path].ContainsKey(type.Name))
								{
									// The stored list is a copy of the type's Parameters list, so the
									// AddRange below leaves the type's own list as it is.
									result[item.Path].Add(type.Name, type.Parameters?.ToList());
									try
									{
										if (!item.FamilyParameters.IsNullOrEmptyIList())
										{
											// When the type's Parameters is null the stored value
											// is null; this AddRange then throws, the catch
											// swallows it, and the entry stays null.
											result[item.Path][type.Name].AddRange(item.FamilyParameters);
										}
									}
									catch
									{
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				result = null;
			}
			return result;
		}

		public static void GetAllParameterNamesWithAllParameterDataForThem(Families families, ref Dictionary<string, List<ParameterData>> paramaterNames, bool addParamNameIfGuidIsDifferent = false)
		{
			// A null families argument throws here, since no check is made before Family is read.
			oFamilyUtils.GetAllParameterNamesWithAllParameterDataForThem(families.Family, ref paramaterNames, addParamNameIfGuidIsDifferent);
		}

		private static void FindCommonParametersForConfiguration(Families families)
		{
		}

		/// <summary>
		/// Keeps each distinct name found, by exact Equals, in at least one type of every family
		/// that has types; families without types never rule a name out. With names [A, B, A],
		/// where family one has A and family two has only B, both names drop out and null is
		/// returned.
		/// </summary>
		private static List<string> FindCommonParameters(Families families, List<string> paramaterNames)
		{
			List<string> list = null;
			if (paramaterNames != null && paramaterNames.Count > 0)
			{
				List<string> list2 = paramaterNames.Select((string p) => p).Distinct().ToList();
				if (list2 != null && list2.Count > 0)
				{
					foreach (string item in list2)
					{
						bool flag = true;
						foreach (oFamily family in families.Family)
						{
							if (family.Types != null && family.Types.Count > 0)
							{
								bool flag2 = false;
								foreach (oType type in family.Types)
								{
									if (type.Parameters != null && type.Parameters.Count > 0)
									{
										foreach (ParameterData parameter in type.Parameters)
										{
											if (parameter.ParameterName.Equals(item))
											{
												flag2 = true;
												break;
											}
										}
										if (flag2)
										{
											break;
										}
									}
								}
								if (!flag2)
								{
									flag = false;
									break;
								}
							}
						}
						if (flag)
						{
							if (list == null)
							{
								list = new List<string>();
							}
							list.Add(item);
						}
					}
				}
			}
			return list;
		}
	}
}
