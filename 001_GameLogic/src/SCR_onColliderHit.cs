/*
 * When something enters this trigger, checks the entering collider's parent for SCR_Character. If
 * its character is alive, it halts that character: movement is disabled, the character stops and
 * stands, and it is notified of the charge hit.
 */
using System;
using GameLogic.ConcretEntity.Character;
using UnityEngine;
using Object = UnityEngine.Object;

public class SCR_onColliderHit : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if(other == null || other.transform.parent == null) { return; }
		
		GameObject lParentObj = other.transform.parent.gameObject;
		SCR_Character charHit = lParentObj.GetComponent<SCR_Character>();
		
		if (charHit != null) {
			CSCharacter CSHitChar = charHit.f_character;

            if (CSHitChar != null && !CSHitChar.f_bIsDie)
			{
				CSHitChar.canMove = false;
				CSHitChar.DoStopMove();
				CSHitChar.DoActionState(EActionState.eAS_Stand01, false);
                CSHitChar.OnSufferCharge();
			}
		}
	}

}
