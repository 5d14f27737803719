/*
 * Carries the outcome of an updater operation: a result type, an optional error message, code or
 * exception, an optional return value, and two message logs. The static factories each set the
 * type and at most one payload field. Callers branch on IsSuccess before reading ReturnObject or
 * ErrorMessage.
 */
using System;
using System.Collections.Generic;

namespace LandaTo.Updater
{
    [Serializable]
    public class OperationResult
    {
        /// <summary>
        /// Defaults to Success, the enum's zero value, so a bare new OperationResult() reports
        /// IsSuccess as true.
        /// </summary>
        public OperationResultTypes ResultType { get; set; }

        public bool IsSuccess => ResultType == OperationResultTypes.Success;

        public Exception Exception { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }

        public object ReturnObject { get; set; }


        public List<string> Log = new List<string>();
        public List<string> ErrorLog = new List<string>();

        /// <summary>
        /// Depends only on ErrorLog entries, so a Success result can still report errors.
        /// </summary>
        public bool CompletedWithErrors => ErrorLog.Count > 0;

        public static OperationResult Success()
        {
            return new OperationResult { ResultType = OperationResultTypes.Success };
        }

        public static OperationResult Success(object returnObject)
        {
            return new OperationResult { ResultType = OperationResultTypes.Success, ReturnObject = returnObject };
        }

        public static OperationResult LogicError(string errorMessage)
        {
            return new OperationResult { ResultType = OperationResultTypes.LogicError, ErrorMessage = errorMessage };
        }

        /// <summary>
        /// The message defaults to empty, so a caller that prints ErrorMessage shows a blank line.
        /// </summary>
        public static OperationResult AuthenticationFailure(string errorMessage = "")
        {
            return new OperationResult { ResultType = OperationResultTypes.AuthenticationFailure, ErrorMessage = errorMessage };
        }

        public static OperationResult InsufficientRights(string errorMessage = "")
        {
            return new OperationResult { ResultType = OperationResultTypes.InsufficientRights, ErrorMessage = errorMessage };
        }

        public static OperationResult Failure(Exception exception)
        {
            return new OperationResult { ResultType = OperationResultTypes.Failure, Exception = exception };
        }
    }

}
