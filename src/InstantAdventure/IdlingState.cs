/*
 * Empty resting state; RunAdv only starts a new adventure from here.
 */
using UnityEngine;

namespace InstantAdventure {
	public class IdlingState : InstantAdventureStateCtrl.StateBase {
	}
}
