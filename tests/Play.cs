using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the start's scene 0 and steps frames with held keys; the speaker's lines are kept.
public class Play {
	protected StringWriter speaker = new StringWriter();

	public Play () {
		Console.SetOut(speaker);
		Game.Load();
	}

	protected static void Frames (int n, params string[] keys) {
		Host.keys = new HashSet<string>(keys);
		for(int i = 0; i < n; i++){
			Host.Step();
		}
	}

	protected static MainCode Main { get { return GameObject.Find("mainCode").GetComponent<MainCode>(); } }

	// The falling piece: the one piece that still has its BlockMove.
	protected static BlockMove Falling { get { return UnityEngine.Object.FindObjectsOfType<BlockMove>().SingleOrDefault(); } }

	protected static Vector3[] Cells (Component piece) {
		return piece.transform.Cast<Transform>().Select(t => t.position).ToArray();
	}

	// A landed cube, as a locked piece leaves it.
	protected static void Landed (float x, float y) {
		Game.Cube(x, y).tag = "cube";
	}

	// Landed cubes under the spawn, four wide, from the floor up to the top row given.
	protected static void Platform (int top) {
		for(float y = 0.5f; y < top + 1; y++){
			for(float x = -1.5f; x < 2; x++){
				Landed(x, y);
			}
		}
	}

	// Fills the rows' empty cells with landed cubes.
	protected static void Rows (params int[] rows) {
		Vector3[] taken = GameObject.FindGameObjectsWithTag("cube").Select(o => o.transform.position).ToArray();
		foreach(int row in rows){
			for(float x = -4.5f; x < 5; x++){
				if(!taken.Any(p => Near(p, new Vector3(x, row + 0.5f, 0)))){
					Landed(x, row + 0.5f);
				}
			}
		}
	}

	protected static bool Near (Vector3 a, Vector3 b) {
		return (a - b).magnitude < 0.01f;
	}

	// The digits under a parent, as "name@x".
	protected static string[] Digits (string parent) {
		return GameObject.Find(parent).transform.Cast<Transform>().Select(t => t.gameObject.name[0] + "@" + t.localPosition.x).ToArray();
	}
}
