/*
 * Scrolls a UILabel across the screen in a loop. It starts at local x 320 and slides left to -310
 * after a delay. After a pause it slides further left to a point set from the label's measured
 * right edge, then waits and starts again. Bounds and text are sampled in Initialize, and a text
 * change seen in Update restarts the cycle with fresh bounds.
 */
using UnityEngine;

public enum E_Animation { In, Out }

//シーン情報のアニメーションを行うスクリプト
public class NGUISceneInfoAnimation : MonoBehaviour
{
	public Transform m_rootCamera;
	public float m_inSpeed;
	public float m_outSpeed;
	public float m_inStartWaitTime;
	public float m_outStartWaitTime;
	public float m_resetWaitTime;

	float m_rootCameraScale = 0.0f;
	float m_inStartTime     = 0.0f;
	float m_outStartTime    = 0.0f;
	float m_resetTime       = 0.0f;

	bool  InitFlg           = false;

	string cacheText;
	Vector3 max             = new Vector3(0,0,0);
	Bounds  bounds          = new Bounds();
	E_Animation e_Animation = E_Animation.In;

	void Awake()
	{
		if (!m_rootCamera) {
			m_rootCamera = transform.root.Find ( "SceneManager/SceneUserInfo" );
		}

		// The root scale converts the world-space bounds measured in Initialize into this object's
		// local units.
		m_rootCameraScale = m_rootCamera.localScale.x;
		Initialize ();
	}

	//初期化
	public void Initialize()
	{
		m_rootCameraScale = m_rootCamera.localScale.x;
		Reset ();
		// Measured after Reset has put the label back at x 320, so max.x is the right edge in
		// world space at the start position.
		bounds    = NGUIMath.CalculateAbsoluteWidgetBounds ( transform );
		max       = bounds.max;
		cacheText = GetComponent<UILabel> ().text;
	}

	void Update()
	{
		// Runs Initialize once more on the first frame after Awake.
		if (!InitFlg){
			Initialize ();
			InitFlg = true;
		}

		switch (e_Animation) {
			case E_Animation.In:
				InMessage ();
				break;

			case E_Animation.Out:
				OutMessage ();
				break;
		}

		if (GetComponent<UILabel> ().text != cacheText) {
			Initialize ();
		}
	}

	//表示アニメーション
	void InMessage()
	{
		m_inStartTime += Time.deltaTime;

		if (m_inStartTime >= m_inStartWaitTime) {
			if (transform.localPosition.x != -310) {
				// MoveTowards never overshoots, so the position eventually equals -310 exactly and
				// the state switches to Out.
				transform.localPosition = Vector3.MoveTowards (transform.localPosition, new Vector3 (-310, transform.localPosition.y, transform.localPosition.z), m_inSpeed * Time.deltaTime);
			} else {
				e_Animation = E_Animation.Out;
			}
		}
	}

	//退場アニメーション
	void OutMessage()
	{
		m_outStartTime += Time.deltaTime;

		if (m_outStartTime >= m_outStartWaitTime) {
			// The target x is the negated right edge in local units. With max.x 1.5 and a root
			// scale of 0.0025 the label moves to x -600.
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, new Vector3 (max.x / m_rootCameraScale * -1, transform.localPosition.y, transform.localPosition.z), m_outSpeed * Time.deltaTime);
		}
		
		// Both sides are floored before comparing, and the reset wait only counts up while they
		// match.
		if (Mathf.Floor(transform.localPosition.x) == Mathf.Floor(max.x / m_rootCameraScale * -1)) {
			m_resetTime += Time.deltaTime;
			if (m_resetTime >= m_resetWaitTime) {
				Reset ();
			}
		}
	}

	//再初期化
	void Reset()
	{
		e_Animation = E_Animation.In;
		m_inStartTime = 0.0f;
		m_outStartTime = 0.0f;
		m_resetTime = 0.0f;
		transform.localPosition = new Vector3 (320, transform.localPosition.y, transform.localPosition.z);
	}

	void OnDestory() {
		m_rootCamera = null;
		cacheText    = string.Empty;
	}
}
