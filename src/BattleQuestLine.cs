/*
 * Draws a growing line between two battle monsters. SetLine resets any earlier line, then fills a
 * line parameter from LineObject with texture, arc and cut settings. LineStart enables it, and
 * each Update lengthens the line over time and tracks both positions.
 */
using UnityEngine;

public class BattleQuestLine
{
	private LineParam	_Param;
	private float		_NowTime;
	
	private BattleQuestMonster	_My;
	private BattleQuestMonster	_Em;

	private bool _Start = false;

	private int 	_MaxCut		= 10;
	private float	_MultiTime	= 0.5f;
	
	public BattleQuestLine()
	{
		
	}
	
	public void SetLine(BattleQuestMonster My,BattleQuestMonster Em,bool special)
	{	
		// Clear runs first, so a previous line is marked lost even when the new monsters are null.
		Clear();

		if( My == null ||
			Em == null)
			return;

		string path = "LineTexture/line_" + ((My._TeamID == e_TeamType.Mine) ? (special?"atk_rgk":"rcv"):"atk");

		_MaxCut		= SingleObject<BattleQuestParameter>.instance.LineCutLength;
		_MultiTime	= SingleObject<BattleQuestParameter>.instance.LineSpeed;

		_Param					= SingleObject<LineObject>.instance.GetLineParam(special);
		_Param.cut				= _MaxCut;
		_Param.tex				= Resources.Load(path,typeof(Texture)) as Texture;	
		_Param.l_arch			= Vector3.up * ((special) ? 4.0f : 1.0f);
		

		_NowTime = 0.0f;
		
		_My = My;
		_Em = Em;
	}

	public void LineStart()
	{
		_Start = true;
	}
		
	public void Update()
	{
		if(_Param == null || !_Start)
			return;

		// cut
		int cut = (int)(_NowTime * _MultiTime * _MaxCut);
			
		_Param.idx	= cut - _MaxCut;
		_Param.view = cut;

		// timer
		_NowTime += Time.deltaTime;

		// Recomputed every frame, half a unit up, so the line follows moving monsters.
		_Param.begin	= _My._Trans.localPosition + Vector3.up * 0.5f;
		_Param.end		= _Em._Trans.localPosition + Vector3.up * 0.5f;
	}
	
	public void  Clear()
	{
		if(_Param != null)
			_Param.lost = true;

		_Param = null;
		_My 	= null;
		_Em 	= null;
		_Start	= false;
	}
	
	private void OnDestroy()
	{
		_Param 	= null;
		_My 	= null;
		_Em 	= null;
	}
}
