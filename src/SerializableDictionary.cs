/// <summary>
/// Namespace that the mailbox and character popups name in using lines and take nothing from.
/// </summary>
namespace SerializableDictionary
{
}
