// Stand-ins for namespaces that src imports but uses nothing from (FullInspector, ArabicSupport, MadCommons_MMC,
// ElneRex.FFAnalytics, UnityEngine.Scripting).
namespace FullInspector
{
}

namespace ArabicSupport
{
}

namespace MadCommons_MMC
{
}

namespace ElneRex.FFAnalytics
{
}

namespace UnityEngine.Scripting
{
}
