// Stand-in for the standard assets' SSAOEffect image effect: a behaviour on the main camera that draws nothing.
using UnityEngine;

public class SSAOEffect : MonoBehaviour {
}
