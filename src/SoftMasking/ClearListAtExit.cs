/*
 * Disposable struct that clears the given list when disposed, so a using block empties the list on
 * exit.
 */
using System;
using System.Collections.Generic;


namespace SoftMasking
{
    internal struct ClearListAtExit<T> : IDisposable
    {
        public ClearListAtExit(List<T> list)
        {
            _list = list;
        }

        public void Dispose()
        {
            _list.Clear();
        }


        private List<T> _list;
    }
}
