// SoundManager's pooled sound (on the pf3DAudio prefab with an AudioSource): plays a clip a number of times, then returns to the Spawner pool.
using UnityEngine;

public class Audio3DSound : MonoBehaviour
{
    private AudioSource source;
    private int playsLeft;
    private bool playing;
    private bool paused;
    private GameObject target;
    private string callback;

    public bool isPlaying
    {
        get { return playing && !paused; }
    }

    /// <summary>
    /// Plays clip nb times (0: loops until stopped), then sends callback to target when both are
    /// given, leaves SoundManager's list and goes back to the pool.
    /// </summary>
    public void playSound(AudioClip clip, int nb, GameObject target, string callback)
    {
        if (source == null)
            source = GetComponent<AudioSource>();
        this.target = target;
        this.callback = callback;
        playsLeft = nb;
        playing = true;
        paused = false;
        source.clip = clip;
        source.loop = nb == 0;
        source.Play();
    }

    public void stop()
    {
        playing = false;
        paused = false;
        source.Stop();
        Spawner.Destroy(gameObject);
    }

    public void pause()
    {
        if (!playing)
            return;
        paused = true;
        source.Pause();
    }

    public void resume()
    {
        if (!playing || !paused)
            return;
        paused = false;
        source.Play();
    }

    void Update()
    {
        if (!playing || paused || source.loop || source.isPlaying)
            return;
        playsLeft--;
        if (playsLeft > 0)
        {
            source.Play();
            return;
        }
        playing = false;
        if (target != null && !string.IsNullOrEmpty(callback))
            target.SendMessage(callback, null, SendMessageOptions.DontRequireReceiver);
        SoundManager.Instance.remove3DSound(this);
        Spawner.Destroy(gameObject);
    }
}
