/*
 * Keeps one background-music player alive across scene loads and loops the clip chosen for a stage
 * number. Instance finds a BgmManager in the scene on first use and caches it; Awake destroys any
 * other copy and keeps the found one with DontDestroyOnLoad. Play does nothing while
 * PlayData.PlayBGM is false or while the chosen clip is already playing, so reloading a stage does
 * not restart its song.
 */
using UnityEngine;

public class BgmManager : MonoBehaviour
{
    // シングルトン
    private static BgmManager instance;
    private AudioSource audioSource;

    // inspectorで設定するやつ
    [Tooltip("BGMリスト")]
    [SerializeField]
    AudioClip[] BGMList;

    public static BgmManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (BgmManager)FindObjectOfType(typeof(BgmManager));

                if (instance == null)
                {
                    Debug.LogError(typeof(BgmManager) + "is nothing");
                }
            }

            return instance;
        }
    }

    public void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        // GameController.Start may call Play before this object's Start, so the source is taken here.
        audioSource = GetComponent<AudioSource>();
    }

    // ステージの曲をループ再生。同じ曲が流れていればそのまま
    public void Play(int sceneNo)
    {
        if (!PlayData.PlayBGM) return; // 再生しないフラグが立ってる

        // The index wraps over the list: with the four clips Scenes builds, sceneNo 6 gives 6 % 4
        // = 2, which is Bgm2.
        var clip = BGMList[sceneNo % BGMList.Length];
        if (audioSource.clip == clip && audioSource.isPlaying) return;

        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.Play();
    }
}
