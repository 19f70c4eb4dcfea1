/*
 * Keeps a bounded list of chat packets, holding only the newest MaxLength entries, and raises
 * ListChanged when a message arrives through Add. AddWithoutChangedEvent lets a caller add a whole
 * batch and raise one notification itself; trimming then waits until the next Add or
 * GetMessageList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChatServer.Definition.Packet;

namespace Assets._02.Scripts.Chat
{
	public class ChatMessageHolder
	{
		public event Action ListChanged;
		private List<ReceiveMessagePacket> ChatMessageList = new List<ReceiveMessagePacket>();

		public int MaxLength { get; private set; }

		public ChatMessageHolder(int maxLength)
		{
			this.MaxLength = maxLength;
		}
		public void Add(ReceiveMessagePacket message)
		{
			this.AddWithoutChangedEvent(message);
			if (this.ChatMessageList.Count > this.MaxLength)
			{
				// Drops the oldest entries: with MaxLength 30 and 31 items, Skip(1) keeps the
				// newest 30.
				this.ChatMessageList = this.ChatMessageList.Skip(this.ChatMessageList.Count - this.MaxLength).ToList();
			}
			if (this.ListChanged != null) this.ListChanged.Invoke();
		}
		public void AddWithoutChangedEvent(ReceiveMessagePacket message)
		{
			this.ChatMessageList.Add(message);
		}
		public ReceiveMessagePacket[] GetMessageList()
		{
			if (this.ChatMessageList.Count > this.MaxLength)
			{
				this.ChatMessageList = this.ChatMessageList.Skip(this.ChatMessageList.Count - this.MaxLength).ToList();
			}

			return this.ChatMessageList.ToArray();
		}
	}
}
