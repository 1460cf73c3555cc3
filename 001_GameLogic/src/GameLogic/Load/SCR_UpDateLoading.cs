/*
 * Unity component that copies the updater's static progress value and status message into a slider
 * and two labels every frame.
 */
using UnityEngine;

using System.ComponentModel;

namespace GameLogic.Load
{
    public class SCR_UpDateLoading : MonoBehaviour
    {
    #region Editor Private Data
        public UISlider _SliderProcess;
        public UISprite _Foreground;
        public UILabel _TextProcessLabel;
        public UILabel _LoadingLabelLabel;
    #endregion


    #region MonoBehaviour

        private void Start()
        {
            _SliderProcess.value = 0;
            _TextProcessLabel.text = "0";
        }

        private void Update()
        {

            _TextProcessLabel.text = CSUpDataGame.f_uUpDataProgress + "%";
            // Progress 0–100 maps to slider values 0–1; for example, 45 becomes 0.45 and is shown
            // as "45%".
            _SliderProcess.value = (float)CSUpDataGame.f_uUpDataProgress / 100;
            _LoadingLabelLabel.text = CSUpDataGame.f_sUpDataShowMsg;
        }
    #endregion

    }
}
