using System.Collections.Generic;

/// <summary>
/// A component that keeps part of the user blob: after log-in it gets the part stored under its
/// type name.
/// </summary>
public interface IUserBlobCallbacks2
{
	void RestoreFromBlobData(Dictionary<string, object> membersAndValues);
}
