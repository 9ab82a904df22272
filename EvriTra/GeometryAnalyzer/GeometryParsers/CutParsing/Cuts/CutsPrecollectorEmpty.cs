/*
 * Ignores the element and faces it is given and returns the settable Cuts list, which stays empty
 * unless assigned.
 */
using System.Collections.Generic;
using EvriTra.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EvriTra.GeometryAnalyzer.Models;

namespace EvriTra.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsPrecollectorEmpty : ICutsPrecollector
{
  public List<CutInfo> Cuts { get; set; } = new ();
  public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur)
  {
    // Returns the stored list itself rather than a copy.
    return this.Cuts;
  }
}
