/*
 * Enumerations for level categories, status bar handling and click error reasons; level types
 * start at 1, not 0.
 */
namespace ChartboostSDK
{
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5
	};
	
	public enum CBStatusBarBehavior {
		Ignore,
		RespectButtons,
		Respect
	};
	
	public enum CBClickError {
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
