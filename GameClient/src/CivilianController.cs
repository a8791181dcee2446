/*
 * Holds the CivilianType enum, which names the five kinds of civilian.
 */
using UnityEngine;

public class CivilianController : MonoBehaviour {

	public enum CivilianType {
		Officer,
		Chicken,
		Vulture,
		Butterfly,
		Fish,
	}
}
