/*
 * Checks the rules under the jobs with set-ups from Play's helpers: level timings and scores, how
 * cubes drop, where moves and turns stop, the level display's limits, the lock height that ends a
 * game and one colour per kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : Play {
	[Theory]
	[InlineData(45, 0.4f)]
	[InlineData(220, 0.05f)]
	public void GravityTimeIsSetFromTheLevelAtSpawn (int level, float gravityTime) {
		Frames(1);
		MainCode.level = level;
		// Behaviours instantiated during one frame get Start only in the next, since Host.Step
		// gathers them before running any, so the level set between the two frames is the one the
		// test expects the piece to follow.
		Frames(1);
		Assert.Equal(gravityTime, Falling.gravityTime);
	}

	[Theory]
	[InlineData(2, 100)]
	[InlineData(3, 300)]
	[InlineData(4, 1200)]
	public void RowsClearedAtOnceScore (int rows, int score) {
		Frames(1);
		Rows(Enumerable.Range(0, rows).ToArray());
		Main.DoCheck(false);
		Assert.Equal(score, Main.score);
		Assert.Equal(rows, MainCode.level);
	}

	[Fact]
	public void CubesDropByTheRowsClearedBelowThem () {
		Frames(1);
		Landed(0.5f, 1.5f);
		Landed(0.5f, 3.5f);
		// Rows 0 and 2 clear, so the cube at 1.5 drops one row to 0.5 and the one at 3.5 drops two
		// to 1.5.
		Rows(0, 2);
		Main.DoCheck(false);
		Frames(1);
		float[] column = GameObject.FindGameObjectsWithTag("cube").Select(c => c.transform.position).Where(p => p.x == 0.5f && p.y > 0).Select(p => p.y).OrderBy(y => y).ToArray();
		Assert.Equal(new[] { 0.5f, 1.5f }, column);
	}

	[Fact]
	public void MovesStopAtTheWallAndAtLandedCubes () {
		Frames(1);
		float side = Cells(Falling).Max(c => c.x);
		for(float y = 0.5f; y < 25; y++){
			Landed(side + 1, y);
		}
		Frames(100, "right");
		Assert.Equal(-4.5f, Cells(Falling).Min(c => c.x));
		Frames(100, "left");
		Assert.Equal(side, Cells(Falling).Max(c => c.x));
	}

	[Fact]
	public void TurnIsRefusedWhereACubeStands () {
		// A square turns onto its own cells; a line takes its place.
		Main.square = Main.line;
		Frames(1);
		BlockMove piece = Falling;
		Vector3[] cells = Cells(piece);
		// (x, y) to (y, -x) is the quarter turn that reads back as 270, and the first cell it
		// reaches that the piece does not already hold gets blocked.
		Vector3 turned = piece.transform.Cast<Transform>().Select(t => new Vector3(t.localPosition.y, -t.localPosition.x, 0) + piece.transform.position).First(p => !cells.Any(c => Near(c, p)));
		Landed(turned.x, turned.y);
		Frames(12, "Fire1");
		Assert.Equal(0f, piece.transform.eulerAngles.z, 3);
	}

	[Theory]
	[InlineData(180, new[] { "1@2", "0@0" })]
	[InlineData(300, new[] { "1@2", "2@0" })]
	public void LevelShowsTwoDigitsFromTenAndStopsAtTwelve (int rows, string[] digits) {
		Frames(1);
		MainCode.level = rows;
		Main.DoCheck(false);
		Frames(1);
		// 180 / 20 + 1 is 10 and 300 / 20 + 1 is 16, shown as 12; the leading digit sits at x 2.
		Assert.Equal(digits, Digits("parentLevel"));
	}

	[Fact]
	public void PieceLockingBelowTheTopGoesOn () {
		Frames(1);
		// The piece locks with its centre at 20.
		Platform(18);
		Frames(150);
		Assert.False(Main.gameOver.activeSelf);
		Assert.NotNull(Falling);
	}

	[Fact]
	public void EachKindHasItsOwnColor () {
		Frames(1);
		for(int i = 0; i < 40; i++){
			Main.DoCheck(false);
		}
		// Forty draws are expected to show all seven kinds, each with one colour on all its cubes.
		var kinds = UnityEngine.Object.FindObjectsOfType<CheckBlockNum>().GroupBy(p => p.gameObject.name, p => p.transform.Cast<Transform>().Select(t => t.gameObject.renderer.material.color).Distinct().Single()).ToArray();
		Assert.Equal(7, kinds.Length);
		Assert.Equal(7, kinds.Select(k => k.Distinct().Single()).Distinct().Count());
	}
}
