using System;
using System.Collections.Generic;
using Wellezo.Zdk;

/// <summary>
/// Posts a story to the player's Facebook feed through the social service.
/// </summary>
public static class FacebookStoryManager
{
	public static void PostStory(ProtoFacebookObject story, Action<bool> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>
		{
			{ "title", story.title }, { "description", story.description }, { "imageURL", story.imageURL }, { "userText", story.userText },
		};
		DapiClientV2.Singleton.CallImmediate("social.postStory", parameters, delegate (DapiResponse response)
		{
			if (callback != null)
			{
				callback(!response.Error);
			}
		});
	}
}
