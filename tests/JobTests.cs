/*
 * Plays scene 0 through Play's helpers, one test per job of the game, and checks each by what the
 * scene then holds: piece positions and angles, landed cubes, digit models, printed clip names and
 * where miku stands. Each test gets a newly loaded scene from Play's constructor, and where rows
 * must be full it adds landed cubes and calls DoCheck itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, in the order of ../shared/JOBS.md.
public class JobTests : Play {
	[Fact]
	public void FallingPieceDropsMovesTurnsAndLands () {
		Frames(2);
		BlockMove piece = Falling;
		GameObject root = piece.gameObject;
		Assert.True(Near(new Vector3(0, 23, 0), piece.transform.position));
		Assert.Equal(0.5f, piece.gravityTime);
		// Gravity of 0.5 s is 25 frames of 0.02 s, so 26 more frames cover one step down, from 23
		// to 22.
		Frames(26);
		Assert.Equal(22f, piece.transform.position.y);
		// Seven frames held cover one move frame; the next frame uses the last frame's input.
		Frames(7, "right");
		Frames(1);
		// Right lowers x: the camera looks toward -z, so -x is shown on the right.
		Assert.Equal(-1f, piece.transform.position.x);
		Frames(7, "left");
		Frames(1);
		Assert.Equal(0f, piece.transform.position.x);
		Frames(7, "Fire1");
		Frames(1);
		Assert.Equal(270f, piece.transform.eulerAngles.z, 3);
		Frames(200, "down");
		// Landing destroys the BlockMove, which the overloaded == then calls null, while the root
		// stays with its cubes tagged as landed, the lowest on the floor row.
		Assert.True(piece == null);
		Assert.All(root.transform.Cast<Transform>(), t => Assert.Equal("cube", t.tag));
		Assert.Equal(0.5f, Cells(root.transform).Min(c => c.y), 3);
		Assert.Contains("sound: hit", speaker.ToString());
		Assert.NotNull(Falling);
	}

	[Fact]
	public void FullRowIsClearedWithEffectsAndScored () {
		Frames(1);
		Rows(0);
		Landed(0.5f, 1.5f);
		Main.DoCheck(false);
		Frames(1);
		// The falling piece's cubes are untagged, so only landed cubes, walls and floor come back;
		// y above 0 drops the floor and |x| below 5 drops the walls at 5.5.
		Vector3[] inWell = GameObject.FindGameObjectsWithTag("cube").Select(c => c.transform.position).Where(p => p.y > 0 && Math.Abs(p.x) < 5).ToArray();
		Assert.True(Near(new Vector3(0.5f, 0.5f, 0), inWell.Single()));
		Assert.Equal(40, Main.score);
		Assert.Equal(1, MainCode.level);
		Assert.Contains("sound: clearLine", speaker.ToString());
		// Counting the frame above, the effect is still there 46 frames after the clear and gone
		// by 51.
		Frames(45);
		Assert.NotNull(GameObject.Find("effect(Clone)"));
		Frames(5);
		Assert.Null(GameObject.Find("effect(Clone)"));
	}

	[Fact]
	public void ScoreShowsOneDigitModelPerDigit () {
		Frames(1);
		Rows(0);
		Main.DoCheck(false);
		Frames(1);
		Rows(0, 1);
		Main.DoCheck(false);
		Frames(1);
		// One row scores 40 and two more 100, so 140; each later digit sits 2 further toward -x.
		Assert.Equal(new[] { "1@0", "4@-2", "0@-4" }, Digits("parentScore"));
	}

	[Fact]
	public void LevelShowsRowsOverTwentyPlusOne () {
		Frames(1);
		MainCode.level = 44;
		Rows(0);
		Main.DoCheck(false);
		Frames(1);
		// 44 plus one cleared row is 45, and 45 / 20 + 1 is 3 in integer division.
		Assert.Equal(new[] { "3@0" }, Digits("parentLevel"));
	}

	[Fact]
	public void NextPieceIsThePreviewsKindAndColor () {
		Frames(2);
		GameObject preview = UnityEngine.Object.FindObjectsOfType<CheckBlockNum>().Single(c => c.GetComponent<BlockMove>() == null).gameObject;
		Frames(50);
		Assert.True(Near(new Vector3(3, 27, 0), preview.transform.position));
		Main.DoCheck(false);
		Frames(1);
		BlockMove next = UnityEngine.Object.FindObjectsOfType<BlockMove>().Single(b => b.transform.position.y == 23);
		Assert.Equal(preview.name, next.gameObject.name);
		Assert.Equal(preview.transform.Cast<Transform>().Select(t => t.gameObject.renderer.material.color), next.transform.Cast<Transform>().Select(t => t.gameObject.renderer.material.color));
		Assert.True(preview == null);
	}

	[Fact]
	public void PieceLockingHighEndsTheGameAndAKeyStartsANewOne () {
		Frames(1);
		// The piece locks with its centre at 21.
		Platform(19);
		Frames(150);
		Assert.True(Main.gameOver.activeSelf);
		Assert.Contains("sound: gameOver", speaker.ToString());
		Assert.Null(Falling);
		// Left was not held the frame before, so Input.anyKeyDown is true for this one frame,
		// which starts the new game.
		Frames(1, "left");
		Frames(2);
		Assert.False(Main.gameOver.activeSelf);
		Assert.NotNull(Falling);
	}

	[Fact]
	public void LandedPieceWithAllCubesClearedIsDestroyed () {
		Frames(2);
		GameObject root = Falling.gameObject;
		Frames(200, "down");
		// Every row the landed piece covers is filled, so all its cubes clear; the emptied root
		// still exists one frame after the clear and is gone the next.
		Rows(Cells(root.transform).Select(c => (int)Math.Floor(c.y)).ToArray());
		Main.DoCheck(false);
		Frames(1);
		Assert.True(root != null);
		Frames(1);
		Assert.True(root == null);
	}

	[Fact]
	public void ClipsPlayOnTheOneAudioSource () {
		Frames(200, "down");
		Rows(0);
		Main.DoCheck(true);
		Assert.Equal("gameOver", Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>()).clip.name);
		Assert.Equal("sound: hit\nsound: clearLine\nsound: gameOver\n", speaker.ToString());
	}

	[Fact]
	public void MikuShowsAtASpotAndHidesAgain () {
		float[] xs = { -17.5f, 12.2f, 39.48f, 47.2f, 13.6f, 0, -15, -36.19f, -37.57f, -2.71f };
		float[] facing = { 9.4f, 354.3f, 326.06f, 264.18f, 240.1f, 180, 180, 114.8f, 67.9f, 176 };
		Transform miku = GameObject.Find("miku").transform;
		Vector3 hidden = new Vector3(0, -5, 0);
		List<int> waits = new List<int>(), shown = new List<int>();
		Frames(1);
		int frames = 1;
		for(int cycle = 0; cycle < 20; cycle++, frames = 0){
			for(; Near(hidden, miku.position); frames++){
				Frames(1);
			}
			waits.Add(frames);
			// Positions are compared exactly, so each shown x must equal a listed spot and the yaw
			// match its facing within two decimals.
			int spot = Array.IndexOf(xs, miku.position.x);
			Assert.Equal(facing[spot], miku.eulerAngles.y, 2);
			for(frames = 0; !Near(hidden, miku.position); frames++){
				Frames(1);
			}
			shown.Add(frames);
		}
		// At 50 frames a second, 500 to 1001 frames is 10 to 20 s and 50 to 151 is 1 to 3 s, one
		// frame over for counting.
		Assert.All(waits, w => Assert.InRange(w, 500, 1001));
		Assert.All(shown, s => Assert.InRange(s, 50, 151));
		// Each limit is drawn once, so the times spread over 10 to 20 s and 1 to 3 s.
		Assert.Contains(waits, w => w > 650);
		Assert.Contains(shown, s => s > 100);
	}

	[Fact]
	public void MessengerIsCleanedWhenTheGameQuitsNotOnALoad () {
		OVRMessenger.eventTable["hit"] = (Callback)(() => { });
		Frames(1);
		Application.LoadLevel(0);
		Frames(1);
		// The first helper survives the reload beside the new one, and the table keeps its
		// listener until Host.Quit removes every object.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MessengerHelper>().Length);
		Assert.Single(OVRMessenger.eventTable);
		Host.Quit();
		Assert.Empty(OVRMessenger.eventTable);
	}

	[Fact]
	public void TransformHelpersWriteLocalValues () {
		GameObject parent = new GameObject("parent"), target = new GameObject("target"), source = new GameObject("source");
		parent.transform.position = new Vector3(1, 2, 3);
		parent.transform.eulerAngles = new Vector3(0, 0, 90);
		parent.transform.localScale = new Vector3(2, 2, 2);
		target.transform.parent = parent.transform;
		source.transform.parent = parent.transform;
		source.transform.localPosition = new Vector3(1, 0, 0);
		source.transform.localScale = new Vector3(3, 3, 3);
		source.transform.eulerAngles = new Vector3(0, 0, 45);
		Transform xfrm = source.transform;
		OVRUtils.SetLocalTransform(ref target, ref xfrm);
		// The parent turns (1,0,0) scaled by 2 into (0,2,0), so the source's world position
		// (1,4,3), world z angle 45 and local scale 3 become the target's local values.
		Assert.True(Near(new Vector3(1, 4, 3), target.transform.localPosition));
		Assert.Equal(45f, target.transform.localRotation.eulerAngles.z, 3);
		Assert.True(Near(new Vector3(3, 3, 3), target.transform.localScale));
		OVRUtils.SetLocalTransformIdentity(ref target);
		Assert.True(Near(parent.transform.position, target.transform.position));
		Assert.True(Near(Vector3.one, target.transform.localScale));
		Assert.Equal(90f, target.transform.eulerAngles.z, 3);
	}
}
