/*
 * Every frame, turns off automatic sizing on the attached UIRoot and sets manualHeight from the
 * screen aspect: a 640x1136 screen gives ff = 1136*640/(640*960) ≈ 1.18 and height 1136, while
 * wider screens keep manualHeight.
 */
using UnityEngine;

public class NGUIUtilScalableUIRoot : MonoBehaviour
{
    UIRoot uiRoot_;

    public int manualWidth = 640;
    public int manualHeight = 960;

    void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
    }

    void Update()
    {
        if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
        {
            return;
        }

        // 画面の表示領域に応じて、画面の高さを算出する
        int height = manualHeight;
        float ff = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
        if (ff > 1.0f)
        {
            height = (int)(height * ff);
        }

        if (uiRoot_.automatic)
        {
            uiRoot_.automatic = false;
        }
        if (uiRoot_.manualHeight != height)
        {
            uiRoot_.manualHeight = height;
        }
    }
}
