/*
 * Builds three lookup tables in its constructor: a depth for each element kind, font colours by
 * name, and an index for each XML tag name. Alongside them, string constants name the element
 * types. Every instance builds its own dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemXMLElements
{

	public	SystemXMLElements()
	{
		 M_Depth				= new	Dictionary<string,int>();
		 
		 M_Depth.Add("Back",	0);
		 M_Depth.Add("Window",	-1);
		 M_Depth.Add("Button",	-2);
		 // Dictionary.Add throws ArgumentException on a duplicate key, so each name may appear
		 // only once.
		 M_Depth.Add("Text",	-50);
		 
		 M_FontColor			= new Dictionary<string,Color>();
		 
		 // Channels are given in 0..255 and divided by 255 into Unity's 0..1 range; for example 79
		 // becomes about 0.31.
		 M_FontColor.Add( "Red" ,	new Color( 255, 79,  3, 255) / 255f );
		 M_FontColor.Add( "White",	new Color( 255, 255, 255, 255) / 255f );
		 M_FontColor.Add( "Blue",	new Color( 0, 217, 251, 255) / 255f );
		 M_FontColor.Add( "Black",	new Color(  0,  0,    0, 255) / 255f );
		 
		 M_XMLTag				= new Dictionary<string,int>();
		 
		 // Tag names map to indices 0 through 9.
		 M_XMLTag.Add( "ObjectName",	0 ); 
		 M_XMLTag.Add( "Prefab",		1 ); 
		 M_XMLTag.Add( "PositionX",		2 ); 
		 M_XMLTag.Add( "PositionY",		3 ); 
		 M_XMLTag.Add( "Depth",			4 ); 
		 M_XMLTag.Add( "Text",			5 ); 
		 M_XMLTag.Add( "FontSize",		6 ); 
		 M_XMLTag.Add( "FontColor",		7 ); 
		 M_XMLTag.Add( "CallBack",		8 ); 
		 M_XMLTag.Add( "Cach",			9 ); 
	}
	
	
	public	const	string	M_ImageButton	= "ImageButton";
	
	public	const	string	M_FontButton	= "FontButton";
	
	public	const	string	M_SpriteFont	= "SpriteFont";
	
	public	const	string	M_SpriteObject	= "SpriteObject";

	// [M]	深度の管理
	public	Dictionary<string, int>	M_Depth;
	
	// [M]	色名を管理する
	public	Dictionary<string,Color>	M_FontColor;
	
	// [M] xmlのタグ内容
	public	Dictionary<string,int>	M_XMLTag;
}
