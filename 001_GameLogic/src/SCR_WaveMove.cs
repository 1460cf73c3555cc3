/*
 * Slides this object back and forth along local x, between about 0 and 40. It starts after a delay
 * of _uIndex × 1.5 seconds, so several copies move in a staggered wave. Speed is 40 / 1.5 ≈ 26.7
 * units per second.
 */
using UnityEngine;
using GameLogic.Item.Counsellor;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_WaveMove : MonoBehaviour {
	public int _uIndex;
	private float m_fFollowTime = 1.5f;
	private float m_fMoveDistance = 40f;
	private float m_fConsumeTime = 1.5f;
	private float m_fIntervalTime = 0f;
	private float m_fSpeed = 0f;

	private float m_fFollowTimeCount = 0f;
	private float m_fIntervalTimeCount = 0f;

	private bool m_bDir = false;
	private bool m_bIsFirst = true;

	void Start () {
		m_fSpeed = m_fMoveDistance / m_fConsumeTime;
	}
	
	void Update () {
		m_fFollowTimeCount += Time.deltaTime;
		if (m_fFollowTimeCount >= _uIndex * m_fFollowTime) {
			//第一次移动不需要间隔时间：from left to right
			if (gameObject.transform.localPosition.x - m_fMoveDistance < 0 && m_bIsFirst) {
				ToMove(true);
				return;
			} else {
				m_bIsFirst = false;
			}
			
			// With m_fIntervalTime at 0 there is no pause between moves. While m_bDir is false the
			// object moves left until x drops below 0; then m_bDir is true and it moves right
			// until x reaches 40, and the direction flips back.
			m_fIntervalTimeCount += Time.deltaTime;
			if (m_fIntervalTimeCount >= m_fIntervalTime) {
				if (gameObject.transform.localPosition.x >= 0 && !m_bDir) {
					ToMove(false);
					return;
				} else if (!m_bDir) {
					m_fIntervalTimeCount = 0f;
				}
				m_bDir = true;
				if (gameObject.transform.localPosition.x - m_fMoveDistance < 0 && m_bDir) {
					ToMove(true);
					return;
				} else {
					m_bDir = false;
					m_fIntervalTimeCount = 0f;
				}
			}
		}
	}

	private void ToMove(bool bIsRight) {
		Vector3 pos = gameObject.transform.localPosition;
		if (bIsRight) {
			pos.x += m_fSpeed * Time.deltaTime;
		} else {
			pos.x -= m_fSpeed * Time.deltaTime;
		}
		gameObject.transform.localPosition = pos;
	}
}
