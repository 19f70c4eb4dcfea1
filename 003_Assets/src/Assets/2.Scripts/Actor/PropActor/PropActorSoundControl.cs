/*
 * Plays a prop actor's appearance sound, the first name in its spec, at its position; nothing
 * plays if SoundsMap lacks that name.
 */
using UnityEngine;

public class PropActorSoundControl : ActorSoundControl
{
    public PropActor propActor;

    public override Actor GetActor()
    {
        return propActor;
    }

    public void PropActorSound_Appearance()
    {
        SoundSourceAndVolume ssv;
        if ( SoundsMap.TryGetValue( propActor.PropActorSpec.SoundNames[0] , out ssv ) )
        {
            ssv.sound.PlayMusicAt( propActor.Position );
        }
    }
}
