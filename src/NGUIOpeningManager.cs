/*
 * Plays a timed opening sequence. Update adds each frame's delta to time, then TextFade, MaskFade
 * and PictureMove compare that clock against the inspector-set schedules to fade label groups,
 * fade a full-screen mask and animate three pictures one after another. Background music starts
 * once at bgmStartTime. When time reaches finishTime, or SkipCallBack sets skipFlag, SkipMaskFade
 * fades skipMask in and destroys the object once it is nearly opaque. OnDestroy then releases the
 * UI, switches music and, when the scene manager's tutorial flag is set, hands control back to the
 * parent and the Tutorial1 component.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIOpeningManager : MonoBehaviour {

    /// <summary>
    /// Seconds since updating began; every schedule value below is compared against this clock.
    /// </summary>
    public float time = 0.0f;
    /// <summary>
    /// Once the clock reaches this value, skipFlag is forced on and the exit fade begins.
    /// </summary>
    public float finishTime = 144.0f;

    /// <summary>
    /// Copied from textFadeSpeed in Awake. Alpha moves by deltaTime/maskFadeSpeed per frame, so a
    /// full 0-to-1 fade takes maskFadeSpeed seconds; for example, 0.5 gives half a second.
    /// </summary>
    private float maskFadeSpeed;

    public bool skipFlag = false;

    public float bgmStartTime = 10.0f;
    public bool isBGMPlay = false;

    public float textFadeSpeed;
    public float pic00AnimaSpeed;
    public float pic01AnimaSpeed;
    public float pic02AnimaSpeed;

    /// <summary>
    /// fadeInTime[i] and fadeOutTime[i] bound the visible window of text[i]. Both lists need at
    /// least text.Count entries, or TextFade indexes past their end.
    /// </summary>
    public List<float> fadeInTime;
    public List<float> fadeOutTime;
    /// <summary>
    /// Both arrays need at least three entries, because MaskFade reads indices 0 to 2 every frame.
    /// maskFadeInTime also marks when PictureMove changes picture.
    /// </summary>
    public float[] maskFadeInTime;
    public float[] maskFadeOutTime;
    public float lastMessageFadeSpeed;

    /// <summary>
    /// 1 scales picture 0, 2 moves picture 1 up and 3 moves picture 2 left. PictureMove only ever
    /// increments this value, and 3 is final.
    /// </summary>
    public int pictureMode = 1;
    public List<Transform> text;
    public UISprite[] picture;
    public UISprite mask;
    public UISprite skipMask;

    private SceneManager sceneManager;
    private bool tutorialOneInitFlag;

    void Awake()
    {
        // Read once here, so textFadeSpeed must already be set in the inspector; later changes to
        // textFadeSpeed do not affect the mask fade.
        maskFadeSpeed = textFadeSpeed;
        SystemAudio.StopAllBgm(0.5f);
        sceneManager = SingleObject<SceneManager>.instance;

    }

    void Update()
    {
        time += Time.deltaTime;
        TextFade();
        MaskFade();

        PictureMove();
        // isBGMPlay makes sure PlayBgm is called only once, on the first frame at or after
        // bgmStartTime.
        if (!isBGMPlay && time >= bgmStartTime)
        {
            SystemAudio.PlayBgm("Sounds/BGM/bgm008", 0.5f, true);
            isBGMPlay = true;
        }
        // Nothing clears skipFlag, so once it is set SkipMaskFade runs every frame until the
        // object destroys itself.
        if(skipFlag)
        {
                    SkipMaskFade();
        }

        if (time >= finishTime)
        {
            skipFlag = true;
        }
    }

    private void PictureMove()
    {
        switch (pictureMode)
        {
            case 1:
                // Picture 0 scales only between the first and second mask fade-in times.
                if (time >= maskFadeInTime[0] && time <= maskFadeInTime[1])
                {
                    PictureScaling();
                }

                // At the second fade-in time, picture 0's object is deactivated and picture 1's
                // sprite is enabled before its move-up phase starts.
                if (time >= maskFadeInTime[1])
                {
                    picture[0].gameObject.SetActiveRecursively(false);
                    picture[1].enabled = true;
                    pictureMode++;
                }
                break;

            case 2:
                PictureMoveUp();
                if (time >= maskFadeInTime[2])
                {
                    picture[1].gameObject.SetActiveRecursively(false);
                    picture[2].enabled = true;
                    pictureMode++;
                }
                break;

            case 3:
                PictureMoveLeft();
                break;
        }

    }

    /// <summary>
    /// Each of the six windows lasts one second from its start time, and within a window the mask
    /// takes one step per frame. The checks are independent, so overlapping windows apply both an
    /// in step and an out step in the same frame. With maskFadeSpeed 0.5, one window could move
    /// alpha by 2.0, so the fade finishes in half a second and the alpha guard ends the stepping.
    /// </summary>
    private void MaskFade()
    {
        // 画面フェードはいっていいます
        if (time >= maskFadeInTime[0] && time <= maskFadeInTime[0] + 1.0f)
        {
            MaskFadeIn();
        }

        // 画面フェードでていいます
        if (time >= maskFadeOutTime[0] && time <= maskFadeOutTime[0] + 1.0f)
        {
            MaskFadeOut();
        }

        // 画面フェードはいっていいます
        if (time >= maskFadeInTime[1] && time <= maskFadeInTime[1] + 1.0f)
        {
            MaskFadeIn();
        }

        // 画面フェードでていいます
        if (time >= maskFadeOutTime[1] && time <= maskFadeOutTime[1] + 1.0f)
        {
            MaskFadeOut();
        }

        // 画面フェードはいっていいます
        if (time >= maskFadeInTime[2] && time <= maskFadeInTime[2] + 1.0f)
        {
            MaskFadeIn();
        }

        // 画面フェードでていいます
        if (time >= maskFadeOutTime[2] && time <= maskFadeOutTime[2] + 1.0f)
        {
            MaskFadeOut();
        }
    }
    /// <summary>
    /// Lowers the mask alpha, revealing the scene. Stepping stops once the alpha has passed below
    /// 0.
    /// </summary>
    private void MaskFadeIn()
    {
        if (mask.color.a >= 0.0f)
        {
            mask.color = new Color(1.0f, 1.0f, 1.0f, mask.color.a - Time.deltaTime/maskFadeSpeed);
        }
    }
    /// <summary>
    /// Raises the mask alpha, covering the scene. Stepping stops once the alpha has passed above 1.
    /// </summary>
    private void MaskFadeOut()
    {
        if (mask.color.a <= 1.0f)
        {
            mask.color = new Color(1.0f, 1.0f, 1.0f, mask.color.a + Time.deltaTime / maskFadeSpeed);
        }
    }

    private void PictureScaling()
    {
        // MoveTowards changes the parent's scale by at most deltaTime*pic00AnimaSpeed per frame
        // and stops exactly at (1,1,1).
        picture[0].transform.parent.localScale = Vector3.MoveTowards(picture[0].transform.parent.localScale, Vector3.one, Time.deltaTime * pic00AnimaSpeed);
    }

    private void PictureMoveUp()
    {
        // Moves toward local (0,540,0) at pic01AnimaSpeed units per second; it runs every frame
        // while pictureMode is 2.
        picture[1].transform.localPosition = Vector3.MoveTowards(
            picture[1].transform.localPosition, new Vector3(0, 540, 0), Time.deltaTime * pic01AnimaSpeed);
    }


    private void PictureMoveLeft()
    {
        // Moves toward local (-430,126,0). Mode 3 has no exit, so this keeps running until the
        // object is destroyed.
        picture[2].transform.localPosition = Vector3.MoveTowards(
            picture[2].transform.localPosition, new Vector3(-430, 126, 0), Time.deltaTime * pic02AnimaSpeed);
    }
    /// <summary>
    /// Every label under text[i] fades in while the clock is inside that group's window and fades
    /// out otherwise. The last group uses lastMessageFadeSpeed instead of textFadeSpeed. Alpha
    /// snaps to white at 0.95 and to clear after it drops below 0. Example: with textFadeSpeed 2 at
    /// 60 fps, each step is about 0.0083, so it takes about 114 frames (1.9 s) to reach 0.95 before
    /// the snap.
    /// </summary>
    private void TextFade()
    {

        for (int i = 0; i < text.Count; i++)
        {
            if (fadeInTime[i] <= time && fadeOutTime[i] >= time) //　表示時間であるとき
            {
                foreach (UILabel tmp in text[i].transform.GetComponentsInChildren<UILabel>())
                {
                    if (tmp.color.a < 0.95)
                    {
                        if (i != text.Count - 1)
                        {
                            tmp.color = new Color(1.0f, 1.0f, 1.0f, tmp.color.a + Time.deltaTime / textFadeSpeed);
                        }
                        else
                        {
                            DebugManager.G_SetDebugLog((object)("pass"));
                            tmp.color = new Color(1.0f, 1.0f, 1.0f, tmp.color.a + Time.deltaTime / lastMessageFadeSpeed);
                        }
                    }
                    else
                    {
                        tmp.color = Color.white;
                    }
                }
            }
            else
            {
                foreach (UILabel tmp in text[i].transform.GetComponentsInChildren<UILabel>())
                {
                    if (tmp.color.a >= 0)
                    {
                        if (i != text.Count - 1)
                        {
                            tmp.color = new Color(1.0f, 1.0f, 1.0f, tmp.color.a - Time.deltaTime / textFadeSpeed);
                        }
                        else
                        {
                            tmp.color = new Color(1.0f, 1.0f, 1.0f, tmp.color.a - Time.deltaTime / lastMessageFadeSpeed);
                        }
                    }
                    else
                    {
                        tmp.color = Color.clear;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the same exit fade that reaching finishTime does.
    /// </summary>
    private void SkipCallBack()
    {
        skipFlag = true;
    }
    private void SkipMaskFade()
    {
        // tutorialOneInitFlag makes Tutorial1.Initialize start only once, even though this method
        // runs every frame after skipping.
        if (SingleObject<SceneManager>.instance.m_TutorialFlag && !tutorialOneInitFlag)
        {
            StartCoroutine(sceneManager.GetComponentInChildren<SceneTutorial>().nowPlayTutorial.GetComponent<Tutorial1>().Initialize());
            tutorialOneInitFlag = true;
        }
        if (skipMask.color.a <= 1.0f)
        {
            skipMask.color = new Color(1.0f, 1.0f, 1.0f, skipMask.color.a + Time.deltaTime / maskFadeSpeed);
        }
        // Destroying the object here is what triggers OnDestroy, which does the teardown and hands
        // control back to the tutorial.
        if (skipMask.color.a >= 0.95)
        {

            Destroy(gameObject);
        }
    }
    private void OnDestroy()
    {

        ClearResource.g_CheckDestroyObject(text);
        ClearResource.g_CheckDestroyObject(picture);


        if (mask != null)
        {
            Destroy(mask.gameObject);
            mask = null;
        }

        if (skipMask != null)
        {
            Destroy(skipMask.gameObject);
            skipMask = null;
        }

        // Swaps the opening music for the next track whenever this object is destroyed, whether
        // the sequence finished or was skipped.
        SystemAudio.PlayBgm("Sounds/BGM/bgm002", 0.5f, true);
        if (SingleObject<SceneManager>.instance.m_TutorialFlag)
        {

            // SendMessage with the default options expects the parent to have an
            // OpeningFinishCallBack receiver.
            transform.parent.gameObject.SendMessage("OpeningFinishCallBack");
            sceneManager.GetComponentInChildren<SceneTutorial>().nowPlayTutorial.GetComponent<Tutorial1>().openingObj = null;
            // Clears Tutorial1's reference to this opening, then asks its scene root to fade the
            // mask and sets the mask mode to FADE_IN.
            sceneManager.GetComponentInChildren<SceneTutorial>().nowPlayTutorial.GetComponent<Tutorial1>().sceneRoot.ChangeFadeMask(true, true);

            sceneManager.GetComponentInChildren<SceneTutorial>().nowPlayTutorial.GetComponent<Tutorial1>().sceneRoot.maskMode = MASKMODE.FADE_IN;

            if (fadeInTime != null)
            {
                fadeInTime.Clear();
            }
            if (fadeOutTime != null)
            {
                fadeOutTime.Clear();
            }
            if (maskFadeInTime != null)
            {
                maskFadeInTime.Initialize();
            }
            if (maskFadeOutTime != null)
            {
                maskFadeOutTime.Initialize();
            }

            ClearResource.g_CheckDestroyObject(text);
            ClearResource.g_CheckDestroyObject(picture);


            if (mask != null)
            {
                Destroy(mask.gameObject);
                mask = null;
            }

            if (skipMask != null)
            {
                Destroy(skipMask.gameObject);
                skipMask = null;
            }
        }
    }
    private void OnDestory()
    {
        // Empties the timing lists and text, and drops the references to the arrays and sprites.
        fadeInTime.Clear();
        fadeOutTime.Clear();
        maskFadeInTime = null;
        maskFadeOutTime = null;
        text.Clear();
        picture = null;
        mask = null;
        skipMask = null;
    }
}
