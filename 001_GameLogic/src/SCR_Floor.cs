/*
 * Records the floor object's instance id. When a living character's collider touches the floor,
 * the character is made kinematic and resumes moving unless its attack is paused.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;

public class SCR_Floor : MonoBehaviour
{
	
	public static int ms_iInstanceId;

    // Use this for initialization
    void Start()
    {
        ms_iInstanceId = this.gameObject.GetInstanceID();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	void OnCollisionEnter(Collision other)
	{
		
		// Colliders sit on a child of the character object, so the parent is the object checked
		// for SCR_Character.
		if(null == other || null == other.transform.parent)return;
		GameObject goObj = other.transform.parent.gameObject;
		SCR_Character scrObj = goObj.GetComponent<SCR_Character>();
		if(null != scrObj)
		{
            GameLogic.ConcretEntity.Character.CSCharacter chr = scrObj.f_character;
			//如果是角色并且活的
            if (null != chr && false == chr.f_bIsDie)
            {
                //将小兵设置为不可移动
                chr.SetIsKinematic();
                //角色不为暂停攻击的
                if (false == chr.IsPauseAttack)
                {
                    chr.canMove = true;
                    chr.DoResumeMove();
                }
            }
		}

    }
}
