using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Drives an analog clock (the main menu wall clock, the pocket watch and the static clocks of the world):
/// its hands show the world time (forwards or backwards), follow the cutscene interpolations, stop, or are turned by hand;
/// its three rings show which of the loop "rings" the player has set.
/// </summary>
public class Clock_Manager : MonoBehaviour
{
	/// <summary>
	/// A value (hand time or ring angle) animated along the time of a playing timeline
	/// </summary>
	[System.Serializable]
	public class AnimatedInterpolation
	{
		public bool isActive;
		public float startValue;
		public float endValue;
		public float startTime;
		public float endTime;
		private PlayableDirector director;

		public void SetStartInterpolation(PlayableDirector selectedDirector, float selectedStartValue, float selectedEndValue, float selectedStartTime, float selectedEndTime)
		{
			director = selectedDirector;
			startValue = selectedStartValue;
			endValue = selectedEndValue;
			startTime = selectedStartTime;
			endTime = selectedEndTime;
			isActive = true;
		}

		public float GetCurrentValue()
		{
			if (director == null || endTime <= startTime)
				return endValue;

			float progress = Mathf.Clamp01(((float)director.time - startTime) / (endTime - startTime));
			return Mathf.Lerp(startValue, endValue, progress);
		}

		public void ResetInterpolation()
		{
			isActive = false;
			director = null;
		}
	}

	#region Variables
	[Header("Clock parts")]
	public Transform handMinutes;
	public Transform handSeconds;
	public Transform innerRing;
	public Transform middleRing;
	public Transform outerRing;
	public Collider handCollider;
	public Camera parentCamera;

	[Header("Clock state")]
	public ClockModes currentClockMode = ClockModes.GameTime;
	public bool isWorldObject;
	public bool isWorldObjectStatic;
	public float currentClockTime;
	public bool clockHandsHidden;
	public float officeTimeLoopAngle = 332f;        // minute hand angle that opens the office time loop

	[Header("Rings (0 = reset, 1 = set, 2 = not set)")]
	public int innerRingState;
	public int middleRingState;
	public int outerRingState;
	public float innerRingOffAngle = 180f;
	public float middleRingOffAngle = -180f;
	public float outerRingOffAngle = 180f;

	[Header("Manual control")]
	public bool hoveringMinuteHand;
	public bool hasManualControl;
	public float desiredManualHandAngle = -12f;
	public float manualSnapDistance = 3f;
	private float manualSecondsTimer;

	[Header("Cutscene interpolations")]
	public AnimatedInterpolation handMinutesInterpolation = new AnimatedInterpolation();
	public AnimatedInterpolation handSecondsInterpolation = new AnimatedInterpolation();
	public AnimatedInterpolation innerRingInterpolation = new AnimatedInterpolation();
	public AnimatedInterpolation middleRingInterpolation = new AnimatedInterpolation();
	public AnimatedInterpolation outerRingInterpolation = new AnimatedInterpolation();

	private const float singleMinuteAngleValue = 6f;   // the minute hand turns 6 degrees a minute, the second hand 6 degrees a second
	#endregion

	public void InitializeClockManager(bool livedOfficeFlashback)
	{
		ResetAllActiveAnimatedInterpolations();
		SetClockHandsVisible(true);

		hoveringMinuteHand = false;
		hasManualControl = false;
		desiredManualHandAngle = -12f;

		// the pocket watch runs backwards once the office flashback has been lived
		currentClockMode = (isWorldObject && livedOfficeFlashback) ? ClockModes.GameTimeNegative : ClockModes.GameTime;
		UpdateClockMode();
	}

	void Update()
	{
		if (isWorldObjectStatic)
			return;

		UpdateClockMode();
	}

	/// <summary>
	/// Move the hands and rings for the current clock mode (called every frame, and at once after a mode change)
	/// </summary>
	public void UpdateClockMode()
	{
		switch (currentClockMode)
		{
			case ClockModes.GameTime:
				SetClockTime(Story_World.worldTime, true, true, false);
				break;
			case ClockModes.GameTimeNegative:
				SetClockTime(Story_World.worldTime, true, true, true);
				break;
			case ClockModes.Cutscene:
				if (handMinutesInterpolation.isActive)
					SetHandAngle(handMinutes, handMinutesInterpolation.GetCurrentValue() / 60f * singleMinuteAngleValue);
				if (handSecondsInterpolation.isActive)
					SetHandAngle(handSeconds, handSecondsInterpolation.GetCurrentValue() * singleMinuteAngleValue);
				break;
			case ClockModes.Manual:
				UpdateManualControl();
				break;
		}

		if (innerRingInterpolation.isActive)
			SetHandAngle(innerRing, innerRingInterpolation.GetCurrentValue());
		if (middleRingInterpolation.isActive)
			SetHandAngle(middleRing, middleRingInterpolation.GetCurrentValue());
		if (outerRingInterpolation.isActive)
			SetHandAngle(outerRing, outerRingInterpolation.GetCurrentValue());
	}

	/// <summary>
	/// Set the hands to a time in seconds (backwards when isNegativeTime)
	/// </summary>
	public void SetClockTime(float selectedTime, bool setMinutes, bool setSeconds, bool isNegativeTime)
	{
		currentClockTime = selectedTime;
		float direction = isNegativeTime ? -1f : 1f;

		if (setMinutes)
			SetHandAngle(handMinutes, direction * selectedTime / 60f * singleMinuteAngleValue);
		if (setSeconds)
			SetHandAngle(handSeconds, direction * selectedTime * singleMinuteAngleValue);
	}

	public float GetOfficeTimeLoopAngle()
	{
		return Mathf.Repeat(officeTimeLoopAngle, 360f);
	}

	public void HideClockHands()
	{
		SetClockHandsVisible(false);
	}

	private void SetClockHandsVisible(bool state)
	{
		clockHandsHidden = !state;
		if (handMinutes != null)
			handMinutes.gameObject.SetActive(state);
		if (handSeconds != null)
			handSeconds.gameObject.SetActive(state);
	}

	private void SetHandAngle(Transform selectedPart, float angle)
	{
		if (selectedPart != null)
			selectedPart.localRotation = Quaternion.Euler(0f, 0f, angle);
	}

	#region Manual control
	// the player grabs the minute hand with the mouse and turns it round the clock's center
	private void UpdateManualControl()
	{
		TickManualSecondHand();

		Camera selectedCamera = parentCamera != null ? parentCamera : Camera.main;
		if (selectedCamera == null || handMinutes == null || handCollider == null)
			return;

		Vector3 mousePos = Input.mousePosition;
		RaycastHit hit;
		hoveringMinuteHand = Physics.Raycast(selectedCamera.ScreenPointToRay(mousePos), out hit, 100f, ~0) && hit.collider == handCollider;

		float currentAngle = handMinutes.localRotation.eulerAngles.z;
		if (!hasManualControl && hoveringMinuteHand && Input.GetMouseButtonDown(0))
		{
			hasManualControl = true;
			desiredManualHandAngle = currentAngle;
		}

		if (!hasManualControl)
			return;

		if (Input.GetMouseButton(0))
		{
			Vector3 center = selectedCamera.WorldToScreenPoint(handMinutes.position);
			float mouseAngle = Mathf.Atan2(mousePos.y - center.y, mousePos.x - center.x) * Mathf.Rad2Deg - 90f;
			// a positive hand angle turns the hand clockwise on screen when the dial (the hand's parent's z) faces the camera
			if (Vector3.Dot(handMinutes.parent != null ? handMinutes.parent.forward : Vector3.forward, selectedCamera.transform.forward) < 0f)
				mouseAngle = -mouseAngle;
			desiredManualHandAngle = Mathf.Repeat(mouseAngle, 360f);
		}
		else
		{
			hasManualControl = false;
			if (Mathf.Abs(Mathf.DeltaAngle(desiredManualHandAngle, GetOfficeTimeLoopAngle())) <= manualSnapDistance)
				desiredManualHandAngle = GetOfficeTimeLoopAngle();
		}

		// the minute hand goes where the player turns it; the second hand keeps its own time
		SetHandAngle(handMinutes, desiredManualHandAngle);
	}

	// the second hand goes on by itself, a tick each second (of real time: the menu may hold the world), whatever the player does with the minute hand
	private void TickManualSecondHand()
	{
		manualSecondsTimer += Time.unscaledDeltaTime;
		if (manualSecondsTimer < 1f || handSeconds == null)
			return;

		manualSecondsTimer -= 1f;
		float secondsMark = Mathf.Round(handSeconds.localRotation.eulerAngles.z / singleMinuteAngleValue) * singleMinuteAngleValue;
		SetHandAngle(handSeconds, Mathf.Repeat(secondsMark + singleMinuteAngleValue, 360f));
	}
	#endregion

	#region Rings
	public void SetClockRingsStateFromKnowledge(Story_Player storyPlayer)
	{
		bool innerSet = storyPlayer.setInnerRing != null && storyPlayer.setInnerRing.state;
		bool middleSet = storyPlayer.setMiddleRing != null && storyPlayer.setMiddleRing.state;
		bool outerSet = storyPlayer.setOuterRing != null && storyPlayer.setOuterRing.state;
		bool anySet = innerSet || middleSet || outerSet;

		SetCustomClockRingsState(innerSet ? 1 : (anySet ? 2 : 0), middleSet ? 1 : (anySet ? 2 : 0), outerSet ? 1 : (anySet ? 2 : 0));
	}

	public void SetCustomClockRingsState(int innerState, int middleState, int outerState)
	{
		innerRingState = innerState;
		middleRingState = middleState;
		outerRingState = outerState;

		SetHandAngle(innerRing, innerState == 1 ? 0f : innerRingOffAngle);
		SetHandAngle(middleRing, middleState == 1 ? 0f : middleRingOffAngle);
		SetHandAngle(outerRing, outerState == 1 ? 0f : outerRingOffAngle);
	}

	public void ResetAllActiveAnimatedInterpolations()
	{
		handMinutesInterpolation.ResetInterpolation();
		handSecondsInterpolation.ResetInterpolation();
		innerRingInterpolation.ResetInterpolation();
		middleRingInterpolation.ResetInterpolation();
		outerRingInterpolation.ResetInterpolation();
	}
	#endregion
}
