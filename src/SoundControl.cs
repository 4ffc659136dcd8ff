/*
 * Plays background music through BgmManager and one-shot effects through a single AudioSource, and
 * converts 0–1 volume values into decibel levels on the mixer's Master, BGM and SE parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundControl:MonoBehaviour {
    public AudioMixer mixer;
    //音量調節スライダー
    public Slider bgmSlider;
    public Slider seSlider;

    //BGM
    public string[] bgmStr;
    public AudioClip current;

    //SE
    public AudioClip clickSE;
    public AudioClip openSE;
    public AudioClip closeSE;
    public AudioClip rewardSE1;
    public AudioClip rewardSE2;
    public AudioClip rewardSE3;
    public AudioClip diamondSE;
    public AudioClip dragSE;
    public AudioClip dropSE;

    public AudioSource audioSource;

    /// <summary>
    /// Index of the last track started; -1 means none, so the first PlayBgm call always plays.
    /// </summary>
    int playing = -1;

    //BGMを再生（同じ曲の二重再生を防ぐ）
    public void PlayBgm(int i) {
        if(playing != i) {
            BgmManager.Instance.Play(bgmStr[i]);
            playing = i;

            // The same track is also loaded from Resources under Audio/BGM by name and kept in
            // current.
            current = Resources.Load<AudioClip>("Audio/BGM/"+bgmStr[i]);
        }
    }

    public void PauseBgm() {
        BgmManager.Instance.CurrentAudioSource.Pause();
    }

    public void ResumeBgm() {
        BgmManager.Instance.CurrentAudioSource.Play();
    }

    //マスター音量セット
    public void SetMasterVolume(float val) {
        // The value is clamped to 0.0001–1 before conversion with 20·log10. An input of 1 gives 0
        // dB and 0.5 gives about -6 dB. An input of 0 is treated as 0.0001, giving -80 dB, the
        // floor the second clamp keeps.
        float resultVal = Mathf.Clamp(val, 0.0001f, 1f);
        float change = 20f * Mathf.Log10(resultVal);
        mixer.SetFloat("Master", Mathf.Clamp(change, -80.0f, 0.0f));
    }

    //BGM音量セット
    public void SetBGMVolume(float val) {
        float resultVal = Mathf.Clamp(val, 0.0001f, 1f);
        float change = 20f * Mathf.Log10(resultVal);
        mixer.SetFloat("BGM", Mathf.Clamp(change, -80.0f, 0.0f));
    }
    //SE音量セット
    public void SetSEVolume(float val) {
        float resultVal = Mathf.Clamp(val, 0.0001f, 1f);
        float change = 20f * Mathf.Log10(resultVal);
        mixer.SetFloat("SE", Mathf.Clamp(change, -80.0f, 0.0f));
    }

    public void PlayClickSE(){
        audioSource.PlayOneShot(clickSE);
    }

    public void PlayOpenSE() {
        audioSource.PlayOneShot(openSE);
    }

    public void PlayCloseSE() {
        audioSource.PlayOneShot(closeSE);
    }

    public void PlayRewardSE(int i) {
        // Values 1–2, 3–4 and 5–6 each share one of three clips; any other value plays nothing.
        switch (i) {
            case 1:
            case 2:
                audioSource.PlayOneShot(rewardSE1);
                break;
            case 3:
            case 4:
                audioSource.PlayOneShot(rewardSE2);
                break;
            case 5:
            case 6:
                audioSource.PlayOneShot(rewardSE3);
                break;
        }
    }

    public void PlayDiamondSE() {
        audioSource.PlayOneShot(diamondSE);
    }

    public void PlayDragSE() {
        audioSource.PlayOneShot(dragSE);
    }

    public void PlayDropSE() {
        audioSource.PlayOneShot(dropSE);
    }
}
