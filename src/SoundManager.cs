/*
 * Plays game audio through a pool of AudioSource components on its own GameObject and hands out
 * clips assigned in the Inspector. Awake publishes the static instance and groups numbered clip
 * variants into lists, and each list has a getter that returns a random entry. Init must run
 * before Play, Stop, IsPlaying, StopAllSounds, PauseAllSounds or ResumeAllSounds, because it
 * creates the ten plain and five reverb sources that those methods use. Play takes the first idle
 * plain source and halves the volume when the same clip has only just started on another source.
 * Update moves the whole object, with its listener and pooled sources, onto the current target
 * each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

        /// <summary>
        /// Like every public clip field, these are set in the Inspector. A field left unassigned is
        /// null, and the getters and Play pass that null on unchanged.
        /// </summary>
        public AudioClip ambient1;
        public AudioClip ambient2;
        public AudioClip ambient3;
        public AudioClip ambient4;
        public AudioClip ambient5;
        public AudioClip ambient6;
        public AudioClip hardBlues;
        public AudioClip actionTrack;

        public AudioClip clone;
        public AudioClip death;
        public AudioClip key;
        public AudioClip denied;
        public AudioClip laser;
        public AudioClip shoot;
        public AudioClip elevator;
        public AudioClip steam;
        public AudioClip steps;
        public AudioClip crouch;
        public AudioClip jump;
        public AudioClip photo;
        public AudioClip elevatorButton;
        public AudioClip elevatorStop;
        public AudioClip elevatorBroken;
        public AudioClip crate1;
        public AudioClip crate2;
        public AudioClip crate3;
        public AudioClip door;
        public AudioClip noClones;
        public AudioClip notification;
        public AudioClip explosion;
        public AudioClip pipe1;
        public AudioClip pipe2;
        public AudioClip pipeFall;
        public AudioClip tumbler;
        public AudioClip blues;
        public AudioClip engine;
        public AudioClip machinegun;
        public AudioClip charging;
        public AudioClip wall;
        public AudioClip chapterBeep;
        public AudioClip doorOpen;
        public AudioClip doorClose;
        /// <summary>
        /// Awake copies step1 to step10 into _steps. Assigning one of these fields after Awake does
        /// not change what stepSound returns.
        /// </summary>
        public AudioClip step1;
        public AudioClip step2;
        public AudioClip step3;
        public AudioClip step4;
        public AudioClip step5;
        public AudioClip step6;
        public AudioClip step7;
        public AudioClip step8;
        public AudioClip step9;
        public AudioClip step10;

        public AudioClip fall;


        public AudioClip shoot1;
        public AudioClip shoot2;
        public AudioClip shoot3;
        public AudioClip shoot4;
        public AudioClip shoot5;
        public AudioClip shoot6;

        public AudioClip doubleJump;
        public AudioClip hydraulic1;
        public AudioClip hydraulic2;
        public AudioClip crateHit1;
        public AudioClip crateHit2;
        public AudioClip crateSmash1;
        public AudioClip crateSmash2;
        public AudioClip glass;
        public AudioClip jump1;
        public AudioClip jump2;
        public AudioClip clearClones;
        public AudioClip humEnded;
        public AudioClip pressure;
        public AudioClip laserCutPower;
        public AudioClip dumb1;
        public AudioClip dumb2;
        public AudioClip dumb3;
        public AudioClip dumbJump1;
        public AudioClip dumbJump2;
        public AudioClip dumbJump3;


        public AudioClip stop;
        public AudioClip earthQuake;
        public AudioClip chargerEngine;
        public AudioClip chargerCore;

        public AudioClip bip;
        public AudioClip bipLong;
        public AudioClip capsule;

        public AudioClip frozen1;
        public AudioClip frozen2;
        public AudioClip frozen3;
        public AudioClip frozenStep1;
        public AudioClip frozenStep2;
        public AudioClip frozenStep3;
        public AudioClip frozenStep4;
        public AudioClip frozenStep5;
        public AudioClip frozenStep6;
        public AudioClip freezeGunCutPower;
        public AudioClip freezeGunCharge;
        public AudioClip sigh;
        public AudioClip containerStart;
        public AudioClip containerMove;
        public AudioClip containerStop;
        public AudioClip melt;
        public AudioClip wind;

        public AudioClip simpleDoorOpen;

        public AudioClip shuffle1;
        public AudioClip shuffle2;
        public AudioClip shuffle3;
        public AudioClip shuffle4;
        public AudioClip shuffle5;

        public AudioClip simpleDeath;
        public AudioClip frozenBox;
        public AudioClip saw;
        public AudioClip lever;
        public AudioClip shortCircuit;
        public AudioClip generatorHit;
        public AudioClip generatorWork;
        public AudioClip shutter;

        public AudioClip trainCrash;
        public AudioClip fire;

        public AudioClip no;
        public AudioClip full;
        public AudioClip crash;
        public AudioClip pause;
        public AudioClip rewind;



        /// <summary>
        /// Awake builds these lists once from the numbered fields, and each list backs one random
        /// getter below.
        /// </summary>
        private List<AudioClip> _steps;
        private List<AudioClip> _shoots;
        private List<AudioClip> _crateHits;
        private List<AudioClip> _crateSmashes;
        private List<AudioClip> _jumps;
        private List<AudioClip> _dumbs;
        private List<AudioClip> _dumbJumps;
        private List<AudioClip> _frozenSteps;
        private List<AudioClip> _shuffles;

        /// <summary>
        /// Awake looks this up on the same GameObject, so it is null when no AudioListener is
        /// attached there.
        /// </summary>
        private AudioListener _audioListener;
        /// <summary>
        /// Update copies this character's position each frame. While it is null the object stays
        /// where it was.
        /// </summary>
        private ICharacter _target;

        /// <summary>
        /// Returns the stored list rather than a copy, so a caller that adds or removes entries
        /// changes what shuffleSound can pick.
        /// </summary>
        public List<AudioClip> shuffles {get {return _shuffles;}}

        /// <summary>
        /// Sets the static instance, so if two SoundManagers exist, the one that wakes last is the
        /// one returned by instance.
        /// </summary>
        void Awake() {
                _audioListener = GetComponent<AudioListener> ();

                _instance = this;

                _steps = new List<AudioClip> ();
                _steps.Add (step1);
                _steps.Add (step2);
                _steps.Add (step3);
                _steps.Add (step4);
                _steps.Add (step5);
                _steps.Add (step6);
                _steps.Add (step7);
                _steps.Add (step8);
                _steps.Add (step9);
                _steps.Add (step10);

                _shoots = new List<AudioClip> ();
                _shoots.Add (shoot1);
                _shoots.Add (shoot2);
                _shoots.Add (shoot3);
                _shoots.Add (shoot4);
                _shoots.Add (shoot5);
                _shoots.Add (shoot6);

                _crateHits = new List<AudioClip> ();
                _crateHits.Add (crateHit1);
                _crateHits.Add (crateHit2);

                _crateSmashes = new List<AudioClip> ();
                _crateSmashes.Add (crateSmash1);
                _crateSmashes.Add (crateHit1);
                _crateSmashes.Add (crateHit2);

                _jumps = new List<AudioClip> ();
                _jumps.Add (jump1);
                _jumps.Add (jump2);

                _dumbs = new List<AudioClip> ();
                _dumbs.Add (dumb1);
                _dumbs.Add (dumb2);
                _dumbs.Add (dumb3);

                _dumbJumps = new List<AudioClip> ();
                _dumbJumps.Add (dumbJump1);
                _dumbJumps.Add (dumbJump2);
                _dumbJumps.Add (dumbJump3);

                _frozenSteps = new List<AudioClip> ();
                _frozenSteps.Add (frozenStep1);
                _frozenSteps.Add (frozenStep2);
                _frozenSteps.Add (frozenStep3);
                _frozenSteps.Add (frozenStep4);
                _frozenSteps.Add (frozenStep5);
                _frozenSteps.Add (frozenStep6);

                _shuffles = new List<AudioClip> ();
                _shuffles.Add (shuffle1);
                _shuffles.Add (shuffle2);
                _shuffles.Add (shuffle3);
                _shuffles.Add (shuffle4);
                _shuffles.Add (shuffle5);

                // This list is created here rather than in Init, so objects can register gameplay
                // sources as soon as Awake has run.
                _gameplayAudioSources = new List<AudioSource> ();
        }

        public void SetTarget(ICharacter target) {
                _target = target;
        }

        /// <summary>
        /// Clears the target only if the caller is still the one being followed. A character
        /// replaced by a later SetTarget therefore cannot stop the new one being tracked.
        /// </summary>
        public void RemoveTarget(ICharacter target) {
                if (target == _target) {
                        _target = null;
                }
        }

        public AudioListener audioListener {get {return _audioListener;}}

        private List<AudioSource> _gameplayAudioSources;
        /// <summary>
        /// Ignores null. The same source can be added twice, and then it needs two removals,
        /// because List.Remove drops only the first match.
        /// </summary>
        public void AddGameplayAudioSource(AudioSource source) {
                if(source != null) _gameplayAudioSources.Add(source);
        }

        /// <summary>
        /// Moving this transform also moves the listener and every pooled source that Init attached
        /// to this GameObject.
        /// </summary>
        void Update() {
        	if (_target != null) {
        		transform.position = _target.position;
        	}
        }

        public void RemoveGameplayAudioSource(AudioSource source) {
                if(source != null)_gameplayAudioSources.Remove(source);
        }


        /// <summary>
        /// Each getter below picks a uniform random variant.
        /// </summary>
        public AudioClip shuffleSound{get{return _shuffles[Random.Range(0, _shuffles.Count)];}}
        /// <summary>
        /// Random.Range with int bounds excludes the upper bound. With six frozen steps the index
        /// runs from 0 to 5, so every entry can be chosen.
        /// </summary>
        public AudioClip frozenStepSound{get{return _frozenSteps[Random.Range(0, _frozenSteps.Count)];}}
        public AudioClip dumbJumpSound{get{return _dumbJumps[Random.Range(0, _dumbJumps.Count)];}}
        public AudioClip dumbSound{get{return _dumbs[Random.Range(0, _dumbs.Count)];}}
        public AudioClip jumpSound{get{return _jumps[Random.Range(0, _jumps.Count)];}}
        public AudioClip crateSmashSound{get{return _crateSmashes[Random.Range(0, _crateSmashes.Count)];}}
        public AudioClip crateHitSound{get{return _crateHits[Random.Range(0, _crateHits.Count)];}}
        public AudioClip shootSound{get{return _shoots[Random.Range(0, _shoots.Count)];}}
        public AudioClip stepSound{get{return _steps[Random.Range(0, _steps.Count)];}}
        /// <summary>
        /// Random.value lies between 0 and 1. Above 0.6 gives crate1 (about 40%), above 0.3 gives
        /// crate2 (about 30%), and anything else gives crate3. For r = 0.45 the first test fails
        /// and the second picks crate2.
        /// </summary>
        public AudioClip anyCrate{get{var r = Random.value; return  r>0.6?crate1:r>0.3?crate2:crate3;}}

        /// <summary>
        /// Stops only the ten plain sources and clears their clips, so IsPlaying and Stop no longer
        /// match them. Reverb and gameplay sources keep playing.
        /// </summary>
        public void StopAllSounds() {
                for (int i = 0; i < _audioSources.Count; i++) {
                        _audioSources [i].Stop ();
                        _audioSources [i].clip = null;
                }

        }

        /// <summary>
        /// Pauses the plain pool and every registered gameplay source, but not the reverb sources.
        /// ResumeAllSounds unpauses the same two groups.
        /// </summary>
        public void PauseAllSounds() {
                for (int i = 0; i < _audioSources.Count; i++) {
                        _audioSources [i].Pause ();
                }
                for (int i = 0; i < _gameplayAudioSources.Count; i++) {
                        _gameplayAudioSources [i].Pause ();
                }
        }

        public void ResumeAllSounds() {
                for (int i = 0; i < _audioSources.Count; i++) {
                        _audioSources [i].UnPause ();
                }
                for (int i = 0; i < _gameplayAudioSources.Count; i++) {
                        _gameplayAudioSources [i].UnPause ();
                }
        }

        /// <summary>
        /// Only PlayReverb uses the reverb list. No stop, pause or query method here loops over it.
        /// </summary>
        private List<AudioSource> _audioSources;
        private List<AudioSource> _reverbAudioSources;

        private static SoundManager _instance;
        public static SoundManager instance{ get { return _instance; } }

        /// <summary>
        /// Each call adds fifteen AudioSource components, all at priority 32: ten that bypass
        /// reverb zones for Play and five that do not for PlayReverb. A second call adds fifteen
        /// more and builds new lists holding only the new ones.
        /// </summary>
        public void Init(){

                _audioSources = new List<AudioSource> ();
                _reverbAudioSources = new List<AudioSource> ();
                for (int sourceIndex = 0; sourceIndex < 10; sourceIndex++) {
                        AudioSource source = gameObject.AddComponent<AudioSource> ();
                        source.bypassReverbZones = true;
                        source.priority = 32;
                        _audioSources.Add (source);
                }
                for (int sourceIndex = 0; sourceIndex < 5; sourceIndex++) {
                        AudioSource source = gameObject.AddComponent<AudioSource> ();
                        source.bypassReverbZones = false;
                        _reverbAudioSources.Add (source);
                        source.priority = 32;
                }
        }

        /// <summary>
        /// Uses the first reverb source that is not playing and returns the clip. When all five are
        /// busy it returns null and the sound is dropped. No same-clip volume halving happens here.
        /// </summary>
        public AudioClip PlayReverb(AudioClip clip, bool loop = false, float volume = 1.0f) {
                for (int sourceIndex = 0; sourceIndex < _reverbAudioSources.Count; sourceIndex++) {

                        if (!_reverbAudioSources [sourceIndex].isPlaying) {
                                _reverbAudioSources [sourceIndex].clip = clip;
                                _reverbAudioSources [sourceIndex].loop = loop;
                                _reverbAudioSources [sourceIndex].volume = volume;
                                _reverbAudioSources [sourceIndex].Play ();
                                return clip;
                        }
                }
                return null;
        }


        /// <summary>
        /// Makes two passes over the plain sources. The first pass counts sources already playing
        /// this clip that are still within the first 20% of its length. If there are any, the new
        /// copy plays at half volume. The halving does not stack, so three recent copies still give
        /// 0.5.
        /// </summary>
        public AudioClip Play(AudioClip clip, bool loop = false, float volume = 1.0f, int priority = 32) {
                int sameSoundCount = 0;
                for (int sourceIndex = 0; sourceIndex < _audioSources.Count; sourceIndex++) {
                        if (_audioSources [sourceIndex].isPlaying) {
                                AudioClip playingClip = _audioSources [sourceIndex].clip;
                                // Elapsed time is divided by the clip's own length, so the window
                                // scales with the clip. For a 2 s clip started 0.3 s ago, 0.3 / 2
                                // = 0.15 < 0.2, so a volume of 1.0 becomes 0.5.
                                if (clip == playingClip && (_audioSources [sourceIndex].time / playingClip.length) < 0.2f) {
                                        sameSoundCount++;
                                }
                        }
                }
                float tempVolume = sameSoundCount > 0 ? volume * 0.5f : volume;
                // Starts the clip on the lowest-index idle source and returns null when all ten
                // are busy. A looping clip holds its source until Stop or StopAllSounds is called.
                for (int sourceIndex = 0; sourceIndex < _audioSources.Count; sourceIndex++) {
                        if (!_audioSources [sourceIndex].isPlaying) {
                                _audioSources [sourceIndex].clip = clip;
                                _audioSources [sourceIndex].loop = loop;
                                _audioSources [sourceIndex].volume = tempVolume;
                                _audioSources [sourceIndex].Play ();
                                return clip;
                        }
                }
                return null;

        }

        /// <summary>
        /// Stops only the first plain source whose clip matches, then breaks out of the loop. If
        /// the clip plays on two sources, one keeps playing until Stop is called again. Reverb
        /// sources are never matched, and a null clip stops nothing.
        /// </summary>
        public void Stop(AudioClip clip) {
                for (int sourceIndex = 0; sourceIndex < _audioSources.Count; sourceIndex++) {
                        if (_audioSources [sourceIndex].clip != null && _audioSources [sourceIndex].clip == clip) {
                                _audioSources [sourceIndex].Stop ();
                                _audioSources [sourceIndex].clip = null;
                                break;
                        }

                }
        }

        /// <summary>
        /// Only forgets the registered gameplay sources without stopping them, so later pause and
        /// resume calls skip them.
        /// </summary>
        public void Clear() {
                _gameplayAudioSources.Clear ();
        }

        /// <summary>
        /// Reports true while a non-reverb source plays the clip; a finished source keeps its clip
        /// until reused or stopped, but no longer counts.
        /// </summary>
        public bool IsPlaying(AudioClip clip) {
                for (int sourceIndex = 0; sourceIndex < _audioSources.Count; sourceIndex++) {
                        if (_audioSources [sourceIndex].clip != null && _audioSources [sourceIndex].clip == clip && _audioSources [sourceIndex].isPlaying) {
                                return true;
                        }

                }
                return false;
        }

}
