/*
 * A BuffIcon shows one buff's texture with a fill equal to its remaining time.
 * BuffIconGroupControl keeps a fixed array of icons where slot i mirrors buff i of a hero.
 * UpdateBuffIcon, called every frame for each buff, switches a slot on when it is inactive,
 * refreshes its fill, and on expiry removes the slot. Removal shifts the later active slots down
 * one place and switches off the rest.
 */
using Inn.Network.API.Definitions.Buff;
using UnityEngine;

public class BuffIcon : MonoBehaviour
{
	public UITexture Icon;
	public UISprite BackGround;
	public float buffMaxTime;
	public float remainTime;

	public void Init()
	{
		this.buffMaxTime = 0f;
		this.remainTime = 0f;
		this.gameObject.SetActive(true);
		this.Icon.gameObject.SetActive(true);
		if (this.BackGround != null)
		{
			this.BackGround.gameObject.SetActive(false);
		}
	}

	public void BuffOn(BuffSpec buffSpec)
	{
		this.Icon.gameObject.SetActive(true);
		this.SetIconTexutre(buffSpec.IconName);
		this.buffMaxTime = buffSpec.Duration;
		this.remainTime = this.buffMaxTime;
	}

	public void BuffOff()
	{
		this.Icon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes the buff's own remaining time minus this frame's delta. It returns true at or below 0
	/// and leaves the fill unchanged. Otherwise the fill is remaining over duration, e.g. 3 of 10 s
	/// gives 0.3.
	/// </summary>
	public bool UpdateTime(float deltaTime, BuffInstance buffInstance)
	{
		this.remainTime = buffInstance.RemainTime();
		this.remainTime -= deltaTime;
		if (this.remainTime <= 0f)
		{
			return true;
		}

		this.Icon.fillAmount = this.remainTime / this.buffMaxTime;

		return false;
	}

	public void Clear()
	{
		this.gameObject.SetActive(false);
		this.Icon.gameObject.SetActive(false);
		if (this.BackGround != null)
		{
			this.BackGround.gameObject.SetActive(false);
		}
	}

	private void SetIconTexutre(string textureName)
	{
		// For "None" or "none", loading is skipped and the icon keeps whatever texture it had.
		if (textureName == "None" || textureName == "none")
		{
			DebugLath.LogWarning("Buff IconName is None!");
			return;
		}

		GameInstance.Instance.ResourceManager.StartCoroutine(
			GameInstance.Instance.SkillIconTextureResourceManager.SetTextureCoroutine(
				this.Icon,
				textureName));
	}
}

public class BuffIconGroupControl : MonoBehaviour
{
	public BuffIcon[] BuffIcons;

	/// <summary>
	/// A hero resets every slot to an active empty state. Null hides every slot.
	/// </summary>
	public void Init(HeroData hero)
	{
		if (hero != null)
		{
			for (int i = 0; i < this.BuffIcons.Length; i++)
			{
				this.BuffIcons[i].Init();
			}
		}
		else
		{
			for (int i = 0; i < this.BuffIcons.Length; i++)
			{
				this.BuffIcons[i].Clear();
			}
		}
	}
	
	public void AddBuffIcon(int index, BuffSpec buffSpec)
	{
		// Buffs of this type get no icon. Their slot stays inactive, so UpdateBuffIcon tries again
		// every frame.
		if (buffSpec.BuffType == BuffType.IMMEDIATECOMMON)
		{
			return;
		}

		this.BuffIcons[index].BuffOn(buffSpec);
	}

	/// <summary>
	/// Example with 4 slots all active, removing 1: slot 1 takes slot 2's data, slot 2 takes slot
	/// 3's, and slot 3 is switched off. Shifting stops at the first inactive later slot.
	/// </summary>
	public void RemoveBuffIcon(int index)
	{
		int maxIteratorCount = index;
		for (; maxIteratorCount < this.BuffIcons.Length - 1; maxIteratorCount++)
		{
			if (this.BuffIcons[maxIteratorCount + 1].Icon.gameObject.activeInHierarchy == false)
			{
				break;
			}
			this.BuffIcons[maxIteratorCount].Icon.mainTexture = this.BuffIcons[maxIteratorCount + 1].Icon.mainTexture;
			this.BuffIcons[maxIteratorCount].buffMaxTime = this.BuffIcons[maxIteratorCount + 1].buffMaxTime;
			this.BuffIcons[maxIteratorCount].remainTime = this.BuffIcons[maxIteratorCount + 1].remainTime;
		}
		for (int i = maxIteratorCount; i < this.BuffIcons.Length; i++)
		{
			this.BuffIcons[i].BuffOff();
		}
	}

	public void UpdateBuffIcon(int index, BuffInstance buffInstance, float deltaTime)
	{
		// The fill is set from the buff right away so the first frame shows the correct amount.
		if (this.BuffIcons[index].Icon.gameObject.activeSelf == false)
		{
			this.AddBuffIcon(index, buffInstance.buffSpec);
			this.BuffIcons[index].Icon.fillAmount = buffInstance.RemainTime() / buffInstance.buffSpec.Duration;
		}
		if (this.BuffIcons[index].UpdateTime(deltaTime, buffInstance) == true)
		{
			this.RemoveBuffIcon(index);
		}
	}
}
