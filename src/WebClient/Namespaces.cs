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
