/*
 * Relays bedroom buff changes to subscribers: OnBedroomBuffAdded and OnBedroomBuffRemoved raise
 * their matching events and do nothing when no handler is attached.
 */
using UnityEngine;
using System;

public class HeroDataBedroomBuffControl
{
	public HeroDataBedroomBuffControl() {}

    public event Action BedroomBuffAddedEvent;
    public event Action BedroomBuffRemovedEvent;

    public void OnBedroomBuffAdded()
    {
        if (null != BedroomBuffAddedEvent)
        {
            BedroomBuffAddedEvent();
        }
    }

    public void OnBedroomBuffRemoved()
    {
        if (null != BedroomBuffRemovedEvent)
        {
            BedroomBuffRemovedEvent();
        }
    }
}
