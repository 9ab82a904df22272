/*
 * Loads library XmlInformation and shows it for viewing or editing in a modal dialog. Provide
 * either wraps an object passed in args, or loads one from a cloud bucket or a local XML file,
 * chosen by the LibraryStorageType entry. In read mode a loaded object is returned with no dialog.
 * Otherwise the dialog edits it through the same repository and returns the edited model on OK, or
 * null.
 */
using System;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Global;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.Views.LibraryInformation;
using EvriTra.SmartBrowser.UI.ViewModels.LibraryInformation;
using EvriTra.Utilities.WebUtils;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.DAL;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Wpf.Extensions.WraperBase;

namespace EvriTra.SmartBrowser.BusinessLogic.XmlInformationProviders
{
	public class XmlInformationProvider : IXmlInformationProvider, IValueProvider<XmlInformationProviderArgs, XmlInformation>
	{
		public XmlInformation Provide(XmlInformationProviderArgs args)
		{
			FormState uiMode = args.UiMode;
			IRepository<XmlInformation> repository = null;
			// A supplied object skips both loading and the read-mode shortcut, so the dialog is
			// always shown for it, using args.UiMode.
			if (args.XmlInfo != null)
			{
				repository = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
			}
			else
			{
				var bucketType = LibraryStorageType.LocalLibrary;
				object value = LibraryStorageType.LocalLibrary;
				if (args.ExtendedProperties.TryGetValue("LibraryStorageType", out value))
				{
					// A missing key keeps LocalLibrary, while a stored name that is not in the
					// enum makes Enum.Parse throw.
					bucketType = (LibraryStorageType)Enum.Parse(typeof(LibraryStorageType), value.ToString());
				}
				if (bucketType == LibraryStorageType.CloudLibrary)
				{
					XmlCloudReader<XmlInformation> xmlCloudReader = new XmlCloudReader<XmlInformation>();
					xmlCloudReader.Url = URLUtils.RTrim(args.Path);
					xmlCloudReader.BucketName = URLUtils.LastPart(args.Path);
					xmlCloudReader.ElementName = "XmlInformation";
					xmlCloudReader.Api = ApiClient.GetInstance().SetLogger(Logger.GetInstance());
					xmlCloudReader.SetProperties(args.ExtendedProperties);
					repository = new XmlCloudRepository<XmlInformation>(URLUtils.RTrim(args.Path), xmlCloudReader, new XmlInformationDefaultFactory(),null,null,null);
					repository.SetAccessMode(args.Mode);
					// Set before Load runs; it only replaces an existing ID entry, so without that
					// key the new bucket id is not kept.
					xmlCloudReader.OnIdChanged = delegate(string bucketId)
					{
						if (args.ExtendedProperties.ContainsKey("ID"))
						{
							args.ExtendedProperties["ID"] = bucketId;
						}
					};
				}
				else
				{
					repository = XmlFileRepository<XmlInformation>.Create(args.Path).SetReader(new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation")).SetDefaultProvider(new XmlInformationDefaultFactory()).SetAccessor(args.Mode);
				}
				XmlInformation xmlInformation = repository.Load();
				if (args.Mode == AccessType.Read)
				{
					return xmlInformation;
				}
				// Empty loaded data opens the dialog in Add mode, whatever args.UiMode was.
				if (xmlInformation.IsEmpty())
				{
					uiMode = FormState.Add;
				}
			}
			FileInformationView fileInformationView = new FileInformationView(new FileInformationViewModel(new MessageDialogService(), repository, uiMode));
			bool? dialogResult = fileInformationView.ShowDialog();
			// Cancel or close returns false or null, and the method then returns null.
			if (dialogResult.HasValue && dialogResult.Value)
			{
				return ((fileInformationView.DataContext as FileInformationViewModel).FileInformation as ModelWrapper<XmlInformation>).Model;
			}
			return null;
		}
	}
}
