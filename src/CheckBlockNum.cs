using UnityEngine;

public class CheckBlockNum : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// 消えて消えて空っぽになったら親オブジェクトも削除
		if(transform.childCount == 0){
			Destroy(gameObject);
		}
	
	}
}
