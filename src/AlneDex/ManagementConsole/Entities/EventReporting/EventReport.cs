using System;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.ManagementConsole.Entities.EventReporting
{
    /// <summary>
    /// An event reported by a platform node, saved in the ManagementConsole database.
    /// </summary>
    public class EventReport : Entity<EventReport>
    {
        public string Message { get; set; }

        public EventTypeEnum Type { get; set; }

        /// <summary>
        /// The unique id of the node that reported the event.
        /// </summary>
        public string SourceNodeUniqueId { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
