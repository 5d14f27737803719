/*
 * Lists the outcome kinds an operation can report, each tagged with the lowercase name that
 * serializers honoring EnumMember write instead of the member name.
 */
using System.Runtime.Serialization;

namespace LandaTo.Core.Enums
{
    public enum OperationResultTypes
    {
        [EnumMember(Value = "success")]
        Success,
        [EnumMember(Value = "logicerror")]
        LogicError,
        [EnumMember(Value = "insufficientrights")]
        InsufficientRights,
        [EnumMember(Value = "failure")]
        Failure,
        [EnumMember(Value = "authenticationfailure")]
        AuthenticationFailure
    }
}
