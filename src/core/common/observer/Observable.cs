/*
 * Keeps a duplicate-free list of observers and calls OnObjectChanged on each, in the order they
 * were added, when SetChangedAndCommit runs. Adding an observer that is already present does
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace core.common.observer {
    public abstract class Observable {
        readonly List<IObserver> _observers = new List<IObserver>(5);

        public void AddObserver(IObserver observer) {
            if (!_observers.Contains(observer))
                _observers.Add(observer);
        }

        public void RemoveObserver(IObserver observer) {
            if (_observers.Contains(observer))
                _observers.Remove(observer);
        }

        public void RemoveAllObservers() {
            _observers.Clear();
        }

        public void SetChangedAndCommit() {
            // If an observer adds or removes observers during this loop, the List enumerator
            // throws InvalidOperationException.
            foreach (var observer in _observers)
                observer.OnObjectChanged();
        }

    }
}
