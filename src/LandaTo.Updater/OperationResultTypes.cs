/*
 * Outcome categories; Success comes first, so it is the default value.
 */
namespace LandaTo.Updater
{
    public enum OperationResultTypes
    {
        Success,
        LogicError,
        InsufficientRights,
        Failure,
        AuthenticationFailure
    }
}
