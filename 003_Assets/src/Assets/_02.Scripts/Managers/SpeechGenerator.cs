using System.Collections.Generic;

/// <summary>
/// Where heroes' lines are made and run: when an actor enters a state it may start saying a line of the speech table,
/// which lasts until it leaves that state.
/// </summary>
public class SpeechGenerator
{
    public const int NoSpeech = -1;

    private class Speech
    {
        public int Index;
        public HeroActor Actor;
        public SpeechType Type;
        public SpeechSpec Spec;
    }

    private int lastIndex;
    private Dictionary<int, Speech> runningSpeeches = new Dictionary<int, Speech>();

    /// <summary>
    /// The actor starts a state: maybe starts a line. Returns the speech's index, or NoSpeech.
    /// </summary>
    public int CheckSpeechOnStartingEvent(HeroActor actor, SpeechType type)
    {
        if (actor == null || actor.HeroData == null)
        {
            return NoSpeech;
        }

        var candidates = GameInstance.Instance.SpeechSpecManager.FindSpeeches(actor.HeroData.HeroSpec.ActorName, type);
        if (candidates.Count == 0)
        {
            return NoSpeech;
        }

        var spec = candidates[GameInstance.Instance.RandomGenerator.Next(candidates.Count)];
        if (GameInstance.Instance.RollDice100(spec.Probability) == false)
        {
            return NoSpeech;
        }

        lastIndex++;
        runningSpeeches[lastIndex] = new Speech { Index = lastIndex, Actor = actor, Type = type, Spec = spec };
        return lastIndex;
    }

    /// <summary>
    /// The actor leaves a state: the line it started there ends.
    /// </summary>
    public void CheckSpeechOnTerminatingEvent(HeroActor actor, SpeechType type, int speechIndex)
    {
        Speech speech;
        if (runningSpeeches.TryGetValue(speechIndex, out speech) && speech.Actor == actor)
        {
            runningSpeeches.Remove(speechIndex);
        }
    }
}
