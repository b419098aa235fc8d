// Namespaces that the title, tutorial and home files name in a using directive but take nothing from.
namespace QuestUtility
{
}

namespace UI.Common
{
}

namespace AssemblyCSharp
{
}

namespace UtilityAssembly
{
}

namespace SandboxNetwork
{
}

namespace DeviceKit
{
}

namespace k1_sound
{
}

namespace WebClient.API.ShopItemAPI.ShopItemAPI
{
}
