/*
 * Switches an EdiPostFrontManager's OnLine flag for the span of a using block and then puts it
 * back. The constructor saves the current value before setting the new one, and Dispose restores
 * the saved value once; any later Dispose call does nothing.
 */
using System;

namespace Sage.EdiPostFront
{
    internal class EdiPostFrontManagerOnlineContext : IDisposable
    {
        private readonly bool _onlineValue;
        private readonly EdiPostFrontManager _postFrontManager;

        public EdiPostFrontManagerOnlineContext(EdiPostFrontManager manager, bool online)
        {
            _postFrontManager = manager;
            // The old value has to be read before the assignment below, otherwise Dispose would
            // restore the new value.
            _onlineValue = _postFrontManager.OnLine;
            _postFrontManager.OnLine = online;
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _postFrontManager.OnLine = _onlineValue;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
