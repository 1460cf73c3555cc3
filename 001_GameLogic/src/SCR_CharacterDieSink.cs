using GameEngine.TimeMgr;
using GameLogic.Config;
using UnityEngine;

/// <summary>
/// Sinks a corpse downward once its death animation time has passed.
/// </summary>
public class SCR_CharacterDieSink : MonoBehaviour 
{
    /// <summary>
    /// 死亡动画时间
    /// </summary>
	private float m_fDieAnimationTime;
    /// <summary>
    /// 计时器
    /// </summary>
    private float m_fTimer;
    /// <summary>
    /// 下沉速度
    /// </summary>
    private float m_fSinkSpeed;

    private CSTimeCheckPoint m_timeCheckPoint;

	public void Init()
	{
		m_fDieAnimationTime = 0;
		m_fTimer = 0;
		m_fSinkSpeed = CSBattleValueCfg.GetData("大象死亡尸体下沉速度").f_fNum;

        m_timeCheckPoint = new CSTimeCheckPoint();
		GetDieAnimationTime();
	}

	void Update () 
	{
		// Sinking happens only after m_fDieAnimationTime is set; Init sets it from the length
		// of the death clip.
		if(m_fDieAnimationTime != 0)
		{
            m_fTimer += m_timeCheckPoint.GetElapse();
			if(m_fTimer >= m_fDieAnimationTime)
			{
                gameObject.transform.localPosition += Vector3.down * m_fSinkSpeed * m_timeCheckPoint.GetElapse();
			}
		}
        // Set every frame, so each GetElapse covers one frame even before sinking starts.
        m_timeCheckPoint.SetCheckPoint();
	}

	private void GetDieAnimationTime()
	{
        Animation animation = gameObject.transform.GetChild(0).GetComponent<Animation>();
        AnimationState state = new AnimationState();
		// Takes the last state in the Animation as the death clip.
		foreach (AnimationState one in animation)
		{
			state = one;
		}
		AnimationClip aniClip = animation.GetClip (state.name);
		m_fDieAnimationTime = aniClip.length;
	}

}
