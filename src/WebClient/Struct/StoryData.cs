/*
 * A story's titles and chapters; each field starts empty, so keys the answer omits read empty, not
 * null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// One story and its chapters.
	/// </summary>
	[Serializable]
	public class StoryData : ApiStructBase
	{
		public string title = string.Empty;
		public string sub_title = string.Empty;
		public string gradation = string.Empty;
		public List<ChapterData> chapter_list = new List<ChapterData>();
	}
}
