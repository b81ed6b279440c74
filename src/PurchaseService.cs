/*
 * Sends a purchase of one package to the "purchase" service through CallService.
 */
using System.Collections.Generic;

public class PurchaseService : BaseService
{
	private static string kServiceName = "purchase";
	public const string kResponseUser = "user";
	public const string kResponseSuccess = "success";

	private static string kServiceParamConsumableName = "purchaseName";

	public static void MakePurchase(string userId, string packageId, ServiceResultHandler callback)
	{
		string serviceMethod = "makePurchase";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		// The package id is sent under the "purchaseName" key.
		dictionary.Add(kServiceParamConsumableName, packageId);
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}
}
