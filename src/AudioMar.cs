/*
 * Plays the game's sounds. Effects go through _audioSource or tickSource, in-game music through
 * _gameSource, and a lobby track is picked at random. Awake loads the three lobby clips from
 * Resources and creates the random generator, so it must run before PlayLobbyMusic, which Start
 * calls when isPlayBG is set. Lobby music and the skill, jump and sword effects share
 * _audioSource. Each lobby call also switches the AudioListener on the follow camera reached
 * through MultiBattle.instance.
 */
using UnityEngine;
using System;

public class AudioMar : MonoBehaviour {


    private AudioClip LobbyMusic;
    private AudioClip LobbyMusic1;
    private AudioClip LobbyMusic2;

      public bool isPlayBG;
     public AudioSource _audioSource;
     public AudioSource _gameSource;
     public AudioSource tickSource;

    public AudioClip SkillClip;
    public AudioClip JumpClip;
    public AudioClip SwordClip;
    public AudioClip TickClip;

    System.Random r;



    public void PlayBth()
    {
        _audioSource.PlayOneShot(SkillClip);
    }

    public void PlayJump()
    {
        _audioSource.PlayOneShot(JumpClip);
    }

    public void PlaySword()
    {
        _audioSource.PlayOneShot(SwordClip);
    }

    public void PlayGameMusic()
    {
        _gameSource.Play();
    }

    public void StopGameMusic()
    {
        _gameSource.Stop();
    }

    void Awake()
    {
       LobbyMusic = Resources.Load("Audio/LobbyMusic") as AudioClip;
	   LobbyMusic1 = Resources.Load("Audio/LobbyMusic1") as AudioClip;
       LobbyMusic2 = Resources.Load("Audio/LobbyMusic2") as AudioClip;
        // Seeded from the clock's ticks cut to an int, so separate runs tend to pick different
        // track orders.
        r = new System.Random((int)DateTime.Now.Ticks);
    }

    // Use this for initialization
    void Start()
    {
        if (isPlayBG)
        {
           
            PlayLobbyMusic();
        }
    }

    //玩家进入主界面播放的音乐
    public void PlayLobbyMusic()
    {
        if (isPlayBG)
        {
            // The listener is turned on here and off again in StopPlayLobbyMusic.
            // MultiBattle.instance and its camera must already exist when this runs.
            MultiBattle.instance.cm.freeLookCam.gameObject.GetComponent<AudioListener>().enabled = true;
            // Stopping first lets the new clip take over the source from whatever it was playing.
            _audioSource.Stop();

            // Next(0,3) returns 0, 1 or 2, one value for each lobby clip. For example, 2 reaches
            // the final else and plays LobbyMusic2.
            int index = r.Next(0,3);
			
			if(index ==0)
            {
               _audioSource.clip = LobbyMusic;
            }else if(index==1)
            {
             _audioSource.clip = LobbyMusic1;
            }else 
            {
              _audioSource.clip = LobbyMusic2;
            }
            _audioSource.Play();
        }
    }
    //关闭musci
    public void StopPlayLobbyMusic()
    {
        _audioSource.Stop();
        MultiBattle.instance.cm.freeLookCam.gameObject.GetComponent<AudioListener>().enabled = false;
    }

    //时钟音效
    public void PlayTick()
    {
        tickSource.PlayOneShot(TickClip);
    }

  
}
