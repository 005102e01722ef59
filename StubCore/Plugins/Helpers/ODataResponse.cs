/*
 * Wraps a mutable OperationResponse that starts failed (isError true, isCompleted false), so
 * success needs both setters. ResetEssense swaps in another instance, which later setters then
 * change.
 */
using StubCore.Entities;

namespace StubCore.Plugins.Helpers
{
    public class ODataResponse
    {
        public OperationResponse _opr;
        
        public ODataResponse ()
        {
            _opr = new OperationResponse();
            _opr.isError = true;
            _opr.isCompleted = false;
        }

        public void ResetEssense(OperationResponse _data)
        {
            _opr = _data;
        }

        public void SetMessage(string _msg)
        {
            _opr.message = _msg;
        }

        public void SetError(bool _error = false)
        {
            _opr.isError = _error;
        }

        public void SetComplete(bool _complete = true)
        {
            _opr.isCompleted = _complete;
        }

    }
}
