/*
 * On start, shows a random tip. It picks n from 0 up to one less than the atlas's sprite count,
 * selects the sprite named "TipsImage" plus n, and scales the widget to that sprite's inner size.
 */
using UnityEngine;
using System;

public class NGUITipsLoading : MonoBehaviour {

    public UISprite m_TipsImage;

	void Start ()
    {
        //ランダムで画像を取得する
        System.Random rnd = new System.Random();
        int MaxCount = m_TipsImage.mAtlas.spriteList.Count;
        int rndNum = rnd.Next(0, MaxCount);
        m_TipsImage.spriteName = "TipsImage" + rndNum;
        m_TipsImage.transform.localScale = new Vector3(m_TipsImage.sprite.inner.width, m_TipsImage.sprite.inner.height, 1.0f);
	}
}
