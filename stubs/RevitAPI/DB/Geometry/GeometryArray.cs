// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The list behind the geometry arrays (EdgeArray, FaceArray, CurveArray, ...).</summary>
    public abstract class GeometryArray<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();

        public int Size => Items.Count;

        public bool IsEmpty => Items.Count == 0;

        public T this[int index] => Items[index];

        public void Append(T item) => Items.Add(item);

        public void Clear() => Items.Clear();

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
