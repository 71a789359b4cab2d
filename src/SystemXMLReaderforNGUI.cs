/*
 * This component parses the XML bytes of an inspector-assigned TextAsset into an XmlDocument when
 * Start runs. It also exposes an XPath node query helper and a dictionary of cached GameObjects
 * keyed by name.
 */
using UnityEngine;
using System;
using System.IO;

//XML用
using System.Xml;

using System.Collections.Generic;


/// <summary>
/// XML読込ツール for NGUI
/// </summary>
[AddComponentMenu("System/XML/XMLReader")]
[Serializable]
public class SystemXMLReaderforNGUI : MonoBehaviour
{

	//ファイルまるごと格納
	XmlDocument				M_XmlDoc				= new XmlDocument();
	
	XmlNodeList				M_XmlDocNodeList;
	
	// [M] エディタパース先を指定する
	[SerializeField]
	TextAsset			M_PerthFile;
	
	// [M] GameObject配列
	Dictionary<string, GameObject>	M_CachContainer				= new Dictionary<string, GameObject>();
	
	// Use this for initialization
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		M_PerthTextAsset();
	}
	
	/// <summary>
	/// SelectNodes takes an XPath expression, such as a tag path, and returns the matching nodes.
	/// </summary>
	XmlNodeList	G_XMLLayoutData( XmlDocument _XmlDoc, string _Tag )
	{
		return _XmlDoc.SelectNodes( _Tag );
	}

	// [M] パース実行
	public void	M_PerthTextAsset()
	{
		// Requires M_PerthFile to be assigned; the memory stream is disposed once loading ends.
		using( var memStream = new System.IO.MemoryStream(M_PerthFile.bytes))
		{
			XmlReader reader = XmlReader.Create( memStream );
			// Parse errors are logged rather than thrown.
			try
			{
				M_XmlDoc.Load( reader );
			}
			catch ( Exception e )
			{
				 DebugManager.G_SetDebugLog( "Error loading " + M_PerthFile.name + ":\n" + e);
			}
		}
	}

	// [M] 作成したGameObjectを辞書から取得する
	public Dictionary<string, GameObject>	M_GetCachContainer()
	{
		// Returns the same dictionary instance, so callers share and can change it.
		return	M_CachContainer;
	}
}
