/*
 * Drives one falling four-cube piece. Start picks a drop interval from MainCode.level and caches
 * the children and a snapshot of every "cube"-tagged object. Update turns held input into flags,
 * and FixedUpdate applies them at most every 0.1 s, plus gravity, after testing each move against
 * the snapshot. A blocked drop sets stopFlag, after which Update plays the hit sound once, waits
 * half a second, retags the children as "cube", reports to MainCode and removes this script.
 */
using UnityEngine;

public class BlockMove : MonoBehaviour {
	/// <summary>
	/// Seconds between automatic one-unit drops; Start overwrites any value set in the Inspector.
	/// </summary>
	public float gravityTime;
	private bool hitFlag;
	private float beforY;
	private float stopTime;
	private bool stopFlag;
	private bool soundFlag;

	// 入力用のフラグ
	private bool rightFlag;
	private bool leftFlag;
	private bool downFlag;
	private bool RrotaFlag;
	private bool LrotaFlag;

	private float moveTime;
	private float dropTime;

	// 子のオブジェクトを格納する
	private GameObject[] childrenBlock = new GameObject[4];
	
	private GameObject[] allBlock;
	private GameObject soundObj;
	private SoundManager soundManager;

	// Use this for initialization
	void Start () {
		// Tiers of 20 levels, each one faster; e.g. level 45 fails the <20 and <40 tests and gets
		// 0.4 s, while level 220 or above gets 0.05 s.
		if(MainCode.level < 20){
			gravityTime = 0.5f;
		}else if(MainCode.level < 40){
			gravityTime = 0.45f;
		}else if(MainCode.level < 60){
			gravityTime = 0.4f;
		}else if(MainCode.level < 80){
			gravityTime = 0.35f;
		}else if(MainCode.level < 100){
			gravityTime = 0.3f;
		}else if(MainCode.level < 120){
			gravityTime = 0.25f;
		}else if(MainCode.level < 140){
			gravityTime = 0.2f;
		}else if(MainCode.level < 160){
			gravityTime = 0.17f;
		}else if(MainCode.level < 180){
			gravityTime = 0.15f;
		}else if(MainCode.level < 200){
			gravityTime = 0.12f;
		}else if(MainCode.level < 220){
			gravityTime = 0.1f;
		}else{
			gravityTime = 0.05f;
		}

		moveTime = 0;
		// The snapshot is taken once: objects tagged later are not included, and destroyed ones
		// read as null and are skipped by the checks.
		allBlock = GameObject.FindGameObjectsWithTag("cube");	

		int num = 0;
		// Expects exactly four children: a fifth would index past the array, and fewer would leave
		// null entries that the checks read.
		foreach(Transform child in transform){
			childrenBlock[num] = child.gameObject;
			num++;
		}	

		soundObj = GameObject.Find("SoundResource");
		soundManager = soundObj.GetComponent<SoundManager>();	
	}
	
	// Update is called once per frame
	void Update () {

		//止まってから0.5秒経過したらスクリプト削除・パーティ内キューブのタグを変更
		if(stopTime > 0.5f){
			// Retagging makes these cubes show up in the "cube" snapshot that a piece takes in its
			// own Start afterwards.
			for(int i = 0; i < 4; i++){
				childrenBlock[i].transform.tag = "cube";
			}

			bool visibleRange;
			//一行目(Y==20.5)を超えて積み上げられていたらvisibleRange=true
			if(transform.position.y < 20.5){
				visibleRange = false;
			}else{
				visibleRange = true;
			}

			//GameOverかどうか確認してもらう
			GameObject mainCodeObject = GameObject.Find("mainCode");
			MainCode mainCode = mainCodeObject.GetComponent<MainCode>();
			mainCode.DoCheck(visibleRange);
			
			//自己(BlockMove script)を削除
			Destroy(GetComponent<BlockMove>());

		}else if(!soundFlag && stopFlag){//止まったらサウンドを鳴らしてスタート
			soundManager.PlayHit();
			soundFlag = true;
		}else if(stopFlag){//止まってるならカウントしてる
			stopTime += Time.deltaTime;

		}else{
			
			// stopTimeのリセット&入力の取得
			stopTime = 0;	

			//左右移動のIMでTRUEにする
			if(Input.GetAxisRaw("Horizontal") > 0){
				// Flags are only set here, and FixedUpdate clears them at the end of every fixed
				// step, so input counts only if it was seen since the previous step when the 0.1 s
				// gate opens.
				rightFlag = true;
			}
			if(Input.GetAxisRaw("Horizontal") < 0){
				leftFlag = true;
			}
			if(Input.GetAxisRaw("Vertical") < 0){
				downFlag = true;
			}

			//回転のIMでTRUEにする			
			if(Input.GetButton("Fire1")){//ボタン1
				// Fire1 wins when both buttons are held, so only one rotation is queued.
				RrotaFlag = true;
			}else if(Input.GetButton("Fire2")){//ボタン2
				LrotaFlag = true;
			}
			

		}
	}

	void FixedUpdate(){
		Vector3 side = Vector3.zero;
		Vector3 rote = Vector3.zero;
		float down = 0;

		// 入力による移動の間隔を調整する
		if(moveTime < 0.1){
			moveTime += Time.deltaTime;
		}else{
			moveTime = 0;

			// 左右移動
			if(rightFlag){
				// Right input moves toward -x and left input toward +x.
				side += new Vector3(-1, 0, 0);
			}
			if(leftFlag){
				side += new Vector3(1, 0, 0);
			}	
			
			// 高速で下に降りる
			if(downFlag){
				down = 1f;
			}

			// 回転
			if(RrotaFlag){
				rote += new Vector3(0, 0, -90);
			}
			if(LrotaFlag){
				rote += new Vector3(0, 0, 90);
			}

			// 移動処理
			if(RoteCheck(rote)){
				// Rotation, side move and fast drop are each tested from the result of the step
				// before, so a blocked rotation does not stop the side move.
				transform.eulerAngles += rote;
			}
			if(SideMoveCheck(side)){
				transform.position += side;
			}
			if(DownMoveCheck(Vector3.down * down)){
				transform.position += Vector3.down * down;
			}else{
				stopFlag = true;
			}
		}

		// 自動下降
		if(dropTime < gravityTime){
			// Gravity runs apart from the input gate; e.g. with gravityTime 0.5 the piece drops
			// one unit about every half second.
			dropTime += Time.deltaTime;
		}else{
			dropTime = 0;
			if(DownMoveCheck(Vector3.down)){
				transform.position += Vector3.down;
			}else{
				stopFlag = true;
			}		
		}

		// IMを初期化する
		rightFlag = false;	
		leftFlag = false;	
		downFlag = false;	

		RrotaFlag = false;	
		LrotaFlag = false;			
	}

	// 回転動作の確認
	private bool RoteCheck(Vector3 rote){
		Vector3[] tmpPos = new Vector3[4];
		float tx, ty, x, y;
		float angle = rote.z;//z軸回転変数

		// A zero angle skips the test and returns true.
		if(angle != 0){ // z軸回転のみ対応
			for(int i = 0; i < 4; i++){
				// 親（＝パーティ中心地）から子どもの距離
				tx = childrenBlock[i].transform.localPosition.x;
				ty = childrenBlock[i].transform.localPosition.y;

				// 回転後の子どもの位置x,yを計算し
				// With a child at local (1,0), rotating from 0 by +90 gives (0,1).
				x = tx * Mathf.Cos((angle + transform.eulerAngles.z) * Mathf.Deg2Rad) - ty * Mathf.Sin((angle + transform.eulerAngles.z) * Mathf.Deg2Rad);
				y = tx * Mathf.Sin((angle + transform.eulerAngles.z) * Mathf.Deg2Rad) + ty * Mathf.Cos((angle + transform.eulerAngles.z) * Mathf.Deg2Rad);
				
				// さらに親の座標位置をたすことにより子ども座標を求める
				tmpPos[i] = new Vector3(x, y, 0) + transform.position;
			}

			foreach(GameObject checkObj in allBlock){ //グラウンドにあるすべてのブロック
				if(checkObj != null){
					for(int i = 0; i < 4; i++){	//移動中のテトリミノのすべてのキューブ
						Vector3 distance = checkObj.transform.position - tmpPos[i];
						// The 0.01 tolerance allows for floating-point rounding, such as from the
						// sin/cos above; the first overlap rejects the move.
						if(distance.magnitude < 0.01){
							return false;
						}
					}
				}
			}
		}	

		return true;
	}

	// 横移動動作の確認
	private bool SideMoveCheck(Vector3 move){
		Vector3[] tmpPos = new Vector3[4];

		for(int i = 0; i < 4; i++){
			// 子どもの座標に移動量をたして移動後の座標を求める
			tmpPos[i] = childrenBlock[i].transform.position + move;
		}

		foreach(GameObject checkObj in allBlock){ //グラウンドにあるすべてのブロック
			if(checkObj != null){
				for(int i = 0; i < 4; i++){	//移動中のテトリミノのすべてのキューブ
					Vector3 distance = checkObj.transform.position - tmpPos[i];
					if(distance.magnitude < 0.01){
						return false;
					}
				}
			}
		}

		return true;
	}

	// 落下動作の確認
	private bool DownMoveCheck(Vector3 move){
		Vector3[] tmpPos = new Vector3[4];

		for(int i = 0; i < 4; i++){
			// 子どもの座標に移動量をたして移動後の座標を求める
			tmpPos[i] = childrenBlock[i].transform.position + move;
		}

		foreach(GameObject checkObj in allBlock){ //グラウンドにあるすべてのブロック
			if(checkObj != null){
				for(int i = 0; i < 4; i++){	//移動中のテトリミノのすべてのキューブ
					Vector3 distance = checkObj.transform.position - tmpPos[i];
					// Same test as SideMoveCheck; an empty snapshot lets every move through.
					if(distance.magnitude < 0.01){
						return false;
					}
				}
			}
		}

		return true;
	}
}
