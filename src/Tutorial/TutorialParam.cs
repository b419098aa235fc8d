/*
 * Data types for one tutorial: TutorialData holds a name and a list of TutorialParam entries, and
 * both can be cloned.
 */
using System;
using System.Collections.Generic;

namespace Tutorial
{
	[Serializable]
	public class TutorialParam
	{
		public int			index;
		public string		category;
		public string		path;
		public string		name;
		public bool			platform;

		//clone
		public TutorialParam Clone()
		{
			// A member-wise copy is a full copy here, since every field is a value type or a
			// string.
			TutorialParam tutorial_param_data = (TutorialParam)this.MemberwiseClone();
			return tutorial_param_data;
		}
	}
	
	
	[Serializable]
	public class TutorialData
	{
		public string		name;
		public List< TutorialParam >			list = new List< TutorialParam >();
		
		//clone
		public TutorialData Clone()
		{
			TutorialData tutorial_data = (TutorialData)this.MemberwiseClone();
			// A new list of cloned entries keeps the copy from sharing entries with the original.
			tutorial_data.list = new List< TutorialParam >();
			foreach( var i in list )
			{
				tutorial_data.list.Add( i.Clone() );
			}
			return tutorial_data;
		}
		
		public	void	Clear()
		{
			name = string.Empty;
			list.Clear();
		}
	}
}
