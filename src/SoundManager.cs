using UnityEngine;

/// <summary>
/// Awake adds the AudioSource, so it exists before MainCode.Start fetches this component.
/// </summary>
public class SoundManager : MonoBehaviour {

//使いたいサウンドを保存
//他のクラスからもアクセスしたいのでpublicに
    public AudioClip gameOver;
    public AudioClip hit;
    public AudioClip clearLine;
 
    //AudioSourceを保存しておく
    private AudioSource audioSource;
 
 //初期化
    void Awake () {
        //AudioSourceコンポーネントを取得
        audioSource = gameObject.AddComponent<AudioSource>();
    }

	// Use this for initialization
	void Start () {
 
	}
 
	// Update is called once per frame
	void Update () {
 
	}

  //ここから関数
    //ゲームオーバーの効果音を鳴らす
    public void PlayGameOver()
    {
        // There is one shared source, so each Play swaps the clip and cuts off the sound already
        // playing.
        audioSource.clip = gameOver;
        audioSource.Play();
    }
 
    //ヒットのSE（効果音）を鳴らす
    public void PlayHit()
    {
        audioSource.clip = hit;
        audioSource.Play();
    }

    //列を貯めたときのSE（効果音）を鳴らす
    public void PlayClear()
    {
        audioSource.clip = clearLine;
        audioSource.Play();
    }
}
