/*
 * Holds the delegate, grid and list base references and releases them on destroy.
 */
using UnityEngine;
using System.Collections.Generic; //< Dictionary
using System.Linq; //sum

public class NGUIQuestListManager : MonoBehaviour 
{
	public Transform M_Delegate = null;

	public Transform M_Grid = null;

	public GameObject M_ListBase = null;

	private void OnDestroy()
	{
		M_Delegate = null;
		M_Grid = null;
		M_ListBase = null;
	}
}
