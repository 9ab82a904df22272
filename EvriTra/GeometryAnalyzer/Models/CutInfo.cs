/*
 * An empty class that declares no fields, properties or methods.
 */
namespace EvriTra.GeometryAnalyzer.Models;

public class CutInfo
{
}
