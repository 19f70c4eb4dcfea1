/*
 * Scans the level prefab's children once, sorting them by lowercase name into single anchor
 * objects and ordered position lists, and then answers lookups by LevelActorConnectorType.
 * InitializeBoxConnectorByExport must run before FindPositions or FindAndSelectRandomly, because
 * those only read the fields it fills. FindAndSelectRandomly hands list-valued types on to
 * FindPositions and picks one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using gartaVel.Engine.Log;


public abstract class LevelActorBoxConnector : MonoBehaviour
{
	public GameObject TreasureBoxPosition = null;
    public GameObject SectionEndInitPosition = null;
    public GameObject SectionEndMainPosition = null;

	public List<GameObject> PcPositions;
	public List<GameObject> NpcPositions;
	public List<GameObject> EnemyPositions;
	public List<GameObject> VictoryPcPositions;
	public List<GameObject> EnemySpawnMainPositions;
	public List<GameObject> EnemySpawnInitPositions;
	public GameObject StageCenter;
	public GameObject MainSign;
	public GameObject MainSignUiPositionObject;
	public GameObject CustomCameraPosition;
	public LevelActorPropMatrix PropMatrix;

    public GameObject TitleObject;

    public GameObject DungeonModuleBG;
    public GameObject DungeonModuleFG;

	/// <summary>
	/// GetComponentsInChildren without includeInactive returns only active objects, and it includes
	/// this object itself. When several objects match a single-object field, the last one visited
	/// wins.
	/// </summary>
	public virtual void InitializeBoxConnectorByExport() {
		List<NameObjectPair> enemyPos = new List<NameObjectPair>();
		List<NameObjectPair> enemySpawnAtMainPos = new List<NameObjectPair>();
		List<NameObjectPair> enemySpawnAtInitPos = new List<NameObjectPair>();
		List<NameObjectPair> pcSpawnPositions = new List<NameObjectPair>();
		List<NameObjectPair> npcSpawnPositions = new List<NameObjectPair>();
		List<NameObjectPair> victoryPcPositions = new List<NameObjectPair>();

		Component[] allTMs = gameObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform transform in allTMs) {
			string objName = transform.gameObject.name.ToLower();

            if (objName == "title")
            {
                TitleObject = transform.gameObject;
            }
			else if(objName == "eventsectionendinit_01") {
				SectionEndInitPosition = transform.gameObject;
			}
			else if (objName == "eventsectionendmain_01") {
				SectionEndMainPosition = transform.gameObject;
			}
			else if(objName == "camera") {
				CustomCameraPosition = transform.gameObject;
			}
			else if(objName.StartsWith("spawnnpc_")) {
				npcSpawnPositions.Add(new NameObjectPair { obj = transform.gameObject, name = objName });
			}
			else if(objName.StartsWith("spawnenemy_")) {
				enemyPos.Add(new NameObjectPair { obj = transform.gameObject, name = objName });
			}
			else if(objName.StartsWith("spawnenemymain_")) {
				enemySpawnAtMainPos.Add(new NameObjectPair { obj = transform.gameObject, name = objName });
			}
			else if(objName.StartsWith("spawnenemyinit_")) {
				enemySpawnAtInitPos.Add(new NameObjectPair { obj = transform.gameObject, name = objName });
			}
			else if(objName.StartsWith("spawnpc_")) {
				pcSpawnPositions.Add(new NameObjectPair { obj = transform.gameObject, name = objName });
			}
			else if(objName.StartsWith("victorypc_")) {
				victoryPcPositions.Add(new NameObjectPair { obj = transform.gameObject, name = objName});
			}
			else {
				if(objName.StartsWith("stagecenter")) {
					StageCenter = transform.gameObject;
				}
				if(objName.StartsWith("treasure")) {
					TreasureBoxPosition = transform.gameObject;
				}

                // Background and foreground modules are hidden as soon as they are found, and
                // nothing in this class shows them again.
                if (objName.ToLower().EndsWith("_bg"))
                {
                    DungeonModuleBG = transform.gameObject;
                    DungeonModuleBG.SetActive(false);
                }
                if (objName.ToLower().EndsWith("_fg"))
                {
                    DungeonModuleFG = transform.gameObject;
                    DungeonModuleFG.SetActive(false);
                }
                if (objName == "Title")
                {
                    MainSignUiPositionObject = transform.gameObject;
                }
				if(objName.EndsWith("_sign")) {
					MainSign = transform.gameObject;
				}
			}
		}

		// Each list is replaced, not merged, so values set in the Inspector or by an earlier call
		// are dropped.
		NpcPositions = SortAndCreateDummyList(npcSpawnPositions);
		PcPositions = SortAndCreateDummyList(pcSpawnPositions);
		EnemyPositions = SortAndCreateDummyList(enemyPos);
		VictoryPcPositions = SortAndCreateDummyList(victoryPcPositions);
		EnemySpawnMainPositions = SortAndCreateDummyList(enemySpawnAtMainPos);
		EnemySpawnInitPositions = SortAndCreateDummyList(enemySpawnAtInitPos);
	}

	/// <summary>
	/// Sorts the input in place with string.CompareTo, which compares text, not numbers:
	/// "spawnpc_02" comes before "spawnpc_10", but "spawnpc_2" would come after "spawnpc_10". The
	/// result holds only the objects, in that order.
	/// </summary>
	private List<GameObject> SortAndCreateDummyList(List<NameObjectPair> pairs) {
		pairs.Sort((NameObjectPair aValue, NameObjectPair bValue) => { return aValue.name.CompareTo(bValue.name); });

		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < pairs.Count; i++) {
			NameObjectPair pair = pairs[i];
			list.Add(pair.obj);
		}
		return list;
	}

    private class NameObjectPair
	{
        public string name;
        public GameObject obj;
    }

	/// <summary>
	/// Returns the field itself, not a copy, so a caller that edits the list changes later lookups.
	/// Types without a list, such as TreasureBox, are logged as errors and give null.
	/// </summary>
	public List<GameObject> FindPositions(LevelActorConnectorType connectionType) {
		switch (connectionType) {
			case LevelActorConnectorType.SpawnNpc:
				return NpcPositions;

			case LevelActorConnectorType.StartingEnemy:
				return EnemyPositions;

			case LevelActorConnectorType.SpawnPc:
				return PcPositions;

			case LevelActorConnectorType.VictoryPC:
				return VictoryPcPositions;

			case LevelActorConnectorType.SpawnEnemyMain:
				return EnemySpawnMainPositions;

			case LevelActorConnectorType.SpawnEnemyInit:
				return EnemySpawnInitPositions;

			default:
			LoggerLT.Error("[Level] do not use FindPositions for " + connectionType.ToString());
			return null;
		}
	}

	/// <summary>
	/// MainSign is refused up front. The three single-anchor types return their field, which is
	/// null if no child had the matching name. Any other type goes through FindPositions, and a
	/// null or empty list gives null instead of indexing.
	/// </summary>
	public GameObject FindAndSelectRandomly(LevelActorConnectorType connectionType) {

		if (connectionType == LevelActorConnectorType.MainSign) {
			LoggerLT.Error("[Level] do not use FindAndSelectRandomly for " + connectionType.ToString());
			return null;
		}
		
		switch (connectionType) {
			case LevelActorConnectorType.TreasureBox:
				return TreasureBoxPosition;

			case LevelActorConnectorType.EventSectionEndInit_01:
				return SectionEndInitPosition;

			case LevelActorConnectorType.EventSectionEndMain_01:
				return SectionEndMainPosition;

			default:
				var list = FindPositions(connectionType);
				if (list == null || list.Count == 0) {
					return null;
				}

				int index = GameInstance.Instance.RandomGenerator.Next(0, list.Count); 
				return list[index];
		}
	}
}
