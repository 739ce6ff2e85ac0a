/*
 * Severities an EventReport can carry, from information to error.
 */
namespace AlneDex.ManagementConsole.Entities.EventReporting
{
    public enum EventTypeEnum
    {
        Information,
        Warning,
        Error
    }
}
