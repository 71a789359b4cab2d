/*
 * Captures a rectangle of the rendered screen into a texture and shows it on this object's
 * renderer, then optionally loads a level. CreateObject instantiates the prefab under the given
 * parent once. Start on that instance registers it as the shared Instance, keeps it across level
 * loads and deactivates it. TakeShot stores the capture settings and raises Shot, and the next
 * Update starts the Snapshot coroutine. The coroutine reads the pixels at end of frame, then
 * places and tints the quad. Hide, SetDispPos and SetZPos later move or hide the displayed result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TakeSnapshot : MonoBehaviour
{
	static TakeSnapshot Instance = null;

	private bool Shot;
	private bool Taking;
	private static GameObject main;
	private Vector3 pos = new Vector3();
	private Vector3 size = new Vector3();
	private Color color = new Color();
	private Rect rect = new Rect();
	private Texture snapshot = new Texture();
	private string ShotEndLoadLevel = string.Empty;

	void Start()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Waits for end of frame so ReadPixels copies the finished frame from rect into the texture's
	/// bottom-left corner. Clearing Taking and Shot afterwards lets TakeShot accept a new request.
	/// </summary>
	IEnumerator Snapshot(float width, float height)
	{
		Texture2D texture = new Texture2D((int)width, (int)height,TextureFormat.RGB24, false);

		yield return new WaitForEndOfFrame();

		texture.ReadPixels(rect, 0, 0);

		texture.SetPixel(0, 0, Color.white);
		texture.Apply();
		
		snapshot = texture;

		this.renderer.material.mainTexture = snapshot;
		this.renderer.material.color = color;
		transform.localPosition = pos;
		transform.localScale = size;

		Taking = false;
		Shot = false;
		transform.parent = main.transform;

		if (ShotEndLoadLevel.CompareTo(string.Empty) != 0)
		{
			// Waits three seconds at a time scale of 1 before changing level, so the shot stays
			// visible for that time.
			yield return new WaitForSeconds(3 * Time.timeScale);

			Application.LoadLevel(ShotEndLoadLevel);
			ShotEndLoadLevel = string.Empty;
		}
	}

	void Update()
	{
		// Shot is cleared only inside the coroutine after WaitForEndOfFrame, so the coroutine is
		// started from Update in the frame after TakeShot.
		if (Shot)
		{
			StartCoroutine(Snapshot(rect.width, rect.height));
			Taking = true;
		}
	}

	public static void Hide()
	{
		if (Instance)
		{
			Instance.transform.parent = main.transform;
			Instance.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Does nothing while a capture is pending or running, or before the instance exists.
	/// </summary>
	public static void TakeShot(GameObject Anchor, Rect rect, Vector3 pos, Vector3 size, Color color, string ShotEndLoadLevel)
	{
		if (Instance  && !Instance.Shot && !Instance.Taking)
		{
			Instance.transform.parent = Anchor.transform;

			Instance.rect.Set(rect.x, rect.y, rect.width, rect.height);
			// The 0.5 offset is added on x and y; for example, pos (1, 2, 3) is stored as (1.5,
			// 2.5, 3).
			Instance.pos.Set(pos.x + 0.5f, pos.y + 0.5f, pos.z);
			// Swaps the y and z axes and divides the others by 10; for example, size (20, 30, 1)
			// becomes (2, 1, 3).
			Instance.size.Set(size.x / 10, size.z, size.y / 10);

			Instance.color.r = color.r;
			Instance.color.g = color.g;
			Instance.color.b = color.b;
			Instance.color.a = color.a;

			// Keeps the object far from the anchor's origin until the coroutine applies pos.
			Instance.transform.localPosition = new Vector3(5000, 5000, 5000);

			Instance.gameObject.SetActiveRecursively(true);
			Instance.Shot = true;
			Instance.Taking = false;

			Instance.ShotEndLoadLevel = ShotEndLoadLevel;
		}
	}

	public static void SetDispPos(GameObject Anchor, Vector3 pos)
	{
		if (Instance)
		{
			// Positions relative to Anchor, then reparents under main.
			Instance.transform.parent = Anchor.transform;
			Instance.transform.localPosition = new Vector3(pos.x + 0.5f, pos.y + 0.5f, pos.z);
			Instance.transform.parent = main.transform;
		}
	}

	public static void SetZPos(GameObject Anchor, float newZPos)
	{
		if (Instance)
		{
			Instance.transform.parent = Anchor.transform;
			Instance.transform.localPosition = new Vector3(Instance.transform.localPosition.x, Instance.transform.localPosition.y, newZPos);
			Instance.transform.parent = main.transform;
		}
	}

	public static void CreateObject(GameObject main)
	{
		if (Instance == null)
		{
			TakeSnapshot.main = main;
			GameObject GO = Instantiate(Resources.Load("Prefab/Snapshot")) as GameObject;
			GO.name = "Snapshot";
			GO.transform.parent = main.transform;
		}
	}
}
