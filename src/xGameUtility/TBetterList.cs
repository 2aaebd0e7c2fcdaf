namespace xGameUtility
{
    /// <summary>
    /// List over an array that keeps its buffer on Clear, so refilling it each frame allocates
    /// nothing once it has grown.
    /// </summary>
    public class TBetterList<T>
    {
        private T[] m_buffer = new T[8];
        private int m_size;

        public int Count
        {
            get { return m_size; }
        }

        public T this[int i]
        {
            get { return m_buffer[i]; }
            set { m_buffer[i] = value; }
        }

        public void Add(T item)
        {
            if (m_size == m_buffer.Length)
            {
                T[] newList = new T[m_buffer.Length << 1];
                System.Array.Copy(m_buffer, newList, m_size);
                m_buffer = newList;
            }
            m_buffer[m_size++] = item;
        }

        public void Clear()
        {
            System.Array.Clear(m_buffer, 0, m_size);
            m_size = 0;
        }
    }
}
