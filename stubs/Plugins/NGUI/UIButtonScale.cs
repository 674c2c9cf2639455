// Stands in for NGUI's UIButtonScale: scales a button while pressed; a purely visual effect, so nothing here.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
