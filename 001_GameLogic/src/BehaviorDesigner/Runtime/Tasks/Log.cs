/*
 * Writes a fixed text to the Unity console and always succeeds. logError selects the error channel
 * instead of the normal log.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Log is a simple task which will output the specified text and return success. It can be used for debugging.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    public class Log : Action
    {
        [Tooltip("Text to output to the log")]
        public string text = "";
        [Tooltip("Is this text an error?")]
        public bool logError;

        public override TaskStatus OnUpdate()
        {
            if (logError) {
                Debug.LogError(text);
            } else {
                Debug.Log(text);
            }
            return TaskStatus.Success;
        }

        /// <summary>
        /// Restores the field defaults, which are empty text and normal logging.
        /// </summary>
        public override void OnReset()
        {
            text = "";
            logError = false;
        }
    }
}
