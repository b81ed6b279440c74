/// <summary>
/// Void callback that receives response text as a single string.
/// </summary>
public delegate void ServiceResponseHandler( string responseText );
