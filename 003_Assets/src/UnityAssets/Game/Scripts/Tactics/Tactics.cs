using System.Collections.Generic;

/// <summary>
/// A tactics loaded from a text asset: its statements ("condition action"), evaluated in order by TacticsContext.
/// </summary>
public class Tactics
{
	public string UniqueName;
	public float ReevaluationInS = 0f;
	public TacticsReturn SuccessType = TacticsReturn.Success;
	public ActorStandType StandType = ActorStandType.Peace;
	public TacticsFileType FileType;

	private List<TacticsStatement> statements = new List<TacticsStatement>();

	public int StatementCount
	{
		get { return statements.Count; }
	}

	public void AddStatement(TacticsStatement statement)
	{
		statements.Add(statement);
	}

	public TacticsStatement GetAt(int index)
	{
		if (index < 0 || index >= statements.Count)
			return null;
		return statements[index];
	}
}
