/*
 * Defines ClientVersionRequireUpdate as a const int, so each use compiles to the literal value.
 */
namespace zaltanix
{
    public static class ErrorCodes
    {
        public const int ClientVersionRequireUpdate = 426;
    }
}
