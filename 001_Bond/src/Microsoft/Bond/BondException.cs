namespace Microsoft.Bond
{
    using System;

    /// <summary>
    /// The base of the exceptions this library throws.
    /// </summary>
    [Serializable]
    public class BondException : Exception
    {
        public BondException()
        { }

        public BondException(string message)
            : base(message)
        {
        }

        public BondException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
