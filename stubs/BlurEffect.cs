// Stand-in for the engine's standard-asset image effect BlurEffect: nothing is rendered, so it is
// a behaviour that is only switched on and off.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
