/*
 * Records a material together with the saved document it came from, and later finds it again by
 * UniqueId, then Id, then name, in the given document or another open one.
 */
using EvriTra.ElementUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.Extensions;
using Autodesk.Revit.DB;


namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
	public class MaterialInfoUtils
	{
		/// <summary>
		/// Returns null for a null material, a document whose path is not an existing file, or any
		/// exception.
		/// </summary>
		public static MaterialInfo Create(Material mat)
		{
			try
			{
				if (mat != null && InputOutputUtilities.FileExists(mat.Document.PathName))
				{
					return new MaterialInfo
					{
						Id = mat.Id.IntOrLong(),
						UID = mat.UniqueId,
						Name = mat.Name,
						DocumentFromPath = mat.Document.PathName
					};
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Falls back to every open document when the material is not in doc, including doc itself
		/// again. For a family document only family documents are searched. sourceDoc is set only
		/// when the fallback finds the material.
		/// </summary>
		public static Material GetMaterial(Document doc, ref Document sourceDoc, MaterialInfo matIfo)
		{
			try
			{
				Material material = FindMaterialInDoc(doc, matIfo);
				if (material == null && doc.Application.Documents.Size > 1)
				{
					foreach (Document document in doc.Application.Documents)
					{
						if (!doc.IsFamilyDocument || document.IsFamilyDocument)
						{
							material = FindMaterialInDoc(document, matIfo);
							if (material != null)
							{
								sourceDoc = document;
								break;
							}
						}
					}
				}
				return material;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// A UniqueId or Id hit counts only when its name also matches; otherwise the first
		/// material with that name is taken.
		/// </summary>
		private static Material FindMaterialInDoc(Document doc, MaterialInfo matInfo)
		{
			Material material = null;
			if (!string.IsNullOrWhiteSpace(matInfo.UID))
			{
				material = (CollectorUtils.GetElement(doc, matInfo.UID) as Material);
			}
			if (material != null && material.Name != matInfo.Name)
			{
				material = null;
			}
			if (material == null)
			{
				material = (CollectorUtils.GetElement(doc, matInfo.Id) as Material);
				if (material != null && material.Name != matInfo.Name)
				{
					material = null;
				}
			}
			if (material == null)
			{
				material = CollectorUtils.GetMaterials(doc).Find((Material x) => x.Name == matInfo.Name);
			}
			return material;
		}
	}
}
