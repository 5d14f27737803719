/*
 * Carries the outcome of an operation as a result type plus at most one payload: an error message,
 * an exception or a return object. Each static factory sets the type and that payload, and callers
 * then read IsSuccess and CompletedWithErrors. Log and ErrorLog are plain fields without
 * DataMember, so data-contract serialization leaves them out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LandaTo.Core.Enums;

namespace LandaTo.Core
{
    [Serializable]
    [DataContract]
    public class OperationResult
    {
        [DataMember(Name = "result")]
        public OperationResultTypes ResultType { get; set; }

        [DataMember(Name = "exception")]
        public Exception Exception { get; set; }

        [DataMember(Name = "errormessage")]
        public string ErrorMessage { get; set; }

        [DataMember(Name = "errorcode")]
        public int ErrorCode { get; set; }

        [DataMember(Name = "resultobject")]
        public object ReturnObject { get; set; }

        public List<String> Log = new List<String>();

        public List<String> ErrorLog = new List<string>();

        /// <summary>
        /// Only Success counts, so every error type gives false.
        /// </summary>
        public bool IsSuccess => this.ResultType == OperationResultTypes.Success;

        /// <summary>
        /// This is independent of ResultType. A Success result with two ErrorLog entries is both
        /// IsSuccess and CompletedWithErrors.
        /// </summary>
        public bool CompletedWithErrors => this.ErrorLog.Count > 0;

        /// <summary>
        /// No factory sets ErrorCode, so it stays 0 unless a caller assigns it.
        /// </summary>
        public static OperationResult Success()
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.Success
            };

            return result;
        }

        public static OperationResult Success(object returnObject)
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.Success,
                ReturnObject = returnObject
            };

            return result;
        }

        public static OperationResult LogicError(string errorMessage)
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.LogicError,
                ErrorMessage = errorMessage
            };

            return result;
        }

        /// <summary>
        /// With the empty default, a caller can report the failure without text, and ErrorMessage
        /// is then an empty string rather than null.
        /// </summary>
        public static OperationResult AuthenticationFailure(string errorMessage = "")
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.AuthenticationFailure,
                ErrorMessage = errorMessage
            };

            return result;
        }

        public static OperationResult InsufficientRights(string errorMessage = "")
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.InsufficientRights,
                ErrorMessage = errorMessage
            };

            return result;
        }

        /// <summary>
        /// Only the exception is stored and ErrorMessage stays null, so callers that want text must
        /// read Exception.
        /// </summary>
        public static OperationResult Failure(Exception exception)
        {
            OperationResult result = new OperationResult()
            {
                ResultType = OperationResultTypes.Failure,
                Exception = exception,
            };

            return result;
        }
    }
}
