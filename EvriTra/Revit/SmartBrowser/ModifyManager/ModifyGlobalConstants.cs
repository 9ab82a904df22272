/*
 * Holds no members; both material windows import it with a using static directive.
 */
using static EvriTra.Revit.SmartBrowser.XMLDataClases.MaterialInfoUtils;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
	public class ModifyGlobalConstants
	{

	}
}
