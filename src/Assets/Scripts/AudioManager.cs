/*
 * Plays a clip on a source, each picked by using its enum value as an array index, so both arrays
 * must follow the enums' declaration order; Awake publishes the instance.
 */
using UnityEngine;

public enum AudioType { Paddle, Ball, Brick }
public enum AudioSourceType { Player, Voice, Game }

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [Header("Rangés dans l'ordre des enums")]
    public AudioSource[] sources;
    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(AudioType type, AudioSourceType source)
    {
        sources[(int)source].PlayOneShot(clips[(int)type]);
    }
}
