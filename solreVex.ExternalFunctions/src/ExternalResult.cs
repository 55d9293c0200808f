/*
 * Immutable outcome record pairing a numeric code, message and three-level status with a
 * dictionary of named result values.
 */
using System.Collections.Generic;

namespace solreVex.ExternalFunctions
{
    public enum Status
    {
        Success,
        Warning,
        Error
    }

    public readonly struct ExternalResult
    {
        public ExternalResult(int code, string message, Status status, IDictionary<string,object> resultValues)
        {
            Code = code;
            Message = message;
            Status = status;
            ResultValues = resultValues;
        }

        public int Code { get; }
        public string Message { get; }
        public Status Status { get; }
        /// <summary>
        /// Readonly only fixes this reference; the dictionary's entries can still change.
        /// </summary>
        public IDictionary<string,object> ResultValues { get; }
    }
}
