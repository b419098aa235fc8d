/// <summary>
/// Namespace that the shop files name in using lines and take nothing from.
/// </summary>
namespace Soccer
{
}
