/*
 * UIGaugeParam bundles current and maximum values for experience, action points and stamina, and
 * has a copy constructor. UIGauge sets its foreground's scale on Awake and keeps its own copy of a
 * parameter set.
 */
using UnityEngine;

[System.Serializable]
public class UIGaugeParam
{
	public int M_Exp = 0;
	public int M_ExpMax = 0;
	
	public int M_ActionPoint = 0;
	public int M_ActionPointMax = 0;
	
	public int M_Stamina = 0;
	public int M_StaminaMax = 0;
	
	public UIGaugeParam(int _Exp, int _ExpMax, 
	                    int _ActionPoint, int _ActionPointMax,
	                    int _Stamina,int _StaminaMax)
	{
		
		this.M_Exp = _Exp;
		this.M_ExpMax = _ExpMax;
		
		this.M_ActionPoint = _ActionPoint;
		this.M_ActionPointMax = _ActionPointMax;
		
		this.M_Stamina = _Stamina;
		this.M_StaminaMax = _StaminaMax;
	}
	
	public UIGaugeParam(UIGaugeParam _uIGaugeParam)
	{
		this.M_Exp = _uIGaugeParam.M_Exp;
		this.M_ExpMax = _uIGaugeParam.M_ExpMax;
		
		this.M_ActionPoint = _uIGaugeParam.M_ActionPoint;
		this.M_ActionPointMax = _uIGaugeParam.M_ActionPointMax;
		
		this.M_Stamina = _uIGaugeParam.M_Stamina;
		this.M_StaminaMax = _uIGaugeParam.M_StaminaMax;
	}
};

[System.Serializable]
public class UIGauge : MonoBehaviour
{
	#region Param
	/// <summary>
	/// If left at zero, Awake shrinks the foreground to nothing; M_Foreground must be assigned or
	/// Awake throws.
	/// </summary>
	public Vector3 M_GaugeScale = Vector3.zero;
	public UIGaugeParam M_uIGaugeParam = null;
	public GameObject	M_Foreground = null;
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		this.M_Foreground.transform.localScale = this.M_GaugeScale;
	}
	#endregion
	
	public void M_SetParam(UIGaugeParam _uIGaugeParam)
	{
		// Copying means later changes to the caller's object do not affect this gauge.
		this.M_uIGaugeParam = new UIGaugeParam(_uIGaugeParam);
	}
	
	#region MonoBehaviour Delegate
	void OnDestroy()
	{
		this.M_uIGaugeParam = null;
		this.M_Foreground = null;
	}
	#endregion
}
