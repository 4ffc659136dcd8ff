using UnityEngine;

/// <summary>
/// The one BGM player of the game. It lives across scene loads and is made on first use when no
/// scene holds one. Play loads Resources "Audio/BGM/name".
/// </summary>
public class BgmManager : MonoBehaviour {

    private static BgmManager instance;

    public static BgmManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<BgmManager>();
                if (instance == null) {
                    // シーンに無ければ作る
                    GameObject obj = new GameObject("BgmManager");
                    instance = obj.AddComponent<BgmManager>();
                }
            }
            return instance;
        }
    }

    private AudioSource audioSource;

    // 再生中のBGMのAudioSource（一時停止・再開用）
    public AudioSource CurrentAudioSource {
        get {
            if (audioSource == null) {
                audioSource = GetComponent<AudioSource>();
                if (audioSource == null) {
                    audioSource = gameObject.AddComponent<AudioSource>();
                }
            }
            return audioSource;
        }
    }

    void Awake() {
        // 二つ目は消す
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The same clip already playing is left as it is, so a scene change does not restart it.
    /// </summary>
    public void Play(string name) {
        AudioClip clip = Resources.Load<AudioClip>("Audio/BGM/" + name);
        if (clip == null) {
            return;
        }
        AudioSource source = CurrentAudioSource;
        if (source.clip == clip && source.isPlaying) {
            return;
        }
        source.clip = clip;
        source.Play();
    }
}
