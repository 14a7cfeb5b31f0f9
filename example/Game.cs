// The start: the host's part of the game. It builds scene 0 as the game's Unity scene and prefabs
// held it (blank placeholders for art), holds the typed keys for the typed number of frames and
// prints what the camera would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game {
	static GameObject gameOver, parentScore, parentLevel, mikuObj;

	// Each line: the keys to hold (left, right, down, up, Fire1, Fire2, or - for none) and how many
	// frames, 50 a second.
	public static void Main () {
		Load();
		string line;
		while((line = Console.ReadLine()) != null){
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if(words.Length == 0 || !int.TryParse(words[words.Length - 1], out frames)){
				Console.WriteLine("a line: KEYS FRAMES, such as: left down 25");
				continue;
			}
			Host.keys = new HashSet<string>(words.Take(words.Length - 1).Where(k => k != "-"));
			for(int i = 0; i < frames; i++){
				Host.Step();
			}
			Console.Write(View());
		}
		Host.Quit();
	}

	public static void Load () {
		Host.Quit();
		Host.scenes.Clear();
		Host.scenes.Add(Scene0);
		Scene0();
	}

	static void Scene0 () {
		SoundManager sound = new GameObject("SoundResource").AddComponent<SoundManager>();
		sound.hit = new AudioClip { name = "hit" };
		sound.clearLine = new AudioClip { name = "clearLine" };
		sound.gameOver = new AudioClip { name = "gameOver" };

		MainCode main = new GameObject("mainCode").AddComponent<MainCode>();
		main.sougObj = sound.gameObject;
		main.deko = Piece("deko", -1.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f, -0.5f, 0.5f);
		main.line = Piece("line", -1.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f, 1.5f, -0.5f);
		main.normalL = Piece("normalL", -1.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f, 0.5f, 0.5f);
		main.reverseL = Piece("reverseL", -1.5f, 0.5f, -1.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f);
		main.normalZ = Piece("normalZ", -1.5f, 0.5f, -0.5f, 0.5f, -0.5f, -0.5f, 0.5f, -0.5f);
		main.reverseZ = Piece("reverseZ", -1.5f, -0.5f, -0.5f, -0.5f, -0.5f, 0.5f, 0.5f, 0.5f);
		main.square = Piece("square", -0.5f, -0.5f, 0.5f, -0.5f, -0.5f, 0.5f, 0.5f, 0.5f);
		string[] digits = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
		for(int i = 0; i < 10; i++){
			typeof(MainCode).GetField(digits[i]).SetValue(main, Host.MakePrefab(i.ToString()));
		}
		main.effect = Host.MakePrefab("effect");
		main.gameOver = gameOver = new GameObject("gameOver");
		gameOver.SetActive(false);
		main.parentScore = parentScore = new GameObject("parentScore");
		parentScore.transform.position = new Vector3(-10, 20, 0);
		main.parentLevel = parentLevel = new GameObject("parentLevel");
		parentLevel.transform.position = new Vector3(-10, 15, 0);

		// The well: walls high enough that no piece leaves it, and the floor.
		for(int y = 0; y < 27; y++){
			Cube(5.5f, y - 0.5f).tag = "cube";
			Cube(-5.5f, y - 0.5f).tag = "cube";
		}
		for(int x = 0; x < 10; x++){
			Cube(x - 4.5f, -0.5f).tag = "cube";
		}

		mikuObj = new GameObject("miku");
		mikuObj.AddComponent<miku>();
		new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
	}

	// A piece: a root with BlockMove and CheckBlockNum, and four untagged cubes at the offsets given.
	static GameObject Piece (string name, params float[] offsets) {
		GameObject piece = Host.MakePrefab(name);
		piece.AddComponent<BlockMove>();
		piece.AddComponent<CheckBlockNum>();
		for(int i = 0; i < 8; i += 2){
			GameObject cube = Cube(0, 0);
			cube.transform.parent = piece.transform;
			cube.transform.localPosition = new Vector3(offsets[i], offsets[i + 1], 0);
		}
		return piece;
	}

	// A cube with a collider and a renderer, untagged.
	public static GameObject Cube (float x, float y) {
		GameObject cube = new GameObject("cube");
		cube.AddComponent<BoxCollider>();
		cube.AddComponent<Renderer>();
		cube.transform.position = new Vector3(x, y, 0);
		return cube;
	}

	// What the camera shows: it looks toward -z, so +x is on the left.
	static string View () {
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
		foreach(Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>()){
			Color c = r.material.color;
			cells[((int)Math.Floor(r.transform.position.x), (int)Math.Floor(r.transform.position.y))] = "KBGCRMY#"[(c.r > 0.5f ? 4 : 0) + (c.g > 0.5f ? 2 : 0) + (c.b > 0.5f ? 1 : 0)];
		}
		StringBuilder view = new StringBuilder();
		for(int y = 28; y >= -1; y--){
			for(int x = 5; x >= -6; x--){
				view.Append(cells.TryGetValue((x, y), out char cell) ? cell : '.');
			}
			view.AppendLine();
		}
		view.AppendLine("score " + Digits(parentScore) + "  level " + Digits(parentLevel) + (gameOver.activeSelf ? "  GAME OVER" : ""));
		view.AppendLine("miku " + mikuObj.transform.position);
		return view.ToString();
	}

	// The digits under a parent, the leading one at the largest x.
	static string Digits (GameObject parent) {
		return string.Concat(parent.transform.Cast<Transform>().OrderByDescending(t => t.localPosition.x).Select(t => t.gameObject.name[0]));
	}
}
