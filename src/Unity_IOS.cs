/*
 * Empty MonoBehaviour listed in the NGUI component menu, with no behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Unity_IOS")]
public class Unity_IOS : MonoBehaviour {
	
}
