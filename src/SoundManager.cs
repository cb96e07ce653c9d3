/*
 * Singleton holding the BGM, Pyramid and Coin audio sources for other scripts.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class SoundManager : TMonoSingleton<SoundManager> {
    public AudioSource BGM;
    public AudioSource Pyramid;
    public AudioSource Coin;
}
