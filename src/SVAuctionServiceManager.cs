using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP client of the auction backend: each call GETs one path under ServerAddress and hands the
/// request (its response null when none came) to the callback on the frame loop. Replies are the
/// backend's JSON as it is, not the game server's envelope.
/// </summary>
public class SVAuctionServiceManager
{
	public static readonly SVAuctionServiceManager Instance = new SVAuctionServiceManager();

	/// <summary>
	/// The auction backend's address; null means the game server's (RequestManager.ServerAddress).
	/// </summary>
	public static string ServerAddress;

	public void SearchForAuctions(Action<HTTP.Request> callback)
	{
		Get("auctions/search?uid=" + Uid, callback);
	}

	public void FetchBidOnAuctions(Action<HTTP.Request> callback)
	{
		Get("auctions/bidOn?uid=" + Uid, callback);
	}

	public void FetchWatchedAuctions(Action<HTTP.Request> callback)
	{
		Get("auctions/watched?uid=" + Uid, callback);
	}

	public void FetchPostedAuctions(Action<HTTP.Request> callback)
	{
		Get("auctions/posted?uid=" + Uid, callback);
	}

	public void FetchAuction(string auctionId, Action<HTTP.Request> callback)
	{
		Get("auction/" + WWW.EscapeURL(auctionId), callback);
	}

	public void FetchAuctions(List<string> auctionIds, Action<HTTP.Request> callback)
	{
		Get("auctions?ids=" + WWW.EscapeURL(string.Join(",", auctionIds)), callback);
	}

	public void WatchAnAuction(string auctionId, Action<HTTP.Request> callback)
	{
		Get("auction/" + WWW.EscapeURL(auctionId) + "/watch?uid=" + Uid, callback);
	}

	public void UnwatchAnAuction(string auctionId, Action<HTTP.Request> callback)
	{
		Get("auction/" + WWW.EscapeURL(auctionId) + "/unwatch?uid=" + Uid, callback);
	}

	public void FetchAuctionBidRank(string auctionId, string roundOffset, string roundCount, Action<HTTP.Request> callback)
	{
		Get("auction/" + WWW.EscapeURL(auctionId) + "/bidRank?offset=" + roundOffset + "&count=" + roundCount, callback);
	}

	public void FetchAuctionBidList(string auctionId, string round, string count, Action<HTTP.Request> callback)
	{
		Get("auction/" + WWW.EscapeURL(auctionId) + "/bids?round=" + round + "&count=" + count, callback);
	}

	/// <summary>
	/// The GETs sent and not yet answered.
	/// </summary>
	public static int Pending { get; private set; }

	private static string Uid
	{
		get { return WWW.EscapeURL(SVGameManager.PlayerID.ToString()); }
	}

	private static void Get(string path, Action<HTTP.Request> callback)
	{
		string root = ServerAddress ?? RequestManager.ServerAddress;
		Pending++;
		new HTTP.Request("GET", root.TrimEnd('/') + "/" + path).Send(delegate (HTTP.Request request)
		{
			Pending--;
			if (callback != null)
			{
				callback(request);
			}
		});
	}
}
