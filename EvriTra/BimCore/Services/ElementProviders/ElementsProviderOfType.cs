/*
 * Returns the elements of one Revit type from a document, through the generic value-provider
 * interface, by delegating to a collector utility.
 */
using System;
using System.Collections.Generic;
using EvriTra.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using EvriTra.ElementUtils;

namespace EvriTra.BimCore.Services.ElementProviders;

public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
{
    private Type _type;

    public ElementsProviderOfType(Type type)
    {
        _type = type;
    }

    public List<Element> Provide(Document doc)
    {
        // Each call passes the given document and the type set at construction to the collector
        // utility.
        return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
    }
}
