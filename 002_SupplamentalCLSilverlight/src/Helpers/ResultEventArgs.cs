/*
 * Event arguments carrying a Result value that is set in the constructor and only read afterwards.
 */
using System;

namespace SupplamentalCL.Silverlight.Helpers
{
    public class ResultEventArgs: EventArgs
    {
        private Result _eResult;

        public ResultEventArgs(Result a_result)
        {
            Result = a_result;
        }

        public Result Result
        {
            get => _eResult;
            private set => _eResult = value;
        }
    }
}
