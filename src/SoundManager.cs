/*
 * Plays sound effects through one persistent AudioSource. Instance finds the scene's SoundManager
 * lazily. Awake destroys the whole GameObject of any other copy and keeps the survivor across
 * scene loads, and static Play looks up the clip by enum value.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    // SEの内容
    [SerializeField]
    public enum SEClip
    {
        BALL,      // たまをなげた時
        BOWLING,
        LIGHTNING,
        NG,        // ブロックが置けないところにおいた時
        TEMOBALL,
        WOOD,      // 木箱に当たった時
        SNOW,      // 雪の中(薄障害物)に当たった時
        ICE,       // 氷に当たった時
        GLASS,     // ガラスに当たった時
        STAINED,   // ステンドグラスに当たった時
        ROCK,      // 岩に当たった時
        Clear1,
        Clear2,
        Clear3,
        Mousukoshi1,
        Mousukoshi2,
        Mousukoshi3,
        Poi1,
        Poi2,
        Pu,
        GO,
        COIN,
    }

    // シングルトン
    private static SoundManager instance;
    private AudioSource audioSource;

    // inspectorで設定するやつ
    [Tooltip("効果音リスト")]
    [SerializeField]
    AudioClip[] SEList;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The search runs only when no instance is cached; if none is found, it logs an
                // error and returns null.
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (instance == null)
                {
                    Debug.LogError(typeof(SoundManager) + "is nothing");
                }
            }

            return instance;
        }
    }

    //Awakeで他のゲームオブジェクトにアタッチされているかもしれないインスタンスを探す
    public void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // 呼び出すと効果音が再生される
    public static void Play(SEClip snd)
    {
        if (!PlayData.PlaySE) return; // 再生しないフラグが立ってる

        // The enum value is used as an index, so SEList must list its clips in SEClip order, 22 in
        // all. audioSource is set only in Start, so calls made before then find it null.
        Instance.audioSource.PlayOneShot(Instance.SEList[(int)snd]); // SEClipでキャスト
    }
}
