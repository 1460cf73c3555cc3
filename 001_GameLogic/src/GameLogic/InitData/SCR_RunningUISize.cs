/*
 * Computes the screen size in UIRoot units once and adds a margin of 10 to each side. The first
 * Start call that finds a UIRoot stores it, and later calls return at once.
 */
using UnityEngine;

namespace GameLogic.InitData
{
    public class SCR_RunningUISize : MonoBehaviour
    {
        private static int ms_uRealWidth = 0;
        private static int ms_uRealHeight = 0;

        void Start()
        {
            if (ms_uRealWidth > 0 && ms_uRealHeight > 0)
            {
                return;
            }

            UIRoot root = FindObjectOfType<UIRoot>();
            if (root != null)
            {
                // Example: activeHeight 640 and a 2560x1280 screen give an aspect of 0.5, so the
                // width is 1280 + 10 = 1290 and the height is 640 + 10 = 650.
                float aspect = (float)root.activeHeight / Screen.height;
                ms_uRealWidth = Mathf.CeilToInt(Screen.width * aspect) + 10;
                ms_uRealHeight = Mathf.CeilToInt(Screen.height * aspect) + 10;
            }
        }

        public static int f_uRealWidth
        {
            get { return ms_uRealWidth; }
        }

        public static int f_uRealHeight
        {
            get { return ms_uRealHeight; }
        }
    }
}
