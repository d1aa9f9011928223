/*
 * Declares analytics enums for the outcome of recording an event, logging verbosity and user
 * gender.
 */
using UnityEngine;

namespace Analytics
{
    public enum EventRecordStatus {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed,
    }

    public enum LogLevel
    {
        /// <summary>
        /// Levels rise with verbosity, from None at 0 to All at 3.
        /// </summary>
        None = 0,
        CriticalOnly = 1,
        Debug = 2,
        All = 3,
    }

    public enum UserGender
    {
        None,
        Male,
        Female,
    }
}
