namespace PelviRel
{
    /// <summary>
    /// Singly linked list that only grows at its end. Add may be called from several threads
    /// while readers walk it from mFirst along mNext; a reader holding a node keeps its place and
    /// sees the nodes added after it.
    /// </summary>
    public class ListSmart<T>
    {
        public class Node
        {
            public T mData;
            public volatile Node mNext = null;

            public Node(T data)
            {
                mData = data;
            }
        }

        public volatile Node mFirst = null;
        private Node mLast = null;
        private readonly object mLock = new object();

        public void Add(T data)
        {
            Node node = new Node(data);
            lock (mLock)
            {
                if (mLast == null)
                    mFirst = node;
                else
                    mLast.mNext = node;
                mLast = node;
            }
        }
    }
}
