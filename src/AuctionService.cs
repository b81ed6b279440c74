/*
 * Static wrappers for the auction server's requests, taking two routes. Create, bid and
 * batch-status requests build a string parameter dictionary and hand it, with the service name
 * "auction", to the inherited CallService. The other requests go through
 * SVAuctionServiceManager.Instance, whose callback receives the raw HTTP.Request. Each of those
 * handlers reads the response text, deserializes it with MiniJSON and passes it on only when it is
 * a JSON object. Four list fetches also record a sampled timeout statistic on status 408 or 504.
 * Only the single-auction status fetch reports a missing response, with a popup and a null
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using Wellezo.Zdk;
using Wellezo.Zdk.ZMiniJSON;
using Wellezo.Zdk.ZLocalization;

public class AuctionService : BaseService
{
	/// <summary>
	/// Server method names sent alongside kServiceName in CallService requests.
	/// </summary>
	private const string kMethodNameGetList             = "getList";
	private const string kMethodNameCreate              = "create";
	private const string kMethodNameAddFavorite         = "addFavorite";
	private const string kMethodNameRemoveFavorite      = "removeFavorite";
	private const string kMethodNameBid                 = "bid";
	private const string kMethodNameJoinKnockoutRound   = "joinKnockoutRound";
	private const string kMethodNameKnockoutBid         = "knockoutBid";
	private const string kMethodNameRefreshKnockoutInfo = "refreshKnockoutInfo";
	private const string kMethodNameBatchGetStatus      = "getBatchStatus";

	/// <summary>
	/// Request parameter keys. kServiceParamUserId, used below, is inherited from BaseService, and
	/// the asking price travels under the key startPrice.
	/// </summary>
	private const string kServiceName               = "auction";
	private const string kServiceParamPlayerId      = "playerId";
	private const string kServiceParamSwapMap       = "swapMap";
	private const string kServiceParamSellingUserId = "sellingUserId";
	private const string kServiceParamAskingPrice   = "startPrice";
	private const string kServiceParamWage          = "wage";
	private const string kServiceParamAuctionDuration  = "auctionDuration";
	private const string kServiceParamAuctionId     = "auctionId";
	private const string kServiceParamAuctionIds    = "auctionIds";

	// bid params
	private const string kServiceParamCurrentPrice = "currentPrice";

	// Requests that time out are tracked.
	private const string kCounterOps = "ops";
	private const string kKingdomAuction = "auction";

	// Phyla shared by the timeout samples.
	private const string kPhylumAvailable = "available";
	/// <summary>
	/// Each list fetch counts its timeouts under its own phylum: available for the listing search,
	/// and posted, bidded and watched for the player's own lists.
	/// </summary>
	private const string kPhylumPosted = "posted";
	private const string kPhylumBidded = "bidded";
	private const string kPhylumWatched = "watched";

	// Class and family shared by the timeout samples for
	// retrieving a list of auctions.
	private const string kClassSearch = "search";
	private const string kFamilyTimeout = "timeout";

	/// <summary>
	/// Public keys for reading fields out of the dictionaries that the callbacks receive.
	/// </summary>
	public const string kResponseUser                  = "user";
	public const string kResponseCode                  = "code";
	public const string kResponseBids                  = "bids";
	public const string kResponseBidAmount             = "bidAmount";
	public const string kResponsePlayer                = "player";
	public const string kResponseListing               = "listing";
	public const string kResponseSuccess               = "success";
	public const string kResponseTrainingType		   = "trainingType";
	public const string kResponseFeatures			   = "features";
	public const string kResponseAuction               = "auction";
	public const string kResponseAuctions              = "auctions";
	public const string kResponseAuctionId             = "auctionId";
	public const string kResponseEndTime               = "endTime";
	public const string kResponseDepthChart   		   = "depthChart";
	public const string kIsWinner                	   = "isWinner";
	public const string kIsClaimed                	   = "claimed";
	public const string kServiceParamWatchBool		   = "watchBool";

	/// <summary>
	/// Fetches the auctions open for bidding. The callback runs only when the response body is a
	/// non-empty JSON object, and it is not called after a null request, a null response, an empty
	/// body or non-object JSON. It is invoked without a null check, so it must be non-null.
	/// </summary>
	public static void RetrieveListing( string userId, BaseService.ServiceResultHandler callback ) 
	{
		SVAuctionServiceManager.Instance.SearchForAuctions(delegate(HTTP.Request request) 
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response) 
				{
					// 408 (Request Timeout) and 504 (Gateway Timeout) both count as timeouts, and
					// AuctionManager's sample rate decides how many are recorded. Parsing
					// continues afterwards, so a timeout response carrying a JSON object body
					// still reaches the callback.
					if (response.status == 408 || response.status == 504) 
					{
						StatManager.Instance.TrackSample(AuctionManager.Instance.TimeoutSampleRate,
						                                 kCounterOps,
						                                 kKingdomAuction,
						                                 kPhylumAvailable,
						                                 kClassSearch,
						                                 kFamilyTimeout,
						                                 string.Empty,
						                                 (int)response.status);
					}
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						// The cast yields null for a top-level JSON array or scalar, which is then
						// dropped like an empty body.
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
					else 
					{
					}
				}
				else 
				{
				}
			}
			else 
			{
			}
		});
	}
	
	/// <summary>
	/// Creates an auction for the player and sends the player object's ToString result as its id,
	/// so player must be non-null. The parameter keys are distinct constants, so the Add calls
	/// cannot collide.
	/// </summary>
	public static void AddAuction(string userId, NFLPlayer player, List<DepthChart.PlayerSwapData> substitutions, string askingPrice, string auctionDuration, BaseService.ServiceResultHandler callback )
	{

		string methodName = kMethodNameCreate;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add( kServiceParamUserId, userId );
		parameters.Add( kServiceParamPlayerId, player.ToString() );
		parameters.Add( kServiceParamAskingPrice, askingPrice );
		parameters.Add( kServiceParamAuctionDuration, auctionDuration );
		
		// Substitutions are optional: null leaves swapMap out entirely, while an empty list still
		// sends the escaped text of "[]".
		if(substitutions != null)
		{
			List<Dictionary<string, string>> subsList = new List<Dictionary<string, string>>();
			foreach(DepthChart.PlayerSwapData substitutionData in substitutions)
			{
				subsList.Add(substitutionData.ToDictionary());
			}
			// Each swap becomes its own dictionary, so swapMap carries a JSON array with one
			// object per substitution, in list order.
			var swapMapStr = Wellezo.Zdk.ZMiniJSON.Json.Serialize(subsList);
			// Percent-encodes the JSON so its braces, quotes, commas and colons travel as part of
			// a single parameter value.
			var swapMapStrEscaped = UnityEngine.WWW.EscapeURL(swapMapStr);
			parameters.Add(kServiceParamSwapMap, swapMapStrEscaped);
		}
		
		CallService( kServiceName, methodName, parameters, callback);
	}
	
	/// <summary>
	/// auctionIds is one preformatted string passed through unchanged; this method neither joins
	/// nor checks the ids.
	/// </summary>
	public static void GetBatchStatus(string userId, string auctionIds, BaseService.ServiceResultHandler callback)
	{
		string methodName = kMethodNameBatchGetStatus;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(kServiceParamUserId, userId);
		parameters.Add(kServiceParamAuctionIds, auctionIds);

		CallService(kServiceName, methodName, parameters, callback);
	}
	
	/// <summary>
	/// Same handling as RetrieveListing, with timeouts counted under the bidded phylum.
	/// </summary>
	public static void FetchBidOnAuctions(BaseService.ServiceResultHandler callback) 
	{
		SVAuctionServiceManager.Instance.FetchBidOnAuctions( delegate( HTTP.Request request )
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					if (response.status == 408 || response.status == 504) 
					{
						StatManager.Instance.TrackSample(AuctionManager.Instance.TimeoutSampleRate,
						                                 kCounterOps,
						                                 kKingdomAuction,
						                                 kPhylumBidded,
						                                 kClassSearch,
						                                 kFamilyTimeout,
						                                 string.Empty,
						                                 (int)response.status);
					}
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				}
			}
		});
	}


	/// <summary>
	/// Paged fetch of bid ranks, with offset and count passed through as strings. Unlike the list
	/// fetches, timeouts here are not sampled.
	/// </summary>
	public static void FetchAuctionBidRank(string auctionId, string roundOffset, string roundCount, BaseService.ServiceResultHandler callback) 
	{
		SVAuctionServiceManager.Instance.FetchAuctionBidRank(auctionId, roundOffset, roundCount, delegate(HTTP.Request request) 
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				} 
			}
		});
	}
	
	/// <summary>
	/// Adds the auction to the watched list; the callback receives the parsed reply under the same
	/// non-empty JSON object rule.
	/// </summary>
	public static void WatchPlayer(string auctionId, BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.WatchAnAuction(auctionId, delegate(HTTP.Request request) 
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				} 
			}
		});	
	}
	
	/// <summary>
	/// Reverse of WatchPlayer, with identical response handling.
	/// </summary>
	public static void UnwatchPlayer(string auctionId, BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.UnwatchAnAuction(auctionId, delegate(HTTP.Request request) 
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				} 
			}
		});	
	}
	
	/// <summary>
	/// Timeouts here are counted under the watched phylum.
	/// </summary>
	public static void FetchWatchedAuctions(BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.FetchWatchedAuctions( delegate(HTTP.Request request) 
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					if (response.status == 408 || response.status == 504) 
					{
						StatManager.Instance.TrackSample(AuctionManager.Instance.TimeoutSampleRate,
						                                 kCounterOps,
						                                 kKingdomAuction,
						                                 kPhylumWatched,
						                                 kClassSearch,
						                                 kFamilyTimeout,
						                                 string.Empty,
						                                 (int)response.status);
					}
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				}
			}
		});
	}
	
	/// <summary>
	/// The bid amount is sent as currentPrice through the "bid" method. It is a string and is not
	/// compared with the auction's price here.
	/// </summary>
	public static void MakeInitialBid( string userId, string auctionId, string myBid, BaseService.ServiceResultHandler callback )
	{
		string methodName = kMethodNameBid;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add( kServiceParamUserId, userId );
		parameters.Add( kServiceParamAuctionId, auctionId );
		parameters.Add( kServiceParamCurrentPrice, myBid );
		
		CallService( kServiceName, methodName, parameters, callback);
	}

	/// <summary>
	/// Fetches one auction. A parsed JSON object goes to the callback. A null response shows a
	/// failure popup when the auction is among the player's bids and then calls back with null. An
	/// empty or non-object body, or a null request, produces no callback, so callers must accept a
	/// null dictionary.
	/// </summary>
	public static void GetAuctionStatus( string userId, string auctionId, BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.FetchAuction(auctionId, delegate(HTTP.Request request)
		{
			if(null != request)
			{
				HTTP.Response response = request.response;
				if(null != response)
				{
					string jsonStr = response.Text;
					
					if(false == string.IsNullOrEmpty(jsonStr))
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if(null != responseData)
						{
							callback( responseData);
						}
					}
				}
				else
				{
					// Failure path.
					Dictionary<string, AuctionBidItem> myBidItems = AuctionManager.Instance.GetMyBids();
					// ContainsKey guards the lookup, so the popup appears only for auctions the
					// player has bid on; for any other auction only the null callback happens.
					if(myBidItems != null && myBidItems.ContainsKey(auctionId))
					{
						AuctionBidItem auctionItem = myBidItems.GetOrDefault(auctionId, null);
						// The bid item is accepted where an AuctionItem is expected, so its
						// auction id and player feed the popup text and the stat.
						ShowRequestFailurePopup(auctionItem);
					}
					
					// Call back with null data to indicate something really bad happened.
					if(callback != null)
					{
						// Unlike the success path, this call checks callback for null first.
						callback.Invoke(null);
					}
				}
			}
			else
			{
			}
		});
	}

	/// <summary>
	/// Fetches several auctions by id in one request; the reply reaches the callback only as a JSON
	/// object.
	/// </summary>
	public static void FetchAuctions(List<string> auctionIds, BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.FetchAuctions( auctionIds, delegate(HTTP.Request request) 
														{
															if( null != request) 
															{
																HTTP.Response response = request.response;
																if( null != response)
																{
																	string jsonStr = response.Text;
																	
																	if( false == string.IsNullOrEmpty( jsonStr)) 
																	{
																		var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
																		if( null != responseData) 
																		{
																			callback( responseData);
																		}
																	}
																}
															}
														});

	}

	/// <summary>
	/// Paged bid list for one auction, with round and count passed through as strings.
	/// </summary>
	public static void FetchAuctionBidList(string auctionId, string round, string count, BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.FetchAuctionBidList(auctionId, round, count,
		                                                     delegate(HTTP.Request request)
		{
			if(null != request)
			{
				HTTP.Response response = request.response;
				if(null != response)
				{
					string jsonStr = response.Text;
					
					if(false == string.IsNullOrEmpty(jsonStr))
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if(null != responseData)
						{
							callback( responseData);
						}
					}
				}
				else
				{
				}
			}
			else
			{
			}
		});
	}

	/// <summary>
	/// Timeouts here are counted under the posted phylum.
	/// </summary>
	public static void FetchPostedAuctions( BaseService.ServiceResultHandler callback)
	{
		SVAuctionServiceManager.Instance.FetchPostedAuctions( delegate( HTTP.Request request)
		{
			if( null != request) 
			{
				HTTP.Response response = request.response;
				if( null != response)
				{
					if (response.status == 408 || response.status == 504) 
					{
						StatManager.Instance.TrackSample(AuctionManager.Instance.TimeoutSampleRate,
						                                 kCounterOps,
						                                 kKingdomAuction,
						                                 kPhylumPosted,
						                                 kClassSearch,
						                                 kFamilyTimeout,
						                                 string.Empty,
						                                 (int)response.status);
					}
					string jsonStr = response.Text;
					if( false == string.IsNullOrEmpty( jsonStr)) 
					{
						var responseData = Json.Deserialize( jsonStr) as Dictionary<string, object>;
						if( null != responseData) 
						{
							callback( responseData);
						}
					}
				}
			}
		});
	}
	
	/// <summary>
	/// Counts a fetch_failure stat and queues a small popup about the network problem. With a null
	/// item, or an item without a player, the title still shows, but the body is empty and the
	/// stat's item and view ids are empty strings.
	/// </summary>
	public static void ShowRequestFailurePopup(AuctionItem auctionItem)
	{
		string title = ZLoc.T2(TextFormatter.screenStringPackage, "AuctionNetworkProblemHeader");
		string body = string.Empty;
		string statEncounter = "fetch_failure";
		string statAction = "view";
		string statviewId = string.Empty;
		string statItemId = string.Empty;
		
		if(auctionItem != null)
		{
			statviewId = auctionItem.auctionId;
			NFLPlayer nflPlayer = auctionItem.GetNFLPlayer();
			if(nflPlayer != null)
			{
				statItemId = nflPlayer.UserPlayerId;
				// Fills the body's placeholders from name/value pairs: pos gets the position id
				// and name gets the player's full name.
				body = ZLoc.T2(TextFormatter.screenStringPackage, "AuctionNetworkProblemBody",
				              "pos", nflPlayer.positionId,
				              "name", nflPlayer.FullName);
			}
		}
		
		// The stat is recorded once per call, before the popup is queued, whether or not item
		// details were found.
		StatManager.Instance.TrackCount(kCounterOps,
		                                kKingdomAuction,
		                                statEncounter,
		                                statAction,
		                                statItemId,
		                                statviewId,
		                                1);
		
		// Both handlers only close the popup, so either button just dismisses it.
		PopupInstance.QueueSmallGeneric(title, body, string.Empty,
		                                delegate(PopupInstance popup) 
		{
			SVUIManager.Instance.CloseDialog(popup.gameObject, false);
		},
		
		                                delegate(PopupInstance popup) 
		{
			SVUIManager.Instance.CloseDialog(popup.gameObject, false);
		});
	}
}
