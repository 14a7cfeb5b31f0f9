/*
 * Runs a falling-block board. DoCheck scans 22 rows of 10 cells with raycasts, destroys full rows,
 * lowers the blocks above, updates score and level, then either ends the game or spawns a piece.
 * The random value drawn for the preview piece is kept in nextBlockfloat and decides the piece
 * spawned on the next DoCheck call, so the preview and the next spawn match. Score and level are
 * drawn by creating digit prefabs as children of parentScore and parentLevel. After game over, any
 * key loads scene 0.
 */
using UnityEngine;

public class MainCode : MonoBehaviour {
 
	//このクラスで使うゲームオブジェクト各種
	public GameObject deko;
	public GameObject line;
	public GameObject normalL;
	public GameObject reverseL;
	public GameObject normalZ;
	public GameObject reverseZ;
	public GameObject square;
	
	//スコア、レベル
	public int score;
	/// <summary>
	/// Static, so it is shared by every MainCode instance; Start sets it back to 0.
	/// </summary>
	static public int level;
	
	//ゲームオーバーのフラグ
	bool isGameOver;
	
	//配置ブロックと次に配置のブロックを判断するための乱数格納用
	float nextBlockfloat;
	
	//次に配置するブロックを格納しておくため
	GameObject nextBlock;
	
	//ゲームオーバー時に表示するオブジェクト
	public GameObject gameOver;
	
	//数字オブジェクト
	public GameObject zero;
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject four;
	public GameObject five;
	public GameObject six;
	public GameObject seven;
	public GameObject eight;
	public GameObject nine;
	
	//ここの子オブジェクトに配置して数字を表示する
	public GameObject parentScore;
	public GameObject parentLevel;
	
	//サウンドを扱うオブジェクトを指定しとく
	public GameObject sougObj;
	private SoundManager soundManager;
	
	//エフェクト用
	public GameObject effect;
	
	// Use this for initialization
	void Start () {
		//最初の乱数を格納
		nextBlockfloat = Random.value;
		
		//ここで一回DoCheckを呼ぶ
		DoCheck(false);
		
		//ゲームオーバー状態はfalse
		isGameOver = false;
		
		//レベルとスコアを初期化して表示
		level = 0;
		// Level is reset after the first DoCheck call, so rows cleared by that call still add to
		// score but not to level.
		SetScore(score);
		SetLevel(level);
		
		//サウンドマネージャをくっつけよう
		soundManager = sougObj.GetComponent<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
		//ゲームオーバー時にキーが押されたらタイトルに戻る
		if(isGameOver && Input.anyKeyDown)
		{
			Application.LoadLevel(0);
		}
	}
	
	public void DoCheck(bool endFlag)
	{
		RaycastHit hit;
		// tmp holds the object hit in each column of the current row, i counts hits in that row,
		// and j counts full rows already cleared below it.
		GameObject[] tmp = new GameObject[10];
		int i = 0;
		int j = 0;
		
		// x is the row (world height) and z is the column.
		for(int x = 0;x < 22;x++)
		{
			//横の列を調べて消せる場合は消去
			for(int z = 0;z < 10;z++)
			{
				//Rayを飛ばすのに使う変数
				Ray ray = new Ray(new Vector3(z-4.5f,x+0.5f,-2.0f),Vector3.forward);
		
				//Rayを飛ばしてヒットした点を格納
				if(Physics.Raycast(ray, out hit, 10.0f)) {
					// Each ray starts at z = -2 and looks along +z for 10 units through a cell
					// centre. For example, column 0 of row 0 is (-4.5, 0.5, -2).
					tmp[z] = hit.collider.gameObject;
					i++;
				}
			}
			// Blocks in this row drop by j, the number of full rows already cleared below it. If
			// the row is full, its blocks are destroyed instead.
			foreach(GameObject obj in tmp)
			{
				if(j > 0 && obj != null)
				{
					obj.transform.position -= Vector3.up * j;
				}
				//もし横が全部埋まってたら消去して一段おろす
				if(i == 10) 
				{
					// This runs only when all 10 rays hit, so obj is never null here. The effect
					// is removed after 1 second.
					GameObject tmpEf = Instantiate(effect,obj.transform.position,Quaternion.identity) as GameObject;
					Destroy(tmpEf,1.0f);
					Destroy(obj);
				}
			}
			//消した列があったら次の列に行くときにその分下げるため
			if(i == 10)
			{
				// j is raised only after the row is handled, so a cleared row is not shifted by
				// its own clear.
				j++;
				soundManager.PlayClear();
			}
			//iを元に戻すのをお忘れなく
			i = 0;
			
			// Clearing tmp stops an object from this row staying in a column whose ray misses in
			// the next row.
			for(int x2 = 0;x2 < 10;x2++)
			{
				tmp[x2] = null;
			}
		}
		
		//消した列の合計で得点を変化させる
		switch(j)
		{
			// Clears of 1 to 4 rows earn 40, 100, 300 or 1200 points. Any other count adds
			// nothing.
			case 1:
				score += 40;
				break;
			case 2:
				score += 100;
				break;
			case 3:
				score += 300;
				break;
			case 4:
				score += 1200;
				break;
		}
		//消した列をレベルに付け足し得点とレベルを表示
		level += j;
		SetScore(score);
		SetLevel(level);
		
		//終了時ならゲームオーバーオブジェクトを処理
		if(endFlag)
		{
			gameOver.SetActive(true);
			isGameOver = true;
			soundManager.PlayGameOver();
		}
		else
		{
			GameObject tmp1;
			//周期的にランダムで生成されたブロックを取得
			if(nextBlockfloat < 0.1428)
			{
				// Thresholds in steps of 0.1428 split Random.value into seven bands. The last band
				// (square, 0.8568 to 1.0) is slightly wider than the others.
				tmp1 = Instantiate(deko) as GameObject;
			}
			else if(nextBlockfloat < 0.2856)
			{
				tmp1 = Instantiate(line) as GameObject;
			}
			else if(nextBlockfloat < 0.4284)
			{
				tmp1 = Instantiate(normalL) as GameObject;
			}
			else if(nextBlockfloat < 0.5712)
			{
				tmp1 = Instantiate(reverseL) as GameObject;
			}
			else if(nextBlockfloat < 0.7140)
			{
				tmp1 = Instantiate(normalZ) as GameObject;
			}
			else if(nextBlockfloat < 0.8568)
			{
				tmp1 = Instantiate(reverseZ) as GameObject;
			}
			else
			{
				tmp1 = Instantiate(square) as GameObject;
			}
			// The piece spawns at height 23, above the 22 rows that are scanned.
			tmp1.transform.position = new Vector3(0.0f,23.0f,0.0f);
		
			//ブロックの色を変える
			changeColor(tmp1,nextBlockfloat);
		
			//次に表示させるブロックの処理
			if(nextBlock != null)
			{
				Destroy(nextBlock);
			}
			// This draw picks the preview piece now and becomes the spawned piece on the next
			// call.
			nextBlockfloat = Random.value;
			if(nextBlockfloat < 0.1428)
			{
				nextBlock = Instantiate(deko) as GameObject;
			}
			else if(nextBlockfloat < 0.2856)
			{
				nextBlock = Instantiate(line) as GameObject;
			}
			else if(nextBlockfloat < 0.4284)
			{
				nextBlock = Instantiate(normalL) as GameObject;
			}
			else if(nextBlockfloat < 0.5712)
			{
				nextBlock = Instantiate(reverseL) as GameObject;
			}
			else if(nextBlockfloat < 0.7140)
			{
				nextBlock = Instantiate(normalZ) as GameObject;
			}
			else if(nextBlockfloat < 0.8568)
			{
				nextBlock = Instantiate(reverseZ) as GameObject;
			}
			else
			{
				nextBlock = Instantiate(square) as GameObject;
			}
			changeColor(nextBlock,nextBlockfloat);
			nextBlock.transform.position = new Vector3(3.0f,27.0f,0.0f);
			// Only the preview copy loses its BlockMove component.
			Destroy(nextBlock.GetComponent<BlockMove>());
		}
	}
	
	/// <summary>
	/// Uses the same bands as DoCheck, so each piece type always gets one color. For example, 0.2
	/// gives the line piece, which is green.
	/// </summary>
	void changeColor(GameObject tmp1,float nextBlockfloat)
	{
		Color tmpColor;
		
		//ブロックの色を決定
		if(nextBlockfloat < 0.1428)
		{
			tmpColor = new Color(1.0f,0.0f,0.0f,1.0f);
		}
		else if(nextBlockfloat < 0.2856)
		{
			tmpColor = new Color(0.0f,1.0f,0.0f,1.0f);
		}
		else if(nextBlockfloat < 0.4284)
		{
			tmpColor = new Color(0.0f,0.0f,1.0f,1.0f);
		}
		else if(nextBlockfloat < 0.5712)
		{
			tmpColor = new Color(1.0f,1.0f,0.0f,1.0f);
		}
		else if(nextBlockfloat < 0.7140)
		{
			tmpColor = new Color(1.0f,0.0f,1.0f,1.0f);
		}
		else if(nextBlockfloat < 0.8568)
		{
			tmpColor = new Color(0.0f,1.0f,1.0f,1.0f);
		}
		else
		{
			tmpColor = new Color(0.2f,0.2f,0.2f,1.0f);
		}
		
		//4つのキューブに色をつける
		foreach(Transform t in tmp1.transform)
		{
			//キューブの色を変更
			t.gameObject.renderer.material.color = tmpColor;
		}
	}
	
	void SetScore(int scoreNum)
	{
		//削除したい
		foreach(Transform t in parentScore.transform)
		{
			if(t != null)
			{
				// Destroy takes effect at the end of the frame, so the loop still sees every
				// child.
				Destroy(t.gameObject);
			}
		}
		
		//追加処理
		string tmp = scoreNum.ToString();
		for(int i = 0;i < tmp.Length;i++)
		{
			GameObject Number;
			switch(tmp[i].ToString())
			{
				case "0":
					Number = Instantiate(zero) as GameObject;
					break;
				case "1":
					Number = Instantiate(one) as GameObject;
					break;
				case "2":
					Number = Instantiate(two) as GameObject;
					break;
				case "3":
					Number = Instantiate(three) as GameObject;
					break;
				case "4":
					Number = Instantiate(four) as GameObject;
					break;
				case "5":
					Number = Instantiate(five) as GameObject;
					break;
				case "6":
					Number = Instantiate(six) as GameObject;
					break;
				case "7":
					Number = Instantiate(seven) as GameObject;
					break;
				case "8":
					Number = Instantiate(eight) as GameObject;
					break;
				default:
					Number = Instantiate(nine) as GameObject;
					break;
			}
			Number.transform.parent = parentScore.transform;
			// x = 2*(length - i) - 6. For score 140, the digits land at x = 0, -2 and -4, so the
			// first digit sits farthest right along local x.
			Number.transform.localPosition = new Vector3((-i*2)-6+2*(tmp.Length),0.0f,0.0f);
			Number.transform.localRotation = Quaternion.identity;
		}
	}
	
	void SetLevel(int levelNum)
	{
		//削除したい
		foreach(Transform t in parentLevel.transform)
		{
			if(t != null)
			{
				Destroy(t.gameObject);
			}
		}
		
		//追加したい
		GameObject tmp = null;
		GameObject tmp2 = null;
		if(levelNum < 20)
		{
			// The shown value is levelNum/20 + 1, capped at 12. For example, 45 shows 3 and 205
			// shows 11.
			tmp = Instantiate(one) as GameObject;
		}
		else if(levelNum < 40)
		{
			tmp = Instantiate(two) as GameObject;
		}
		else if(levelNum < 60)
		{
			tmp = Instantiate(three) as GameObject;
		}
		else if(levelNum < 80)
		{
			tmp = Instantiate(four) as GameObject;
		}
		else if(levelNum < 100)
		{
			tmp = Instantiate(five) as GameObject;
		}
		else if(levelNum < 120)
		{
			tmp = Instantiate(six) as GameObject;
		}
		else if(levelNum < 140)
		{
			tmp = Instantiate(seven) as GameObject;
		}
		else if(levelNum < 160)
		{
			tmp = Instantiate(eight) as GameObject;
		}
		else if(levelNum < 180)
		{
			tmp = Instantiate(nine) as GameObject;
		}
		else if(levelNum < 200)
		{
			tmp = Instantiate(one) as GameObject;
			tmp2 = Instantiate(zero) as GameObject;
		}
		else if(levelNum < 220)
		{
			tmp = Instantiate(one) as GameObject;
			tmp2 = Instantiate(one) as GameObject;
		}
		else
		{
			tmp = Instantiate(one) as GameObject;
			tmp2 = Instantiate(two) as GameObject;
		}
		
		//もしtmp2がnullならひとけた
		if(tmp2 == null)
		{
			tmp.transform.parent = parentLevel.transform;
			tmp.transform.localPosition = Vector3.zero;
			tmp.transform.localRotation = Quaternion.identity;
		}
		else
		{
			tmp.transform.parent = parentLevel.transform;
			// The tens digit goes at x = 2 and the units digit at 0, matching SetScore, where
			// higher x holds the more significant digit.
			tmp.transform.localPosition = new Vector3(2.0f,0.0f,0.0f);
			tmp.transform.localRotation = Quaternion.identity;
			
			tmp2.transform.parent = parentLevel.transform;
			tmp2.transform.localPosition = Vector3.zero;
			tmp2.transform.localRotation = Quaternion.identity;
		}
	}
}
