/*
 * Stores tutorial sequence callbacks in the order they were added and returns the one at an index,
 * or null past the end.
 */
using System.Collections.Generic;

public class TutorialData {

	// Sequences' callbacks
	private List<System.Action>	Sequences = new List<System.Action>();
	

	// Methods
	public void AddSequenceAction(System.Action action)
	{
		Sequences.Add(action);
	}

	public System.Action GetSequenceAction(int index)
	{
		if(index < this.Sequences.Count)
			return Sequences[index];
		return null;
	}
}
