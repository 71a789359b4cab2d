/*
 * Holds one static three-element cost array shared by every instance.
 */
using UnityEngine;

[System.Serializable]
public class OrganizationDeck
{
	public	static int[]	G_DeckCost = new int[3];
	
	public	OrganizationDeck()
	{
	}
}
