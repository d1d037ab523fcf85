// Stand-in for the java.util classes of IKVM's Java class library, which NuGet does not serve:
// only the members that this project calls, backed by .NET collections.
using System.Collections.Generic;

namespace java.util {
    public interface Map {
        Set entrySet();
        object put(object key, object value);
        object get(object key);

        public interface Entry {
            object getKey();
            object getValue();
        }
    }

    public interface Set {
        Iterator iterator();
    }

    public interface Iterator {
        bool hasNext();
        object next();
    }

    public interface List {
        int size();
        Iterator iterator();
        bool add(object element);
        object get(int index);
    }

    public class HashMap : Map {
        private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

        /// <summary>
        /// Entries are copied at call time, so later puts don't show, unlike java.util.HashMap,
        /// whose entry set is a live view of the map.
        /// </summary>
        public Set entrySet() {
            List<object> set = new List<object>();
            foreach (KeyValuePair<object, object> entry in entries) {
                set.Add(new HashMapEntry(entry.Key, entry.Value));
            }
            return new ListIterable(set);
        }

        /// <summary>
        /// A null key throws here and in get, as Dictionary rejects it, unlike java.util.HashMap,
        /// which accepts one.
        /// </summary>
        public object put(object key, object value) {
            entries.TryGetValue(key, out object previous);
            entries[key] = value;
            return previous;
        }

        public object get(object key) {
            entries.TryGetValue(key, out object value);
            return value;
        }

        private class HashMapEntry : Map.Entry {
            private readonly object key;
            private readonly object value;

            internal HashMapEntry(object key, object value) {
                this.key = key;
                this.value = value;
            }

            public object getKey() {
                return key;
            }

            public object getValue() {
                return value;
            }
        }
    }

    public class ArrayList : List {
        private readonly List<object> elements;

        public ArrayList() {
            elements = new List<object>();
        }

        public ArrayList(int initialCapacity) {
            elements = new List<object>(initialCapacity);
        }

        public int size() {
            return elements.Count;
        }

        public Iterator iterator() {
            return new ListIterable(elements).iterator();
        }

        public bool add(object element) {
            elements.Add(element);
            return true;
        }

        public object get(int index) {
            return elements[index];
        }
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC.
    /// </summary>
    public class Date {
        private readonly long time;

        public Date(long time) {
            this.time = time;
        }

        public long getTime() {
            return time;
        }
    }

    /// <summary>
    /// Iterates over a snapshot of elements, as the entry set and the list iterator do.
    /// </summary>
    internal class ListIterable : Set {
        private readonly IList<object> elements;

        internal ListIterable(IList<object> elements) {
            this.elements = elements;
        }

        public Iterator iterator() {
            return new ListIterator(elements);
        }

        private class ListIterator : Iterator {
            private readonly IList<object> elements;
            private int index;

            internal ListIterator(IList<object> elements) {
                this.elements = elements;
            }

            public bool hasNext() {
                return index < elements.Count;
            }

            /// <summary>
            /// Past the end this throws ArgumentOutOfRangeException, unlike a Java iterator, which
            /// throws NoSuchElementException.
            /// </summary>
            public object next() {
                return elements[index++];
            }
        }
    }
}
