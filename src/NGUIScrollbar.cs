/*
 * Links a draggable NGUI list panel to a vertical scrollbar whose thumb is a pressable button. An
 * Initialize coroutine waits for the list's bounds, then measures the frame, thumb and list
 * heights and derives how far each can travel. Update then maps one way each frame: while the
 * thumb is not pressed, it follows the list's clip offset; while pressed, the list position and
 * clip centre follow the thumb. initflg and _isMove keep Update idle until a measurement has
 * finished, and they stay that way when the content is shorter than its clip area.
 */
using UnityEngine;
using System.Collections;

public class NGUIScrollbar : MonoBehaviour
{

	public Transform		ListManager;
	// ボタンオブジェクト
	public NGUIButtonColor	scrollButton;

	public UISlicedSprite	barFrameSprite;
	public UISprite			barSprite;

	/// <summary>
	/// Negative: the thumb moves down from y 0 to -(frame height - thumb height). A frame of 65 and
	/// a thumb of 20 give -45.
	/// </summary>
	private float 			barMaxMove;
	private float			barRatio;
	private float			listFirstCenterY;
	private float			listFirstPosY;
	/// <summary>
	/// Content height minus the visible clip height. It is negative when the content fits, and that
	/// case turns scrolling off.
	/// </summary>
	private float			listMaxMove;
	private float			listPosYRatio;

	private float			barMoveY;
	private float			listMovePosY;
	private float			listMoveCenterY;

	private float			barHeight;
	private float			barFrameHeight;
	private float			listSizeY;
	private float			draggablePanelHeight;
	private float			cacheSize;

	public bool				initflg;
	private bool			_isMove;

	private void Awake()
	{
		// Falls back to a child named "fore" when no sprite is assigned. The sprite stays hidden
		// until Initialize decides whether scrolling is possible.
		if (barSprite == null)	barSprite = transform.FindChild("fore").GetComponent<UISprite>();
        barSprite.enabled = false;

	}

	/// <summary>
	/// Takes the list to drive and waits one frame. It enables the drag panel so that InitBounds
	/// can measure it, then reads every size from the measured result. initflg is set last, so
	/// Update does nothing until this coroutine has finished.
	/// </summary>
	public IEnumerator Initialize(Transform _List, float _backScaleY = 65)
	{
        yield return null;

		barFrameSprite.transform.localScale = new Vector3(16, _backScaleY, 1);

		// The thumb goes back to the top of its travel (y 0) before the ranges are measured.
		scrollButton.transform.localPosition = new Vector3(0, 0, 22);

		ListManager = _List;
		ListManager.GetComponent<UIDraggablePanel>().enabled = true;
		// コンポーネントをアクティブに
		gameObject.active = true;

		// Panel内、カメラからはみ出ている領域なども正確に取得できるコルーチン関数とのこと
		yield return StartCoroutine(ListManager.GetComponent<UIDraggablePanel>().InitBounds());

		barHeight = scrollButton.gameObject.transform.localScale.y;
		barFrameHeight = barFrameSprite.gameObject.transform.localScale.y;
		barMaxMove = (barFrameHeight - barHeight) * -1.0f;

		// リストの大きさを取得
		listSizeY = ListManager.GetComponent<UIPanel>().clipRange.w;
		cacheSize = listSizeY;
		draggablePanelHeight = ListManager.GetComponent<UIDraggablePanel>().height;
		listMaxMove = draggablePanelHeight - listSizeY;
		listFirstCenterY = ListManager.GetComponent<UIPanel>().clipRange.y;
		listFirstPosY = ListManager.transform.localPosition.y;
		// Thumb travel per percent of list scroll, made positive: a barMaxMove of -45 gives 0.45.
		barRatio = barMaxMove / 100 * -1;

		// Clips the scrollbar's own panel to the frame. The clip is centred at minus half the
		// frame height, as wide as the thumb and as tall as the frame.
		GetComponent<UIPanel>().clipRange = new Vector4(0, barFrameSprite.transform.GetComponent<UISlicedSprite>().transform.localScale.y / 2 * -1, scrollButton.transform.localScale.x, barFrameSprite.transform.GetComponent<UISlicedSprite>().transform.localScale.y);

		// The content fits inside the clip area, so the thumb and bar are hidden and dragging is
		// disabled.
		if(listMaxMove < 0) {
			scrollButton.gameObject.SetActiveRecursively(false);
			ListManager.GetComponent<UIDraggablePanel>().enabled = false;
			_isMove = false;
            barSprite.enabled = false;
		}
		else {
			scrollButton.gameObject.SetActiveRecursively(true);
			_isMove = true;
            barSprite.enabled = true;
		}

		initflg = true;
		DebugManager.G_SetDebugLog("Initialize ScrollBar");
	}

	/// <summary>
	/// Re-measures using the ListManager that is already assigned. Update and NGUISendMessageText
	/// start this overload. It hides the thumb before yielding, and the branch below shows the
	/// thumb again only if scrolling is possible.
	/// </summary>
	public IEnumerator Initialize(float _backScaleY = 65.0f)
	{

		barFrameSprite.transform.localScale = new Vector3(16, _backScaleY, 1);

		scrollButton.gameObject.SetActiveRecursively(false);
		scrollButton.transform.localPosition = new Vector3(0, 0, 22);

		yield return 0;

		UIDraggablePanel Panel = ListManager.GetComponent<UIDraggablePanel>();
		Panel.enabled = true;
		yield return StartCoroutine(Panel.InitBounds());

		barHeight = scrollButton.gameObject.transform.localScale.y;
		barFrameHeight = barFrameSprite.gameObject.transform.localScale.y;
		barMaxMove = (barFrameHeight - barHeight) * -1.0f;

		// リストの大きさを取得
		listSizeY = ListManager.GetComponent<UIPanel>().clipRange.w;
		cacheSize = listSizeY;
		draggablePanelHeight = ListManager.GetComponent<UIDraggablePanel>().height;
		listMaxMove = draggablePanelHeight - listSizeY;
		listFirstCenterY = ListManager.GetComponent<UIPanel>().clipRange.y;
		listFirstPosY = ListManager.transform.localPosition.y;
		barRatio = barMaxMove / 100 * -1;

		GetComponent<UIPanel>().clipRange = new Vector4(0, barFrameSprite.transform.GetComponent<UISlicedSprite>().transform.localScale.y / 2 * -1, scrollButton.transform.localScale.x, barFrameSprite.transform.GetComponent<UISlicedSprite>().transform.localScale.y);

		if(listMaxMove < 0) {
			scrollButton.gameObject.SetActiveRecursively(false);
			ListManager.GetComponent<UIDraggablePanel>().enabled = false;
			_isMove = false;
            barSprite.enabled = false;
		}
		else {
			scrollButton.gameObject.SetActiveRecursively(true);
			_isMove = true;
            barSprite.enabled = true;
		}

		initflg = true;
	}

	/// <summary>
	/// Swaps the frame sprite. Case 0 uses the sprite's inner width with a fixed height of 366;
	/// case 1 uses the sprite's full inner size. Any other value leaves the frame unchanged.
	/// </summary>
	public void ChangeBackSprite(int _num)
	{
		switch(_num)
		{
			case 0: barFrameSprite.spriteName = "UI23037_00";
				barFrameSprite.transform.localScale = new Vector3(barFrameSprite.sprite.inner.width, 366, 1);
				break;
			case 1: barFrameSprite.spriteName = "UI23032_01";
				barFrameSprite.transform.localScale = new Vector3(barFrameSprite.sprite.inner.width, barFrameSprite.sprite.inner.height, 1);
				break;
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		if(listSizeY != cacheSize) {
			// コルーチンをかける
			StartCoroutine(Initialize(65.0f));
		}

		// Works only after a measurement, with scrolling on and positive list travel.
		if(_isMove && initflg && listMaxMove > 0) {
			// 押してない時にスクロールする
			if(scrollButton.onPress == false) {
				// The ratio is (start centre - current centre) / listMaxMove. A start of 0, a
				// current value of -100 and listMaxMove 400 give 0.25. A centre above the start is
				// pinned to 0.
				if(ListManager.GetComponent<UIPanel>().clipRange.y <= listFirstCenterY) {
					listPosYRatio = (ListManager.GetComponent<UIPanel>().clipRange.y - listFirstCenterY) / listMaxMove *-1;
				}

				if(ListManager.GetComponent<UIPanel>().clipRange.y >= listFirstCenterY) {
					listPosYRatio = 0;
				}

				// This works out to barMaxMove * ratio: a ratio of 0.25 with barMaxMove -45 puts
				// the thumb at -11.25.
				barMoveY = barRatio * listPosYRatio * 100 * -1;

				scrollButton.gameObject.transform.localPosition = new Vector3(scrollButton.transform.localPosition.x, barMoveY, scrollButton.transform.localPosition.z);
			}
			// ボタンを押した時にリストスクロール
			else
			{
				// The reverse mapping: thumb y / barMaxMove is 0 at the top and 1 at the bottom.
				// The panel moves up by that share of listMaxMove while the clip centre moves down
				// by the same amount, so the visible window stays put and the content shifts. For
				// example, a thumb at -22.5 of -45 with listMaxMove 400 gives list y start+200 and
				// clip centre start-200.
				listMovePosY = listFirstPosY + (listMaxMove * (scrollButton.transform.localPosition.y / barMaxMove));
				listMoveCenterY = listFirstCenterY - (listMaxMove * (scrollButton.transform.localPosition.y / barMaxMove));

				// リストをスクロールさせる
				ListManager.transform.localPosition = new Vector3(ListManager.transform.localPosition.x, listMovePosY, ListManager.transform.localPosition.z);

				// クリップレンジを動かす
				ListManager.GetComponent<UIPanel>().clipRange = new Vector4(ListManager.GetComponent<UIPanel>().clipRange.x, listMoveCenterY, ListManager.GetComponent<UIPanel>().clipRange.z, ListManager.GetComponent<UIPanel>().clipRange.w);
			}
		}
	}

	/// <summary>
	/// Disables only the BoxCollider on the bar sprite; the thumb button is left as it is.
	/// </summary>
	public void BarColliderOff () 
	{
		barSprite.transform.GetComponent<BoxCollider>().enabled = false;
	}

}
