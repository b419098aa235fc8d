/*
 * Holds the scenario's story, chapter, section and voice ids plus the script location, and the
 * setter keeps the script file name ending in .txt.
 */
using UnityEngine;


/// <summary>
/// 各種データを管理する。
/// </summary>
public class AdventureDataSystem : MonoBehaviour
{
	public int              voice_id        = 0;
	public int              story_id        = 0;
	public int              chapter_id      = 0;
	public int              section_id      = 0;

	private string	adventure_file_		  = "main/story_main_00_01.event.txt";

	public string	adventure_path	      = "data/story/";
	public bool		adventure_lua	      = true;

	public void Init()
	{
	}
	public string adventure_file
	{
		set
		{
			// For example, "main/a" becomes "main/a.txt" and "a.event" becomes "a.event.txt".
			if( System.IO.Path.GetExtension( value ) != ".txt" )
			{
				adventure_file_ = value + ".txt";
			}
			else
			{
				adventure_file_ = value;
			}
		}
		get
		{
			return adventure_file_;
		}
	}
}
