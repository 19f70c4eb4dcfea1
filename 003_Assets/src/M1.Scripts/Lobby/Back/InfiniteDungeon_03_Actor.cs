/*
 * Lobby actor with an empty flag-swing animation name and an animation setup that ignores both
 * clip dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteDungeon_03_Actor : LevelActor
{
    protected override string AnimationNameForLevelFlagSwing
    {
        get { return string.Empty; }
    }

    public override void InitializeAnimations(Dictionary<string, AnimationClip> baseAnimClips, Dictionary<string, AnimationClip> eventAnimClips)
    {
        
    }
}
