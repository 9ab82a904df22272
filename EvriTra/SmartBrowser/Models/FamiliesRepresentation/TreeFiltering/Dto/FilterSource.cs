/*
 * Where a tree filter's values come from: predefined, a parameter, custom, or a type parameter.
 */
namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto
{
    public enum FilterSource
    {
        Predefined,
        Parameter,
        Custom,
        TypeParameter
    }
}
