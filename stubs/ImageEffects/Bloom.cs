// Stand-in for the standard assets' Bloom image effect: a behaviour on the main camera that draws nothing.
using UnityEngine;

public class Bloom : MonoBehaviour {
}
