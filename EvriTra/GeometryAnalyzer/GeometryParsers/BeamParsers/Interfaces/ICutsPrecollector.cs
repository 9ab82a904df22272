/*
 * Declares one call that turns a parsed element and its faces into a list of CutInfo.
 */
using System.Collections.Generic;
using EvriTra.GeometryAnalyzer.Models;

namespace EvriTra.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface ICutsPrecollector
{
  List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
}
