/*
 * Holds one character with its name and integer fields, plus str, def, hp and speed as doubles
 * that default to 1.0.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MasterCharacter : ApiStructBase
	{
		public int character_id;

		public int personality;

		public int pinch;

		public string name = string.Empty;

		public double str = 1.0;

		public double def = 1.0;

		public double hp = 1.0;

		public double speed = 1.0;
	}
}
