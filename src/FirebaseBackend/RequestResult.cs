using System;

namespace FirebaseBackend
{
    /// <summary>
    /// Outcome of an auth request: the result, or the exceptions, or the cancel flag.
    /// </summary>
    public class RequestResult<T>
    {
        public T result;
        public AggregateException exceptions;
        public bool isCancelled;

        public RequestResult(T result, AggregateException exceptions, bool isCancelled)
        {
            this.result = result;
            this.exceptions = exceptions;
            this.isCancelled = isCancelled;
        }
    }
}
