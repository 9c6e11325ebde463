/*
 * Hands out arrays from a growing list, reusing them after a reset. GetNew returns held arrays in
 * order and appends a new one only when all are in use; ReturnAllAllocatedObjects rewinds to the
 * first, while Clear drops them all.
 */
using System.Collections.Generic;

public class GenericDataSerializerArrayPool<T> where T : new()
{
    List<T[]> allocated;
    int allocatedCount;
    int allocatedIndex;

    public int AllocatedCount
    {
        get { return allocatedCount; }
    }

    public GenericDataSerializerArrayPool()
    {
        allocated = new List<T[]>();
        allocatedCount = 0;
    }

    public GenericDataSerializerArrayPool(int startingSize, int arraySize)
    {
        allocated = new List<T[]>(startingSize);
        allocatedCount = startingSize;
        for (int i = 0; i < startingSize; ++i)
            allocated.Add(new T[arraySize]);
    }

    public T[] GetNew(int n)
    {
        // n sets the length only of a newly made array; a reused one keeps the length it was
        // created with.
        if (allocatedIndex == allocatedCount)
        {
            allocatedCount++;
            allocated.Add(new T[n]);
        }
        return allocated[allocatedIndex++];
    }

    public void ReturnAllAllocatedObjects()
    {
        allocatedIndex = 0;
    }

    public void Clear()
    {
        allocatedIndex = 0;
        allocatedCount = 0;
        allocated.Clear();
    }
}
