/*
 * Three request handles carrying zero, one or two result values. A producer calls Resolve, and a
 * consumer either polls Resolved and Result or sets OnResolved. Resolve stores the data and result
 * before raising the flag and calling the callback, so both paths see the final values.
 */
namespace WandWars
{
    public class AsyncRequest<T1, T2>
    {
        /// <summary>
        /// Called synchronously inside Resolve, and only if set before it; a handler attached after
        /// resolution is never called.
        /// </summary>
        public System.Action<AsyncRequest.ResultType, T1, T2> OnResolved;
        
        private AsyncRequest.ResultType result;
        private bool resolved;
        private T1 data1;
        private T2 data2;

        public bool Resolved => resolved;
        public AsyncRequest.ResultType Result => result;
        public T1 Data1 => data1;
        public T2 Data2 => data2;

        public void Resolve(AsyncRequest.ResultType resultType, T1 resultData1, T2 resultData2)
        {
            this.data1 = resultData1;
	        this.data2 = resultData2;
            this.result = resultType;
            resolved = true;

            if (OnResolved != null)
                OnResolved(this.result, this.data1, this.data2);
        }
    }

    public class AsyncRequest<T>
    {
        public System.Action<AsyncRequest.ResultType, T> OnResolved;
        
        /// <summary>
        /// Starts as Failure, the enum's zero value, so a request read before it resolves reports
        /// Failure.
        /// </summary>
        private AsyncRequest.ResultType result;
        private bool resolved;
        private T data;

        public bool Resolved => resolved;
        public AsyncRequest.ResultType Result => result;
        public T Data => data;

        public void Resolve(AsyncRequest.ResultType resultType, T resultData)
        {
            this.data = resultData;
            this.result = resultType;
            resolved = true;

            if (OnResolved != null)
                OnResolved(this.result, this.data);
        }
    }

    public class AsyncRequest
    {
        public System.Action<ResultType> OnResolved;

        private ResultType result;
        private bool resolved;

        public bool Resolved => resolved;
        public ResultType Result => result;
        
        public void Resolve(ResultType resultType)
        {
            this.result = resultType;
            resolved = true;

            if (OnResolved != null)
                OnResolved(this.result);
        }
        
        public enum ResultType
        {
            Failure = 0,
            Success = 1
        }
    }
}
