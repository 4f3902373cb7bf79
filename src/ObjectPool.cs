/*
 * A stack-based pool. The constructor prefills count objects from the factory, and pop builds a
 * new one when the stack is empty.
 */
using System;
using System.Collections.Generic;

public class ObjectPool<T>
{
	private Stack<T> stored = new Stack<T>();
	private Func<T> factory;

	public ObjectPool(int count, Func<T> factory)
	{
		this.factory = factory;
		for (int i = 0; i < count; i++) {
			stored.Push(factory());
		}
	}

	public T pop()
	{
		return stored.Count > 0 ? stored.Pop() : factory();
	}

	public void push(T obj)
	{
		stored.Push(obj);
	}
}
