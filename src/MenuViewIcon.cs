/// <summary>
/// Adds nothing to MenuIconBase beyond an empty public constructor.
/// </summary>
public class MenuViewIcon : MenuIconBase
{
    public MenuViewIcon ()
    {
    }
}
