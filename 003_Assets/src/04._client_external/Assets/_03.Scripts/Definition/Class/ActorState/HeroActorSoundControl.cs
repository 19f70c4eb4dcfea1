/*
 * Plays a hero's sounds: the down sound, skill casting and skill main sounds, and hit sounds. The
 * animation-event handlers take a clip argument. When the hero is in a level that has a Spec, the
 * handlers ignore that clip and play named sounds that InitSoundSources preloaded into SoundsMap,
 * and only while the level is visible. With no such level, they play the given clip on a freshly
 * made EffectSoundSource instead. The empty obsolete handlers do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inn.GameClient;
using Inn.Network.API;
using Assets._02.Scripts.System.Dungeon;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Log;
using HutongGames.PlayMaker;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// 캐릭터 사운드를 실행 시키는 클래스입니다.
/// Unity 에니메이션 이벤트로 직접 등록된 함수들이 있기 때문에
/// 함수의 명칭을 변경하지 마시기 바랍니다.
/// </summary>
public class HeroActorSoundControl : ActorSoundControl
{
    /// <summary>
    /// Every handler reads level, visibility, position and skill data from this actor, and GetActor
    /// hands it to the base class.
    /// </summary>
    public HeroActor heroActor;
    public HeroActorSoundControl() { }

    public override Actor GetActor()
    {
        return heroActor;
    }

    protected override IEnumerator InitSoundSources()
    {
        // The base sources are set up first. The four sounds of each active skill are then added
        // one after another, each waiting for the previous load to finish.
        yield return StartCoroutine(base.InitSoundSources());

        SoundControl soundController = GameInstance.Instance.SoundControl;
        if (soundController != null)
        {
            List<SkillSpec> skills = heroActor.HeroData.HeroSkill.ActiveSkills;
            for (int i = 0; i < skills.Count; i++)
            {
                SkillSpec skill = skills[i];
                if (skill == null)
                    continue;

                // A null entry in ActiveSkills is skipped, so it registers none of its sounds, and
                // later lookups for those names simply return false.
                yield return StartCoroutine(AddSoundSource(skill.SoundSkillCasting));
                yield return StartCoroutine(AddSoundSource(skill.SoundSkillMain));
                yield return StartCoroutine(AddSoundSource(skill.SoundCriticalHit));
                yield return StartCoroutine(AddSoundSource(skill.SoundHit));
            }
        }
    }
    
    IEnumerator AddSoundSource(string soundName)
    {
        SoundControl soundController = GameInstance.Instance.SoundControl;
        if (soundController != null)
        {
            EffectSoundSourceContainer soundSourceContainer = new EffectSoundSourceContainer();
            // InitEffectSoundSource fills the container rather than returning a value. If no
            // source was produced, nothing is registered under soundName and PlaySoundOneShotAt
            // will not find it.
            yield return StartCoroutine(soundController.effectSoundManager.InitEffectSoundSource(SoundEffectObject, soundName, soundSourceContainer));

            EffectSoundSource sound = soundSourceContainer.EffectSoundSource;
            if (sound != null)
            {
                AddSoundSource(sound, soundName);
            }
        }
    }

    /// <summary>
    /// These empty handlers keep their names so that animation events bound to them still resolve,
    /// but they play nothing.
    /// </summary>
    [System.Obsolete("Do not use")]
    public void ActorSound_Walk_LeftFoot_End()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Walk_LeftFoot_Begin()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Walk_RightFoot_End()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Walk_RightFoot_Begin()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_RunR()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_RunL()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Sit()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_StandUpFromChairR()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_StandUpFromChairL()
    {
    }

    public void ActorSound_Down(AudioClip sound)
    {
        // In a level with a Spec, the clip argument is ignored and the spec's DownSound is played
        // at the hero's position, unless the level is hidden. Without a level or spec, the given
        // clip is played directly, and a null clip is skipped.
        if (heroActor.ContainingLevel != null && heroActor.ContainingLevel.Spec != null)
        {
            if (!heroActor.IsContainingLevelVisible)
            {
                return;
            }

            PlaySoundOneShotAt(heroActor.HeroActorSpec.DownSound, heroActor.Position);
        }
        else
        {
            if (sound == null)
                return;

            PlaySoundForTest(sound, true);
        }
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Hit()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Skill_End()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Skill_Prepare()
    {
    }

    [System.Obsolete("Do not use")]
    public void ActorSound_Skill_Begin()
    {
    }

    public void ActorSound_Skill_Casting(AudioClip sound)
    {
        if (heroActor.ContainingLevel != null && heroActor.ContainingLevel.Spec != null)
        {
            if (!heroActor.IsContainingLevelVisible)
            {
                return;
            }

            if (heroActor.CurrentSkillSpec != null)
                PlaySoundOneShotAt(heroActor.CurrentSkillSpec.SoundSkillCasting, heroActor.Position);
        }
        else
        {
            if (sound == null)
                return;

            PlaySoundForTest(sound, true);
        }
    }

    public void ActorSound_Skill_Main(AudioClip sound)
    {
        // Unlike the casting handler, this also requires GameInstance.IsGameStarted. Before the
        // game starts, it falls back to playing the passed clip.
        if (heroActor.ContainingLevel != null && heroActor.ContainingLevel.Spec != null && GameInstance.Instance.IsGameStarted)
        {
            if (!heroActor.IsContainingLevelVisible)
            {
                return;
            }

            if (heroActor.CurrentSkillSpec != null)
            {
                Vector3 targetPos = heroActor.Position;

                // For this one skill name, the sound plays at the SoundControl object's position
                // instead of at the hero.
                if (heroActor.CurrentSkillSpec.SkillName == "BombGoblin_01_Skill_01")
                {
                    targetPos = GameInstance.Instance.GlobalObjects.SoundControl.transform.position;
                }

                PlaySoundOneShotAt(heroActor.CurrentSkillSpec.SoundSkillMain, targetPos);
            }
        }
        else
        {
            if (sound == null)
                return;

            PlaySoundForTest(sound, true);
        }
    }

    public void HitSound(Vector3 pos, SkillSpec skill, bool isCriticalHit)
    {
        if (!heroActor.IsContainingLevelVisible)
        {
            return;
        }

        // Critical hits use the skill's SoundCriticalHit and other hits use SoundHit, both at the
        // hit position passed in. Nothing plays while the containing level is hidden.
        if (isCriticalHit)
        {
            PlaySoundOneShotAt(skill.SoundCriticalHit, pos);
        }
        else
        {
            PlaySoundOneShotAt(skill.SoundHit, pos);
        }
    }

    private void PlaySoundForTest(AudioClip sound, bool esacapeForEditor)
    {
        string soundEffectName = "EffectSoundSource";
        // Each call loads the prefab from Resources, instantiates a new copy, parents it to the
        // hero, sets its AudioSource clip, and plays it once at full volume at the hero's
        // position.
        GameObject prefab = Resources.Load<GameObject>("Sound/" + soundEffectName);
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        CommonProcedure.SetParent(heroActor.gameObject, go);

        go.GetComponent<AudioSource>().clip = sound;
        EffectSoundSource curSound = go.GetComponent<EffectSoundSource>();
        curSound.SetVolume(1.0f);
        curSound.PlayMusicOneShotAt(heroActor.Position);
    }

    private bool PlaySoundAt(string soundName, Vector3 position)
    {
        SoundSourceAndVolume result;
        if (SoundsMap.TryGetValue(soundName, out result))
        {
            result.sound.PlayMusicAt(position);
            return true;
        }
        return false;
    }

    public bool PlaySoundOneShotAt(string soundName, Vector3 position)
    {
        SoundSourceAndVolume result;
        // Playback only happens for names registered in SoundsMap. An unregistered name plays
        // nothing and returns false, which lets callers tell a missing sound from a played one.
        if (SoundsMap.TryGetValue(soundName, out result))
        {
            result.sound.PlayMusicOneShotAt(position);
            return true;
        }
        return false;
    }

    public void ActorSound_BlacksmithNPC()
    {
        if (heroActor != null && heroActor.ContainingLevel != null)
        {
            // This plays the level's picking sound for the Eyecandy4 object type at the hero's
            // transform. It is skipped when the hero or its level is null.
            heroActor.ContainingLevel.LvRendering.PlayPickingSoundAt(PickingHitBox.PickingObjectType.Eyecandy4, heroActor.transform.position);
        }
    }
}
