/*
 * Queue shared across threads: Dequeue blocks on a semaphore until Enqueue has added an item and
 * released a count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class BlockingQueue<T>
{
    private Queue<T> que = new Queue<T>();
    private Semaphore sem = new Semaphore(0, int.MaxValue);

    public void Enqueue(T item)
    {
        lock (que) que.Enqueue(item);
        sem.Release();
    }

    public T Dequeue()
    {
        sem.WaitOne();
        lock (que) return que.Dequeue();
    }
}
