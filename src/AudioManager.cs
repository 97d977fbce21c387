/*
 * Singleton that plays clips through three AudioSources: the object's own for shouts and the
 * income sound, plus two added at Start for effects and explosions, so an explosion does not cut
 * off a button or pickup sound. A shout first ducks the FFTAnalyzer music, then restores it
 * halfway through the clip.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public AudioClip[] Shouts;
    public AudioClip Button;
    public AudioClip Income;
    private AudioSource source;
    private AudioSource sourceFx;
    private AudioSource sourceFx2;
    [SerializeField]
    private AudioClip collectionClip;
    private void Start () {
        source = this.GetComponent<AudioSource>();
        this.sourceFx = this.gameObject.AddComponent<AudioSource>();
        this.sourceFx2 = this.gameObject.AddComponent<AudioSource>();
	}
    public void PlayShout () {
        if (source)
        {
            source.clip =  Shouts[UnityEngine.Random.Range(0,Shouts.Length)];
        }
        StartCoroutine(PlayShoutCo());
	}
    public void ButtonSound () {
        sourceFx.clip = Button;
        sourceFx.volume = 1f;
        sourceFx.pitch = 1.1f;
        sourceFx.Play();
    }
	/// <summary>
	/// Lowers the music by 0.1 every 0.01 s until it is at most 0.5, so 1.0 takes five steps; after
	/// half the clip it rises by 0.1 steps until it reaches the saved volume again.
	/// </summary>
	IEnumerator PlayShoutCo(){
		var music = Singleton<FFTAnalyzer>.instance.AudioSource;
		var actVol = music.volume;
		var wait = new WaitForSeconds(.01f);
		while(music.volume > .5f){
			music.volume -= .1f;
			yield return wait;
		}
		source.Play();
		yield return new WaitForSeconds(source.clip.length/2);
		while(music.volume < actVol){
			music.volume += .1f;
			yield return wait;
		}
	}

	public void Play(AudioClip clip, float volume, float pitch = 1)
    {
        sourceFx.clip = clip;
        sourceFx.volume = volume;
        sourceFx.pitch = pitch;
        sourceFx.Play();
    }
	public void PlayExplosion(AudioClip explosion, float volume = 1, float pitch = 1)
    {
        this.sourceFx2.clip = explosion;
        this.sourceFx2.volume = volume;
        this.sourceFx2.pitch = pitch;
        this.sourceFx2.Play();
	}

    public void Collection()
    {
        Play(this.collectionClip, .8f, .9f);
    }

    public void PlayIncome () {
        if (source)
        {
            source.clip = Income;
        }
        source.Play();
	}
}
