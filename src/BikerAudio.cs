/*
 * Plays this bike's engine sounds by polling Biker.BikeAudioState each frame. On a change it
 * cancels any pending SetNormal and swaps the clip on the child BikerAS audio source. Start plays
 * once and, through Invoke, falls back to the looping running clip after maxStartCnt seconds.
 */
using UnityEngine;

public class BikerAudio : MonoBehaviour
{
    public AudioClip startAC;
    public AudioClip wheelingAC;
    public AudioClip CrashAC;
    public AudioClip runningAC;

    AudioSource bikerAS;
    Biker biker;
    /// <summary>
    /// Starting at Nothing means a state of Nothing never triggers a switch, and any other state
    /// plays on the first Update.
    /// </summary>
    BikeAudioStates preState = BikeAudioStates.Nothing;
    float startCnt;
    float maxStartCnt = 13f;


    void Awake()
    {
       bikerAS= transform.FindChild("BikerAS").gameObject.audio;
       bikerAS.volume = Preference.SoundVolume;
       biker = GetComponent<Biker>();
    }

    void Update()
    {
        if (preState != biker.BikeAudioState)
        {
            // A new state ends the wait of the start clip, so SetNormal fires only if the state
            // stays Start for 13 s.
            CancelInvoke("SetNormal");
            switch (biker.BikeAudioState)
            {
                case BikeAudioStates.Start:
                    bikerAS.clip = startAC;
                    bikerAS.loop = false;
                    bikerAS.Play();
                    Invoke("SetNormal", maxStartCnt);
                    break;
                // Stop halts playback but leaves the clip and loop setting in place.
                case BikeAudioStates.Stop:
                    bikerAS.Stop();
                    break;
                case BikeAudioStates.Wheel:
                    bikerAS.clip = wheelingAC;
                    bikerAS.loop = true;
                    bikerAS.Play();
                    break;
                case BikeAudioStates.Fall:
                    bikerAS.clip = CrashAC;
                    bikerAS.loop = false;
                    bikerAS.Play();
                    break;
                case BikeAudioStates.Normal:
                    bikerAS.clip = runningAC;
                    bikerAS.loop = true;
                    bikerAS.Play();
                    break;
            }
            preState = biker.BikeAudioState;
        }
       
    }

    /// <summary>
    /// Does not change BikeAudioState, so preState stays Start and only a later state change
    /// replaces the running clip.
    /// </summary>
    void SetNormal()
    {
        bikerAS.clip = runningAC;
        bikerAS.loop = true;
        bikerAS.Play();
    }

}
