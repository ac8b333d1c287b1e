/*
 * Keeps one audio player that lasts across scene loads, with separate sources for music and sound
 * effects whose volumes are set independently; effects can play at a random raised pitch.
 */
using UnityEngine;



public class AudioController : MonoBehaviour
{
    [SerializeField]
    private AudioSource bgSound;

    [SerializeField]
    private AudioSource effectSound;

    public static AudioController singleton;

    private void Awake()
    {
        // The first instance becomes the shared one and survives scene changes; any later copy,
        // such as one in a reloaded scene, destroys itself.
        if (singleton == null)
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void playSound(AudioClip clip, bool pitch)
    {
        // Reset first so an unpitched clip doesn't inherit the previous random pitch.
        effectSound.pitch = 1;
        if (pitch) {
            // The integer overload excludes its max, so the pitch is 3 or 4.
            effectSound.pitch = Random.Range(3, 5);
        }
        effectSound.PlayOneShot(clip);
    }

    public void changeEffectVolume(float value)
    {
        effectSound.volume = value;
    }
    public void changeMusicVolume(float value)
    {
        bgSound.volume = value;
    }
}
