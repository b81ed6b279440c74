/*
 * Queries the "paymentHistory" service's hasTransaction method over the read endpoint for one user
 * and transaction id; the answer arrives in the callback's result pack.
 */
using System.Collections.Generic;

public class PaymentHistoryService : BaseService
{
	private static string kServiceName = "paymentHistory";
	public const string kResponseUser = "user";
	public const string kResponseSuccess = "success";

	private static string kServiceParamTransactionId = "transactionId";

	public static void HasTransaction(string userId, string transactionId, ServiceResultHandler callback)
	{
		string serviceMethod = "hasTransaction";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		dictionary.Add(kServiceParamTransactionId, transactionId);
		CallReadService(kServiceName, serviceMethod, dictionary, callback);
	}
}
