/*
 * Places level prefabs in the scene and removes them again. AddLevelActor loads a level, restores
 * its materials, shader and animation, parents it to the base object for its category and
 * positions it from LevelData.Floor. ResetLevelActor and MoveLevelActor repeat the placement for a
 * loaded level, and the Remove methods stop hero tactics before destroying it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;

public class LevelActorManager : MonoBehaviour
{	
	public GameObject InnLvBase;
    /// <summary>
    /// Cached in Awake. GetFloorOfGlobalHeight measures every height relative to it.
    /// </summary>
    private float InnLvBaseHeight;
	public GameObject DungeonLvBase;
	public GameObject PvpLvBase;
	
	private void Awake() {
        InnLvBaseHeight = InnLvBase.transform.position.y;
	}

	/// <summary>
	/// The first true flag wins, so a level flagged as both inn and pvp goes under InnLvBase. Any
	/// other category is logged and gives null.
	/// </summary>
	public GameObject LvBase(LevelData lvData) {
		if (lvData.IsInnLevel) {
			return InnLvBase;
        }
        if (lvData.IsHuntingDungeonLevel) {
            return InnLvBase;
        }
        if (lvData.IsBattleDungeonLevel) {
            return DungeonLvBase;
        }
        if (lvData.IsScenarioDungeonLevel) {
            return DungeonLvBase;
        }
        if (lvData.IsPvpLevel) {
			return PvpLvBase;
		}
		
		gartaVel.Engine.Log.LoggerLT.Error("[LevelActorManager] NotSupported Level Category : " + lvData.Spec.LevelCategory.ToString());
		return null;
	}

	/// <summary>
	/// Above the base, floor 0 covers the first 3.75 units and each further 7.5 adds a floor: 12
	/// gives (int)((12 - 3.75) / 7.5) + 1 = 2. Below the base, the offset is divided by 8,
	/// truncated toward zero and lowered by one: -4 gives -1, and -10 gives (int)(-1.25) - 1 = -2.
	/// </summary>
	public int GetFloorOfGlobalHeight(float height) {
		float normalizedHeight = height - InnLvBaseHeight;
        if (normalizedHeight >= 0) {
            float floorHeight = 3.75f;
            if (normalizedHeight < floorHeight) {
                return 0;
            }
            return (int)((normalizedHeight - floorHeight) / 7.5f) + 1;
        } else {
            return (int)((normalizedHeight) / 8f) - 1;
        }        
	}

	/// <summary>
	/// Positive floors sit mid-storey: floor 1 gives 3.75 and floor 2 gives 11.25. Negative floors
	/// step 8 units down, so -1 gives -8, and floor 0 stays at 0.
	/// </summary>
	public float GetLevelTransformGlobalHeight(LevelData lvData) {
		float position = 0;
		int floor = lvData.Floor;
        if (floor > 0) {	//StreetLv 1F
            position = (lvData.Floor - 1 + 0.5f) * 7.5f;
        } else if (floor < 0) {	//DungeonLv B1F
            position = (float)(lvData.Floor * 8.0f);
            if (lvData.IsDecoLevel && lvData.IsInnLevel) {//for fixing decomaple's z-fighting
                position += 0.8000002f;
            }
        }
		return position;
	}

    /// <summary>
    /// These are local positions, relative to the level's parent at the time. Battle and scenario
    /// dungeons are laid out along z at 36 per floor, so floor 3 sits at 72.
    /// </summary>
    private void SetLevelDataOriginalPos(LevelData lvData) {
        if (lvData.IsPvpLevel) {
            lvData.LvRendering.transform.localPosition = new Vector3(175, 0.7f, 11);
        } else if (lvData.IsScenarioDungeonLevel || lvData.IsBattleDungeonLevel) {
            lvData.LvRendering.transform.localPosition = new Vector3(0, 0, (lvData.Floor - 1) * 36f);
        } else {
            float position = GetLevelTransformGlobalHeight(lvData);
            lvData.LvRendering.transform.localPosition = new Vector3(0, position, 0);
        }        
    }

	/// <summary>
	/// The instance is created, named with the instance ID and linked to lvData only when GetPrefab
	/// fills the container.
	/// </summary>
	private IEnumerator LoadLevelActorPrefab(LevelData lvData) {
		string levelAssetName = lvData.Spec.AssetName;
		PrefabContainer prefabContainer = new PrefabContainer();

		string prefabPathForEditor = "Assets/13.DynamicResources/Prefabs/Level/" + levelAssetName + "/" + levelAssetName + "_Set.prefab";

		yield return StartCoroutine(GameInstance.Instance.PrefabResourceManager.GetPrefab(
			levelAssetName, 
			levelAssetName + "_Set", 
			prefabContainer, 
			prefabPathForEditor
			));

		if (prefabContainer.Prefab != null) {
			lvData.LvRendering = CommonProcedure.CreateInstance<LevelActor>(prefabContainer.Prefab);
			lvData.LvRendering.name = levelAssetName + "-" + lvData.InstanceID.ToString();
			lvData.LvRendering.LvData = lvData;
		}
	}

	/// <summary>
	/// Keeps the last model ending in "_Sign" (any case) and the last one starting with
	/// "SignFrame_", destroys that old frame and builds a new one on the sign. The prefab number is
	/// half the level, rounded up, in two digits: level 1 or 2 gives SignFrame_01, and level 5
	/// gives SignFrame_03.
	/// </summary>
	public static void AddOrChangeLevelSignDeco(LevelData lvData) {
		List<GameObject> baseModels = lvData.LvRendering.BaseModelObjects;
		GameObject signModel = null;
		GameObject frameModel = null;
		int frameIndex = -1;

		for (int i = 0; i < baseModels.Count; i ++) {
			var model = baseModels[i];
			if(model.name.EndsWith("_Sign", StringComparison.OrdinalIgnoreCase)) {
				signModel = model;
			} else if(model.name.StartsWith("SignFrame_")) {
				frameModel = model;
				frameIndex = i;
			}
		}

		if(frameModel != null) {
			// frameIndex is still valid, because the list is unchanged since the scan.
			lvData.LvRendering.BaseModelObjects.RemoveAt(frameIndex);
			UnityEngine.Object.Destroy(frameModel);
		}

		if(signModel != null) {
			string frameName = "SignFrame_" + Mathf.CeilToInt(lvData.Level / 2.0f).ToString("D2");
			frameModel = CommonProcedure.CreateInstance("Prop/" + frameName + "/Set");
			frameModel.name = "SignFrame_";
			CommonProcedure.SetParentWithoutRotation(signModel, frameModel);
            
            // The frame's first MeshRenderer object, not the frame root, is what gets added to
            // BaseModelObjects.
            var meshRenderComponent = frameModel.GetComponentInChildren<MeshRenderer>();
            if (meshRenderComponent != null) {
                lvData.LvRendering.BaseModelObjects.Add(meshRenderComponent.gameObject);
            }
		}
	}

	public IEnumerator AddLevelActor(LevelData lvData, int atFloor) {
		// Floor is set first, because placement and the frame checks below read it.
		lvData.Floor = atFloor;
        string levelAssetName = lvData.Spec.AssetName;
        
		yield return StartCoroutine(LoadLevelActorPrefab(lvData));

		if (lvData.IsInnLevel) {
			AddOrChangeLevelSignDeco(lvData);
		}

        // Materials, shader and animation are restored before parenting and placement, and sound
        // and effects start only afterwards. OnAssetLoaded runs last.
        yield return StartCoroutine(GameInstance.Instance.ActorController.RestoreMaterialsForLevel(lvData.LvRendering.gameObject, lvData.Spec.AssetName));
		ActorMaterailShaderRestoreProcedure.RestoreShader(lvData.LvRendering.gameObject);
        yield return StartCoroutine(InitailizeAnimation(lvData.LvRendering, levelAssetName));

        GameObject lvBase = LvBase(lvData);
		CommonProcedure.SetParent(lvBase, lvData.LvRendering.gameObject);
		lvData.LvRendering.transform.localRotation = Quaternion.Euler(0, 180, 0);
		SetLevelDataOriginalPos(lvData);

		if (lvData.LvRendering.BoxConnector.PropMatrix != null) {
			lvData.LvRendering.BoxConnector.PropMatrix.Init();
		}
		
        if (lvData.IsHuntingDungeonLevel && lvData.Floor < 0) {
            GameObject topFrame = CommonProcedure.CreateInstance("LevelDeco/DungeonFrame/DungeonTop_Frame");
            lvData.LvRendering.TopFrameObject = topFrame;
            CommonProcedure.SetParent(lvData.LvRendering.gameObject, topFrame);
            topFrame.transform.localPosition = new Vector3(0, 7.5f, 0);
        }

        if (lvData.IsInnLevel && lvData.Floor < 0 && lvData.Spec.Type == LevelType.DungeonInn) {
            GameObject topFrame = CommonProcedure.CreateInstance("LevelDeco/DungeonFrame/DungeonTop_Frame");
            lvData.LvRendering.TopFrameObject = topFrame;
            CommonProcedure.SetParent(lvData.LvRendering.gameObject, topFrame);
            topFrame.transform.localPosition = new Vector3(0, 6.7f, 0);
        }        

        if (lvData.IsHuntingDungeonLevel) {
            // A foreach over a Transform visits only its direct children, so deeper "_Frame"
            // objects keep their layer.
            foreach (Transform childLayer in lvData.LvRendering.transform) {
                if (childLayer.gameObject.name.Contains("_Frame")) {
                    childLayer.gameObject.layer = 15;
                }
            }
        }

        yield return StartCoroutine(lvData.LvRendering.InitSoundControl());
        yield return StartCoroutine(lvData.LvRendering.InitEffectManager());
        lvData.LvRendering.OnAssetLoaded();
    }

    private IEnumerator InitailizeAnimation(LevelActor actor, string setName) {
        if (ResourceManager.LoadThroughAssetBundle) {
            Animation animation = actor.gameObject.GetComponent<Animation>();
            if (animation == null) {
                animation = actor.gameObject.AddComponent<Animation>();
            }

            animation.cullingType = AnimationCullingType.AlwaysAnimate;
            int clipCount = animation.GetClipCount();
            // Clips are fetched only when the Animation has none, so a repeated call adds nothing.
            // Null clips are skipped.
            if (clipCount == 0) {
                List<AnimationClip> clipList = new List<AnimationClip>();
                yield return StartCoroutine(GameInstance.Instance.AnimResourceManager.GetAnimations(setName, clipList));
                foreach(AnimationClip clip in clipList) {
                    if (clip != null) {
                        animation.AddClip(clip, clip.name);
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Repeats the placement steps of AddLevelActor without loading or restoring anything. It does
    /// nothing when the level has no rendering object.
    /// </summary>
    public void ResetLevelActor(LevelData lvData) {
        if (lvData.LvRendering == null) {
            return;
        }

        GameObject lvBase = LvBase(lvData);
        CommonProcedure.SetParent(lvBase, lvData.LvRendering.gameObject);
        lvData.LvRendering.transform.localRotation = Quaternion.Euler(0, 180, 0);
        SetLevelDataOriginalPos(lvData);

        if (lvData.LvRendering.BoxConnector.PropMatrix != null) {
            lvData.LvRendering.BoxConnector.PropMatrix.Init();
        }

        if (lvData.IsHuntingDungeonLevel) {
            foreach (Transform childLayer in lvData.LvRendering.transform) {
                if (childLayer.gameObject.name.Contains("_Frame")) {
                    childLayer.gameObject.layer = 15;
                }
            }
        }
    }

    /// <summary>
    /// Positions the level from lvData.Floor, so Floor must already hold the new floor. Each hero's
    /// moveControl is then reset to its current position and given, as its target, the offset from
    /// its LastPosition.
    /// </summary>
    public void MoveLevelActor(LevelData lvData, int targetFloor) {
        SetLevelDataOriginalPos(lvData);

        List<HeroActor> allHero = new List<HeroActor>();
        allHero.AddRange(lvData.CitizenActors);
        allHero.AddRange(lvData.NpcActors);
        allHero.AddRange(lvData.FriendActors);
        allHero.AddRange(lvData.EnemyActors);
        for (int i = 0; i < allHero.Count; i++) {
            HeroActor playerData = allHero[i];
            Vector3 nowPos = playerData.Position;
            Vector3 movedPos = nowPos - playerData.moveControl.LastPosition;
            playerData.moveControl.SetPosition(nowPos);
            playerData.moveControl.ChangeTargetPosition(movedPos);
        }
    }

    /// <summary>
    /// For inn levels, citizens and friends also leave their count queues, but npcs and enemies do
    /// not. Every hero has its attachments destroyed and its tactics stopped before the level
    /// object is destroyed.
    /// </summary>
    public void RemoveInnLevelActor(LevelActor lvActor) {
		if (lvActor != null) {
			lvActor.gameObject.transform.parent = null;

            LevelData lvData = lvActor.LvData;
			List<HeroActor> allHero = new List<HeroActor>();
			allHero.AddRange(lvData.CitizenActors);
			allHero.AddRange(lvData.NpcActors);
			allHero.AddRange(lvData.FriendActors);
			if (lvActor.LvData.IsInnLevel) {
				lvData.CitizenActors.ForEach(x => {
					GameInstance.Instance.InnCitizenCountManager.RemoveHeroFromQueue(x.HeroData);
				});
				lvData.FriendActors.ForEach(x => {
					GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue(x.HeroData);
				});
			}
			allHero.AddRange(lvData.EnemyActors);
			for (int i = 0; i < allHero.Count; i++) {
				HeroActor playerData = allHero[i];
				playerData.DestroyAllAttachments();

                playerData.Tactics.StopTactics();
            }

            UnityEngine.Object.Destroy(lvActor.gameObject);
		}
	}

    /// <summary>
    /// Only stops tactics, through ForEachActor, with no attachment cleanup or queue removal.
    /// </summary>
    public void RemoveDungeonLevelActor(LevelActor lvActor) {
        if (lvActor != null) {
            lvActor.gameObject.transform.parent = null;
            lvActor.LvData.ForEachActor((x) => { x.Tactics.StopTactics(); });
            UnityEngine.Object.Destroy(lvActor.gameObject);
        }        
    }

    void Start() {
    }
}
