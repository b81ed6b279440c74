/// <summary>
/// Codes zero to twenty-four are contiguous, with None at zero as the default; ClientForced sits
/// apart at 1000, so range checks over the contiguous block skip it.
/// </summary>
public enum OOSCode
{
	None = 0,
	Unknown = 1,
	InvalidRequest = 2,
	SequenceOutOfOrder = 3,
	SequenceRepeat = 4,
	WrongSessionSource = 5,
	InvalidData = 6,
	LogicFailure = 7,
	AtomicActionIncomplete = 8,
	FeatureLocked = 9,
	NotImplemented = 10,
	NotReady = 11,
	ExternalServiceFailure = 12,
	AuthFailure = 13,
	TooLate = 14,
	SaveFailed = 15,
	ActionFailed = 16,
	RequirementsNotMet = 17,
	GameDisabled = 18,
	ServiceApiVersion = 19,
	FeatureDisabled = 20,
	UserSuspended = 21,
	ForceReload = 22,
	SeasonRollover = 23,
	ReachedLimit = 24,
	ClientForced = 1000,
}
