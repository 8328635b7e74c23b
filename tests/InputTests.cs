// Touches to fingers and buttons; the orbit camera and its helpers.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Mode = TouchOrbitControl.ManiputeMode;
using P = UnityEngine.TouchPhase;

// Receives what GUI3DButton sends to its shared delegate (no game class does).
public class ButtonDelegateProbe : MonoBehaviour
{
	/// <summary>
	/// Holds "begin", "end" or "cancel" plus the button's name, in the order the calls arrive.
	/// </summary>
	public readonly List<string> got = new List<string>();
	void gui3DButtonPressBegin(GameObject b) { got.Add("begin " + b.name); }
	void gui3DButtonPressEnd(GameObject b) { got.Add("end " + b.name); }
	void gui3DButtonPressCancel(GameObject b) { got.Add("cancel " + b.name); }
}

public class InputTests
{
	static Touch T(TouchPhase phase, float x, float y, int id = 0, float dx = 0f, float dy = 0f)
	{
		return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
	}
	/// <summary>
	/// Input.touches keeps this array until the next assignment; Step() with no touches clears them
	/// for that frame.
	/// </summary>
	static void Step(params Touch[] touches) { Input.touches = touches; Engine.Step(); }

	/// <summary>
	/// Builds a FingerManagerSystem with two managers under one inactive object, wired before
	/// activation so the system wakes with its array; onlyAllowOneManager is set false on both. A
	/// main camera is added only when none exists.
	/// </summary>
	public static FingerManager[] BuildFingers()
	{
		if (Camera.main == null) Host.Add<Camera>("Main Camera").tag = "MainCamera";
		var sys = new GameObject("FingerManagerSystem");
		sys.active = false;
		var managers = new FingerManager[2];
		for (int i = 0; i < 2; i++)
		{
			managers[i] = Host.Child(sys, "fingers" + i, typeof(FingerManager)).GetComponent<FingerManager>();
			managers[i].onlyAllowOneManager = false;
		}
		sys.AddComponent<FingerManagerSystem>().fingerManager = managers;
		sys.active = true;
		return managers;
	}

	[Fact]
	public void FingerManagersTrackEachTouchOnceAndSleepThroughALoadingTransition()
	{
		Host.Boot();
		FingerManager[] fm = BuildFingers();
		Step(T(P.Began, 10, 10), T(P.Began, 50, 50, 1));
		Assert.All(fm, m => Assert.Equal(2, m.fingers.Count));   // the system runs each manager once a frame
		Assert.Equal(1, FingerManagerSystem.CurrentStatus);       // nothing hit: every manager had its turn
		// Finger 0 ends here and finger 1 is cancelled on the next frame; after both, each
		// manager's list is empty.
		Step(T(P.Ended, 10, 10), T(P.Stationary, 50, 50, 1));
		Step(T(P.Canceled, 50, 50, 1));
		Assert.All(fm, m => Assert.Empty(m.fingers));

		// A level load: touches are ignored from the fade-in until the new scene has faded out.
		FingerManager[] next = null;
		// The new scene's managers are made by this handler when the level loads.
		Engine.LevelLoading += level => next = BuildFingers();
		GameController.LoadLevel("MainScene");
		// A touch and then an empty frame during the fade-in: the old managers record nothing.
		Step(T(P.Began, 10, 10)); Step();
		Assert.All(fm, m => Assert.Empty(m.fingers));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
		// Right after the load the new managers still ignore touches; only after half a second of
		// fade-out does one register.
		Step(T(P.Began, 10, 10)); Step();
		Assert.Empty(next[0].fingers);
		Engine.RunSeconds(0.5f);
		Step(T(P.Began, 10, 10)); Step();
		Assert.Single(next[0].fingers);
	}

	[Fact]
	public void AManagerMadeFromItsPrefabWithoutACameraHandlesTouchesThroughTheMainCamera()
	{
		Host.Fresh();
		Host.Add<Camera>("Main Camera").tag = "MainCamera";
		Host.Prefab(FingerManager.DefaultResourcesPath, "fingerManager", typeof(FingerManager));
		// CreateInstance builds the manager from the prefab put under DefaultResourcesPath, and it
		// handles touches through the tagged main camera.
		FingerManager fm = FingerManager.CreateInstance();
		Step(T(P.Began, 10, 10));
		Assert.Single(fm.fingers);
	}

	[Fact]
	public void ImageButtonSwellsWhileHeldActsOnReleaseAndNotOnCancel()
	{
		Host.Fresh();
		var go = new GameObject("btn");
		// Inactive while Dialog is set, so the button wakes with it.
		go.active = false;
		var btn = go.AddComponent<DialogBtn>();
		btn.Dialog = new GameObject("ShopDialog");
		go.active = true;
		Engine.Step();
		Vector3 size = go.transform.localScale;
		var opened = new List<string>();
		DialogBtn.onClickStringCallDialogBtn += opened.Add;

		// Held for effTime, the button's x scale reaches its rest size times
		// scaleOffsetMultifier.x, to two places.
		go.SendMessage("FingerBegin", At(0f));
		Engine.RunSeconds(btn.effTime);
		Assert.Equal(size.x * btn.scaleOffsetMultifier.x, go.transform.localScale.x, 2);
		// A cancel returns it to rest size and fires no callback.
		go.SendMessage("FingerCancel");
		Engine.RunSeconds(btn.effTime + 0.1f);
		Assert.Equal(size, go.transform.localScale);
		Assert.Empty(opened);

		// Begin and end together raise onClickStringCallDialogBtn with the dialog's name.
		Host.Tap(btn);
		Assert.Equal(new[] { "ShopDialog" }, opened);
		Engine.RunSeconds(btn.effTime + 0.1f);
		Assert.Equal(size, go.transform.localScale);
	}

	[Fact]
	public void ButtonReportsPressesToItsDelegateOnlyWhileEnabledAndDimsWhenDisabled()
	{
		Host.Fresh();
		GUI3DButton.buttonDelegate = Host.Add<ButtonDelegateProbe>("delegate");
		var go = new GameObject("ok");
		go.active = false;
		go.AddComponent<Renderer>().material.color = new Color(1f, 0.8f, 0.6f, 1f);
		var btn = go.AddComponent<GUI3DButton>();
		go.transform.localPosition = new Vector3(3f, 0f, 0f);
		go.active = true;
		// Worked case: 3 × (1024/768) / (3/2) ≈ 2.667, the local x as rescaled when the button
		// wakes.
		Assert.Equal(3f * (1024f / 768f) / (3f / 2f), go.transform.localPosition.x, 4);   // fitted to the 4:3 screen

		Host.Tap(btn);
		go.SendMessage("FingerCancel");
		var got = ((ButtonDelegateProbe)GUI3DButton.buttonDelegate).got;
		Assert.Equal(new[] { "begin ok", "end ok", "cancel ok" }, got);

		// Disabled with enablingDisplayAdjustmnet on, the colour's RGB halves and alpha stays: (1,
		// 0.8, 0.6) becomes (0.5, 0.4, 0.3), and taps then reach no delegate.
		btn.isEnabled = false;
		btn.enablingDisplayAdjustmnet = true;
		Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 1f), go.renderer.material.color);
		Host.Tap(btn);
		Assert.Equal(3, got.Count);
		btn.isEnabled = true;
	}

	// The orbit camera over a target, with the finger modes given (index 0: one finger).
	static TouchOrbit BuildOrbit(params TouchOrbitControl.ManiputeMode[] modes)
	{
		// Inactive until modes, target, speed and minOffset are set, so TouchOrbitControl and
		// TouchOrbit wake configured.
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.active = false;
		cam.AddComponent<Camera>();
		cam.AddComponent<TouchOrbitControl>().modeWithTouchCount = modes;
		TouchOrbit orbit = cam.AddComponent<TouchOrbit>();
		orbit.target = new GameObject("pet").transform;
		orbit.rotateSpeed = 10f;
		orbit.minOffset = new Vector2(-5f, -5f);
		cam.active = true;
		return orbit;
	}

	[Fact]
	public void OneFingerTurnsTheCameraAfterASlopTwoFingersZoomAndOrbitFollows()
	{
		Host.Fresh();
		TouchOrbit orbit = BuildOrbit(Mode.Rotate, Mode.Zoom, Mode.Pan);
		orbit.zoomSensitivity = 100f;
		Step(T(P.Began, 100, 100));
		Step(T(P.Moved, 103, 102, 0, 0.02f, 0.01f));   // under 5 px either way: no turn
		Assert.Equal(0f, orbit.x);
		Step(T(P.Moved, 110, 100, 0, 0.02f, 0.01f));   // straight across turns
		Assert.Equal(5f, orbit.x, 3);
		Assert.Equal(-1.2f, orbit.y, 3);
		// A large drag clamps x at xMaxLimit.
		Step(T(P.Moved, 300, 300, 0, 1f, 0f));
		Assert.Equal(orbit.xMaxLimit, orbit.x);
		// The ended touch is left in place while two seconds run, so the camera settles at
		// orbit.distance from the target.
		Input.touches = new[] { T(P.Ended, 300, 300) };
		Engine.RunSeconds(2f);
		Assert.Equal(orbit.distance, Vector3.Distance(orbit.transform.position, orbit.target.position), 2);

		// Pinching apart: the first move only measures, the next zooms in.
		Step(T(P.Began, 400, 300), T(P.Began, 500, 300, 1));
		Step(T(P.Moved, 350, 300), T(P.Moved, 550, 300, 1));
		Assert.Equal(10f, orbit.distance);
		// Worked case: the fingers go from 200 to 300 px apart, so step = (40000 − 90000) /
		// (1048576 + 589824) × 100 ≈ −3.052 and the distance becomes ≈ 6.948.
		Step(T(P.Moved, 300, 300), T(P.Moved, 600, 300, 1));
		float step = (200f * 200f - 300f * 300f) / (1024f * 1024f + 768f * 768f) * 100f;
		Assert.Equal(10f + step, orbit.distance, 3);
		// With that distance, the orthographic value is (6.948 − 5) / 10 × 8 + 5 ≈ 6.558.
		Assert.Equal((orbit.distance - 5f) / 10f * 8f + 5f, orbit.distance_orthographic, 3);
	}

	[Fact]
	public void FreeModeLetsOneFingerTurnTheCameraOtherwiseItPansTheRoom()
	{
		Host.Fresh();
		TouchOrbit orbit = BuildOrbit(Mode.Pan, Mode.Zoom);
		var free = Host.Add<FreeCamController>("FreeCam");
		free.touchOrbit = orbit;
		free.touchOrbitControl = orbit.GetComponent<TouchOrbitControl>();
		free.touchLocalMovement = orbit.cameraPanAgent = Host.Add<TouchLocalMovement>("pan");
		free.touchLocalMovement.target = new GameObject("room").transform;

		// The first toggle unlocks x rotation, so a single finger turns the camera.
		FreeCamController.ToggleFreeCamMode();
		Assert.False(orbit.lockXRotation);
		Step(T(P.Began, 100, 100));
		Step(T(P.Moved, 110, 110, 0, 0.02f, 0f));
		Assert.Equal(5f, orbit.x, 3);

		// Toggling back restores Pan for one finger and locks both rotations; the 100 px drag
		// below leaves x at 5 and moves the offset instead.
		FreeCamController.ToggleFreeCamMode();
		Assert.Equal(Mode.Pan, free.touchOrbitControl.modeWithTouchCount[0]);
		Assert.True(orbit.lockXRotation && orbit.lockYRotation);
		Step(T(P.Moved, 120, 120, 0, 0.02f, 0f));
		Step(T(P.Moved, 220, 120, 0, 0.02f, 0f));
		Assert.Equal(5f, orbit.x, 3);
		Assert.True(orbit.offset.x < 0f);   // the view slides against the finger

		orbit.x = -100f;
		// Whatever x was, the reset sets x to 225 and y to 30.
		FreeCamController.ResetCamAngle();
		Assert.Equal(225f, orbit.x);
		Assert.Equal(30f, orbit.y);
	}

	/// <summary>
	/// A finger at (x, 0, 0) with no movement delta.
	/// </summary>
	static FingerTouch At(float x) { return new FingerTouch(new Vector3(x, 0, 0), Vector2.zero); }

	[Fact]
	public void DraggingMovesTheTargetPastASlopEasedAndWithinBounds()
	{
		Host.Fresh();
		var move = Host.Add<TouchLocalMovement>("pan");
		move.target = new GameObject("room").transform;
		// A 4-unit cube around the origin limits the target's x to −2..2.
		move.setBounds(new Bounds(Vector3.zero, new Vector3(4f, 4f, 4f)));
		move.setEnabled(true);
		Engine.Step();
		Input.touches = new[] { T(P.Moved, 0, 0) };
		move.SendMessage("FingerBegin", At(0f));
		// A move of 0.05 is inside the slop: a full second later the target has not moved.
		move.SendMessage("FingerMove", At(0.05f));
		Engine.RunSeconds(1f);
		Assert.Equal(Vector3.zero, move.target.position);
		// Past the slop the target only eases toward the finger: after one frame x is 0.095, not
		// 1.
		move.SendMessage("FingerMove", At(1f));
		Engine.Step();
		Assert.Equal(0.095f, move.target.position.x, 3);
		// Far past the bound at 9, after three seconds x sits on the bound, 2.
		move.SendMessage("FingerMove", At(9f));
		Engine.RunSeconds(3f);
		Assert.Equal(2f, move.target.position.x, 2);
	}

	[Fact]
	public void LockButtonSwitchesOrbitControlAndALabelTurnsWithTheCamera()
	{
		Host.Fresh();
		TouchOrbit orbit = BuildOrbit(Mode.Rotate);
		var lockBtn = Host.Add<lockCamBtn>("lock");
		lockBtn.toc = orbit.GetComponent<TouchOrbitControl>();
		lockBtn.displayState = Host.Add<TextMesh>("state");
		var label = Host.Add<AlignWithMainCam>("label");
		Engine.Step();
		Assert.Equal("On", lockBtn.displayState.text);
		// Each FingerBegin toggles the TouchOrbitControl, here off and back on, and the label
		// reads "On" when it is enabled.
		lockBtn.SendMessage("FingerBegin", (FingerTouch)null);
		Assert.False(lockBtn.toc.enabled);
		lockBtn.SendMessage("FingerBegin", (FingerTouch)null);
		Assert.True(lockBtn.toc.enabled);
		Assert.Equal("On", lockBtn.displayState.text);

		// After the orbit turns and two seconds pass, the label faces the same way as the camera.
		orbit.x = 20f; orbit.y = 10f;
		Engine.RunSeconds(2f);
		Assert.Equal(orbit.transform.forward, label.transform.forward);
	}
}
