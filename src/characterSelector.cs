/*
 * Only static fields: four int lists, a selection index and two flags; no methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class characterSelector : MonoBehaviour {
	public static List<int> butterflyList2, speedList2, handlingList2, turboList2;
	public static int selectButterfly;
	public static bool Music, Sound;
}
