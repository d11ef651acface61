namespace Backoffice
{
    /// <summary>
    /// HTTP status of a reply from the backoffice. A batch is dropped after OK, NOT_JSON and
    /// UNKNOWN_ERROR; any other code (0 when the server was not reached) keeps it for a later send.
    /// </summary>
    public enum Status
    {
        OK = 200,
        NOT_JSON = 400,
        UNKNOWN_ERROR = 500
    }
}
