/*
 * Purges unused content from a Revit family document and, when the family was given by file path,
 * replaces that file with the purged copy. CleanFamily resolves the document and clears a
 * read-only flag. It then runs the nested-family, line-pattern and material helpers; each manages
 * its own transactions and may recurse into editable nested families through EditFamily, purge
 * them and load them back. Only after those helpers return does CleanFamily open its own
 * transaction, collect which fill patterns and subcategories are referenced, and delete the rest
 * one by one in sub-transactions. PurgeSettingsXML flags pick which passes run and whether
 * referenced items are spared.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.ElementUtils;
using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.Utilities;
using EvriTra.Utilities.Extensions;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;
using EvriTra.ProgressBar;
using MessageBox = System.Windows.Forms.MessageBox;
using IO = System.IO;
using File = System.IO.File;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Revit.UnitUtilities;
using Document = Autodesk.Revit.DB.Document;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser
{
	/// <summary>
	/// Holds no fields; every method works only on the document and settings passed to it.
	/// </summary>
	public class FamilyCleaner
	{
		/// <summary>
		/// Runs the whole purge for one family. familyPath selects file mode: when it is non-empty
		/// the purged result is saved back over that path. With an empty path the document is
		/// purged in place and not saved. deleteBackupFiles decides whether the original file is
		/// discarded or kept under a numbered name.
		/// </summary>
		public void CleanFamily(UIApplication uiApp, Document familyDocument, 
			string familyPath, PurgeSettingsXML cleanSettings, bool deleteBackupFiles)
		{

			// A document passed in is used as is; otherwise it is opened from familyPath, or the
			// active document is taken when the path is empty.
			Document famDoc = familyDocument;
            try
            {
				if (famDoc == null)
				{
					if (!String.IsNullOrEmpty(familyPath))
					{
						famDoc = uiApp.Application.OpenDocumentFile(familyPath);
					}
					else
					{
						famDoc = uiApp.ActiveUIDocument.Document;
					}
				}
            }
            catch
            {
				// Failing to open or reach a document ends the call without any message.
				return;
            }


			// Only family documents can be purged; anything else shows message002 and stops before
			// any change.
			if (!famDoc.IsFamilyDocument)
			{
				MessageBox.Show(Localization.GetString("message002"), AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			try
			{
				// The read-only flag is only cleared in file mode and only when the document's
				// path exists on disk; any failure in this check is ignored and the purge
				// continues.
				if (!string.IsNullOrEmpty(familyPath) && InputOutputUtilities.FileExists(famDoc.PathName))
				{
					IO.FileInfo fileInfo = new IO.FileInfo(famDoc.PathName);
					if (fileInfo.IsReadOnly)
					{
						try
						{
							fileInfo.IsReadOnly = false;
						}
						catch
						{
							// If the flag cannot be cleared, the document is closed without saving
							// and nothing is purged, since the later SaveAs and file moves would
							// need write access.
							famDoc.Close(false);
							return;
						}
					}
				}
			}
			catch
			{
			}

			// Created before the try so the catch can roll it back, but it is only started further
			// down.
			Transaction transaction = new Transaction(famDoc);
			try
			{
				// The progress window runs as a marquee, so no per-item progress is reported.
				Progress.Show(Localization.GetString("messageBoxCaptionSmartBrowser"), true, false);
				Progress.ProgressMargue();
				Progress.SetComment(Localization.GetString("messagePurgeProgress"));
				// Either flag runs the nested-family pass; the two flags then act as separate
				// filters inside it.
				if (cleanSettings.AnnotationSymbols || cleanSettings.NestedFamilies)
				{
					CleanNestedFamilies(famDoc, cleanSettings);
				}
				if (cleanSettings.LinePatterns)
				{
					CollectAndDeleteUnusedLinePatternsFromCategoriesAndSubcategories(famDoc, cleanSettings);	
				}
				if (cleanSettings.Materials)
				{
					CollectAndDeleteUnusedMaterialsAndAssets(famDoc, cleanSettings);
				}
				// Started only after the helper passes, because they start and commit their own
				// transactions on this document and Revit rejects a second open transaction on the
				// same document.
				transaction.Start(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
				// elIdsDict holds fill and line pattern ids found in use, subCategoryElements
				// holds subcategory ids used in this document, and subCategoryElementsFromInst
				// holds subcategory names used inside nested families.
				Dictionary<long, Element> elIdsDict = new Dictionary<long, Element>();
				Dictionary<long, string> subCategoryElements = new Dictionary<long, string>();
				HashSet<string> subCategoryElementsFromInst = new HashSet<string>();
				if (cleanSettings.DeleteUnusedItems)
				{
					try
					{
						UsedElementsIdsExtraction(cleanSettings, famDoc, elIdsDict, subCategoryElements, subCategoryElementsFromInst);
					}
					catch
					{
						// If extraction throws, all three collections are emptied, so no fill
						// pattern or subcategory counts as used and each one is offered for
						// deletion.
						elIdsDict = new Dictionary<long, Element>();
						subCategoryElements = new Dictionary<long, string>();
						subCategoryElementsFromInst = new HashSet<string>();
					}
				}

				if (cleanSettings.FillPatterns)
				{
					FilteredElementCollector fillCol = new FilteredElementCollector(famDoc);
					ICollection<Element> fillPsColl = fillCol.OfClass(typeof(FillPatternElement))
						.ToElements();
					foreach (Element fill in fillPsColl)
					{
						// One sub-transaction per pattern, so a pattern Revit refuses to delete is
						// rolled back alone and the loop moves on to the next.
						SubTransaction subT = new SubTransaction(famDoc);
						subT.Start();
						try
						{
							bool DeleteSymbol = true;
							if (cleanSettings.DeleteUnusedItems)
							{
								// With DeleteUnusedItems off the used set is never consulted, so
								// deletion is attempted for every fill pattern.
								if (elIdsDict.ContainsKey(fill.Id.IntOrLong()))
								{
									DeleteSymbol = false;
								}
							}
							if (DeleteSymbol)
							{
								DocumentUtils.DeleteElement(famDoc, fill.Id);
							}
							subT.Commit();
						}
						catch
						{
							if (subT.GetStatus().Equals(TransactionStatus.Started))
							{
								subT.RollBack();
							}
						}
					}
				}
				if (cleanSettings.SubCategories)
				{
					// Subcategories are visited through every category in the document settings,
					// not only the family's own category.
					foreach (Category category in famDoc.Settings.Categories)
					{
						foreach (Category subCategory in category.SubCategories)
						{
							bool delete = true;
							SubTransaction subT = new SubTransaction(famDoc);
							subT.Start();
							try
							{
								if (cleanSettings.DeleteUnusedItems)
								{
									// A subcategory survives if its id is used here or its name is
									// used in a nested family; names are compared for nested use
									// because ids there belong to a different document.
									if(subCategoryElements.ContainsKey(subCategory.Id.IntOrLong())
										|| subCategoryElementsFromInst.Contains(subCategory.Name))
									{
										delete = false;
									}
								}
								if (delete)
								{
									DocumentUtils.DeleteElement(famDoc, subCategory.Id);
								}
								subT.Commit();
							}
							catch
							{
								if (subT.GetStatus().Equals(TransactionStatus.Started))
								{
									subT.RollBack();
								}
							}
						}
					}
				}
				// The progress window is closed before commit, so any failure after this point
				// reaches the catch with the window already hidden.
				Progress.Hide();
				transaction.Commit();
				if (!string.IsNullOrEmpty(familyPath))
				{
					// The cleaned file is saved beside the original with a "_sa" suffix and then
					// moved over the original path. For Door.rfa, the original is either deleted
					// or renamed to the first free "Door (1).rfa", "Door (2).rfa", ..., and Door_sa.rfa
					// then becomes Door.rfa.
					famDoc.SaveAs(famDoc.PathName.Replace(".rfa", "_sa.rfa"));
					// After SaveAs the document's PathName is the new _sa path, which is captured
					// here before the document is closed.
					string tempPath = famDoc.PathName;
					// The document is closed without saving again, so Revit no longer has the _sa
					// file open when it is moved.
					famDoc.Close(false);
					if (deleteBackupFiles)
					{
						File.Delete(familyPath);
					} else
					{
						string backupPath = familyPath.Replace(".rfa", " (1).rfa");
						// The loop starts at 2 because " (1)" was already tried; for Door.rfa with
						// Door (1).rfa present, the backup becomes Door (2).rfa.
						for (int i = 2; File.Exists(backupPath); i++)
						{
							backupPath = familyPath.Replace(".rfa", " (" + i + ").rfa");
						}
						File.Move(familyPath, backupPath);
					}
					// The purged copy takes the original name only after the original has been
					// deleted or moved aside.
					File.Move(tempPath, familyPath);
				}
			}
			catch (Exception ex)
			{
				if (global::EvriTra.ProgressBar.Progress.IsShown)
				{
					global::EvriTra.ProgressBar.Progress.Hide(true);
				}
				MessageBox.Show(Localization.GetString("messageCleanFamilyFail") + ex.Message, EvriTra.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// A purge helper can fail before the transaction starts, and saving after its commit.
				if (transaction.GetStatus() == TransactionStatus.Started)
				{
					transaction.RollBack();
				}
			}
		}

		/// <summary>
		/// Deletes unused filled region types, family symbols and families in the given document,
		/// recursing first into editable nested families when PurgeInsideNestedFamilies is set.
		/// Returns the ids Revit reports as deleted, including ids from nested documents appended
		/// by recursion. Runs one named transaction, committed and restarted around each nested
		/// edit.
		/// </summary>
		private List<ElementId> CleanNestedFamilies(Document FamilyDocument, PurgeSettingsXML cleanSettings)
		{
			List<FamilySymbol> famToDelete = new List<FamilySymbol>();
			List<Element> filledRegionTypesToDelete = new List<Element>();
			List<ElementId> deletedIds = new List<ElementId>();
			Transaction transaction = new Transaction(FamilyDocument, "Delete unused families");
			transaction.Start();
			// All filled region types are gathered regardless of settings; their instances are
			// gathered only when unused items must be told apart.
			List<Element> allLoadedFRT = new FilteredElementCollector(FamilyDocument).WhereElementIsElementType().OfClass(typeof(FilledRegionType)).ToList();
			List<Element> allLoadedFR = new List<Element>();
			if (cleanSettings.DeleteUnusedItems)
			{
				allLoadedFR = new FilteredElementCollector(FamilyDocument).WhereElementIsNotElementType().OfClass(typeof(FilledRegion)).ToList();
			}
			List<FamilyInstance> nestedFamFromInstances = new List<FamilyInstance>();
			if (cleanSettings.PurgeInsideNestedFamilies)
			{
				// Each placed instance triggers its own edit of its family, so a family placed
				// several times is purged and reloaded that many times.
				nestedFamFromInstances = new FilteredElementCollector(FamilyDocument).WhereElementIsNotElementType().OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
			}
			List<FamilySymbol> allLoadedFamilies = (from x in new FilteredElementCollector(FamilyDocument).WhereElementIsElementType()
													where x is FamilySymbol
													select x as FamilySymbol).ToList();
			IList<FamilyInstance> familyInsts = new List<FamilyInstance>();
			if (cleanSettings.DeleteUnusedItems)
			{
				// With DeleteUnusedItems off this list stays empty, so every symbol counts as
				// unplaced below.
				familyInsts = (from x in new FilteredElementCollector(FamilyDocument).WhereElementIsNotElementType()
							   where x is FamilyInstance
							   select x as FamilyInstance).ToList();
			}

			foreach (FamilyInstance famInstance in nestedFamFromInstances)
			{
				Family fam = famInstance.Symbol.Family;
				if (fam.IsEditable)
				{
					// EditFamily and loading the purged family back cannot run while this document
					// has an open transaction, so the transaction is committed around each recursion
					// and then restarted.
					transaction.Commit();
					Document nestedFamilyDocument = FamilyDocument.EditFamily(fam);
					List<ElementId> deletedIdsFromNestedFams = this.CleanNestedFamilies(nestedFamilyDocument, cleanSettings);
					deletedIds.AddRange(deletedIdsFromNestedFams);
					// Loading the purged nested document back with overwrite options replaces the
					// definition inside this document before the transaction restarts.
					nestedFamilyDocument.LoadFamily(FamilyDocument, new SBFamilyLoadOptionsOvewrite());
					nestedFamilyDocument.Close(false);
					transaction.Start();
				}
			}

			// A filled region type is unused when no filled region instance refers to it by type
			// id.
			for (int i = 0; i < allLoadedFRT.Count; i++)
			{
				if (!allLoadedFR.Any(x => x.GetTypeId().IntOrLong().Equals(allLoadedFRT[i].Id.IntOrLong())))
				{
					// When the document has no filled regions at all, the last type in collector
					// order is kept; with three types and no regions, the first two are deleted
					// and the third stays.
					if (!(allLoadedFR.Count == 0 && i == allLoadedFRT.Count - 1))
					{
						filledRegionTypesToDelete.Add(allLoadedFRT[i]);
					}
				}
			}

            for (int i = 0; i < allLoadedFamilies.Count; i++)
            {
				// A symbol is a candidate when no family instance in this document uses it.
				if(!familyInsts.Any(x => x.Symbol.Id.IntOrLong().Equals(allLoadedFamilies[i].Id.IntOrLong())))
                {
					// The two tests together pick by category: an annotation symbol needs
					// AnnotationSymbols, any other symbol needs NestedFamilies, and a symbol with
					// no category passes both.
					if (cleanSettings.AnnotationSymbols ||
					allLoadedFamilies[i].Category is null
					|| allLoadedFamilies[i].Category.CategoryType != CategoryType.Annotation)
                    {
                        if (cleanSettings.NestedFamilies ||
                        allLoadedFamilies[i].Category is null
                        || allLoadedFamilies[i].Category.CategoryType == CategoryType.Annotation)
                        {
                            famToDelete.Add(allLoadedFamilies[i]);
                        }
                    }
                }
            }
			// Filled region types are deleted before the early return below, so they are removed
			// even when no symbols qualify.
			for (int i = 0; i < filledRegionTypesToDelete.Count; i++)
			{
				deletedIds.AddRange(FamilyDocument.Delete(filledRegionTypesToDelete[i].Id));
			}
			// With no symbols to delete, the transaction is committed with only the filled region
			// deletions.
			if (famToDelete.Count == 0)
			{
				transaction.Commit();
				return deletedIds;
			}
			// Categories collected here are shielded: every unplaced symbol of such a category is
			// kept.
			List<BuiltInCategory> toIgnore = new List<BuiltInCategory>();
			FamilyManager fm = FamilyDocument.FamilyManager;
			foreach (FamilyParameter fp in fm.GetParameters())
			{
				if (MyUnit.IsFamilyTypeForgeId(fp.Definition.GetDataType())
					&& fp.StorageType == StorageType.ElementId)
				{
					// Only the first family type is read for each family-type parameter; values
					// set in other types are not looked at.
					FamilyTypeSetIterator iter = fm.Types.ForwardIterator();
					iter.Reset();
					iter.MoveNext();
					FamilyType type = iter.Current as FamilyType;
					// A family with no types, or a value left unset, points to no element.
					Element e = type == null ? null : FamilyDocument.GetElement(type.AsElementId(fp));
					// The category id of the referenced element is cast directly to
					// BuiltInCategory; elements without a category give INVALID and shield
					// nothing.
					BuiltInCategory bic = e?.Category is null ? BuiltInCategory.INVALID : (BuiltInCategory)e.Category.Id.IntOrLong();
					if (bic != BuiltInCategory.INVALID
						&& !toIgnore.Contains(bic))
					{
						toIgnore.Add(bic);
					}
					iter.Dispose();
				}
			}
			foreach (BuiltInCategory catToIgnore in toIgnore)
			{
				// Symbols of an ignored category are removed one at a time until no match remains.
				FamilySymbol famSybToIgnore = famToDelete
					.FirstOrDefault(x => x.Category.Id.IntOrLong() == (long)catToIgnore);
				while (famSybToIgnore != null)
				{
					famToDelete.Remove(famSybToIgnore);
					famSybToIgnore = famToDelete
						.FirstOrDefault(x => x.Category.Id.IntOrLong() == (long)catToIgnore);
				}
			}
			// famsToDelete gathers each distinct owning family once, while every symbol is deleted
			// on its own and dropped from allLoadedFamilies.
			List<Family> famsToDelete = new List<Family>();
			for (int i = 0; i < famToDelete.Count; i++)
			{
				if (!famsToDelete.Any(x => x.Id.IntOrLong().Equals(famToDelete[i].Family.Id.IntOrLong())))
				{
					famsToDelete.Add(famToDelete[i].Family);
				}
				allLoadedFamilies.Remove(famToDelete[i]);
				deletedIds.AddRange(FamilyDocument.Delete(famToDelete[i].Id));
			}
            foreach (Family familyToDel in famsToDelete)
            {
				bool famSymbolRemained = false;
                foreach (FamilySymbol familySymbol in allLoadedFamilies)
                {
					// A family still has a surviving symbol if any remaining entry in
					// allLoadedFamilies belongs to it.
					if(familySymbol.Family.Id.IntOrLong().Equals(familyToDel.Id.IntOrLong())
						&& !famToDelete.Contains(familySymbol))
                    {
						famSymbolRemained = true;
						break;
                    }
                }
				// The family element itself is deleted only when none of its symbols remain, it
				// has a category, and that category is not annotation; annotation families keep
				// their family element.
				if(!famSymbolRemained
					&& !(familyToDel.FamilyCategory is null)
					&& familyToDel.FamilyCategory.CategoryType != CategoryType.Annotation)
                {
					deletedIds.AddRange(FamilyDocument.Delete(familyToDel.Id));
				}
            }
			transaction.Commit();
			return deletedIds;
		}

		/// <summary>
		/// Walks every non-type element and records the fill and line patterns it references, keyed
		/// by id, into one shared dictionary, while handing each element to
		/// UsedSubcategoriesExtraction. Errors for a single element are swallowed so one bad
		/// element does not stop the scan.
		/// </summary>
		private  static void UsedElementsIdsExtraction(PurgeSettingsXML cleanSettings, Document FamilyDocument,
			Dictionary<long, Element> fillPatterns,	Dictionary<long, string> categoryElements, HashSet<string> categoryElementsFromInst)
		{
			FilteredElementCollector theCollector = new FilteredElementCollector(FamilyDocument);
			ICollection<Element> elsInFam = theCollector.WhereElementIsNotElementType().ToElements();
			foreach (Element el in elsInFam)
			{
				if(el is null)
                {
					continue;
                }
				try
				{
					UsedSubcategoriesExtraction(cleanSettings, FamilyDocument, categoryElements, categoryElementsFromInst, el);
					Element objectType = null;
					try
					{
						objectType = CollectorUtils.GetObjectType(el);
					}
					catch
					{
						objectType = null;
					}

					// Patterns are read from the instance first; when it lacks the background fill
					// parameter, all three parameters are re-read from its type instead, and any
					// the type lacks become null.
					Parameter fillParameter = ParameterUtilsAc.GetParameter(el, BuiltInParameter.COVER_SURF_FG_PATTERN_ID);
					Parameter backFillParameter = ParameterUtilsAc.GetParameter(el, BuiltInParameter.COVER_SURF_BG_PATTERN_ID);
					Parameter linePatternParameter = ParameterUtilsAc.GetParameter(el, BuiltInParameter.IMPORT_LINE_PATTERN);
					if(backFillParameter is null)
                    {
						try
						{
							if (!(objectType is null))
							{
								fillParameter = ParameterUtilsAc.GetParameter(objectType, BuiltInParameter.COVER_SURF_FG_PATTERN_ID);
								backFillParameter = ParameterUtilsAc.GetParameter(objectType, BuiltInParameter.COVER_SURF_BG_PATTERN_ID);
								linePatternParameter = ParameterUtilsAc.GetParameter(objectType, BuiltInParameter.IMPORT_LINE_PATTERN);
							}
						}
						catch
						{
						}
					}

					// Line patterns and fill patterns extraction
					if (!(fillParameter is null))
					{
						try
						{
							// Foreground, background and line pattern ids all land in the same
							// dictionary, which CleanFamily then uses only to decide which fill
							// patterns to keep.
							ElementId fillPatternId = fillParameter.AsElementId();
							if (fillPatternId != null)
							{
								Element fillPatternEl = CollectorUtils.GetElement(FamilyDocument, fillPatternId);
								if (!(fillPatternEl is null)
									&& !fillPatterns.ContainsKey(fillPatternId.IntOrLong()))
								{
									fillPatterns.Add(fillPatternId.IntOrLong(), fillPatternEl);
								}
							}
						}
						catch
						{
						}
					}
					if (!(backFillParameter is null))
					{
						try
						{
							ElementId backFillPatternId = backFillParameter.AsElementId();
							if (backFillPatternId != null)
							{
								Element backFillPatternEl = CollectorUtils.GetElement(FamilyDocument, backFillPatternId);
								if (!(backFillPatternEl is null)
									&& !fillPatterns.ContainsKey(backFillPatternId.IntOrLong()))
								{
									fillPatterns.Add(backFillPatternId.IntOrLong(), backFillPatternEl);
								}
							}
						}
						catch
						{
						}
					}
					if (!(linePatternParameter is null))
					{
						try
						{
							ElementId linePatternId = linePatternParameter.AsElementId();
							if (linePatternId != null)
							{
								Element lineEl = CollectorUtils.GetElement(FamilyDocument, linePatternId);
								if (!(lineEl is null)
									&& !fillPatterns.ContainsKey(linePatternId.IntOrLong()))
								{
									fillPatterns.Add(linePatternId.IntOrLong(), lineEl);
								}
							}
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Deletes materials and their assets that no element uses, after first purging editable
		/// nested families the same way. Each material is deleted in its own transaction, then
		/// unused assets go in one transaction. With DeleteUnusedItems off, nothing is recorded as
		/// used, so deletion is attempted for every material and asset.
		/// </summary>
		private static void CollectAndDeleteUnusedMaterialsAndAssets(Document FamilyDocument,
			PurgeSettingsXML cleanSettings)
		{
			List<FamilyInstance> nestedFamFromInstances = new List<FamilyInstance>();
			if (cleanSettings.PurgeInsideNestedFamilies)
			{
				nestedFamFromInstances = new FilteredElementCollector(FamilyDocument).WhereElementIsNotElementType().OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
			}
			// Nested editable families are purged first, one level at a time, and loaded back before
			// this document's own materials.
			foreach (FamilyInstance famInstance in nestedFamFromInstances)
			{
				Family fam = famInstance.Symbol.Family;
				if (fam.IsEditable)
				{
					Document nestedFamilyDocument = FamilyDocument.EditFamily(fam);
					CollectAndDeleteUnusedMaterialsAndAssets(nestedFamilyDocument, cleanSettings);
					nestedFamilyDocument.LoadFamily(FamilyDocument, new SBFamilyLoadOptionsOvewrite());
					nestedFamilyDocument.Close(false);
				}
			}

			// allMaterialsInFamily keys materials found in use; assetsContainer keys the
			// appearance, structural and thermal asset ids of those materials.
			Dictionary<long, Material> allMaterialsInFamily = new Dictionary<long, Material>();
			HashSet<long> assetsContainer = new HashSet<long>();
			if (cleanSettings.DeleteUnusedItems)
			{
				FilteredElementCollector theCollector = new FilteredElementCollector(FamilyDocument);
				ICollection<Element> elsInFam = theCollector.WhereElementIsNotElementType().ToElements();
				foreach (Element el in elsInFam)
				{
					if (el is null)
					{
						continue;
					}
					// Materials returned here also contribute their assets; those found only
					// through the structural material parameter below record no assets.
					List<Material> materials = CollectorUtils.GetMaterials(el);
					if (!(el is null) && !(materials is null) && materials.Count > 0)
					{
						try
						{
							foreach (Material mat in materials)
							{
								if (!(mat is null) && mat.Id != null
									&& !allMaterialsInFamily.ContainsKey(mat.Id.IntOrLong()))
								{
									allMaterialsInFamily.Add(mat.Id.IntOrLong(), mat);

									var addElementIdToContainer = new Action<ElementId>((x =>
									{
										// The invalid element id has the value -1, so materials
										// without a given asset add nothing for it.
										if (x.IntOrLong() != -1
											&& !assetsContainer.Contains(x.IntOrLong()))
										{
											assetsContainer.Add(x.IntOrLong());
										}
									}));

									addElementIdToContainer(mat.AppearanceAssetId);
									addElementIdToContainer(mat.StructuralAssetId);
									addElementIdToContainer(mat.ThermalAssetId);
								}
							}
						}
						catch
						{
						}
					}
					// The structural material parameter catches materials referenced by parameter
					// rather than returned by GetMaterials.
					Parameter materialParameter = ParameterUtilsAc.GetParameter(el, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
					if (!(materialParameter is null))
					{
						try
						{
							ElementId linePatternId = materialParameter.AsElementId();
							if (linePatternId != null)
							{
								Element materialEl = CollectorUtils.GetElement(FamilyDocument, linePatternId);
								if (!(materialEl is null)
									&& !allMaterialsInFamily.ContainsKey(linePatternId.IntOrLong()))
								{
									allMaterialsInFamily.Add(linePatternId.IntOrLong(), materialEl as Material);
								}
							}
						}
						catch
						{
						}
					}
				}
			}

			FilteredElementCollector matCol = new FilteredElementCollector(FamilyDocument)
				.OfCategory(BuiltInCategory.OST_Materials)
				.OfClass(typeof(Material));
			ICollection<Element> matColl = matCol.ToElements() as ICollection<Element>;
			
			foreach (Element mat in matColl)
			{
				if (mat is null || mat.Id == null)
                {
					continue;
                }
				// A separate transaction per material lets a refused deletion roll back without
				// undoing the others.
				Transaction t = new Transaction(FamilyDocument, "Delete unused Materials");
				t.Start();
				bool delete = true;
				if (allMaterialsInFamily.ContainsKey(mat.Id.IntOrLong()))
				{
					delete = false;
				}
				try
				{
					if (delete)
					{
						DocumentUtils.DeleteElement(FamilyDocument, mat.Id);
					}
					t.Commit();
				}
				catch
				{
					if (t.GetStatus().Equals(TransactionStatus.Started))
					{
						t.RollBack();
					}
				}
			}
			Transaction t1 = new Transaction(FamilyDocument, "Delete unused Material Assets");
			t1.Start();
			// Appearance assets and property set elements are both checked, since structural and
			// thermal assets are stored as property sets.
			List<ElementId> assetsIds = new FilteredElementCollector(FamilyDocument).OfClass(typeof(AppearanceAssetElement)).ToElementIds().ToList();
			assetsIds.AddRange(new FilteredElementCollector(FamilyDocument).OfClass(typeof(PropertySetElement)).ToElementIds());
			for (int i = 0; i < assetsIds.Count; i++)
			{
				if (!assetsContainer.Contains(assetsIds[i].IntOrLong()))
				{
					DocumentUtils.DeleteElement(FamilyDocument, assetsIds[i]);
				}
			}
			t1.Commit();
		}

		/// <summary>
		/// Deletes line patterns not set as the projection line pattern of a few chosen categories
		/// and their subcategories, after first purging editable nested families the same way. Each
		/// deletion runs in its own transaction so a refused one is rolled back alone.
		/// </summary>
		private static void CollectAndDeleteUnusedLinePatternsFromCategoriesAndSubcategories(Document FamilyDocument,
			PurgeSettingsXML cleanSettings)
		{
			List<FamilyInstance> nestedFamFromInstances = new List<FamilyInstance>();
			if (cleanSettings.PurgeInsideNestedFamilies)
			{
				nestedFamFromInstances = new FilteredElementCollector(FamilyDocument).WhereElementIsNotElementType().OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
			}
			foreach (FamilyInstance famInstance in nestedFamFromInstances)
			{
				Family fam = famInstance.Symbol.Family;
				if (fam.IsEditable)
				{
					Document nestedFamilyDocument = FamilyDocument.EditFamily(fam);
					CollectAndDeleteUnusedLinePatternsFromCategoriesAndSubcategories(nestedFamilyDocument, cleanSettings);
					nestedFamilyDocument.LoadFamily(FamilyDocument, new SBFamilyLoadOptionsOvewrite());
					nestedFamilyDocument.Close(false);
				}
			}
			Dictionary<long, Element> linePatternsInFamily = new Dictionary<long, Element>();
			
			if (cleanSettings.DeleteUnusedItems)
			{
				Category generalModels = FamilyDocument.Settings.Categories.get_Item(BuiltInCategory.OST_GenericModel);
				Category lines = FamilyDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
				Category SCODERelevance = FamilyDocument.Settings.Categories.get_Item(BuiltInCategory.OST_SCOREDWallRelevance);
				// The family's own category is looked up by name through its owner family.
				Category FamilyCategory = FamilyDocument.Settings.Categories.get_Item(FamilyDocument.OwnerFamily.FamilyCategory.Name);

				List<Category> famCategories = new List<Category>();
				var addCategory = new Action<Category>((x =>
				{
					if (!(x is null))
						famCategories.Add(x);
				}));
				addCategory(generalModels);
				addCategory(lines);
				addCategory(SCODERelevance);
				addCategory(FamilyCategory);

				foreach (Category category in famCategories)
				{
					// Hidden categories and subcategories are skipped, so patterns only they use
					// are not recorded as kept.
					if (category.IsVisibleInUI)
					{
						ElementId linePatternId = category.GetLinePatternId(GraphicsStyleType.Projection);
						Element linePatternEl = FamilyDocument.GetElement(linePatternId);
						if (!(linePatternEl is null)
							&& !linePatternsInFamily.ContainsKey(linePatternEl.Id.IntOrLong()))
						{
							linePatternsInFamily.Add(linePatternEl.Id.IntOrLong(), linePatternEl);
						}
						foreach (Category subCat in category.SubCategories)
						{
							if (subCat.IsVisibleInUI)
							{
								linePatternId = subCat.GetLinePatternId(GraphicsStyleType.Projection);
								linePatternEl = FamilyDocument.GetElement(linePatternId);
								if (!(linePatternEl is null)
									&& !linePatternsInFamily.ContainsKey(linePatternEl.Id.IntOrLong()))
								{
									linePatternsInFamily.Add(linePatternEl.Id.IntOrLong(), linePatternEl);
								}
							}
						}
					}
				}
			}
			IList<Element> levelsInFam = new FilteredElementCollector(FamilyDocument)
				.WhereElementIsNotElementType().OfClass(typeof(Level)).ToElements();
			// Stays 0 when no level type has a line pattern.
			long levelDefaultHostLP = 0;
			foreach (Element lvl in levelsInFam)
			{
				ElementId id = lvl.GetTypeId();
				Element lvlType = FamilyDocument.GetElement(id);
				if(!(lvlType is null))
                {
					ElementId linePatternId = lvlType.get_Parameter(BuiltInParameter.LEVEL_LINE_PATTERN).AsElementId();
					Element linePattern = FamilyDocument.GetElement(linePatternId);
					if(!(linePattern is null))
                    {
						// Only the first level type with a pattern is taken; the loop stops there.
						levelDefaultHostLP = linePattern.Id.IntOrLong();
						break;
                    }
                }
			}
			// Removing that id from the kept set leaves the level's line pattern open to deletion;
			// with no pattern found, key 0 is removed instead.
			linePatternsInFamily.Remove(levelDefaultHostLP);
			FilteredElementCollector lpFilCol = new FilteredElementCollector(FamilyDocument);
			ICollection<Element> lpPsColl = lpFilCol.OfClass(typeof(LinePatternElement))
				.ToElements();
			foreach (Element lp in lpPsColl)
			{
				Transaction t = new Transaction(FamilyDocument, "Delete unused Line Patterns");
				t.Start();
				bool delete = true;
				try
				{
					// With DeleteUnusedItems off the kept set is empty, so deletion is attempted
					// for every line pattern.
					if (linePatternsInFamily.ContainsKey(lp.Id.IntOrLong()))
					{
						delete = false;
					}
					if (delete)
					{
						DocumentUtils.DeleteElement(FamilyDocument, lp.Id);
					}
					t.Commit();
				}
				catch
				{
					if (t.GetStatus().Equals(TransactionStatus.Started))
					{
						t.RollBack();
					}
				}
			}

		}

		/// <summary>
		/// Records subcategories used by one element: by id when set on the element in this
		/// document, and by name when set on elements inside the element's editable nested family.
		/// Both parts need SubCategories and DeleteUnusedItems, and each part swallows its own
		/// errors.
		/// </summary>
		private static void UsedSubcategoriesExtraction(PurgeSettingsXML cleanSettings, Document FamilyDocument,
			Dictionary<long, string> categoryElements, HashSet<string> categoryElementsFromInst, Element e)
        {
			try
			{
				if (e is FamilyInstance && cleanSettings.SubCategories
					&& cleanSettings.DeleteUnusedItems)
				{
					// nested family
					Family f = (e as FamilyInstance).Symbol.Family;
					if (f.IsEditable)
					{
						// The nested family is opened for reading only and closed without saving,
						// once per instance, so a family placed twice is read twice.
						Document nestedFamDoc = FamilyDocument.EditFamily(f);
						FilteredElementCollector nftheCollector = new FilteredElementCollector(nestedFamDoc);
						ICollection<Element> elsInNFam = nftheCollector.WhereElementIsNotElementType().ToElements();
						foreach (Element el in elsInNFam)
						{
							if (el is null)
							{
								continue;
							}
							try
							{
								Parameter modelCatParam = ParameterUtilsAc.GetParameter(el, BuiltInParameter.FAMILY_ELEM_SUBCATEGORY);
								if (!(modelCatParam is null) && modelCatParam.StorageType.Equals(StorageType.ElementId))
								{
									ElementId modelCatId = modelCatParam.AsElementId();
									if (modelCatId != null)
									{
										Element modelCatel = CollectorUtils.GetElement(nestedFamDoc, modelCatId);
										// Names are stored because subcategory ids in the nested
										// document do not match ids in this document.
										if (!(modelCatel is null) && !categoryElementsFromInst.Contains(modelCatel.Name))
										{
											categoryElementsFromInst.Add(modelCatel.Name);
										}
									}
								}
							}
							catch
							{
							}
						}
						nestedFamDoc.Close(false);
					}
				}
			}
			catch
			{
			}
			try
			{
				if (cleanSettings.SubCategories
					 && cleanSettings.DeleteUnusedItems)
				{
					Parameter modelCatParam = ParameterUtilsAc.GetParameter(e, BuiltInParameter.FAMILY_ELEM_SUBCATEGORY);
					if (!(modelCatParam is null) && modelCatParam.StorageType.Equals(StorageType.ElementId))
					{
						ElementId modelCatId = modelCatParam.AsElementId();

						// element with subcategories
						if (modelCatId != null
							&& !categoryElements.ContainsKey(modelCatId.IntOrLong()))
						{
							Element modelCatel = CollectorUtils.GetElement(FamilyDocument, modelCatId);
							if (!(modelCatel is null) && !categoryElements.ContainsKey(modelCatId.IntOrLong()))
							{
								categoryElements.Add(modelCatId.IntOrLong(), modelCatel.Name);
							}
						}
					}
				}
			}
			catch
			{
			}
		
		}
	}
}
