/*
 * Checks each frame for a left mouse press but takes no action on it.
 */
using UnityEngine;

public class SCR_RoadSignAnimation : MonoBehaviour
{
	private void Start()
	{
	}
	private void Update()
	{
        if (Input.GetMouseButtonDown(0))
        {
        }
	}
}
