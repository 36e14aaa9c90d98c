/*
 * Holds analytics enums with fixed integer values: the outcome of recording an event, a logging
 * verbosity scale from None up to All, and a user gender.
 */
namespace Analytics
{
    /// <summary>
    /// The explicit numbers keep each name's value stable even if members are reordered.
    /// </summary>
    public enum EventRecordStatus
    {
        Failed                 = 0,
        Recorded               = 1, 
        UniqueCountExceeded    = 2,
        ParamsCountExceeded    = 3,
        LogCountExceeded       = 4,
        LoggingDelayed         = 5
    }
  
    public enum LogLevel
    {
        None                   = 0,
        CriticalOnly           = 1,
        Debug                  = 2,
        All                    = 3
    }

    public enum UserGender 
    {
        None                   = 0,
        Male                   = 1, 
        Female                 = 2
    }
}
