using UnityEngine;

public class musicManager : MonoBehaviour
{
    public AudioSource aud;
    public AudioClip[] clips;
    public AudioClip[] bossclips;
    public bool boss;
    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
        // The first clip is assigned but not played here; Update starts it on the first frame
        // because the source is not playing.
        aud.clip = clips[Random.Range(0, clips.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        if (!aud.isPlaying)
        {
            if (!boss)
            {
                aud.clip = clips[Random.Range(0, clips.Length)];
            }else
            {
                aud.clip = bossclips[Random.Range(0, bossclips.Length)];
            }
            aud.Play();
        }
    }
    /// <summary>
    /// Stopping the source makes Update pick a boss clip on the next frame.
    /// </summary>
    public void BossMusic()
    {
        boss = true;
        aud.Stop();
    }
}
