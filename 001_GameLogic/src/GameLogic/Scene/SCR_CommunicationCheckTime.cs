/*
 * Calls CSCommunication's CheckTime each frame, but only while enabled; Start registers the
 * instance and disables it until other code enables it.
 */
using UnityEngine;
using GameLogic.Guide;

namespace GameLogic.Scene
{
	class SCR_CommunicationCheckTime : MonoBehaviour 
	{
		public static SCR_CommunicationCheckTime ms_Instance; 
		void Start () 
		{
            ms_Instance = this;
			enabled = false;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if (CSCommunication.ms_instance != null) 
			{
				CSCommunication.ms_instance.CheckTime();
			}
			
		}
	}

}
