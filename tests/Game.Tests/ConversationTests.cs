/*
 * Checks the conversation reader against the shipped resource file and against a temporary
 * replacement of it. It checks the order in which blocks are served, the queue and the save slot.
 * Each test relies on the Scene base constructor clearing the reader's initialized flag, so the
 * file is read again for each test. One test rewrites the file and restores it in a finally block,
 * so later tests still read the shipped text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class ConversationTests : Scene
{
	[Fact]
	public void TheShippedFileServesEachConversationOnceAndChainedBlocksAfterTheirHead()
	{
		List<string> served = new List<string>();
		for (int i = 0; i < 6; i++)
		{
			string[] conversation = ConversationReader.GetConversation();
			Assert.NotEmpty(conversation);
			served.Add(conversation[0]);
		}
		// Six distinct first lines over six calls show that no block was served twice within the
		// pass.
		Assert.Equal(6, new HashSet<string>(served).Count);
		int head = served.IndexOf("*are you coming to the party");
		Assert.True(served.IndexOf("*w!where are you") > head);
		Assert.True(served.IndexOf("*the chips were stale") > head);
		Assert.Contains("*hey did you feed the cat", served);
	}

	[Fact]
	public void TheLastBlockIsKeptWithoutATrailingNewline()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "source_conversation.txt");
		string shipped = File.ReadAllText(file);
		// Two blocks are separated by a blank line, and the second ends without a newline. Two
		// reads cover both blocks whichever is served first.
		File.WriteAllText(file, "*first\nok\n\n*last\nbye");
		try
		{
			List<string> served = new List<string>(ConversationReader.GetConversation());
			served.AddRange(ConversationReader.GetConversation());
			Assert.Contains("bye", served);
		}
		finally
		{
			File.WriteAllText(file, shipped);
		}
	}

	[Fact]
	public void AQueuedConversationComesFirstAndOnlyOnce()
	{
		string[] queued = new string[] { "*hello", "hi" };
		ConversationReader.QueueConversation(queued);
		// The queued array is returned as the same reference on one call only. The next call falls
		// back to another source.
		Assert.Same(queued, ConversationReader.GetConversation());
		Assert.NotSame(queued, ConversationReader.GetConversation());
	}

	[Fact]
	public void ASavedConversationReadsBackWithItsIndex()
	{
		string[] saved = new string[] { "*one", "two", "*three" };
		ConversationReader.SaveConversation(saved, 2);
		Assert.True(ConversationReader.IsConversationSaved());
		Assert.Same(saved, ConversationReader.GetSavedConversation());
		Assert.Equal(2, ConversationReader.GetSavedConversationIndex());
	}
}
