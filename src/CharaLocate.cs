/// <summary>
/// Holds one character's board cell as an integer column and row.
/// </summary>
public class CharaLocate
{
	private int x_;
	private int y_;

	public CharaLocate ()
	{

	}

	public void SetXY(int x, int y)
	{
		x_ = x;
		y_ = y;
	}

	public int GetX()
	{
		return x_;
	}

	public int GetY()
	{
		return y_;
	}
}
