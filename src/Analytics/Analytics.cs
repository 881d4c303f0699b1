using UnityEngine;

namespace Analytics
{
    public enum UserGender
    {
        /// <summary>
        /// None comes first, so default(UserGender) is None.
        /// </summary>
        None, Male, Female
    }

    /// <summary>
    /// Represents the eventRecordStatus which has been returned
    /// from the record event response from events poster
    /// </summary>
    public enum EventRecordStatus
    {
        /// <summary>
        /// Failed is the zero value, so an unassigned status reads as Failed.
        /// </summary>
        Failed, Recorded, UniqueCountExceeded, ParamsCountExceeded, LogCountExceeded, LoggingDelayed
    };

    /// <summary>
    /// Represents the available log levels
    /// </summary>
    public enum LogLevel
    {
        None, CriticalOnly, Debug, All
    };
}
