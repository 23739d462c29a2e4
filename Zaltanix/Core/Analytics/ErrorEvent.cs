/*
 * Carries an error id, one of four severity levels and a message, all set by the constructor.
 * ToString renders them, for example "Error Warn net-1: timeout".
 */
namespace Zaltanix.Core.Analytics
{
    public class ErrorEvent
    {
        public enum ESeverity
        {
            Info,
            Warn,
            Error,
            Critical
        }

        public string Id { get; private set; }
        public ESeverity Severity { get; private set; }
        public string Message { get; private set; }

        public ErrorEvent( string id, ESeverity severity, string message )
        {
            Id = id;
            Severity = severity;
            Message = message;
        }

        public override string ToString()
        {
            return "Error " + Severity + " " + Id + ": " + Message;
        }
    }
}
