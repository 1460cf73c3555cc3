/*
 * A component with an Awake hook and a static method taking a use path and a name.
 */
using UnityEngine;

public class SCR_CheckNGUIRelyOnFilePath : MonoBehaviour
{
    private void Awake()
    {
    }

    static void CheckNGUIRelyOnFile(string sUsePath, string sUseName)
    {
    }

}
