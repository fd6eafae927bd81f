// Stand-in for NGUI's UITweener: the base of the tweens, with their delay and duration.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
}
