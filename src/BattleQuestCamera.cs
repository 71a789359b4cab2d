/*
 * Singleton camera controller. Awake records a start pose (with a device override), and
 * NextCameraPoint moves to presets loaded by number or falls back to that pose.
 * SetBillBoardTransform turns quest objects toward the camera, and inspector flags replay a preset
 * once.
 */
using UnityEngine;

/// <summary>
/// クエストのカメラ制御
/// </summary>
public class BattleQuestCamera : SingleObject<BattleQuestCamera>
{
	//Parameter
	public Camera _Camera;
	Transform _Trans;
	Vector3 _StartPoint = Vector3.zero;
	Quaternion _StartRot = Quaternion.identity;

	[SerializeField]
	bool _D_Change = false;
	[SerializeField]
	int _D_Number = 1;

	void Awake()
	{
		var camera = SingleObject<BattleQuestCamera>.instance;
		_Camera = this.camera;
		_Trans = this.transform;
		_StartPoint = _Trans.localPosition;
		_StartRot = _Trans.localRotation;

		//iPhone5カメラ座標調整
		if (DebugManager.isIPhone5)
		{
			_Camera.fieldOfView = 22;

			var pos = new Vector3(0, 21.5f, 49.5f);
			_Trans.localPosition = pos;
			_StartPoint = pos;
			var rotate = Quaternion.AngleAxis(-35, Vector3.right) * Quaternion.AngleAxis(180, Vector3.up);
			_Trans.localRotation = rotate;
			_StartRot = rotate;
		}
	}

	void Update()
	{
		// Setting _D_Change in the inspector applies preset _D_Number once, with SelectPoint z=3.
		if(_D_Change)
		{
			NextCameraPoint(_D_Number , Vector3.zero , Vector3.forward * 3);
			_D_Change = false;
		}
	}

	/// <summary>
	/// 指定したTransからカメラを見るビルボード関係
	/// </summary>
	public void SetBillBoardTransform(Transform select_transform , bool inverse , bool LockY)
	{
		if (!select_transform) return;
		Vector3 cam_point = _Trans.position;
		Vector3 base_point = select_transform.position;

		if (inverse)
		{
			// Mirrors the camera through the object, so it faces away from the camera.
			cam_point = base_point - (cam_point - base_point);
		}

		if (LockY)
		{
			// Keeps the object upright by looking at the camera's point at its own height.
			cam_point.y = base_point.y;
		}
		
		select_transform.transform.LookAt(cam_point, Vector3.up);
	}

	/// <summary>
	/// カメラ位置をCameraNoで移動させる
	/// </summary>
	public void NextCameraPoint(int CameraID , Vector3 Offset , Vector3 SelectPoint)
	{
		NextCameraPoint(CameraID, Offset, SelectPoint, false);
	}
	
	public void NextCameraPoint(int CameraID, Vector3 Offset, Vector3 SelectPoint , bool inverse)
	{
		var data= CameraStorage.Load("Camera" + CameraID) as GameObject;
		if(data == null)
		{
			_Trans.localPosition = _StartPoint;
			_Trans.localRotation = _StartRot;
			// The fallback pose uses near 10; presets use 1.
			_Camera.near = 10;
			return;
		}

		var camTrans = data.transform;
		// Uses the first child's offset and world rotation, or the preset root when it has no
		// children.
		var camTransPoint = 0 < camTrans.GetChildCount() ? camTrans.GetChild(0) : camTrans;
		float width = SingleObject<BattleQuestParameter>.instance.FloorMountWidth;
		float center= SingleObject<BattleQuestParameter>.instance.FloorStandCenterLine;
		float all= center + width*3;//6kマス
		// lerp scales the child offset by stand row: z=3 gives (c+3w)/(c+3w)=1, and z=0 gives
		// c/(c+3w).
		float lerp= (center + width * SelectPoint.z)/ all;

		Vector3 pos = camTrans.localPosition + camTransPoint.localPosition * lerp;
		Quaternion rot = camTransPoint.rotation;

		if(inverse)
		{
			pos.x *= -1;
			// Negating x of the position and y,z of the rotation mirrors the pose across the x=0
			// plane.
			rot.y *= -1;
			rot.z *= -1;
		}

		_Trans.localPosition = pos + Offset;
		_Trans.localRotation = rot;
		_Camera.near = 1;
	}

	void OnDestroy()
	{
		_Camera = null;
		_Trans = null;
	}
}
