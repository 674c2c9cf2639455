using UnityEngine;
using System.Collections;

/// <summary>
/// Every AudioSource field must be assigned in the Inspector. Start reads musicSource,
/// fallInWaterSoundSourse and smallCrocSoundSourse directly, and the other methods read the rest.
/// </summary>
public class DebugBackgroundPlayer : MonoBehaviour {
	
	/// <summary>
	/// Plays only the background track, and SetupSoundsVolume never changes its volume, so music
	/// loudness is controlled elsewhere or by the Inspector value.
	/// </summary>
	public AudioSource musicSource;
	/// <summary>
	/// Fallback source for every PlaySound index not routed to a dedicated source, and for the
	/// defeat one-shot. PlaySound swaps its clip and calls Play, so a new sound here cuts off the
	/// previous one.
	/// </summary>
	public AudioSource soundSource;
	/// <summary>
	/// Given clip slot 3 once in Start, so PlaySound(3) only has to call Play. Repeated calls
	/// restart that one sound instead of stacking it.
	/// </summary>
	public AudioSource fallInWaterSoundSourse;
	/// <summary>
	/// Shared by slots 4 and 5, so a duck sound interrupts a dragonfly sound and the other way
	/// round, but neither interrupts sounds on other sources.
	/// </summary>
	public AudioSource duckAndDragonflySoundSourse;
	/// <summary>
	/// Plays coin slots 22 to 24. Keeping them on their own source lets a coin sound overlap jumps
	/// or other effects on soundSource.
	/// </summary>
	public AudioSource pickCoinSoundSourse;
	/// <summary>
	/// Plays the five frog slots 15 to 19, with each call picking one clip.
	/// </summary>
	public AudioSource frogSoundSourse;
	/// <summary>
	/// Given clip slot 21 once in Start, like fallInWaterSoundSourse, so PlaySound(21) only calls
	/// Play.
	/// </summary>
	public AudioSource smallCrocSoundSourse;
	
	/// <summary>
	/// Set by any failed existence check in Start and never cleared. It alone decides whether Start
	/// quits or loads.
	/// </summary>
	private bool appShouldBeTerminated = false; 
	
	/// <summary>
	/// Thirty slots, exactly one per effect file, filled by Start in a fixed order. The slot number
	/// is what callers pass to PlaySound, so adding a sound means enlarging the array and giving it
	/// an unused index. Until loading finishes every slot is null.
	/// </summary>
	private AudioClip[] audioClips = new AudioClip[30];
	
	// Use this for initialization
	IEnumerator Start () {
		// Unity runs an IEnumerator Start as a coroutine, so the yields below spread file loading
		// over later frames instead of blocking the first one. All paths hang off
		// Application.dataPath. For example, the first jump sound is expected at dataPath +
		// "/Audio/Sounds/jumpv1.wav".
		string externalSoundsPath = (Application.dataPath + "/Audio");
		
		// Only the music is OGG. Every effect is WAV, which matches the AudioType given to each
		// GetAudioClip call below.
		string backgroundMusicPath = externalSoundsPath + "/Music/background_v3.ogg";
		string jumpV1SoundPath = externalSoundsPath + "/Sounds/jumpv1.wav";
		string jumpV2SoundPath = externalSoundsPath + "/Sounds/jumpv2.wav";
		string jumpV3SoundPath = externalSoundsPath + "/Sounds/jumpv3.wav";
		string fallInWaterSoundPath = externalSoundsPath + "/Sounds/fallinwater.wav";
		string duckSoundPath = externalSoundsPath + "/Sounds/duck.wav";
		string dragonflySoundPath = externalSoundsPath + "/Sounds/libelle.wav";
		string jumpOnTurtleSoundPath1 = externalSoundsPath + "/Sounds/jumponturtle1.wav";
		string jumpOnTurtleSoundPath2 = externalSoundsPath + "/Sounds/jumponturtle2.wav";
		string jumpOnTurtleSoundPath3 = externalSoundsPath + "/Sounds/jumponturtle3.wav";
		string menuNavigateSoundPath = externalSoundsPath + "/Sounds/menunavigate.wav";
		string gameStartSoundPath = externalSoundsPath + "/Sounds/gamestart.wav";
		string bubbleBurstSoundPath = externalSoundsPath + "/Sounds/bubbleburst.wav";
		string searoseSoundPath = externalSoundsPath + "/Sounds/lilysflower.wav";
		string deathByCrocodileSoundPath = externalSoundsPath + "/Sounds/deathbycrocodile.wav";
		string trampolineSoundPath = externalSoundsPath + "/Sounds/trampoline.wav";
		string quakSoundPath1 = externalSoundsPath + "/Sounds/frogquak1.wav";
		string quakSoundPath2 = externalSoundsPath + "/Sounds/frogquak2.wav";
		string quakSoundPath3 = externalSoundsPath + "/Sounds/frogquak3.wav";
		string quakSoundPath4 = externalSoundsPath + "/Sounds/frogquak4.wav";
		string quakSoundPath5 = externalSoundsPath + "/Sounds/frogquak5.wav";
		string menuChangeSoundPath = externalSoundsPath + "/Sounds/menuchange.wav";
		string crocodyleSnapattackSoundPath = externalSoundsPath + "/Sounds/crocodyle_snapattack.wav";
		string pickCoinSoundPath1 = externalSoundsPath + "/Sounds/coinspicking1.wav";
		string pickCoinSoundPath2 = externalSoundsPath + "/Sounds/coinspicking2.wav";
		string pickCoinSoundPath3 = externalSoundsPath + "/Sounds/coinspicking3.wav";
		string defeatSoundPath = externalSoundsPath + "/Sounds/defeat.wav";
		string jumpOnStoneSoundPath = externalSoundsPath + "/Sounds/jumponstone.wav";
		string springShoesSoundPath1 = externalSoundsPath + "/Sounds/springshoes1.wav";
		string springShoesSoundPath2 = externalSoundsPath + "/Sounds/springshoes2.wav";
		string springShoesSoundPath3 = externalSoundsPath + "/Sounds/springshoes3.wav";
		
		// Logs every resolved path so a build that quits at startup shows where it looked.
		print("external sounds path: " + externalSoundsPath);
		
		print("background music path: " + backgroundMusicPath);
		print("jumpv1 sound path: " + jumpV1SoundPath);
		print("jumpv2 sound path: " + jumpV2SoundPath);
		print("jumpv3 sound path: " + jumpV3SoundPath);
		print("fall in water sound path: " + fallInWaterSoundPath);
		print("duck sound path: " + duckSoundPath);
		print("dragonfly sound path: " + dragonflySoundPath);
		print("jump on turtle sound path 1: " + jumpOnTurtleSoundPath1);
		print("jump on turtle sound path 2: " + jumpOnTurtleSoundPath2);
		print("jump on turtle sound path 3: " + jumpOnTurtleSoundPath3);
		print("menu navigate sound path: " + menuNavigateSoundPath);
		print("game start sound path: " + gameStartSoundPath);
		print("bubble burst sound path: " + bubbleBurstSoundPath);
		print("searose sound path: " + searoseSoundPath);
		print("death by crocodile sound path: " + deathByCrocodileSoundPath);
		print("trampoline sound path: " + trampolineSoundPath);
		print("quak sound path 1: " + quakSoundPath1);
		print("quak sound path 2: " + quakSoundPath2);
		print("quak sound path 3: " + quakSoundPath3);
		print("quak sound path 4: " + quakSoundPath4);
		print("quak sound path 5: " + quakSoundPath5);
		print("menu change sound path " + menuChangeSoundPath);
		print("crocodyle Snapattack Sound Path " + crocodyleSnapattackSoundPath);
		print("pick coin sound path 1: " + pickCoinSoundPath1);
		print("pick coin sound path 2: " + pickCoinSoundPath2);
		print("pick coin sound path 3: " + pickCoinSoundPath3);
		print("defeat sound path: " + defeatSoundPath);
		print("jump on stone sound path: " + jumpOnStoneSoundPath);
		print("spring shoes sound path 1: " + springShoesSoundPath1);
		print("spring shoes sound path 2: " + springShoesSoundPath2);
		print("spring shoes sound path 3: " + springShoesSoundPath3);
		
		// The checks keep going after a failure instead of stopping at the first one, so one run
		// logs every absent file. If the folder itself is missing, each file check below fails too
		// and is logged separately.
		if(System.IO.Directory.Exists(externalSoundsPath) == false) {
			print("there is no: " + externalSoundsPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(backgroundMusicPath) == false) {
			print("there is no: " + backgroundMusicPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpV1SoundPath) == false) {
			print("there is no: " + jumpV1SoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpV2SoundPath) == false) {
			print("there is no: " + jumpV2SoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpV3SoundPath) == false) {
			print("there is no: " + jumpV3SoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(fallInWaterSoundPath) == false) {
			print("there is no: " + fallInWaterSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(duckSoundPath) == false) {
			print("there is no: " + duckSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(dragonflySoundPath) == false) {
			print("there is no: " + dragonflySoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpOnTurtleSoundPath1) == false) {
			print("there is no: " + jumpOnTurtleSoundPath1 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpOnTurtleSoundPath2) == false) {
			print("there is no: " + jumpOnTurtleSoundPath2 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpOnTurtleSoundPath3) == false) {
			print("there is no: " + jumpOnTurtleSoundPath3 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(menuNavigateSoundPath) == false) {
			print("there is no: " + menuNavigateSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(gameStartSoundPath) == false) {
			print("there is no: " + gameStartSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(bubbleBurstSoundPath) == false) {
			print("there is no: " + bubbleBurstSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(searoseSoundPath) == false) {
			print("there is no: " + searoseSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(deathByCrocodileSoundPath) == false) {
			print("there is no: " + deathByCrocodileSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(trampolineSoundPath) == false) {
			print("there is no: " + trampolineSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(quakSoundPath1) == false) {
			print("there is no: " + quakSoundPath1 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(quakSoundPath2) == false) {
			print("there is no: " + quakSoundPath2 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(quakSoundPath3) == false) {
			print("there is no: " + quakSoundPath3 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(quakSoundPath4) == false) {
			print("there is no: " + quakSoundPath4 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(quakSoundPath5) == false) {
			print("there is no: " + quakSoundPath5 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(menuChangeSoundPath) == false) {
			print("there is no: " + menuChangeSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(crocodyleSnapattackSoundPath) == false) {
			print("there is no: " + crocodyleSnapattackSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(pickCoinSoundPath1) == false) {
			print("there is no: " + pickCoinSoundPath1 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(pickCoinSoundPath2) == false) {
			print("there is no: " + pickCoinSoundPath2 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(pickCoinSoundPath3) == false) {
			print("there is no: " + pickCoinSoundPath3 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(defeatSoundPath) == false) {
			print("there is no: " + defeatSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(jumpOnStoneSoundPath) == false) {
			print("there is no: " + jumpOnStoneSoundPath + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(springShoesSoundPath1) == false) {
			print("there is no: " + springShoesSoundPath1 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(springShoesSoundPath2) == false) {
			print("there is no: " + springShoesSoundPath2 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		if(System.IO.File.Exists(springShoesSoundPath3) == false) {
			print("there is no: " + springShoesSoundPath3 + " so application will be terminated");
			appShouldBeTerminated = true;
		}
		
		// Application.Quit does not stop this coroutine from going on, and in the editor it does
		// nothing. The separate check below is what keeps the loading from running once a file is
		// missing.
		if(appShouldBeTerminated == true) {
			Application.Quit();
		}
		
		if(appShouldBeTerminated == false) {
			// Each request is yielded before the next is created, so the coroutine resumes only
			// after that file has been read. Files therefore load strictly one after another, and
			// the music is requested first but starts only after all thirty effects have been
			// read.
			WWW wwwMusic = new WWW("file://" + backgroundMusicPath);
			yield return wwwMusic;
			
			WWW wwwJumpV1Sound = new WWW("file://" + jumpV1SoundPath);
			yield return wwwJumpV1Sound;
			
			WWW wwwJumpV2Sound = new WWW("file://" + jumpV2SoundPath);
			yield return wwwJumpV2Sound;
			
			WWW wwwJumpV3Sound = new WWW("file://" + jumpV3SoundPath);
			yield return wwwJumpV3Sound;
			
			WWW wwwFallInWaterSound = new WWW("file://" + fallInWaterSoundPath);
			yield return wwwFallInWaterSound;
			
			WWW wwwDuckSound = new WWW("file://" + duckSoundPath);
			yield return wwwDuckSound;
			
			WWW wwwDragonflySound = new WWW("file://" + dragonflySoundPath);
			yield return wwwDragonflySound;
			
			WWW wwwJumpOnTurtleSound1 = new WWW("file://" + jumpOnTurtleSoundPath1);
			yield return wwwJumpOnTurtleSound1;
			
			WWW wwwJumpOnTurtleSound2 = new WWW("file://" + jumpOnTurtleSoundPath2);
			yield return wwwJumpOnTurtleSound2;
			
			WWW wwwJumpOnTurtleSound3 = new WWW("file://" + jumpOnTurtleSoundPath3);
			yield return wwwJumpOnTurtleSound3;
			
			WWW wwwMenuNavigateSound = new WWW("file://" + menuNavigateSoundPath);
			yield return wwwMenuNavigateSound;
			
			WWW wwwGameStartSound = new WWW("file://" + gameStartSoundPath);
			yield return wwwGameStartSound;
			
			WWW wwwBubbleBurstSound = new WWW("file://" + bubbleBurstSoundPath);
			yield return wwwBubbleBurstSound;
			
			WWW wwwSearoseSound = new WWW("file://" + searoseSoundPath);
			yield return wwwSearoseSound;
			
			WWW wwwDeathByCrocodileSound = new WWW("file://" + deathByCrocodileSoundPath);
			yield return wwwDeathByCrocodileSound;
			
			WWW wwwTrampolineSound = new WWW("file://" + trampolineSoundPath);
			yield return wwwTrampolineSound;
			
			WWW wwwQuakSound1 = new WWW("file://" + quakSoundPath1);
			yield return wwwQuakSound1;
			
			WWW wwwQuakSound2 = new WWW("file://" + quakSoundPath2);
			yield return wwwQuakSound2;
			
			WWW wwwQuakSound3 = new WWW("file://" + quakSoundPath3);
			yield return wwwQuakSound3;
			
			WWW wwwQuakSound4 = new WWW("file://" + quakSoundPath4);
			yield return wwwQuakSound4;
			
			WWW wwwQuakSound5 = new WWW("file://" + quakSoundPath5);
			yield return wwwQuakSound5;
			
			WWW wwwMenuChangeSound = new WWW("file://" + menuChangeSoundPath);
			yield return wwwMenuChangeSound;
			
			WWW wwwCrocodyleSnapattackSound = new WWW("file://" + crocodyleSnapattackSoundPath);
			yield return wwwCrocodyleSnapattackSound;
			
			WWW wwwPickCoinSound1 = new WWW("file://" + pickCoinSoundPath1);
			yield return wwwPickCoinSound1;
			
			WWW wwwPickCoinSound2 = new WWW("file://" + pickCoinSoundPath2);
			yield return wwwPickCoinSound2;
			
			WWW wwwPickCoinSound3 = new WWW("file://" + pickCoinSoundPath3);
			yield return wwwPickCoinSound3;
			
			WWW wwwDefeatSound = new WWW("file://" + defeatSoundPath);
			yield return wwwDefeatSound;
			
			WWW wwwJumpOnStone = new WWW("file://" + jumpOnStoneSoundPath);
			yield return wwwJumpOnStone;
			
			WWW wwwSpringShoesSound1 = new WWW("file://" + springShoesSoundPath1);
			yield return wwwSpringShoesSound1;
			
			WWW wwwSpringShoesSound2 = new WWW("file://" + springShoesSoundPath2);
			yield return wwwSpringShoesSound2;
			
			WWW wwwSpringShoesSound3 = new WWW("file://" + springShoesSoundPath3);
			yield return wwwSpringShoesSound3;
			
			// The order of these assignments defines the index contract for PlaySound. Jumps are 0
			// to 2, fall in water 3, duck 4, dragonfly 5, turtle 6 to 8, frog quacks 15 to 19,
			// crocodile snap 21, coins 22 to 24, defeat 25 and spring shoes 27 to 29. The two
			// false arguments ask for a non-3D clip that is not streamed.
			audioClips[0] = wwwJumpV1Sound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[1] = wwwJumpV2Sound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[2] = wwwJumpV3Sound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[3] = wwwFallInWaterSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[4] = wwwDuckSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[5] = wwwDragonflySound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[6] = wwwJumpOnTurtleSound1.GetAudioClip(false, false, AudioType.WAV);
			audioClips[7] = wwwJumpOnTurtleSound2.GetAudioClip(false, false, AudioType.WAV);
			audioClips[8] = wwwJumpOnTurtleSound3.GetAudioClip(false, false, AudioType.WAV);
			audioClips[9] = wwwMenuNavigateSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[10] = wwwGameStartSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[11] = wwwBubbleBurstSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[12] = wwwSearoseSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[13] = wwwDeathByCrocodileSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[14] = wwwTrampolineSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[15] = wwwQuakSound1.GetAudioClip(false, false, AudioType.WAV);
			audioClips[16] = wwwQuakSound2.GetAudioClip(false, false, AudioType.WAV);
			audioClips[17] = wwwQuakSound3.GetAudioClip(false, false, AudioType.WAV);
			audioClips[18] = wwwQuakSound4.GetAudioClip(false, false, AudioType.WAV);
			audioClips[19] = wwwQuakSound5.GetAudioClip(false, false, AudioType.WAV);
			audioClips[20] = wwwMenuChangeSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[21] = wwwCrocodyleSnapattackSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[22] = wwwPickCoinSound1.GetAudioClip(false, false, AudioType.WAV);
			audioClips[23] = wwwPickCoinSound2.GetAudioClip(false, false, AudioType.WAV);
			audioClips[24] = wwwPickCoinSound3.GetAudioClip(false, false, AudioType.WAV);
			audioClips[25] = wwwDefeatSound.GetAudioClip(false, false, AudioType.WAV);
			audioClips[26] = wwwJumpOnStone.GetAudioClip(false, false, AudioType.WAV);
			audioClips[27] = wwwSpringShoesSound1.GetAudioClip(false, false, AudioType.WAV);
			audioClips[28] = wwwSpringShoesSound2.GetAudioClip(false, false, AudioType.WAV);
			audioClips[29] = wwwSpringShoesSound3.GetAudioClip(false, false, AudioType.WAV);
			
			// Playback starts as soon as the clip is built. Whether it loops depends on the
			// source's own settings, which are not set here.
			musicSource.clip = wwwMusic.GetAudioClip(false, false, AudioType.OGGVORBIS);
			musicSource.Play();
			
			// Preassigning these two clips is what lets PlaySound handle indices 3 and 21 without
			// touching the array.
			fallInWaterSoundSourse.clip = audioClips[3];
			
			smallCrocSoundSourse.clip = audioClips[21];
		}
	}
	
	/// <summary>
	/// Sends an index to a source chosen by its group and plays it. For example, PlaySound(16) sets
	/// frogSoundSourse to slot 16 and plays it, while PlaySound(0) falls through to soundSource.
	/// Indices 3 and 21 replay a clip set in Start. Other indices read audioClips[index], so any
	/// value outside 0 to 29 throws IndexOutOfRangeException, except 3 and 21, which never read the
	/// array.
	/// </summary>
	public void PlaySound(int index) {
		// The index checks run top to bottom, and the first match wins. Each dedicated source only
		// ever receives its own slots.
		if(index == 3) {
			fallInWaterSoundSourse.Play();
		} else if(index == 4 || index == 5) {
			duckAndDragonflySoundSourse.clip = audioClips[index];
			duckAndDragonflySoundSourse.Play();
		} else if(index == 15 || index == 16 || index == 17 || index == 18 || index == 19) {
			frogSoundSourse.clip = audioClips[index];
			frogSoundSourse.Play();
		} else if(index == 21) {
			smallCrocSoundSourse.Play();
		} else if(index == 22 || index == 23 || index == 24) {
			pickCoinSoundSourse.clip = audioClips[index];
			pickCoinSoundSourse.Play();
		} else {
			// Everything not matched above ends up here, including jumps, turtle, menu, bubble,
			// trampoline, stone, spring shoes and slot 25 (defeat). All of them share soundSource,
			// so each call stops whatever this source was playing.
			soundSource.clip = audioClips[index];
			soundSource.Play();
		}
	}
	
	/// <summary>
	/// PlayOneShot leaves soundSource's assigned clip unchanged, so the defeat sound can play on
	/// the same source as the effect it currently holds.
	/// </summary>
	public void PlayDefeatSound() {
		soundSource.PlayOneShot(audioClips[25]);
	}
	
	/// <summary>
	/// Applies one level to all six effect sources so they stay balanced, leaving musicSource
	/// alone. AudioSource.volume works on a 0 to 1 scale, for example 0.5 for half loudness.
	/// Calling this before Start finishes still works, because it sets only source properties and
	/// does not read the clip array.
	/// </summary>
	public void SetupSoundsVolume(float volume) {
		soundSource.volume = volume;
		fallInWaterSoundSourse.volume = volume;
		duckAndDragonflySoundSourse.volume = volume;
		pickCoinSoundSourse.volume = volume;
		frogSoundSourse.volume = volume;
		smallCrocSoundSourse.volume = volume;
	}
}
