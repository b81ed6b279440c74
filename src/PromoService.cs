/*
 * Marks a promotion complete by sending the user and promo id to the "promotion" service's
 * completePromo method through CallService.
 */
using System.Collections.Generic;

public class PromoService : BaseService
{
	private static string kServiceName = "promotion";
	public const string kResponseUser = "user";
	public const string kResponseSuccess = "success";

	private static string kServiceParamPromoId = "promoId";

	public static void CompletePromo(string userId, string promoId, ServiceResultHandler callback)
	{
		string serviceMethod = "completePromo";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		dictionary.Add(kServiceParamPromoId, promoId);
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}
}
