/*
 * Declares an empty component with nothing to configure or run.
 */
using UnityEngine;

public class RotateWheel : MonoBehaviour {

}
