/*
 * Base for notification buttons. It holds the target level, type and index, and lets subclasses
 * override click, open, close, removal and per-frame work. Update runs an optional self-destroy
 * countdown and then UpdateChild. Show turns the sprite and label on or off together. SetText
 * creates a default label on demand and gives it the current shown state.
 */
using UnityEngine;

public class NotiButtonBase : MonoBehaviour 
{
	public enum NotiButtonType
	{
		/// <summary>
		/// None is 0 and the other types count up from it.
		/// </summary>
		None = 0,
		Treasure,
        BlackSmithItem,
		RestaurantCompleted,
		Store,
		CommissionCompletet,
        CommissionEvent,
        Hire,
        EmergencyCommissionMessenger,
        PalaceCommissionMessenger,
        PeddlerReturned,
        QuestClear,
        InfiniteDeath,
        LevelUp
	};

	public long TargetLevelID;
    public NotiButtonType ButtonType;
	public int UniqueIndex;

    public bool SelfDestroy;
    public float SelfDestroyRemainInS;
    /// <summary>
    /// Setting true records the current world position in lastPosition. Setting false leaves it as
    /// it was.
    /// </summary>
    public bool IsFixed
    {
        set
        {
            isFixed = value;
            if (isFixed)
            {
                lastPosition = gameObject.transform.position;
            }
        }

        get
        {
            return isFixed;
        }
    }

    public UISprite Sprite;
    public UILabel label;

    Vector3 lastPosition;
    bool isFixed;
    protected bool isShow = true;

    public void SetText(string text)
    {
        if (label == null)
        {
            // The created label is placed at local offset (30, 35) under this button.
            label = CommonProcedure.CreateInstance<UILabel>("UI2/Noti/NotiButtonDefaultLabel");
            label.transform.parent = this.gameObject.transform;
            label.transform.localPosition = (Vector2)new Vector2(30.0f, 35.0f);
            label.transform.localScale = (Vector2)Vector2.one;
        }

        label.text = text;
        // The label follows isShow, so a hidden button stays hidden after a text change.
        label.gameObject.SetActive(isShow);
    }

    public virtual void Update()
    {
        if (SelfDestroy)
        {
            // The base RemoveThisButton does nothing and SelfDestroy stays set, so removal here
            // depends on a subclass override.
            SelfDestroyRemainInS -= Time.deltaTime;
            if (SelfDestroyRemainInS <= 0)
            {
                RemoveThisButton();
            }
        }

        UpdateChild();            
    }

    public virtual void RemoveThisButton() { }

    protected virtual void UpdateChild()
    {
    }

    public virtual bool IsShow()
    {
        return isShow;
    }

    public virtual void Show(bool b)
    {
        isShow = b;
        // A missing sprite or label is skipped.
        if( Sprite )
            Sprite.gameObject.SetActive(isShow);
        if( label )
            label.gameObject.SetActive(isShow);
    }

    public virtual void OnClicked()
    {
    }

    public virtual void Open()
    {
    }

    public virtual void Close()
    {
    }
}
