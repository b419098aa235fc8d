// Namespaces that the party, memoria and view mode files name in a using directive but take nothing from.
namespace MoveObject
{
}

namespace GeneralizationInput
{
}

namespace MoonDataFormat
{
}
