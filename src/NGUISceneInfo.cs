/*
 * Reads per-scene text values out of an XML asset and resizes a UI panel's clip region.
 * GetSceneInfo parses the assigned TextAsset through SocialHelper. It then picks the tag-name list
 * that SceneInfoList holds for the requested scene, queries each tag under that scene's element
 * and returns tag-to-text pairs. Awake must run before GetSceneInfo so that a missing asset is
 * filled from Resources. The two ChangeUIPanelSize overloads only write fixed clip rectangles to
 * uiPanel, which must be assigned before either is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class NGUISceneInfo : MonoBehaviour
{
	/// <summary>
	/// Root of every XPath query. The scene enum name and a tag name are appended to it, so the XML
	/// must nest values as data/Scene/&lt;enum name&gt;/&lt;tag&gt;.
	/// </summary>
	public const string g_DataSceneInfo = "data/Scene/";
	
	public TextAsset   xmlText;//シーン情報xmlファイル
	public UIPanel     uiPanel;//Notification用のUIパネル

	/// <summary>
	/// Falls back to the resource at Data/SceneInfo only when nothing was assigned in the
	/// Inspector; Instantiate gives this component its own copy of that asset.
	/// </summary>
	void Awake()
	{
		if (!xmlText) {
			xmlText = Instantiate (Resources.Load("Data/SceneInfo")) as TextAsset;
		}
	}

	//各シーンの情報を取得
	//(e_Scene)_sceneNum -> 取得を行うシーン番号
	//return Dictionary<string,string> -> 取得したデータ
	public Dictionary<string,string> GetSceneInfo(e_Scene _sceneNum){
		// Position in the scene's tag list. Each first loop counts it up alongside the foreach, so
		// the list is read by index in the same order it is enumerated.
		int xmlCnt = 0;

		//xmlファイルを取得
		SocialHelper sh = SingleObject<SocialHelper>.instance;
		// The asset is parsed again on every call; nothing is cached between calls.
		XmlDocument xmlDoc = sh.LoadXmlFile(xmlText);
		if (xmlDoc == null) {
			// Only logs the error; the method does not return here and carries on with the null
			// document.
			DebugManager.G_SetDebugError ("xmlDoc ERROR");
		}

		//returnデータ格納用Dictionaryの宣言
		Dictionary<string, string> retData = new Dictionary<string, string> ();

		//渡されたシーンによって、分岐
		switch (_sceneNum) {
			//マイページ情報
			case e_Scene.SceneMyPage:
				XmlNodeList[] mypageXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneMypage.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneMypage) {
					// Enum values turn into their names when concatenated, so for SceneMyPage and
					// a tag T the query is "data/Scene/SceneMyPage/T".
					mypageXMLNodeList[SceneInfoList.g_SceneMypage.IndexOf (xmlTagName)] = xmlDoc.SelectNodes (g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneMypage[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneMypage) {
					// Keeps only the first node's text. If a query matched no node, indexing the
					// empty list gives null and reading InnerText throws, so every listed tag must
					// exist under the scene's element.
					retData.Add (xmlTagName, mypageXMLNodeList [SceneInfoList.g_SceneMypage.IndexOf (xmlTagName)] [0].InnerText);
				}
				break;

			//モンスター強化
			case e_Scene.SceneMonsterBox:
				XmlNodeList[] monsterBoxXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneMonsterBox.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneMonsterBox) {
					// Same path building as the my-page case, with the scene segment
					// "SceneMonsterBox".
					monsterBoxXMLNodeList[SceneInfoList.g_SceneMonsterBox.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneMonsterBox[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneMonsterBox) {
					retData.Add (xmlTagName, monsterBoxXMLNodeList [SceneInfoList.g_SceneMonsterBox.IndexOf(xmlTagName)] [0].InnerText);
					xmlCnt++;
				}
				break;

			//アイテム強化
			case e_Scene.SceneItemBox:
				XmlNodeList[] itemBoxXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneItemBox.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneItemBox) {
					// Same pattern again; each case differs only in the SceneInfoList list it
					// reads and the scene name in the path.
					itemBoxXMLNodeList[SceneInfoList.g_SceneItemBox.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneItemBox[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneItemBox) {
					retData.Add (xmlTagName, itemBoxXMLNodeList [SceneInfoList.g_SceneItemBox.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//突然変異
			case e_Scene.SceneStrong:
				XmlNodeList[] strongXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneStrong.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneStrong) {
					strongXMLNodeList[SceneInfoList.g_SceneStrong.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneStrong[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneStrong) {
					retData.Add (xmlTagName, strongXMLNodeList [SceneInfoList.g_SceneStrong.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//モンスター進化
			case e_Scene.SceneEvolution:
				XmlNodeList[] evolutionXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneEvolution.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneEvolution) {
					evolutionXMLNodeList[SceneInfoList.g_SceneEvolution.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneEvolution[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneEvolution) {
					retData.Add (xmlTagName, evolutionXMLNodeList [SceneInfoList.g_SceneEvolution.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//モンスター配置
			case e_Scene.SceneLocation:
				XmlNodeList[] locationXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneLocation.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneLocation) {
					locationXMLNodeList[SceneInfoList.g_SceneLocation.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneLocation[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneLocation) {
					retData.Add (xmlTagName, locationXMLNodeList [SceneInfoList.g_SceneLocation.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//プレゼント
			case e_Scene.ScenePresent:
				XmlNodeList[] presentXMLNodeList = new XmlNodeList[SceneInfoList.g_ScenePresent.Count];
				foreach (string xmlTagName in SceneInfoList.g_ScenePresent) {
					presentXMLNodeList[SceneInfoList.g_ScenePresent.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_ScenePresent[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_ScenePresent) {
					retData.Add (xmlTagName, presentXMLNodeList [SceneInfoList.g_ScenePresent.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//クエスト画面
			case e_Scene.SceneQuest:
				XmlNodeList[] questXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneQuest.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneQuest) {
					questXMLNodeList[SceneInfoList.g_SceneQuest.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneQuest[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneQuest) {
					retData.Add (xmlTagName, questXMLNodeList [SceneInfoList.g_SceneQuest.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//ショップ画面
			case e_Scene.SceneShop:
				XmlNodeList[] shopXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneShop.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneShop) {
					shopXMLNodeList[SceneInfoList.g_SceneShop.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneShop[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneShop) {
					retData.Add (xmlTagName, shopXMLNodeList [SceneInfoList.g_SceneShop.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//ガチャ画面
			case e_Scene.SceneGacha:
				XmlNodeList[] gachaXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneGacha.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneGacha) {
					gachaXMLNodeList[SceneInfoList.g_SceneGacha.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneGacha[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneGacha) {
					retData.Add (xmlTagName, gachaXMLNodeList [SceneInfoList.g_SceneGacha.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//タイトル画面
			case e_Scene.SceneMenu:
				XmlNodeList[] menuXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneMenu.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneMenu) {
					menuXMLNodeList[SceneInfoList.g_SceneMenu.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneMenu[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneMenu) {
					retData.Add (xmlTagName, menuXMLNodeList [SceneInfoList.g_SceneMenu.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//友達画面
			case e_Scene.SceneFriend:
				XmlNodeList[] friendXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneFriend.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneFriend) {
					friendXMLNodeList[SceneInfoList.g_SceneFriend.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneFriend[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneFriend) {
					retData.Add (xmlTagName, friendXMLNodeList [SceneInfoList.g_SceneFriend.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//モンスター図鑑
			case e_Scene.SceneMonsterBook:
				XmlNodeList[] monsterBookXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneMonsterBook.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneMonsterBook) {
					monsterBookXMLNodeList[SceneInfoList.g_SceneMonsterBook.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneMonsterBook[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneMonsterBook) {
					retData.Add (xmlTagName, monsterBookXMLNodeList [SceneInfoList.g_SceneMonsterBook.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//シリアルコード
			case e_Scene.SceneSerialCode:
				XmlNodeList[] serialCodeXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneSerialCode.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneSerialCode) {
					serialCodeXMLNodeList[SceneInfoList.g_SceneSerialCode.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneSerialCode[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneSerialCode) {
					retData.Add (xmlTagName, serialCodeXMLNodeList [SceneInfoList.g_SceneSerialCode.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//メールボックス
			case e_Scene.SceneMailBox:
				XmlNodeList[] mailBoxXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneMailBox.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneMailBox) {
					mailBoxXMLNodeList[SceneInfoList.g_SceneMailBox.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneMailBox[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneMailBox) {
					retData.Add (xmlTagName, mailBoxXMLNodeList [SceneInfoList.g_SceneMailBox.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//実績
			case e_Scene.SceneAchievement:
				XmlNodeList[] achievementXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneAchievement.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneAchievement) {
					achievementXMLNodeList[SceneInfoList.g_SceneAchievement.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneAchievement[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneAchievement) {
					retData.Add (xmlTagName, achievementXMLNodeList [SceneInfoList.g_SceneAchievement.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

			//イベントマップ情報画面
			case e_Scene.SceneEvent:
				XmlNodeList[] eventXMLNodeList = new XmlNodeList[SceneInfoList.g_SceneEvent.Count];
				foreach (string xmlTagName in SceneInfoList.g_SceneEvent) {
					eventXMLNodeList[SceneInfoList.g_SceneEvent.IndexOf(xmlTagName)] = xmlDoc.SelectNodes(g_DataSceneInfo + _sceneNum + "/" + SceneInfoList.g_SceneEvent[xmlCnt]);
					xmlCnt++;
				}

				//Dictionaryにデータを格納
				foreach (string xmlTagName in SceneInfoList.g_SceneEvent) {
					retData.Add (xmlTagName, eventXMLNodeList [SceneInfoList.g_SceneEvent.IndexOf(xmlTagName)] [0].InnerText);
				}
				break;

		}
		// Holds whatever pairs the chosen case added, or nothing for a scene without a case.
		return retData;
	}

	//メインカメラ追尾タイプのUIパネルサイズを変更する(bool) _isWide -> ワイド型にするか
	public void ChangeUIPanelSize(bool _isWide) {
		bool widePanel = true;
		bool isWidePanel = _isWide;

		if (!isWidePanel) {
			// NGUI reads the clip range as centre x, centre y, width and height, so this region
			// spans x from -310 to 110 with a height of 28.
			uiPanel.mClipRange = new Vector4(-100, -2.5f, 420, 28);
		} 
		else if(isWidePanel == widePanel){
			// Spans x from -312 to 320.
			uiPanel.mClipRange = new Vector4(4, -2.5f, 632, 28);
		}
	}

	//メインカメラ追尾タイプのUIパネルサイズを変更する(SCENEINFO_WIDTH) _width -> 変更サイズ番号
	public void ChangeUIPanelSize(SCENEINFO_WIDTH _width) {
		switch ((int)_width) {
		case (int)SCENEINFO_WIDTH.DEFAULT_WIDTH:
			uiPanel.mClipRange = new Vector4 (4, -2.5f, 632, 28);
			break;

		case (int)SCENEINFO_WIDTH.BACK_BUTTON:
			uiPanel.mClipRange = new Vector4 (-100, -2.5f, 420, 28);
			break;

		case (int)SCENEINFO_WIDTH.DISABLE_BUTTON:
			// Spans x from -310.5 to 234.5.
			uiPanel.mClipRange = new Vector4 (-38, -2.5f, 545, 28);
			break;

		case (int)SCENEINFO_WIDTH.DOUBLE_BUTTON:
			// Spans x from -310.75 to 30.75.
			uiPanel.mClipRange = new Vector4 (-140, -2.5f, 341.5f, 28);
			break;
		}
	}

	/// <summary>
	/// Drops the references to the asset and the panel.
	/// </summary>
	void OnDestory() {
		xmlText = null;
		uiPanel = null;
	}
}
