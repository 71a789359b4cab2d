///////////////////////////////////////////////////
//
//	時間系に関する処理
//
///////////////////////////////////////////////////

using UnityEngine;


/// <summary>
/// Thin static wrappers over Unity's Time.timeScale and Time.deltaTime.
/// </summary>
public static class SystemTime
{

	/// <summary>
	/// Returned by G_GetTitleActionSpeed; it is never applied to timeScale here.
	/// </summary>
	private const	float	M_TitleActionSpeed  = 0.05f;					// [M] タイトル演出再生速度
	private const	float	M_DefaultTimeScale	= 1.0f;						// [M] 通常時
	/// <summary>
	/// G_SetStopTime sets this tiny positive value, so timeScale is not exactly zero.
	/// </summary>
	private const	float	M_Stoptime			= 0.000000001f;				// [M] タイムストップ

	//================================================
	//
	//	[G] タイトル演出再生速度の取得
	//
	//================================================
	public static float G_GetTitleActionSpeed()
	{
		return M_TitleActionSpeed;
	}

	//================================================
	//
	//	[G] タイムスケールを通常にする
	//
	//================================================
	public static void G_SetDefaultTimeScale()
	{
		Time.timeScale	= M_DefaultTimeScale;
	}

	//================================================
	//
	//	[G] タイムスケールを止める
	//
	//================================================
	public static void G_SetStopTime()
	{
		Time.timeScale	= M_Stoptime;
	}

	 //================================================
	 //
	 //	[G] Timeスケールを設定する
	 //
	 //================================================
	 public static	void	G_SetTimeScale( float _TimeScale )
	 {
	 	// The value is passed to Unity unchanged, with no clamping.
	 	Time.timeScale	= _TimeScale;
	 }

	 //================================================
	 //
	 //	[G] Timeスケールを取得する
	 //
	 //================================================
	 public static	float	G_GetTimeScale()
	 {
	 	return Time.timeScale;
	 }

	//================================================
	//
	//	[G] 前フレームからの経過時間を取得かえす
	//
	//================================================
	public static float G_GetDeltaTime()
	{
		// deltaTime is scaled by timeScale, so after G_SetStopTime it is close to zero.
		return	Time.deltaTime;
	}
}
