// Stand-in for NGUI's UIButtonColor: a component that callers switch on and off.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
}
