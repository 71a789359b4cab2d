/*
 * Draws an integer as a row of digit sprites from valueList, hides the unused boxes and then
 * shifts itself sideways by half the change in its measured width.
 */
using UnityEngine;
using System.Collections.Generic;


public class NGUIPresentValue : MonoBehaviour {
	
	public List<UISprite> valueList;
	
	public void Initialize(int aValue){
		
		string valueText = aValue.ToString();
		
		Bounds	boundsBefore = NGUIMath.CalculateRelativeWidgetBounds(transform);
		float	widthBefore = boundsBefore.size.x;	// 移動後の判断に使用
		
		//数値の最大値計測
		int valueStart = (valueText.Length - 1);
		
		// Boxes are filled from the last digit backwards: for 123, valueList[0] shows 3,
		// valueList[1] shows 2 and valueList[2] shows 1. valueList must hold at least as many
		// entries as the number has digits.
		for( int i = 0 ; i < valueText.Length ; i ++){
			// "01"のところは画像の名前にあわせ、0005時は5桁
			valueList[i].spriteName = "UI90001_0"+ valueText.Substring( valueStart, 1 );
			// ウィジェットのサイズは機能しないため独自サイズを取得しています
			
			valueList[i].transform.localScale = new Vector3(valueList[i].sprite.inner.width,valueList[i].sprite.inner.height,1);
			
			// 7777など桁の大きい場合に、逆順で後ろから判定していきます
			valueStart --;
		}
		
		//使わなかった箱は隠します
		for( int i = valueText.Length ; i < valueList.Count ; i++){
			// 大きさに影響しないフラグ付きのウィジェットは存在しないため、
			// Gameary内をfalseする処理を使用。
			valueList[i].gameObject.SetActiveRecursively(false);
		}
		
		Bounds boundsAfter = NGUIMath.CalculateRelativeWidgetBounds(transform);
		float	widthAfter = boundsAfter.size.x;
		// Half the width lost to hidden boxes, subtracted from x below; with fewer digits
		// widthAfter is smaller, so resultPos is positive.
		float resultPos = (widthBefore - widthAfter)/2;
		
		//1桁ずつ自動的にずれる箱を、全て4桁として位置調整をしていた時点の位置からどれだけ移動したかを判定
		//このスクリプトは各アイテムの親から表記されるため、移動を記述すると調整を取り直す必要がある、起動式ゆえの苦肉の策
		//5桁以上は移動なし
		if( valueText.Length < 5 )transform.localPosition = new Vector3( transform.localPosition.x - resultPos, transform.localPosition.y, transform.localPosition.z );
	}
}
