/*
 * Static overloads walk an array or list of UI references and set each non-null entry to null, and
 * the list overloads then empty the list. Nothing is destroyed: the objects themselves stay as
 * they are, only these references are dropped, and arrays keep their length.
 */
using System.Collections.Generic;

using UnityEngine;

public class ClearResource : MonoBehaviour
{
	public ClearResource()
	{

	}
	/// <summary>
	/// Every array overload follows this pattern: the loop writes null into each slot and leaves
	/// Length unchanged, so a 3-element array stays 3 long with all slots null.
	/// </summary>
	static public void g_CheckDestroyObject(GameObject[] _objs)
	{
		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				// Assigning null only drops the array's reference; the GameObject or component
				// stays in the scene.
				_objs[i] = null;
			}
		}		
               
	}
	static public void g_CheckDestroyObject(NGUIDeckItemBase[] _objs)
	{
		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		

	}
	static public void g_CheckDestroyObject(Transform[] _objs)
	{

		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
	}
	static public void g_CheckDestroyObject(NGUIStorageArrow[] _objs)
	{
		
		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
	}
	/// <summary>
	/// List overloads null each element and then call Clear, so a list of 4 ends with Count 0.
	/// </summary>
	static public void g_CheckDestroyObject(List<GameObject> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
		if(_objs != null)
			_objs.Clear();
	}
	static public void g_CheckDestroyObject(List<NGUIListItemParent> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
		if(_objs != null)
			_objs.Clear();
	}

	static public void g_CheckDestroyObject(List<NGUIDeckMonsterStatus> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
		if(_objs != null)
			_objs.Clear();
	}
	
	static public void g_CheckDestroyObject(List<NGUIMaterialItem> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
		if(_objs != null)
			_objs.Clear();
	}

	static public void g_CheckDestroyObject(List<Transform> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}		
		if(_objs != null)
			_objs.Clear();
	}

	static public void g_CheckDestroyObject(UISprite[] _objs)
	{
		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}
	}

	static public void g_CheckDestroyObject(UILabel[] _objs)
	{
		for (int i = 0; i < _objs.Length; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}
	}


	static public void g_CheckDestroyObject(List<UISprite> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}
		_objs.Clear();
	}
	
	static public void g_CheckDestroyObject(List<NGUIListTab> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}
		_objs.Clear();
	}
	
	static public void g_CheckDestroyObject(List<NGUIWorldMap> _objs)
	{
		for (int i = 0; i < _objs.Count; ++i)
		{
			if(_objs[i] != null)
			{
				_objs[i] = null;
			}
		}
		_objs.Clear();
	}
}
