using UnityEngine;

public class GameAudio : MonoBehaviour {

    public AudioClip GameRunAS;
    public AudioClip GameEndAS;

    private AudioSource BGAS;

    public GameAudio()
    {

    }

    void Awake()
    {
        // Lookup runs in Awake so BGAS is set before Start plays the track.
        BGAS = GameObject.Find("BGAS").audio;
    }
	// Use this for initialization
	void Start () {
        BGAS.clip = GameRunAS;
        BGAS.loop = true;
        BGAS.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void GameEnd()
    {
        // Start set the source to loop the running music; the closing clip plays once.
        BGAS.clip = GameEndAS;
        BGAS.loop = false;
        BGAS.Play();
    }
}
