// Stand-in for the Firebase.Database listener event arguments and DatabaseError.
using System;

namespace Firebase.Database
{
    public class DatabaseError
    {
        public int Code { get; }
        public string Message { get; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }

        public DataSnapshot Snapshot { get; }
        /// <summary>
        /// Always null here, while the SDK sets it when a listener is cancelled.
        /// </summary>
        public DatabaseError DatabaseError => null;
    }

    public class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }

        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError => null;
    }
}
