/*
 * Wraps an exception in a failed OperationResult and copies the exception's message into
 * ErrorMessage, so callers can show it directly.
 */
using System;

namespace LandaTo.Core.Extensions
{
    public static class ExceptionExtension
    {
        public static OperationResult ToOperationResult(this Exception exception)
        {
            var result = OperationResult.Failure(exception);
            result.ErrorMessage = exception.Message;
            return result;
        }
    }
}
