/*
 * Parses a text resource into conversation blocks and hands them out at random without repeats. A
 * blank line ends a group of blocks, and a line starting with "-" ends one block within a group.
 * The first block of a group goes into the pool, and the blocks after it are held as its links.
 * GetConversation parses on first use, serves any queued conversation once, and otherwise removes
 * a random pooled block and releases its links into the pool. The saved conversation and index are
 * only stored and returned here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ConversationReader {
	static List<Conversation> _conversationPool;
	static bool _initialized=false;

	static void Init()
	{
		TextAsset conversationFile = (TextAsset)Resources.Load("source_conversation", typeof(TextAsset));
		// Splits on '\n' only; Trim then removes any '\r' left at the end of a line. A missing last
		// newline is added, so the last block is stored as the others are.
		string text = conversationFile.text.EndsWith("\n") ? conversationFile.text : conversationFile.text + "\n";
		string[] lines = text.Split("\n"[0]);
		_conversationPool = new List<Conversation>();
		Conversation linkedConversation = null;
		Conversation conversation = new Conversation();
		for (int i=0; i<lines.Length; i++)
		{
			lines[i] = lines[i].Trim();
			// The first "-" of a group makes the block just ended the group's head; a blank line
			// clears it, so a new group can start.
			if (lines[i].StartsWith("-")&&linkedConversation == null)
			{
				linkedConversation = conversation;
			}
			// The "-" line itself is never stored as text.
			if (lines[i].Length==0||lines[i].StartsWith("-"))
			{
				// The head is compared with the current block so that the head itself goes into
				// the pool while its followers are held back.
				if (linkedConversation!=null&&linkedConversation!=conversation)
				{
					linkedConversation.linkedConversations.Add(conversation);
					
				}
				else {
					_conversationPool.Add(conversation);	
				}
				
				if (lines[i].Length==0)
				{
					linkedConversation = null;
				}
				conversation = new Conversation();
			}
			else {
				conversation.Add(lines[i]);
			}	
		}
		_initialized = true;
	}
	
	static string[] _savedConversation;
	static int _index;
	static bool _hasSavedConversation=false;
	public static void SaveConversation(string[] lastConversation, int conversationIndex) {
		_savedConversation = lastConversation;
		_index = conversationIndex;
		_hasSavedConversation = true;
	}
	
	public static bool IsConversationSaved() {
		return _hasSavedConversation;
	}

	public static string[] GetSavedConversation() {
		return _savedConversation;
	}
	
	public static int GetSavedConversationIndex() {
		return _index;
	}
	
	/// <summary>
	/// An empty pool makes the index 0 lookup throw, because Random.Range(0, 0) returns 0.
	/// </summary>
	public static string[] GetConversation()
	{
		if (!_initialized)
		{
			Init();
		}
		
		// Starts true, so nothing is returned from here until QueueConversation runs, and then
		// only once.
		if (!_hasServedQueuedConversation) {
			_hasServedQueuedConversation = true;
			return _queuedConversation;
		}
		
		Conversation next =_conversationPool[UnityEngine.Random.Range(0, _conversationPool.Count)];
		_conversationPool.Remove(next);
		// Follow-up blocks enter the pool only after their head has been served, so they can't
		// come before it.
		foreach(Conversation c in next.linkedConversations)
		{
			_conversationPool.Add(c);	
		}
		
		
		
		return next.texts.ToArray();
	}
	
	static string[] _queuedConversation;
	static bool _hasServedQueuedConversation=true;
	public static void QueueConversation(string[] queuedConversation) {
		_queuedConversation = queuedConversation;
		_hasServedQueuedConversation = false;
	}
	
	class Conversation {
		/// <summary>
		/// Counts across all instances; the id is used only by ToString.
		/// </summary>
		static int globalID=0;
		public List<string> texts;
		public int id;
		public List<Conversation> linkedConversations;
		
		public Conversation() {
			id = globalID;
			globalID++;
			texts = new List<string>();
			linkedConversations = new List<Conversation>();
		}
		
		public void Add(string text)
		{
			texts.Add(text);
		}
		
		public override string ToString()
		{
			string result = "Conversation " + id + "\n";
			foreach (string s in texts)
			{
				result += s + "\n";
			}
			result += "LinkedConversation : \n";
			foreach(Conversation c in linkedConversations)
			{
				result += c.id + "\n";
			}
			return result;
		}
	}
}
