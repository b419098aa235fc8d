/*
 * Declares KeychainSystem, a class with no members.
 */
using UnityEngine;

public class KeychainSystem {

}
