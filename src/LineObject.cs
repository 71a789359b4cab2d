using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LineRenderer用のパラメータ.
/// </summary>
public class LineParam
{
	// NOTE : テクスチャ.
	public Texture tex;
	
	// NOTE : 参照元テクスチャの位置.
	public int idx;
	
	// NOTE : 描画中止フラグ.
	public bool lost;
	
	// NOTE : ThisObjectがアタッチされているLineRenderer.
	public LineRenderer line;
	
	// NOTE : ラインを描画する開始位置.
	public Vector3 begin = Vector3.zero;
	
	// NOTE : ラインを描画する終了位置.
	public Vector3 end = Vector3.one;
	
	// NOTE : モンスターから見たlocalaxisでの放物線の形を決める.
	public Vector3 l_arch = Vector3.zero;
	
	// NOTE : 地球から見たglobalaxisでの放物線の形を決める.
	public Vector3 g_arch = Vector3.zero;

	// NOTE : restart.
	public int cut = 1;
	
	// NOTE : renderview.
	public int view = 1;
}

/// <summary>
/// ラインを引くスクリプト.
/// 
/// 使用時はLineObjectを利用した　LineParamを生成して. Initializer関数(もしくはLineParamを直接変更)にて
/// 必須項目を引数に入れて飛ばしてください
/// </summary>
public class LineObject : SingleObject<LineObject>
{
	/// <summary>
	/// マテリアル.
	/// </summary>
	private Material _mat;

	/// <summary>
	/// 特殊描画時のマテリアル.
	/// </summary>
	private Material _additiveMat;

	/// <summary>
	/// ラインのリスト.
	/// </summary>
	private List<LineParam> _lines = new List<LineParam>();

	/// <summary>
	/// Initialize.
	/// </summary>
	private void Awake()
	{
		// NOTE : _mat初期化
		_mat = new Material(Shader.Find("Transparent/Diffuse Map"));
		// HideAndDontSave keeps the material out of scenes and saving; it has to be destroyed by
		// hand, which OnDestroy does.
		_mat.hideFlags = HideFlags.HideAndDontSave;
		
		// NOTE : _matのshader初期化
		_mat.shader.hideFlags = HideFlags.HideAndDontSave;
	
		// NOTE : _rgkMat初期化
		_additiveMat = new Material(Shader.Find("Transparent/Diffuse Map Addtive"));
		_additiveMat.hideFlags = HideFlags.HideAndDontSave;
		
		// NOTE : _rgkMatのshader初期化
		_additiveMat.shader.hideFlags = HideFlags.HideAndDontSave;
	}

	/// <summary>
	/// LineObject処理開始.
	/// 
	/// ここから_lineを生成して線を引いていく
	/// </summary>
	public LineParam GetLineParam()
	{
		// NOTE : 通常のマテリアルで描画.
		return GetLineParam(false);
	}

	/// <summary>
	/// LineObject処理開始.
	/// 
	/// ここから_lineを生成して線を引いていく
	/// </summary>
	public LineParam GetLineParam(bool special)
	{
		LineParam _param = new LineParam();
		
		// NOTE : 特殊描画かどうかで描画マテリアルを変更.
		Material _updatemat = special ? _additiveMat : _mat;

		// The line object is not parented, so it lives at scene root until it is marked lost.
		_param.line = new GameObject("line", new Type[]{typeof(LineRenderer)}).GetComponent<LineRenderer>();

		_param.line.SetWidth(0.001f, special ? 0.15f : 0.075f);
		_param.line.SetColors(Color.white, Color.white);
		// Reading .material creates a per-renderer copy, which is why Update and the cleanup
		// destroy line.material.
		_param.line.material.CopyPropertiesFromMaterial(_updatemat);
		_param.line.material.shader = _updatemat.shader;

		_param.line.gameObject.layer = LayerMask.NameToLayer("3d");

		_lines.Add(_param);
		return _param;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update()
	{
		for (int i = 0; i < _lines.Count; i++)
		{
			// NOTE : 削除する場合は要素を削除してコンティニュー.
			if (_lines[i].lost)
			{
				if (_lines[i].line != null)
				{
					Destroy(_lines[i].line.material);
					Destroy(_lines[i].line.gameObject);
				}

				// NOTE : Iterationしながら削除してるので i を減らす.
				_lines.RemoveAt(i--);
				continue;
			}

			LineParam param = _lines[i];
			// Only points up to min(cut, view) are drawn, so view can reveal the line step by
			// step.
			int view = Mathf.Min(param.cut, param.view);
			int idx = Mathf.Max(0, param.idx);
			int count = view - idx;

			// This skips only this line, so lines after this one are still updated in this
			// frame.
			if (count <= 0) continue;

			// NOTE : 読み込んだマテリアルをクローンしてテクスチャを張り替える.
			Material newMat = param.line.material;
			newMat.SetTexture ("_MainTex", param.tex);
			newMat.color = Color.white;
			newMat.renderQueue = 2000;
			newMat.mainTexture = param.tex;
			param.line.material = newMat;

			// NOTE : measure gArch.
			Vector3 gArch = param.g_arch;

			// Local arch offsets are built from the begin-to-end direction with world up as the
			// reference.
			if (param.l_arch != Vector3.zero && 1 < param.cut)
			{
				Vector3 localEye    = BM_Common.Normalize(param.end - param.begin);
				Vector3 localSide   = Vector3.Cross(Vector3.up, localEye);
				Vector3 localUp     = Vector3.Cross(localEye, localSide);
		
				gArch += localEye * param.l_arch.z + localSide * param.l_arch.x + localUp * param.l_arch.y;
			}

			param.line.SetVertexCount(count);
			for (int j = idx; j < view; j++)
			{
				// Progress runs from 0 at point 0 to 1 at point cut-1. With cut=1 the divisor is
				// 0.
				float fProgress = (float)j / (float)((param.cut - 1));
				Vector3 vPos = (param.begin + ((param.end - param.begin) * fProgress));

				// The sine gives 0 at both ends and the full arch at the midpoint; for example,
				// progress 0.5 adds the whole gArch.
				if (gArch != Vector3.zero && 1 < count) vPos += Mathf.Sin(180 * fProgress * Mathf.Deg2Rad) * gArch;

				param.line.SetPosition(j - idx, vPos);
			}
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	private void OnDestroy()
	{
		foreach (LineParam val in _lines)
		{
			if (val.line != null)
			{
				Destroy(val.line.material);
				Destroy(val.line.gameObject);
			}
		}
		Destroy(_mat);
		_mat = null;
		
		Destroy(_additiveMat);
		_additiveMat = null;
		
		_lines.Clear();
	}
}
