// Stand-in for the camera blur image effect (outside code that can't be had here): a Behaviour that is enabled or not.
using UnityEngine;

public class BlurEffect : MonoBehaviour {
}
