using System.Threading;

namespace Microsoft.Applications.Telemetry
{
    //Pool of numbers with limit, number of numbers can be between 0 and limit
    internal class TokenPool
    {
        private readonly int _limit;
        private int _inUse;

        public TokenPool(int limit)
        {
            _limit = limit;
        }

        public int Limit { get { return _limit; } }
        public int InUse { get { return Volatile.Read(ref _inUse); } }

        //Returns min(number, possible number of tokens that you can get right now),
        //rest of tokens that has not been returned is reserved for you to return back later
        public int TryGetTokens(int number)
        {
            int comparand, newVal, granted;
            do
            {
                // Re-read on every pass, because another thread may have changed _inUse before the
                // CompareExchange; each pass starts again from the full request.
                comparand = Volatile.Read(ref _inUse);
                granted = number;
                newVal = comparand + granted;
                if (newVal > this._limit)
                {
                    newVal = this._limit;
                    granted = this._limit - comparand;
                    if (granted == 0)
                    {
                        return granted;
                    }
                }
            } while (Interlocked.CompareExchange(ref _inUse, newVal, comparand) != comparand);

            return granted;
        }

        //No sanity checks, you can shoot yourself in your foot just fine:
        // - Return more tokens that is added to this pool in constructor
        // - Return same token twice 
        public void ReturnTokens(int number)
        {
            Interlocked.Add(ref _inUse, -number);
        }
    }
}
