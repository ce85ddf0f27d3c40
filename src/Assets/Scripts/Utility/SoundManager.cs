/*
 * Plays music on one looping AudioSource and sound effects on a pool of AudioSources, all added to
 * this GameObject. The nested bgm and se classes hold indices into both the name arrays and the
 * clip arrays, so each index must line up across them. Init must run once before any play, stop,
 * volume or mute call, because those calls use the sources it creates. Clips load from Resources
 * under "Sound/", and callers reach the scene's single instance through Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/*
	 * BGM、SEのインデックス値
	 * 増やした場合: 
	 *      1.Soundフォルダにファイルを追加する
	 *      2.bgm_name[] または se_name[] にファイル名を追記 
	 *      3.BGM or SE を追記
	 */
	public static class bgm
	{
		public static int BGM_MENU = 0;
		public static int BGM_GAME = 1;
		public static int BGM_FEVER_1 = 2;
		public static int BGM_FEVER_2 = 3;
		public static int BGM_FEVER_3 = 4;
        public static int BGM_STORY = 5;
		/// <summary>
		/// BGM_MAX sizes the BGM clip array, so it must stay one past the last index and equal the
		/// length of bgm_name.
		/// </summary>
		public static int BGM_MAX = 6;
	}
	public static class se
	{
		public static int JNG_GAME_START = 0;
		public static int JNG_GAME_END = 1;
		public static int JNG_STORY_TITLE = 2;
		public static int JNG_STORY_END = 3;
		public static int SE_DECISION = 4;
		public static int SE_CANCEL = 5;
		public static int SE_SORTING = 6;
		public static int SE_SORTING_SUCCESS = 7;
		public static int SE_SORTING_FAILURE = 8;
		public static int SE_CONVEYOR_ACCESS = 9;
		public static int SE_CONVEYOR_INERTIA = 10;
		public static int SE_STATUS_UP = 11;
		public static int SE_EXTRACT = 12;
		public static int SE_EXTRACT_FLY = 13;
		public static int SE_OPEN_ITEM = 14;
		public static int SE_STORY_DISPLAY_VISION = 15;
		public static int SE_STORY_DRUMROLL = 16;
		public static int SE_STORY_CHEER = 17;
		/// <summary>
		/// SE_MAX sizes both the clip array and the track pool, so it also caps how many effects
		/// can play at once, at 18.
		/// </summary>
		public static int SE_MAX = 18;
	}

	/// <summary>
	/// Order follows the bgm indices; BGM_MENU and BGM_STORY load the same file.
	/// </summary>
	private string[] bgm_name = {
		"bgm_callsoon",		// BGM_MENU
        "bgm_shoping",			// BGM_GAME
        "bgm_you",	        // BGM_FEVER_1
        "bgm_typhoon",	    // BGM_FEVER_2
		"bgm_anytime",		// BGM_FEVER_3
        "bgm_callsoon",      // BGM_STORY
    };
	
	private string[] se_name = {
		"",                     // JNG_GAME_START
		"jingle_transition",	// JNG_GAME_END
		"jingle_sl1",		    // JNG_STORY_TITLE
		"jingle_05",		    // JNG_STORY_END
		"se_decision1",		    // SE_DECISION
		"",     			    // SE_CANCEL
		"se_cursor7",	    	// SE_SORTING
		"se_kira3",		    	// SE_SORTING_SUCCESS
		"se_cancel6", 			// SE_SORTING_FAILURE
		"se_noise_1",			// SE_CONVEYOR_ACCESS
		"se_noise_2",			// SE_CONVEYOR_INERTIA
		"se_one31",			    // SE_STATUS_UP
		"se_puyon1",			// SE_EXTRACT
		"se_pyu01",			    // SE_EXTRACT_FLY
		"se_camera",			// SE_OPEN_ITEM
		"se_orchhit02",			// SE_STORY_DISPLAY_VISION
		"se_tympaniroll1",		// SE_STORY_DRUMROLL
		"se_cheers2"			// SE_STORY_CHEER
    };

	private AudioClip[] BGM = new AudioClip[bgm.BGM_MAX];
	private AudioClip[] SE = new AudioClip[se.SE_MAX];
	private AudioSource TrackBGM;
	/// <summary>
	/// There is one source per SE index, but PlaySE takes any idle source, so a track number is not
	/// tied to an effect.
	/// </summary>
	private AudioSource[] TrackSE = new AudioSource[se.SE_MAX];

	private float volume_bgm = 1.0f;
	private float volume_se = 1.0f;
	private float volume_voice = 1.0f;
	private bool isMute = false;
	private bool isInit = false;	
	
	private static SoundManager instance;
	public static SoundManager Instance{
		get{
			if( null == instance ){
				// The scene search runs only while the cache is null; if no SoundManager exists it
				// returns null, and the next access searches again.
				instance = (SoundManager)FindObjectOfType( typeof( SoundManager ) );
			}
			
			return instance;
		}
	}
	
	public void OnApplicationQuit(){
		// Destroyの呼び忘れ対策
		if( null != instance ){
			Destroy( instance );
		}
		// Clearing the cache lets a later run find a fresh instance instead of keeping a destroyed
		// one.
		instance = null;
	}
	
	public void Init(){
		
		// Prevents a second set of AudioSources from being added on repeated calls.
		if( true == isInit ){
			return;
		}
		
		TrackBGM = this.gameObject.AddComponent<AudioSource>();
		TrackBGM.loop = true;
		
		for( int i=0; i < TrackSE.Length; i++ ){
			TrackSE[i] = this.gameObject.AddComponent<AudioSource>();
		}
		
		for( int i=0; i < bgm_name.Length; i++ ){
			loadBGM( i, "Sound/" + bgm_name[i] );
		}
		
		for( int i=0; i < se_name.Length; i++ ){
			// Resources.Load returns null for a path it cannot find, which leaves that clip slot
			// null.
			loadSE( i, "Sound/" + se_name[i] );
		}
		
		isInit = true;
	}	
	
	public void PlayBGM( int index ){
		
		// Indices outside 0 to BGM_MAX-1 are ignored without playing anything.
		if( index < 0 || BGM.Length <= index ){
			return;
		}
		
		StopBGM();
		
		// The clip is loaded again from its bgm_name file on every call, which replaces anything
		// loadBGM put in that slot.
		loadBGM( index, "Sound/" + bgm_name[index] );
		
		TrackBGM.Stop();
		TrackBGM.clip = BGM[index];
		TrackBGM.Play();
	}

	public int PlaySE( int index ){
		
		int track = -1;
		
		if( index < 0 || SE.Length <= index ){
			return track;
		}
		
		// track counts the busy sources scanned before the first idle one. Example: if tracks 0
		// and 1 are busy and 2 is idle, it returns 2. If all 18 are busy, track ends at 18 and
		// becomes -1.
		track = 0;
		
		foreach( AudioSource se in TrackSE ){
			if( false == se.isPlaying ){
				// Loads only when the slot is empty, so a clip given through loadSE(int,
				// AudioClip) is kept.
				if( null == SE[index] ){
					loadSE( index, "Sound/" + se_name[index] );
				}
				se.clip = SE[index];
				se.Play();
				break;
			}
			track++;
		}
		// 空きチャンネルが無ければ -1
		if( TrackSE.Length <= track ){
			track = -1;
		}
		return track;
	}

	public void StopBGM(){
		TrackBGM.Stop();
		TrackBGM.clip = null;
	}
	
	public void StopSE(){
		foreach( AudioSource se in TrackSE ){
			se.Stop();
			se.clip = null;
		}
	}
	
	public void SetVolume( float volume ){
		// Sets music and effects to one value; volume_voice is only stored. The work is skipped
		// only when all three stored values already equal the new one.
		if( volume_bgm != volume ||
			volume_se != volume ||
			volume_voice != volume ){
			
			TrackBGM.volume = volume;
			foreach( AudioSource se in TrackSE ){
				se.volume = volume;
			}
			
			this.volume_bgm = volume;
			this.volume_se = volume;
			this.volume_voice = volume;
		}
	}
	
	public void SetVolumeBGM( float volume ){
		if( volume_bgm != volume ){
			volume_bgm = volume;
			TrackBGM.volume = volume;
		}
	}

	public void SetVolumeSE( float volume ){
		if( volume_se != volume ){
			volume_se = volume;
			foreach( AudioSource se in TrackSE ){
				se.volume = volume;
			}
		}
	}
	
	/// <summary>
	/// Mute is kept apart from volume, so unmuting brings back the volumes that were set.
	/// </summary>
	public void SetMute( bool isMute ){
		if( this.isMute != isMute ){
			TrackBGM.mute = isMute;
			foreach( AudioSource se in TrackSE ){
				se.mute = isMute;
			}
			this.isMute = isMute;
		}
	}
	
	public void seekBGM( float time ){
		TrackBGM.time = time;
	}
	
	public void seekSE( int track, float time ){
		// track is a value from PlaySE; -1 or any value outside 0 to SE_MAX-1 throws
		// IndexOutOfRangeException.
		TrackSE[track].time = time;
	}
	
	public bool isPlayingBGM(){
		return TrackBGM.isPlaying;
	}
	
	public bool isPlayingSE( int track ){
		return TrackSE[track].isPlaying;
	}
	
	public float getBGMTime(){
		return TrackBGM.time;
	}
	
	public float getSETime( int track ){
		return TrackSE[track].time;
	}
	
	public void pauseBGM(){
		TrackBGM.Pause();
	}
	
	public void pauseSE( int track ){
		TrackSE[track].Pause();
	}
	
	public void restartBGM(){
		TrackBGM.Play();
	}
	
	public void restartSE( int track ){
		TrackSE[track].Play();
	}

	public float getBGMLength ( int track ) {
		// Reads the current music clip, so call this only while a clip is set; StopBGM sets the
		// clip to null.
		return TrackBGM.clip.length;
	}

	public float getSELength ( int track ) {
		return TrackSE[track].clip.length;
	}

	public void loadBGM( int track, string path ) {
		BGM[track] = Resources.Load( path, typeof( AudioClip ) ) as AudioClip;
	}

	public void loadSE( int track, string path ) {
		SE[track] = Resources.Load( path, typeof( AudioClip ) ) as AudioClip;
	}

	/// <summary>
	/// Puts a clip into a slot directly; PlaySE plays it as long as the slot stays non-null.
	/// </summary>
	public void loadSE( int track, AudioClip audioClip ) {
		SE[track] = audioClip;
	}
}
