/*
 * Holds the marker object that RadarGraph moves along each axis.
 */
using UnityEngine;

public class GraphAxis : MonoBehaviour {

	public GameObject marker;
}
