using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Moves between a hidden spot at (0,-5,0) and one of ten fixed spots. showState is true while it
/// sits at a spot.
/// </summary>
public class miku : MonoBehaviour {
	//時間を格納
	float updateTime;
	float pathTime;
	// The limits, drawn once for each wait.
	float updateLimit;
	float pathLimit;
	//状態を格納
	bool showState;

	// Use this for initialization
	void Start () {
		//初期位置
		transform.position = new Vector3(0.0f,-5.0f,0.0f);
		
		//初期状態はfalse
		showState = false;
		updateLimit = 10.0f + Random.value*10.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// The limit is drawn once a wait, so the wait before showing falls between 10 and 20
		// seconds.
		if(!showState)
		{
			//隠れてるときはこっち側を
			if(updateTime > updateLimit)
			{
				//処理すんで変数戻す
				showState = true;
				updateTime = 0.0f;
				pathLimit = 1.0f + Random.value*2.0f;
				
				// Ten equal ranges of 0.1 pick the spot, and a value of 1.0 goes to the last one.
				float tmpR = Random.value;
				
				//移動のいろいろを処理する
				if(tmpR < 0.1)
				{
					transform.position = new Vector3(-17.5f,0.0f,-22.09f);
						
					transform.eulerAngles = new Vector3(0,9.4f,0);
				} 
				else if(tmpR < 0.2)
				{
					transform.position = new Vector3(12.2f,0.0f,-51.7f);
					
					transform.eulerAngles = new Vector3(0.0f,-5.7f,0.0f);
				}
				else if(tmpR < 0.3)
				{
					transform.position = new Vector3(39.48f,0.0f,-19.56f);
					
					transform.eulerAngles = new Vector3(0.0f,-33.94f,0.0f);
				}
				else if(tmpR < 0.4)
				{
					transform.position = new Vector3(47.2f,0.0f,19.17f);
					
					transform.eulerAngles = new Vector3(0.0f,-95.82f,0.0f);
				}
				else if(tmpR < 0.5)
				{
					transform.position = new Vector3(13.6f,0.0f,-15.75f);
					
					transform.eulerAngles = new Vector3(0.0f,-119.9f,0.0f);
				}
				else if(tmpR < 0.6)
				{
					transform.position = new Vector3(0.0f,2.876f,9.45f);
					
					transform.eulerAngles = new Vector3(0.0f,180.0f,0.0f);
				}
				else if(tmpR < 0.7)
				{
					transform.position = new Vector3(-15.0f,0.0f,16.25f);
					
					transform.eulerAngles = new Vector3(0.0f,180.0f,0.0f);
				}
				else if(tmpR < 0.8)
				{
					transform.position = new Vector3(-36.19f,0.0f,30.78f);
					
					transform.eulerAngles = new Vector3(0.0f,-245.2f,0.0f);
				}
				else if(tmpR < 0.9)
				{
					transform.position = new Vector3(-37.57f,0.0f,-11.7f);
					
					transform.eulerAngles = new Vector3(0.0f,-292.1f,0.0f);
				}
				else
				{
					transform.position = new Vector3(-2.71f,0.0f,39.36f);
					
					transform.eulerAngles = new Vector3(0.0f,-184.0f,0.0f);
				}
			}
			else
			{
				updateTime += Time.deltaTime;
			}
		}
		else
		{
			//表示中はこっち
			if(pathTime > pathLimit)
			{
				//処理すんで変数戻す
				showState = false;
				// Stays shown for 1 to 3 seconds, again with the limit drawn once.
				pathTime = 0.0f;
				updateLimit = 10.0f + Random.value*10.0f;
				
				//初期位置戻す
				transform.position = new Vector3(0.0f,-5.0f,0.0f);
			}
			else
			{
				pathTime += Time.deltaTime;
			}
			
		}
	}
}
