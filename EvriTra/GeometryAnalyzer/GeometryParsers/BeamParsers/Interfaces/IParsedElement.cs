/*
 * An empty marker interface that declares no members for implementers.
 */
namespace EvriTra.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IParsedElement
{
}
