/*
 * A MonoBehaviour with only a public bIsOpenFindSameObj switch, false by default.
 */
using UnityEngine;

public class SCR_FindSameObj : MonoBehaviour
{
	public bool bIsOpenFindSameObj = false;

}
