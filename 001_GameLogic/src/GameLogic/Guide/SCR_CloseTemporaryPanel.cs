/*
 * On click, destroys the parent GameObject, closing the panel that holds this button.
 */
using UnityEngine;

namespace GameLogic.Guide
{
    class SCR_CloseTemporaryPanel : MonoBehaviour
    {
        void OnClick()
        {
            Destroy(this.transform.parent.gameObject);
        }
    }
}
