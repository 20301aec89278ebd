/*
 * Contract for a loadable item that is enumerable and disposable and reports completion,
 * identifier and progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OBTAVEL {
    public interface ILoadable : IEnumerable, IDisposable{
        bool isDone { get; }
        string identifier { get; }
        float progress { get; }
        string GetProgressBytesString();
    }
}
