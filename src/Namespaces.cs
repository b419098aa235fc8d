// Namespaces that the game's files name in a using directive but take nothing from.
namespace Interface
{
}

namespace AssetBundles
{
}

namespace Unit
{
}

namespace AI
{
}

namespace AbnormalCondition
{
}

namespace Sound
{
}
