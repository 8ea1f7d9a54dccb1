// Stand-in for NCMB.NCMBException (NIFCLOUD mobile backend SDK): the error handed to callbacks.
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public const string DATA_NOT_FOUND = "E404001";
        public const string NETWORK_ERROR = "E100001";

        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public NCMBException() { }

        public NCMBException(string code, string message) : base(message)
        {
            ErrorCode = code;
            ErrorMessage = message;
        }
    }
}
