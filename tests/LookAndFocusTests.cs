/*
 * Checks turning the camera by touch drags and moving it to a focus point. Look puts TouchLook on
 * the player camera; Engine.Drag feeds a per-frame delta for a number of frames, and the tests
 * read the Euler angles back. FocusLevel builds a camera named "Camera" with a compass, one travel
 * point, the ZoomQuit button and a desk with CameraMatchData 10 units ahead, so a centre tap hits
 * the desk and markers can be counted by tag.
 */
using UnityEngine;
using Xunit;

public class LookAndFocusTests : GameTest
{
	static Transform Look()
	{
		var cam = Player().AddComponent<TouchLook>().transform;
		Engine.Step();
		return cam;
	}

	[Fact]
	public void DragTurnsTheCamera()
	{
		var cam = Look();
		cam.eulerAngles = new Vector3(0, 0, 10);
		Engine.Drag(center, new Vector2(30, 0), 6);  // moves 3..6 count: 4 x 30 x 10 / 30
		Assert.True(TouchLook.rotatingCamera);
		// The starting roll of 10 is dropped; only the yaw from the drag remains.
		Assert.Equal(new Vector3(0, 40, 0), cam.eulerAngles);
		Engine.Step();
		Assert.False(TouchLook.rotatingCamera);
		// A two-frame drag adds no turn, so the yaw stays at 40.
		Engine.Drag(center, new Vector2(30, 0), 2);
		Engine.Step();
		Assert.Equal(40, cam.eulerAngles.y, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PitchIsClampedAndSettingsApply()
	{
		var cam = Look();
		Engine.Drag(center, new Vector2(0, -30), 10);  // 10 degrees down a frame, stops at 70
		Engine.Step();
		Assert.Equal(70, cam.eulerAngles.x, 3);
		Engine.Drag(center, new Vector2(0, 45), 12);  // 15 up a frame, stops at 300
		Engine.Step();
		Assert.Equal(300, cam.eulerAngles.x, 3);
		PlayerPrefs.SetFloat("LookSens", 1);
		PlayerPrefs.SetInt("InvertX", 0);
		PlayerPrefs.SetInt("InvertY", 1);
		cam.eulerAngles = Vector3.zero;
		// ReLoadLookS makes TouchLook read the PlayerPrefs values set just before.
		cam.SendMessage("ReLoadLookS");
		Engine.Drag(center, new Vector2(15, -15), 3);  // one counted move of 10 each way, both flipped
		// Yaw and pitch both end at -10, which Unity returns as 350; the tolerance allows for the
		// round trip through a quaternion.
		Assert.True((cam.eulerAngles - new Vector3(350, 350, 0)).magnitude < 1e-3);
	}

	[Fact]
	public void NoTurningWhileTouchesStoppedOrPaused()
	{
		var cam = Look();
		// Neither drag turns the camera: the first runs with miscStopTouches set, the second while
		// paused.
		CameraMatch.miscStopTouches = true;
		Engine.Drag(center, new Vector2(30, 30), 8);
		Engine.Step();
		CameraMatch.miscStopTouches = false;
		ToggleMenu.paused = true;
		Engine.Drag(center, new Vector2(30, 30), 8);
		Assert.Equal(Vector3.zero, cam.eulerAngles);
	}

	static Transform FocusLevel(out CameraMatchData focus)
	{
		var cam = Player();
		cam.name = "Camera";
		var marker = Engine.Prefab("Marker");
		marker.tag = "TravelPointHighlight";
		GameObject.Find("iCompass").AddComponent<Compass1>().travelPoint = marker;
		var tp = Make("TP");
		tp.tag = "TravelPoint";
		tp.transform.position = new Vector3(10, 0, 10);
		Make("Dual Joysticks");
		Gui("ZoomQuit", new Rect(1180, 20, 80, 80)).AddComponent<PuzzleZoomQuit>();
		focus = Ahead("Desk", 10, typeof(CameraMatchData)).GetComponent<CameraMatchData>();
		Engine.Step();
		return cam.transform;
	}

	static int Markers() => GameObject.FindGameObjectsWithTag("TravelPointHighlight").Length;

	[Fact]
	public void TappingAFocusPointMovesTheCameraAndZoomQuitReturnsIt()
	{
		var cam = FocusLevel(out var focus);
		// doRotation makes the camera take the desk's yaw of 90 on arrival.
		focus.doRotation = true;
		focus.transform.rotation = Quaternion.Euler(0, 90, 0);
		Tap(GameObject.Find("iCompass"));
		Run(0.4f);
		Assert.Equal(1, Markers());
		TapCenter();
		// At 1 s the camera is partway (z between 3 and 7) with markers hidden; at 2.2 s it is at
		// the desk and the marker is back.
		Run(1);
		Assert.Equal(0, Markers());
		Assert.InRange(cam.position.z, 3, 7);
		Run(1.2f);
		Assert.Equal(new Vector3(0, 0, 10), cam.position);
		Assert.Equal(90, cam.eulerAngles.y, 2);
		Assert.Equal(1, Markers());
		// ZoomQuit puts the camera back at the origin with yaw 0 at once and hides its own
		// texture.
		Tap(GameObject.Find("ZoomQuit"));
		Assert.Equal(Vector3.zero, cam.position);
		Assert.Equal(0, cam.eulerAngles.y, 2);
		Assert.False(GameObject.Find("ZoomQuit").GetComponent<GUITexture>().enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FocusNeedsAQuickTapWithin30Units()
	{
		var cam = FocusLevel(out var focus);
		// At z 31 the desk is out of range; the later 0.6 s hold is too long to count as a tap.
		focus.transform.position = new Vector3(0, 0, 31);
		TapCenter();
		Run(2.5f);
		Assert.Equal(Vector3.zero, cam.position);
		focus.transform.position = new Vector3(0, 0, 10);
		Engine.Hold(center, 0.6f);
		Run(2.5f);
		Assert.Equal(Vector3.zero, cam.position);
		TapCenter();
		Run(1);
		TapCenter();  // during the move: ignored, the move ends on time
		Run(1.2f);
		Assert.Equal(new Vector3(0, 0, 10), cam.position);
	}
}
