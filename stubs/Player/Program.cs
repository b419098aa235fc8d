// The engine's part in starting the game: makes the Boot scene's objects and runs the frame loop on typed input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	/// <summary>
	/// Starts the game (Boot) and reads the player's input a line at a time:
	///   press NAME   a touch on the active object of that name (as the engine hands a touch to NGUI); NAME#N: the N-th
	///                active object of that name (from 1, in the order of their making), where several share it
	///   type NAME TEXT   a touch on the active object of that name, and TEXT typed on the keyboard that it opens
	///   frames N     runs N frames
	///   scene NAME   loads that scene through the game's own scene control, as a move from the Home does
	///   back         the device's back key (the engine hands it to the game as Escape), then runs a frame
	///   quit         ends
	/// At the end of the input the game quits. The log goes to the console, with each scene load.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[Player] scene loaded: " + scene.name);
			Boot.Start();

			string line;
			while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				switch (words[0])
				{
				case "frames":
					int n;
					if (words.Length < 2 || !int.TryParse(words[1], out n) || n < 0)
					{
						Console.WriteLine("[Player] frames takes a count: frames N");
						break;
					}
					EngineLoop.RunFrames(n);
					break;
				case "press":
					GameObject target = words.Length < 2 ? null : Find(words[1]);
					if (target == null)
					{
						Console.WriteLine("[Player] no active object named " + (words.Length < 2 ? "(none)" : words[1]));
						break;
					}
					Console.WriteLine("[Player] press " + words[1]);
					UICamera.Click(target);
					EngineLoop.RunFrame();
					break;
				case "type":
					string[] typing = words.Length < 2 ? new string[0] : words[1].Split(new[] { ' ' }, 2);
					GameObject field = typing.Length < 2 ? null : GameObject.Find(typing[0]);
					if (field == null)
					{
						Console.WriteLine("[Player] type takes an active object and a text: type NAME TEXT");
						break;
					}
					Console.WriteLine("[Player] type " + words[1]);
					TouchScreenKeyboard.typed_ = typing[1];
					UICamera.Click(field);
					TouchScreenKeyboard.typed_ = null;
					EngineLoop.RunFrame();
					break;
				case "scene":
					if (words.Length < 2)
					{
						Console.WriteLine("[Player] scene takes a name: scene NAME");
						break;
					}
					Console.WriteLine("[Player] scene " + words[1]);
					// as a move from a menu (the Home's too) goes: through its state controller, which clears the menus' pool
					MenuMainBase menu = MenuMainBase.current_scene_main;
					if (menu != null) menu.state_manager_.main_state_controller.NextScene(words[1]);
					else GameSystem.instance.scene_ctrl.setScene(words[1]);
					break;
				case "back":
					Console.WriteLine("[Player] back");
					Input.PressKey(KeyCode.Escape);
					EngineLoop.RunFrame();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("[Player] unknown input: " + line.Trim() + " (press NAME, frames N, scene NAME, back, quit)");
					break;
				}
			}
			Application.Quit();
			return 0;
		}

		/// <summary>
		/// The active object of that name or path (GameObject.Find), or with "#N" after a name the N-th active object of it.
		/// </summary>
		static GameObject Find(string name)
		{
			string[] nth = name.Split('#');
			if (nth.Length < 2) return GameObject.Find(name);
			int n;
			if (!int.TryParse(nth[1], out n)) return null;
			Transform found = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == nth[0]).Skip(n - 1).FirstOrDefault();
			return found == null ? null : found.gameObject;
		}
	}
}
