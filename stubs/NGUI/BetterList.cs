// Stand-in for NGUI's BetterList: a growing array (buffer) whose first size items are used.
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
			System.Array.Resize(ref buffer, System.Math.Max(32, size * 2));
		buffer[size++] = item;
	}

	public void Clear()
	{
		size = 0;
	}

	public T[] ToArray()
	{
		T[] copy = new T[size];
		System.Array.Copy(buffer, copy, size);
		return copy;
	}
}
