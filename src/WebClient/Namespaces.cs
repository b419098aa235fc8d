// Namespaces of the client that the game names in a using directive but takes nothing from.
namespace WebClient.Crypto
{
}

namespace WebClient.Request
{
}

namespace WebClient.Response
{
}

namespace WebClient.UIAPI
{
}

namespace WebClient.AlbumAPI
{
}

namespace WebClient.API.Request
{
}

namespace WebClient.API.category
{
}

namespace WebClient.API.informationId
{
}

namespace WebClient.API.resource
{
}

namespace WebClient.API.battle
{
}

namespace WebClient.API.coupler
{
}

namespace WebClient.API.item
{
}

namespace WebClient.API.present
{
}

namespace WebClient.API.returning
{
}

// Namespaces outside the client that the game's API files name in a using directive but take nothing from.
namespace ProjectTeate.Define
{
}

namespace _ExternalAssets.Scripts.Wrappers
{
}

namespace ZWrapper
{
}

namespace Fingers
{
}

namespace Constant
{
}

namespace ConnectSetting
{
}

namespace ManageIdTable
{
}

namespace Quest
{
}

namespace Party
{
}

namespace WebClient.Enum.SpeedrunPotassiumStatus
{
}
