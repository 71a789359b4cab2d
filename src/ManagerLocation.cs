/*
 * Serializable holders: LocationProxy keeps a formation, deck and position triple, and Location
 * keeps three position slots that start at -1.
 */
using UnityEngine;

[System.Serializable]
public class LocationProxy{
	public int formation;
	public int deck_no;
	public int position;

	public LocationProxy( int _formation, int _deck_no, int _position ){
		formation = _formation;
		deck_no = _deck_no;
		position = _position;
	}

}
[System.Serializable]
public class Location {

	public int[] Position = new int[3];

	public Location()
	{
		for ( int i = 0; i < 3; i++ )
		{
			Position[i] = -1;
		}
	}

	public void m_SetPosition( Location _location )
	{
		// Copies as many slots as the source holds; a source longer than three throws.
		for ( int i = 0; i < _location.Position.Length; i++ )
		{
			Position[ i ] = _location.Position[ i ];
		}
	}
	
	public Location Clone {
		get {
			// MemberwiseClone is shallow, so the clone shares this Position array.
			return MemberwiseClone () as Location;
		}
	}
}
