using System;
using System.Collections;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// Walks the bands of an alert scale from the first one, following each threshold to the next
    /// band.
    /// </summary>
    public class BrushWrapperEnumerator : IEnumerator<BrushWrapper>, IEnumerable<BrushWrapper>
    {
        private readonly BrushWrapper _first;
        private BrushWrapper _current;
        private bool _started;

        /// <summary>
        /// Starts before the given first band.
        /// </summary>
        public BrushWrapperEnumerator(BrushWrapper first)
        {
            _first = first;
        }

        /// <summary>
        /// The band reached by the last <see cref="MoveNext"/>.
        /// </summary>
        public BrushWrapper Current
        {
            get { return _current; }
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Moves to the next band; false once the last band has been passed.
        /// </summary>
        public bool MoveNext()
        {
            if (!_started)
            {
                _started = true;
                _current = _first;
            }
            else if (_current != null)
            {
                _current = _current.ValueWrapper == null ? null : _current.ValueWrapper.BrushWrapper;
            }
            return _current != null;
        }

        /// <summary>
        /// Goes back before the first band.
        /// </summary>
        public void Reset()
        {
            _started = false;
            _current = null;
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Lets a foreach walk the bands; each call starts from the first band again.
        /// </summary>
        public IEnumerator<BrushWrapper> GetEnumerator()
        {
            return new BrushWrapperEnumerator(_first);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
