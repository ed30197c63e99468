// Stand-in for the Facebook and Twitter share sheets: prints the post and reports it posted.
using System;
using System.Collections.Generic;

public static class ShareSheets
{
	public static event Action<bool> facebookComposerCompletedEvent;
	public static event Action<bool> tweetSheetCompletedEvent;

	public static void ShowFacebookComposer(Dictionary<string, string> parameters)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> kv in parameters) parts.Add(kv.Key + "=" + kv.Value);
		Console.WriteLine("[share] facebook: " + string.Join(", ", parts));
		// Fires at once with true; a real composer reports after the user posts or cancels.
		if (facebookComposerCompletedEvent != null) facebookComposerCompletedEvent(true);
	}

	public static void ShowTweetComposer(string text)
	{
		Console.WriteLine("[share] tweet: " + text);
		if (tweetSheetCompletedEvent != null) tweetSheetCompletedEvent(true);
	}
}
