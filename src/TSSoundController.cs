 /*
  * Plays sound effects on secondAudioSource, choosing the clip from a SOUND_TYPE, and lowers
  * mainAudioSource for a while during some of them. PlaySound sets the effect volume to 0.7,
  * assigns the clip for the type and starts it. Because that one source holds one clip, a new
  * effect cuts off any effect still sounding. GAME_OVER and CHEER also lower the main source to
  * 0.3 and queue ResumeMainVol, which sets it to 0.5. Instance finds the scene component on first
  * use and caches it.
  */
 using UnityEngine;

public class TSSoundController : MonoBehaviour {

	public AudioSource secondAudioSource;
	public AudioSource mainAudioSource;
	//音效文件
	public AudioClip clickClip;
	public AudioClip gameoverClip;
	public AudioClip gamewinClip;
	public AudioClip cheerClip;
	public AudioClip gobackClip;
	public AudioClip eatcoinClip;
	public AudioClip pickupClip;
	public AudioClip captureClip;
	public AudioClip[] hitClips;
	public AudioClip levelBtnHitClip;
	public AudioClip scrollClip;
	public AudioClip clickReverseClip;
	public AudioClip fireBallClip;
	public AudioClip startBallHitClip;
	public AudioClip clickCommercialClip;
	public AudioClip clickPropClip;
	public AudioClip clickPaperClip;


	private int hitCount;

	public enum SOUND_TYPE{
		CLICK,         	//点击
		GAME_OVER,    	//游戏结束
		GAME_WIN,		//赢了游戏
		CHEER,			//cheer
		GOBACK,       	//子弹回去

		EAT_COIN,

		PICKUP,     //捡到物品
		CAPTURE,    //捉到敌人
		HIT,        //出子弹
		LEVELBTN_HIT,
		SCROLL,     //滑动

		CLICK_REVERSE,
		FIRE_BALL,
		STARTBALLHIT,
		CLICK_COMMERCIAL,
		CLICK_PROP,
		CLICK_PAPER
	}

	public static TSSoundController s_instance;
	public static TSSoundController Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<TSSoundController>();
			}
			return s_instance;
		}
	}
		
	public void PlaySound(SOUND_TYPE soundType)
	{
		secondAudioSource.volume=0.7f;
		switch(soundType)
		{
			case SOUND_TYPE.CLICK:
				secondAudioSource.clip = clickClip;
				break;
			case SOUND_TYPE.GAME_OVER:
				secondAudioSource.clip = gameoverClip;
				// The main source stays lowered for 1.3 seconds.
				SubMainVol (1.3f);
				break;
			case SOUND_TYPE.GAME_WIN:
				secondAudioSource.clip = gamewinClip;
				break;
			case SOUND_TYPE.CHEER:
				secondAudioSource.clip = cheerClip;
				// The main source stays lowered for 4.7 seconds.
				SubMainVol (4.7f);
				break;
			case SOUND_TYPE.PICKUP:
			case SOUND_TYPE.HIT:
				//hit sound always the same
				secondAudioSource.clip = pickupClip;
				break;
			case SOUND_TYPE.GOBACK:
				secondAudioSource.clip = gobackClip;
				break;
			case SOUND_TYPE.EAT_COIN:
				secondAudioSource.clip = eatcoinClip;
				break;
			case SOUND_TYPE.CAPTURE:
				secondAudioSource.clip = captureClip;
				break;
			case SOUND_TYPE.LEVELBTN_HIT:
				secondAudioSource.clip = levelBtnHitClip;
				break;
			case SOUND_TYPE.SCROLL:
				secondAudioSource.clip = scrollClip;
				break;
			
			case SOUND_TYPE.CLICK_REVERSE:
				secondAudioSource.clip = clickReverseClip;
				break;
			case SOUND_TYPE.FIRE_BALL:
				secondAudioSource.clip = fireBallClip;
				break;
			case SOUND_TYPE.STARTBALLHIT:
				secondAudioSource.clip = startBallHitClip;
				break;
			case SOUND_TYPE.CLICK_COMMERCIAL:
				secondAudioSource.clip = clickCommercialClip;
				break;
			case SOUND_TYPE.CLICK_PROP:
				secondAudioSource.clip = clickPropClip;
				break;
			case SOUND_TYPE.CLICK_PAPER:
				secondAudioSource.clip = clickPaperClip;
				break;
			// Reached only by a value cast to SOUND_TYPE that names no member.
			default:
				secondAudioSource.clip = clickClip;
				break;
		}
		secondAudioSource.Play();
	}
		
	public void ResetHitCount()
	{
		hitCount = 0;
	}

	public bool IsPlaying(SOUND_TYPE soundType)
	{
		return secondAudioSource.isPlaying;;
	}

	/// <summary>
	/// Any soundType stops the single effect source, and the main volume is set to 0.5 even if it
	/// was never lowered.
	/// </summary>
	public void StopPlaySound(SOUND_TYPE soundType)
	{
		secondAudioSource.Stop();
		ResumeMainVol();
	}

	/// <summary>
	/// Muting leaves both volumes as they are, so a lowered main source still returns to 0.5 when
	/// its queued ResumeMainVol runs.
	/// </summary>
	public void MuteAllSound(bool muteStatus)
	{
		secondAudioSource.mute = muteStatus;
		mainAudioSource.mute = muteStatus;
	}


	/// <summary>
	/// Invoke finds the method by its name string, so renaming ResumeMainVol breaks the restore
	/// without a compile error. Each call queues its own restore, so after CHEER then GAME_OVER the
	/// 1.3 second one sets the volume back before the 4.7 second one.
	/// </summary>
	public void SubMainVol ( float waitTime ) {
		mainAudioSource.volume=0.3f;
		Invoke ("ResumeMainVol", waitTime);
	}

	/// <summary>
	/// The main source always returns to 0.5, not to whatever volume it had before it was lowered.
	/// </summary>
	public void ResumeMainVol ( ) {
		mainAudioSource.volume=0.5f;
	}

	void Start () {
	}
	
	void Update () {
	}
}
