using UnityEngine;

/// <summary>
/// Button hooks playing clicks and hover sounds through the shared AudioController.
/// </summary>
public class PlayMusicOnClick : MonoBehaviour
{

    [SerializeField]
    private AudioClip _clip;

    [SerializeField]
    private AudioClip _hoverClip;

    public void playEffect() { 
    
        AudioController.singleton.playSound(_clip, false);
    }

    public void playOnHover()
    {

        // Hover plays the clip at a raised pitch.
        AudioController.singleton.playSound(_hoverClip, true);
    }
}
