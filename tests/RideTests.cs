/*
 * Drives the riding scene through the Play helper's scripted commands ("wait", "tilt", "hold",
 * "release", "tap", "send") and checks the resulting bike, HUD, traffic, scoring, crash and pause
 * behaviour. Each test starts a ride or the menu, advances time with Play.Do, then reads shared
 * static state such as Game.bTrans, Preference, VechiclesManager.SlotList and Engine.Drawn.
 * Several tests finish by requiring Engine.Errors to be empty, so any error logged during the run
 * fails them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RideTests
{
	/// <summary>
	/// Looks the Biker up again on each access, so it follows whatever object Game.bTrans refers to
	/// at that moment.
	/// </summary>
	static Biker Bike => Game.bTrans.GetComponent<Biker>();

	[Fact]
	public void TheBikeRidesAndTheHudFollowsDistanceAndSpeed()
	{
		Play.Ride();
		float z = Game.bTrans.position.z;
		Play.Do("wait 3");
		Assert.True(Game.bTrans.position.z > z + 20);
		// Distance travelled is expected to be the bike's z minus 3, to three decimals.
		Assert.Equal(Game.bTrans.position.z - 3, Preference.DistanceTravelled, 3);
		// The HUD shows the floored distance padded to four digits, e.g. 57.8 gives "0057".
		Assert.Equal(string.Format("{0:0000}", Mathf.FloorToInt(Preference.DistanceTravelled)), Play.Find("GPScoreText").guiText.text);
		Drawing needle = Engine.Drawn.Single(d => d.text == "Needle");
		// The needle angle is speed minus 100, so 100 km/h gives rotation 0.
		Assert.Equal(Preference.KilometerPerHour - 100, needle.rotation, 3);
		Drawing icon = Engine.Drawn.Single(d => d.owner == "Biker(Clone)");
		// Screen.height minus the start point's y turns it into GUI coordinates; the bike icon
		// must sit more than 10 pixels above that row.
		Assert.True(icon.rect.y < Screen.height - (Map.StartPt.y + 10));
		Assert.NotEqual(0, Play.Find("Digit0").transform.localEulerAngles.x);
		Assert.Equal(Game.bTrans.position.z - 3, Play.Find("CameraRoot").transform.position.z, 3);

		// Tilting fully for one second should put the bike at x = 3 and lean the steer pivot to
		// 330 degrees, that is 30 degrees the other way.
		Play.Do("tilt 1", "wait 1");
		Assert.Equal(3, Game.bTrans.position.x, 3);
		Assert.True(Play.Find("SandDirt").particleEmitter.emit);
		Assert.True(Play.Find("CameraRoot").transform.position.x > 2);
		Assert.Equal(330, Bike.SteerPivot.localEulerAngles.z, 1);
		// Joining with newlines makes a failure print every logged error.
		Assert.Equal("", string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void AHeldTouchWheelsUntilItIsLetGo()
	{
		Play.Ride();
		AudioSource sound = Play.Find("BikerAS").audio;
		// Half a second of holding switches audio, smoke and the wheeling pivot to 335 degrees
		// together.
		Play.Do("hold", "wait 0.5");
		Assert.Equal(BikeAudioStates.Wheel, Bike.BikeAudioState);
		Assert.Equal(BikeSmokeStates.Colour, Bike.BikeSmokeState);
		Assert.Equal(335, Bike.WheelingPivot.localEulerAngles.x, 1);
		Assert.Equal("Wheeling", sound.clip.name);
		Assert.Equal(0.609375f, Play.Find("LSide").GetComponent<ParticleAnimator>().colorAnimation[0].r);
		// After thirteen more seconds of holding, the clip is still "Wheeling", so a long hold
		// alone does not end the wheelie.
		Play.Do("wait 13");
		Assert.Equal("Wheeling", sound.clip.name);
		Play.Do("release", "wait 0.5");
		Assert.Equal(BikeSmokeStates.White, Bike.BikeSmokeState);
		Assert.Equal("Running", sound.clip.name);
		Assert.Equal(0, Bike.WheelingPivot.localEulerAngles.x, 1);
	}

	/// <summary>
	/// Flattens the slot's two-dimensional cell grid and keeps only live vehicles; Unity's bool
	/// conversion drops both null and destroyed transforms.
	/// </summary>
	static Transform[] Vechicles(VechiclesSlot slot) => slot.slotCells.Cast<VechicleCell>().Select(c => c.cellVechicle).Where(v => v).ToArray();

	[Fact]
	public void TrafficSlotsComeAheadMoveAndSpawnNearTheBikeOnly()
	{
		Play.Start();
		Play.Do("tap Start", "tap SinglePlayer", "wait 3.1");
		VechiclesSlot first = VechiclesManager.SlotList.Single();
		float z = first.position.z;
		// 3.1 seconds after Single Player, exactly one slot exists, 40 to 45 units ahead of the
		// bike.
		Assert.InRange(z - Game.bTrans.position.z, 40, 45);
		Assert.True(first.live && Vechicles(first).Length > 0);
		Play.Do("wait 1");
		// One second later the slot has moved VechileSpeed units, is over 45 ahead, and has been
		// emptied and marked not live.
		Assert.Equal(z + Preference.VechileSpeed, first.position.z, 1);
		Assert.True(first.position.z - Game.bTrans.position.z > 45);
		Assert.False(first.live || Vechicles(first).Length > 0);

		VechiclesManager.SlotList.Insert(0, new VechiclesSlot(Game.bTrans.position.z + 1));
		// Waits up to 90 steps of 0.033 s, about three seconds, for the list to reach three slots.
		for (int i = 0; i < 90 && VechiclesManager.SlotList.Count < 3; i++)
			Play.Do("wait 0.033");
		Assert.InRange(VechiclesManager.SlotList[0].position.z - Game.bTrans.position.z, 34, 36);
		Assert.True(Vechicles(VechiclesManager.SlotList[0]).Length > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASlotSpawnsItsVehiclesInTheirLanesAndASwapMovesOne()
	{
		Play.Ride();
		// In the first row only the middle lane holds id 2, spawned as a Van; in the second row
		// lane 0 spawns nine units further ahead at x -1.4, and lane 2's value 9 spawns nothing.
		VechiclesSlot slot = new VechiclesSlot(Game.bTrans.position.z + 20, new[] { new Vector3(-1, 2, -1), new Vector3(0, -1, 9) });
		slot.GiveLive(20, 0);
		Transform van = slot.slotCells[0, 1].cellVechicle;
		Assert.Equal("Van(Clone)", van.name);
		Assert.Equal(new Vector3(0, 0, slot.position.z), van.position);
		Assert.Equal(new Vector3(-1.4f, 0, slot.position.z + 9), slot.slotCells[1, 0].cellVechicle.position);
		Assert.Null(slot.slotCells[1, 2].cellVechicle);
		Assert.Equal(AtStatergies.FromFront, slot.AtStatergy);
		Assert.Equal(new[] { 15f, 0, -15f }, slot.slotCells[0, 1].AtPosition);

		// Moving row 0 from lane 1 to lane 2 carries the same van, updates curLan and is reflected
		// in ToVectorArray.
		slot.SwapColumn(0, 1, 2);
		Assert.Same(van, slot.slotCells[0, 2].cellVechicle);
		Assert.Equal(2, slot.slotCells[0, 2].curLan);
		Assert.Null(slot.slotCells[0, 1].cellVechicle);
		Assert.Equal(new Vector3(-1, -1, 2), slot.ToVectorArray()[0]);

		slot.MakeDead();
		Play.Do("wait 0.1");
		Assert.False(van);
		// The destroyed van's cell still keeps its id.
		Assert.Equal(2, slot.slotCells[0, 2].vechicleId);
	}

	[Fact]
	public void AVehicleBlinksTurnsIntoTheNewLaneAndStraightens()
	{
		Play.Ride();
		VechiclesSlot slot = Play.Slot(30, 0, -1, -1);
		VechicleCell cell = slot.slotCells[0, 0];
		cell.AtPosition.Clear();
		Transform car = cell.cellVechicle;
		PhotonView view = Game.Obj.GetComponent<PhotonView>();
		// Sent twice with the same arguments, yet the car ends in lane 1, not further.
		view.RPC("DivertTrack", PhotonTargets.All, 0, 0, 0, 1);
		view.RPC("DivertTrack", PhotonTargets.All, 0, 0, 0, 1);
		Assert.Same(car, slot.slotCells[0, 1].cellVechicle);
		Play.Do("wait 0.5");
		Assert.NotEqual(Color.black, car.FindChild("BlinkerR").renderer.material.GetColor("_TintColor"));
		Assert.Equal(Color.black, car.FindChild("BlinkerL").renderer.material.GetColor("_TintColor"));
		// Half a second in, the car has yawed only slightly and started moving from -1.4 toward
		// the centre.
		Assert.InRange(car.eulerAngles.y, 0.1f, 5);
		Assert.True(car.position.x > -1.4f);
		Play.Do("wait 4.5");
		// After five seconds it is straight at x near 0 and both the Turner and Blinker components
		// are gone.
		Assert.Equal(0, car.position.x, 0.4);
		Assert.Equal(0, car.eulerAngles.y);
		Assert.Null(car.GetComponent<Turner>());
		Assert.Null(car.GetComponent<Blinker>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PassingAVehicleGivesPointsAndTheBonusWhileWheeling()
	{
		Play.Ride();
		Play.Do("wait 3");
		Play.Slot(3, 0, -1, -1);
		Play.Do("wait 1");
		Assert.Equal(10, Preference.GainedPoints);
		Assert.Equal("+10", Play.Find("PointsText").GetComponent<TextMesh>().text);
		Assert.Equal("", Play.Find("SPointsText").GetComponent<TextMesh>().text);
		Play.Do("hold");
		Play.Slot(3, -1, -1, 1);
		Play.Do("wait 1");
		// The second pass while wheeling adds 10 plus a 20 bonus, so the total goes from 10 to 40.
		Assert.Equal(40, Preference.GainedPoints);
		Assert.Equal("+20", Play.Find("SPointsText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ACrashEndsTheRideWithTheEndMenuAndItsScore()
	{
		Play.Ride();
		Preference.PlayerName = "RiderWithALongName";
		Play.Crash();
		// E.g. time 100 s, distance 401, no points: 3 × 401 = 1203, and integer division then
		// rounds down to 1200; the clamp keeps the factor at 1 once 300 s have passed.
		int final = Mathf.RoundToInt(300f / Mathf.Clamp(Time.time, 1, 300) * (Preference.DistanceTravelled + Preference.GainedPoints)) / 10 * 10;
		Play.Do("wait 1");
		Assert.Equal(BikerStates.FallRight, Bike.BikerState);
		Assert.Equal(BikeAudioStates.Fall, Bike.BikeAudioState);
		Assert.Equal(0, Preference.KilometerPerHour);
		Assert.Equal(GameStates.Won, Preference.GameState);
		Assert.Equal(final, Preference.FinalPoints);
		// The name is cut to its first nine characters.
		Assert.Equal("RiderWith", Play.Find("UserName").guiText.text);
		Assert.True(Play.Find("EndMenu").animation != null && Play.Find("ScorePart") == null);
		Assert.True(Bike.animation.IsPlaying("Fall"));
		Assert.Equal("Crash", Play.Find("BikerAS").audio.clip.name);
		Assert.Equal("GameEnd", Play.Find("BGAS").audio.clip.name);
		Assert.Equal(1, Bike.breakColor);
		// The score counts up: after one second it lies strictly between 1 and the final value,
		// after four it equals it.
		Assert.InRange(float.Parse(Play.Find("ScoreText").guiText.text), 1, final - 1);
		Play.Do("wait 3");
		Assert.Equal(final.ToString(), Play.Find("ScoreText").guiText.text);
		Assert.Equal("", Play.Find("GPScoreText").guiText.text);

		Play.Do("tap Replay");
		Assert.Null(Play.Find("EndMenu"));
		Assert.Equal(GameStates.Ready, Preference.GameState);
		Play.Do("tilt 0", "wait 6.5");
		Play.Slot(4, -1, 0, -1);
		Play.Do("wait 1", "tap Quit");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsTheRideAndResumeReplayQuitAndForegroundWork()
	{
		Play.Ride();
		Play.Do("tap PauseButton");
		Assert.Equal(GameStates.Paused, Preference.GameState);
		Assert.True(Play.Find("BikerAS").audio.mute);
		Assert.Equal("iPhonePressed", Play.Find("PauseButton").guiTexture.texture.name);
		float z = Game.bTrans.position.z;
		Play.Do("wait 1", "tap Resume", "wait 2.8");
		// 2.8 seconds after Resume the bike has not moved and the game is still Ready; by 3.1
		// seconds it runs.
		Assert.Equal(z, Game.bTrans.position.z);
		Assert.Equal(GameStates.Ready, Preference.GameState);
		Play.Do("wait 0.3");
		Assert.Equal(GameStates.Running, Preference.GameState);
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		Assert.False(Play.Find("BikerAS").audio.mute);

		// Returning to the foreground pauses a running game.
		Play.Do("send Game OnApplicationForeground");
		Assert.Equal(GameStates.Paused, Preference.GameState);
		Play.Do("tap Replay");
		Assert.Equal(GameStates.Ready, Preference.GameState);
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		Play.Do("wait 3.5", "tap PauseButton", "tap Quit");
		Assert.NotNull(Play.Find("MainMenu(Clone)"));
		Assert.Empty(Engine.Errors);
	}
}
